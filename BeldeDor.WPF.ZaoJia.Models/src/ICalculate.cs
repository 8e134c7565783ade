using System.Collections.Generic;

#if ZAOJIADB
namespace BeldeDor.Win.ZaoJiaDb.Models
#elif ZAOJIA
namespace BeldeDor.Win.ZaoJia.Models
#elif ZAOJIASJ
namespace BeldeDor.Win.ZaoJiaSJ.Models
#else
namespace BeldeDor.WPF.ZaoJia.Models
#endif
{
    /// <summary>
    /// Calculation engine for one project. Most overloads of a calculation return either the
    /// affected ids as List&lt;int&gt; or a bool result.
    /// </summary>
    public interface ICalculate
    {

         XmProject_Data pData { get; set; }
         bool g_BolAddTSInfo { get; set; }
         /// <summary>
         /// Default argument values are compiled into each caller, so changing them here needs
         /// callers to be rebuilt.
         /// </summary>
#if ZAOJIADB
         bool CalAll(string GcGuid, object FrmPgr = null, bool bolShowTiShi = true, bool bolUpdateProManager = true);
#else
         bool CalAll(string GcGuid, bool isCommand = false, bool bolShowTiShi = true);
#endif
         List<int> CalCsRate(string GcGuid, ZaoJia_GC_Zhys Cs);
         List<int> CalCsRate(string GcGuid, List<int> ListYsid);
         bool CalCsRate(string GcGuid, bool bolcalGcfy = true);
         List<int> CalDingE(string GcGuid, ZaoJia_GC_Zhys DingE);
         List<int> CalDingE(string GcGuid, List<ZaoJia_GC_Zhys> ListZhys);
         bool CalDingE(string GcGuid);
         bool CalDingEValue(string GcGuid, ZaoJia_GC_Zhys DingE);
         bool CalDingEValue(string GcGuid, List<int> ListYsid);
         bool CalDingEValue(string GcGuid, List<ZaoJia_GC_Zhys> ListZhys);
         bool CalDingEValue(string GcGuid);
         List<int> CalFenBu(string GcGuid);
         List<int> CalFenBu(string GcGuid, ZaoJia_GC_Zhys Fb);
         bool CalFenBuValue(string GcGuid, ZaoJia_GC_Zhys Fb);
        /// <summary>
        /// 重新计算该工程的 混合料，砼等信息是否被引用，用于页面开关
        /// </summary>
        /// <param name="GcGuid">工程guid</param>
         bool CalGcxxSwitch(string GcGuid);
         List<int> CalQingDan(string GcGuid, ZaoJia_GC_Zhys Qd);
         List<int> CalQingDan(string GcGuid, List<int> ListYsid);
         List<int> CalQingDan(string GcGuid, List<ZaoJia_GC_Zhys> ListQd);
         bool CalQingDan(string GcGuid);
         bool CalQingDanValue(string GcGuid, ZaoJia_GC_Zhys Qd);
         bool CalQingDanValue(string GcGuid, List<ZaoJia_GC_Zhys> ListQd);
         bool CalQingDanValue(string GcGuid);
        /// <summary>
        /// 根据工程修改其他项目开关和表格开关状态
        /// </summary>
        /// <param name="GcGuid">工程</param>
        /// <param name="SelIndex">默认0工程改变， 1 为修改相应字段后立即执行</param>
         bool CalQtxmSwitch(string GcGuid, int SelIndex = 0);
        /// <summary>
        /// 计算人材机的数量
        /// </summary>
         bool CalRCJSl(string GcGuid, int IntYsid, decimal Desl = 0);
         /// <summary>
         /// A call with only the list binds to CalRCJSl(List&lt;ZaoJia_GC_Dezc&gt;), not to this
         /// overload with Desl defaulted to 0.
         /// </summary>
         bool CalRCJSl(List<ZaoJia_GC_Dezc> ListDezc, decimal Desl = 0);
         bool CalRCJSl(ZaoJia_GC_Dezc rcj, decimal Desl = 0);
         bool CalRCJSl(List<ZaoJia_GC_Dezc> ListDezc);
         #region 计算状态开关
         /// <summary>
         /// 计算状态开关
         /// </summary>
         /// <param name="SelIndex">当前被选择了的TAB下标</param>
         /// <param name="ListQfid">要计算的清单Id</param>
         /// <param name="GcGuid">工程Guid</param>
         bool CalTabSwitch(int SelIndex, string GcGuid, List<int> ListQfid = null);
         #endregion

         #region 计算
         /// <summary>
         /// 第一步设置工程数据对象
         /// </summary>
         void SetProjectData(XmProject_Data xm);
         #region 更新汇总工程造价信息
         /// <summary>
         /// 根据设置显示相应的预算书
         /// </summary>
         void UpdateDWGCZJ();
         #endregion 更新汇总工程造价信息
         #region 计算工程累计设数
         /// <summary>
         /// 计算工程累计设数
         /// </summary>
         bool CalGcljss(string GcGuid, ZaoJia_GC_Zhys zhysitem);
         #endregion

         List<int> GetRcjRelateYsid(ZaoJia_Property dwgc);

         #region 计算定额
         /// <summary>
         /// 计算定额
         /// </summary>
         bool CalRCJDezc(string GcGuid, List<ZaoJia_GC_Dezc> ListDezc);
         /// <summary>
         /// 计算具体的机械或者配比费 --CalRCJDezc调用
         /// </summary>
         decimal JisuanJxOrPbDej(List<ZaoJia_GC_Dezc> dezclist, int intlx,decimal decqtfl= 0);

         #endregion

         #region 分析随机项序号
         /// <summary>
         /// 分析随机项序号
         /// </summary>
         /// <param name="ListZhys">处理集合</param>
         /// <param name="ListZhysParent">总集合</param>
         /// <returns>成功返回true 失败返回false</returns>
         bool FenXiSJXH(System.Collections.ObjectModel.ObservableCollection<ZaoJia_GC_Zhys> ListZhys, List<ZaoJia_GC_Zhys> ListZhysParent);
#endregion
         #region 计算机械使用费汇总
         /// <summary>
         /// 计算机械使用费汇总
         /// </summary>
         ZaoJia_GC_RcjHz CalJxysj(ZaoJia_Property dwgc, ZaoJia_GC_Jxysj calJxysj);
         #endregion

         #region 计算材料使用费汇总
         /// <summary>
         /// 计算材料使用费汇总
         /// </summary>
         ZaoJia_GC_RcjHz CalClYsj(ZaoJia_Property dwgc, ZaoJia_GC_Clysj calclYsj);
         #endregion
         #endregion

    }
}
