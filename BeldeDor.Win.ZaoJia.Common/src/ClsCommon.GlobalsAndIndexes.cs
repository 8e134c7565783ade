/*
 * Holds program-wide state and fixed index values: three mutable public static fields for a serial
 * number, the software name and an unlock flag, plus several groups of integer constants. Each
 * group numbers its own set, starting at zero or one, so equal values appear in different groups
 * and mean different things.
 */
using System.Security.Cryptography;
using C1.Win.C1FlexGrid;
using System.Windows.Forms;
using System.Management;

/// <summary>
/// 公共函数类
/// </summary>
namespace BeldeDor.Win.ZaoJia.Common
{
    /// <summary>
    /// Any code can read or assign the static fields at any time; g_BolRuanJianJS starts as true
    /// until something sets it otherwise.
    /// </summary>
    public static class ClsCommon
    {

        // 序列号
        public static string g_StrSuoHao = string.Empty;

        // 软件名称
        public static string g_StrSoftName = "";

        // 软件是否解锁
        public static bool g_BolRuanJianJS = true;

        // 备注
        public const int BEIZHUIndex = 0;

        // 配比
        public const int PEIBIIndex = 1;

        // 单价
        public const int DANJIAIndex = 2;

        // 工程量
        public const int GCLIndex = 3;

        // 清单特征
        public const int QDTZIndex = 4;

        // 指引
        public const int ZHIYINIndex = 5;

        // 模板工具
        public const int MBGJIndex = 6;
        
        // 换算情况
        public const int HUANSUANQK = 7;

        // 工程概况
        public const int GCGKIndex = 0;

        // 费率设置
        public const int FLSZIndex = 1;

        // 分部分项
        public const int FBFXIndex = 2;

        // 措施项目
        public const int CSXMIndex = 3;

        // 其他项目
        public const int QTXMIndex = 4;

        // 人材机汇总
        public const int RCJHZIndex = 5;

        // 工程总价
        public const int GCZJIndex = 6;

        // 其他项目
        public const int AllQtxmIndex = 1;

        // 暂列金额
        public const int ZLJEIndex = 2;

        // 材料暂估单价
        public const int CLZGIndex = 3;

        // 专业工程暂估价
        public const int ZYGCZGIndex = 4;

        /// <summary>
        /// Part of the consecutive run from ZLJEIndex (2) to SPYQZIndex (9), so inserting a value
        /// here means renumbering those that follow.
        /// </summary>
        public const int FBRGYCLIndex = 5;

        public const int CBRZYCLIndex = 6;

        // 计日工
        public const int JRGIndex = 7;

        // 总承包服务费
        public const int ZCBFWFIndex = 8;

        /// <summary>
        /// Last value of the group opened by AllQtxmIndex, which gives nine values from 1 to 9.
        /// </summary>
        public const int SPYQZIndex = 9;

        // 定额
        public const int DEIndex = 0;

        // 清单
        public const int QDIndex = 1;

        // 措施清单
        public const int CSQDIndex = 2;

        /// <summary>
        /// Has the value 2, the same as CSQDIndex, so both cannot be case labels in one switch, and
        /// a comparison against either matches the same index.
        /// </summary>
        public const int FBJGIndex = 2;
    }
}
