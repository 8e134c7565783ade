namespace BeldeDor.Win.ZaoJiaDb.Models
{
    /// <summary>
    /// 基础设置
    /// </summary>
    public class UserDefBasic
    {
        /// <summary>
        /// This is a plain settings bag with no validation and no change notifications. Until it is
        /// loaded, every bool is false, every string is null, the ints are 0 and CloudSaveCapacity
        /// is 0.0.
        /// </summary>
        public string Theme { get; set; }
        /// <summary>
        /// This is a separate flag from IsBeiZhuEdit, and setting one leaves the other unchanged.
        /// </summary>
        public bool IsBeiZhu { get; set; }
        /// <summary>
        ///  备注编辑
        /// </summary>
        public bool IsBeiZhuEdit { get; set; }
        /// <summary>
        ///  工程量
        /// </summary>
        public bool IsGongChengLiang { get; set; }
        /// <summary>
        ///  模板
        /// </summary>
        public bool IsMoBan { get; set; }
        /// <summary>
        /// 包含工具、机械费
        /// </summary>
        public bool IsGangJin { get; set; }
        /// <summary>
        /// 定额编辑
        /// </summary>
        public bool IsDingEEdit { get; set; }
        /// <summary>
        /// 输入计算式的状态下添加附表
        /// </summary>
        public bool IsFuBiao { get; set; }

        /// <summary>
        /// 定额切换单位，工程量不变，还是总价不变
        /// </summary>
        public bool IsDingEShuLock { get; set; }

        /// <summary>
        /// 材料价格编辑，开启消耗量追踪
        /// </summary>
        public bool IsQingDanTrace { get; set; }

        /// <summary>
        ///  回车键单元格输入完毕
        /// </summary>
        public bool IsInputByEnter { get; set; }
        /// <summary>
        /// 纵向拆分单元格
        /// </summary>
        public bool IsSpilitHorizon { get; set; }
        /// <summary>
        /// 汇总类型增加主材
        /// </summary>
        public bool IsZhuCai { get; set; }
        /// <summary>
        /// 汇总类型增加单价
        /// </summary>
        public bool IsDanJia { get; set; }
        /// <summary>
        /// 汇总类型增加独立费
        /// </summary>
        public bool IsDuLiFei { get; set; }
        /// <summary>
        /// 超长文本提醒
        /// </summary>
        public bool IsYouQiBaoWen { get; set; }
        /// <summary>
        /// 启动时显示各列
        /// </summary>
        public bool IsShowCol { get; set; }
        /// <summary>
        /// 启动时打开各列计算列
        /// </summary>
        public bool IsShowCal { get; set; }
        /// <summary>
        /// 启动时显示备注长规格
        /// </summary>
        public bool IsShowChangGuiLie { get; set; }
        /// <summary>
        /// 启动时显示备注长单位
        /// </summary>
        public bool IsChangGuiDw { get; set; }
        /// <summary>
        /// 工程量录入警报零值
        /// </summary>
        public bool IsAlertZero { get; set; }
        /// <summary>
        /// 回车后单元格为空
        /// </summary>
        public bool IsEnterBlank { get; set; }
        /// <summary>
        /// 退出后保存
        /// </summary>
        public bool IsSaveOnExit { get; set; }

        /// <summary>
        /// 异形截面
        /// </summary>
        public bool IsYiTiKu { get; set; }

        /// <summary>
        /// 空间配筋 
        /// </summary>
        public bool IsKongJian { get; set; }
        /// <summary>
        /// 异型 
        /// </summary>
        public bool IsYiXing { get; set; }

        /// <summary>
        /// 独立报价时保留指标价
        /// </summary>
        public bool IsOneCol { get; set; }

        /// <summary>
        /// 是否优先提取现行人材机
        /// </summary>
        public bool IsXianXingJia { get; set; }

        /// <summary>
        /// 机械组成匹配提示
        /// </summary>
        public bool IsJiXieZuCheng { get; set; }

        /// <summary>
         /// 清单定额冻结的列
        /// </summary> 
        public string QdFrozenCol { get; set; }
          /// <summary>
        /// 措施项目冻结的列
       /// </summary>
        public string CsFrozenCol { get; set; }

        /// <summary>
        /// 推荐使用自己的复表
        /// </summary>
        public bool IsAutoSelfFb { get; set; }

        /// <summary>
        /// 保留小数点位数
        /// </summary>
        public int GclDigital { get; set; }

        /// <summary>
        /// 按规则反算调差
        /// </summary>
        public bool IsAnGuiFan { get; set; }
        /// <summary>
        /// 暂存下放
        /// </summary>
        public bool IsZcXf { get; set; }

        /// <summary>
        /// 打开文件后建筑定额合一
        /// </summary>
        public bool IsDemczdhh { get; set; }

        /// <summary>
        /// 显示解释性数字(套)
        /// </summary>
        public bool IsShowJssxtsl { get; set; }

        /// <summary>
        /// 标底编制与定额工程量关联
        /// </summary>
        public bool IsQdDeGclRelate { get; set; }

        /// <summary>
        /// 功能区最小化
        /// </summary>
        public bool IsRibbonMin { get; set; }

        /// <summary>
        /// 从表格中限制3位数及以上最低计算的前后缀（脚本功能调试）
        /// </summary>
        public int UndoRedos { get; set; }
        /// <summary>
        /// 正常参照
        /// </summary>
        public int DwgcExistSwitch { get; set; }
        /// <summary>
        /// 编辑报表工具栏
        /// </summary>
        public bool IsYssBackColorMode { get; set; }
        /// <summary>
        /// 自动备份当前文件
        /// </summary>
        public bool IsAutoBombbox { get; set; }
        /// <summary>
        /// 初审决算
        /// </summary>
        public bool IsCsdj { get; set; }
        /// <summary>
        /// 云同步记录次数
        /// </summary>
        public bool IsSynchFileOpen { get; set; }
        /// <summary>
        /// 可输入编辑专业名称与专业脚本
        /// </summary>
        public bool IsEditZcAndZmMc { get; set; }
        /// <summary>
        /// 是否关闭造价通（安装结算）
        /// </summary>
        public bool IsElseSoftKill { get; set; }

        /// <summary>
        /// 云存储限制大小
        /// </summary>
        public double CloudSaveCapacity { get; set; }

        /// <summary>
        /// 是否启用套打功能
        /// </summary>
        public bool IsPrintWithWPF { get; set; }

        /// <summary>
        /// 是否删除清单与定额空行
        /// </summary>
        public bool IsDeleteEmptyRow { get; set; }

        /// <summary>
        /// 暂估价人材机明细项目也可编辑
        /// </summary>
        public bool IsZhdjEditRcj { get; set; }

        /// <summary>
        /// 上下空行不让粘贴到表头之后或表尾之前
        /// </summary>
        public bool IsDesUpAndDown { get; set; }

        /// <summary>
        /// 自定义版本启用：使用清单库名称及业主自编编码或项目目录名称
        /// </summary>
        public bool IsZdyVersion { get; set; }

        /// <summary>
        /// 自定义版本启用：验证版本号
        /// </summary>
        public string ZdyVersion { get; set; }

        /// <summary>
        /// 多行选中复制粘贴至最后行再粘贴
        /// </summary>
        public bool IsPasteToDown { get; set; }

        /// <summary>
        /// 打印日期
        /// </summary>
        public bool IsPrintDate { get; set; }

        /// <summary>
        /// 是否删除建筑结算无工程量子目的空行
        /// </summary>
        public bool IsDeleteEmptyJssRow { get; set; }

        /// <summary>
        /// 首页仅在普通造价表单文件打印
        /// </summary>
        public bool IsOnlyPageHeader { get; set; }

        /// <summary>
        /// 提高1.1行距
        /// </summary>
        public bool IsImproveSizeRow { get; set; }

        /// <summary>
        /// 项目目录停靠左侧
        /// </summary>
        public bool IsProjectDockLeft { get; set; }

        /// <summary>
        /// 显示主材设备¥传系数
        /// </summary>
        public bool IsShowZzsCols { get; set; }

        /// <summary>
        /// 标底可编辑消耗量差及差额的颜色
        /// </summary>
        public bool IsShowZcCXs { get; set; }

        /// <summary>
        /// 标底编辑用主材市场价替换消耗量差为空的系统报价
        /// </summary>
        public bool IsOkZcCXs { get; set; }

        /// <summary>
        /// 分页显示
        /// </summary>
        public bool IsPageShow { get; set; }

        /// <summary>
        /// 安装结算自动生成建筑结算
        /// </summary>
        public bool IsAutoAddToGclJss { get; set; }

        /// <summary>
        /// 行距设置文本
        /// </summary>
        public string StrImeModeSet{ get; set; }

        /// <summary>
        /// 复制提示
        /// </summary>
        public bool IsCopyTiShi { get; set; }

        /// <summary>
        /// 工程量子目发出警告
        /// </summary>
        public bool IsGclOneTiShi { get; set; }

        /// <summary>
        /// 插入同组人材机按顺序插入
        /// </summary>
        public bool IsAutoInsertQtZc { get; set; }

        /// <summary>
        /// 包含调差项目取定额管费及利润的生机小计 2014年06月17日03:00:00
        /// </summary>
        public bool IsCheckDwXxj { get; set; }

        /// <summary>
        /// 新添的子目替补原有相同的系数
        /// </summary>
        public bool IsCopyDeSameBl{ get; set; }
        /// <summary>
        /// 按单位工程不按清单生成对应的定额
        /// </summary>
        public bool IsDeAnQdGf { get; set; }

        /// <summary>
        /// 决算许设计编辑
        /// </summary>
        public bool IsJssEnterToNext{ get; set; }

        /// <summary>
        /// 全费用是否包含定额匹配模板中的定额编码
        /// </summary>
        public bool IsCheckDedwQd { get; set; }

        /// <summary>
        /// 决算收合状态
        /// </summary>
        public bool IsJssExpanded { get; set; }
    }
}
