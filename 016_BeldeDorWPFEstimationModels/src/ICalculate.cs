using System.Collections.Generic;

namespace BeldeDor.WPF.Estimation.Models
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
         bool CalAll(string GcGuid, bool ShowProcess = false, bool bolShowTiShi = true);
         List<int> CalCsRate(string GcGuid, CostItem2 Cs);
         List<int> CalCsRate(string GcGuid, List<int> ListYsid);
         bool CalCsRate(string GcGuid, bool bolcalGcfy = true);
         List<int> CalDingE(string GcGuid, CostItem2 DingE);
         List<int> CalDingE(string GcGuid, List<CostItem2> ListZhys);
         bool CalDingE(string GcGuid);
         bool CalDingEValue(string GcGuid, CostItem2 DingE);
         bool CalDingEValue(string GcGuid, List<int> ListYsid);
         bool CalDingEValue(string GcGuid, List<CostItem2> ListZhys);
         bool CalDingEValue(string GcGuid);
         List<int> CalFenBu(string GcGuid);
         List<int> CalFenBu(string GcGuid, CostItem2 Fb);
         bool CalFenBuValue(string GcGuid, CostItem2 Fb);
        /// <summary>
        /// 重新计算该工程的 混合料，砼等信息是否被引用，用于页面开关
        /// </summary>
        /// <param name="GcGuid">工程guid</param>
         bool CalGcxxSwitch(string GcGuid);
         List<int> CalQingDan(string GcGuid, CostItem2 Qd);
         List<int> CalQingDan(string GcGuid, List<int> ListYsid);
         List<int> CalQingDan(string GcGuid, List<CostItem2> ListQd);
         bool CalQingDan(string GcGuid);
         bool CalQingDanValue(string GcGuid, CostItem2 Qd);
         bool CalQingDanValue(string GcGuid, List<CostItem2> ListQd);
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
         /// A call with only the list binds to CalRCJSl(List&lt;ResourceItem&gt;), not to this
         /// overload with Desl defaulted to 0.
         /// </summary>
         bool CalRCJSl(List<ResourceItem> ListDezc, decimal Desl = 0);
         bool CalRCJSl(ResourceItem rcj, decimal Desl = 0);
         bool CalRCJSl(List<ResourceItem> ListDezc);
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
         bool CalGcljss(string GcGuid, CostItem2 zhysitem);
         #endregion

         List<int> GetRcjRelateYsid(ZaoJia_Property dwgc);

         #region 计算定额
         /// <summary>
         /// 计算定额
         /// </summary>
         bool CalRCJDezc(string GcGuid, List<ResourceItem> ListDezc);
         /// <summary>
         /// 计算具体的机械或者配比费 --CalRCJDezc调用
         /// </summary>
         decimal JisuanJxOrPbDej(List<ResourceItem> dezclist, int intlx,decimal decqtfl= 0);

         #endregion

         #region 分析随机项序号
         /// <summary>
         /// 分析随机项序号
         /// </summary>
         /// <param name="ListZhys">处理集合</param>
         /// <param name="ListZhysParent">总集合</param>
         /// <returns>成功返回true 失败返回false</returns>
         bool FenXiSJXH(System.Collections.ObjectModel.ObservableCollection<CostItem2> ListZhys, List<CostItem2> ListZhysParent);
#endregion
         #region 计算机械使用费汇总
         /// <summary>
         /// 计算机械使用费汇总
         /// </summary>
         ZaoJia_GC_RcjHz CalJxysj(ZaoJia_Property dwgc, CostInputData calJxysj);
         #endregion

         #region 计算材料使用费汇总
         /// <summary>
         /// 计算材料使用费汇总
         /// </summary>
         ZaoJia_GC_RcjHz CalClYsj(ZaoJia_Property dwgc, CostItem calclYsj);
         #endregion
         #endregion

    }
}
