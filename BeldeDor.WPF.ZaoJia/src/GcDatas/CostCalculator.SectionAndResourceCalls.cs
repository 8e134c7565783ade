/*
 * Works out which cost rows of one project a section recalculation touches, then runs either a
 * targeted recalculation or a full check-and-recalculate chain on that project. The project is
 * found by Guid in pData.gGcList, and each entry point returns an empty list or false when it is
 * not there. CalFenBu gathers row Ids: for a whole project, every summary row plus the range of
 * each Qdlb 0 summary row; for one section, the section, one earlier row and all their
 * descendants. When more than 100 matching rows are found, ValidateProperty runs the full chain
 * instead of CalDingEValue. Caught exceptions are logged and the project is flagged with
 * MarkErrorFlag.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Runtime.CompilerServices;
using BeldeDor.WPF.ZaoJia.Models;

namespace BeldeDor.WPF.ZaoJia.GcDatas
{
    /// <summary>
    /// 用于计算单位工程的工程量数据
    /// </summary>
    public partial class CostCalculator:ICalculate
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<int> CalFenBu(string GcGuid)
        {
            ZaoJia_Property tmpCurGc = null;

            // Returns an empty list when no project in gGcList has this Guid.
            if (pData.gGcList.Where(c => c.Guid == GcGuid).Any())
            {
                tmpCurGc = pData.gGcList.Where(c => c.Guid == GcGuid).FirstOrDefault();
                if (tmpCurGc == null) return new List<int>();
            }
            else return new List<int>();

            var ListYsid = new List<int>();

            // Only the Fbfx and DjCsxm collections are searched here, not ZjCsxm. Union drops
            // duplicates by the items' default equality, and the query is re-run each time
            // listYs4Gc is enumerated below.
            var listYs4Gc = from c in tmpCurGc.dwgc_data.gZhys.gDicFbfx
                            .Union(tmpCurGc.dwgc_data.gZhys.gDicDjCsxm)
                            select c;
            // Seeds the result with the Id of every summary row (IsHuizong) from both collections.
            ListYsid = listYs4Gc.Where(cc => cc.IsHuizong).Select(cc => cc.Id).ToList();

            // Each Qdlb 0 summary row adds its own range (itself, one earlier row and their
            // descendants) from the overload below.
            foreach (var fbc in listYs4Gc.Where(fb => fb.Qdlb == 0&&fb.IsHuizong))
            {
                ListYsid.AddRange(
                    CalFenBu(GcGuid,fbc)
                    );
            }
            // Ranges of neighbouring sections overlap, so Distinct keeps each Id once.
            ListYsid = ListYsid.Distinct().ToList();
            // Only collected rows at Fbcch 0 are counted. For example, 101 such rows run the full
            // chain, while exactly 100 still run CalDingEValue.
            var numCheckCal = listYs4Gc.Where(c => ListYsid.Contains(c.Id) && c.Fbcch == 0).Count();
            if (numCheckCal > 100)
            {
                // Neither branch's bool result is used; the collected Id list is returned either
                // way.
                ValidateProperty(tmpCurGc);
            }
            else
            {
                CalDingEValue(GcGuid, ListYsid);
            }
            return ListYsid;
        }

        /// <summary>
        /// 计算分部
        /// </summary>
        /// <param name="Fb">分部编号，安该编号向前查找，至前一章头部，如该 编号为第一章，汇总到本章尾部</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<int> CalFenBu(string GcGuid, CostItem3 Fb)
        {
            // Any exception in the lookup or range walk is caught below, so callers get an empty
            // list rather than an exception.
            try
            {
                #region 获取当前工程，并判断有效性
                ZaoJia_Property tmpCurGc = null;

                if (pData.gGcList.Where(c => c.Guid == GcGuid).Any())
                {
                    tmpCurGc = pData.gGcList.Where(c => c.Guid == GcGuid).FirstOrDefault();
                    if (tmpCurGc == null) return new List<int>();
                }
                else return new List<int>();
                #endregion

                var ListYsid = new List<int>();

                // Holds at most two rows: the first earlier row that ends the backward search, if
                // there is one, followed by Fb itself.
                List<CostItem3> lsYsFw = GetLeadingSiblings(tmpCurGc, Fb);

                ListYsid.AddRange(lsYsFw.Select(c => c.Id));
                // Direct children are also part of the descendants added on the next line; the
                // Distinct call folds the repeats.
                lsYsFw.ForEach(c => ListYsid.AddRange(c.Children.Select(child => child.Id)));
                lsYsFw.ForEach(c => ListYsid.AddRange(GetDescendants(c).Select(child => child.Id)));

                ListYsid = ListYsid.Distinct().ToList();
                return ListYsid;
            }
            catch (Exception ex)
            {
                // Flags the project and logs the message before an empty list is returned.
                MarkErrorFlag(GcGuid);
                GlobalZaoJia.WriteLog("计算工程信息失败！原因：" + ex.Message+"执行全部重算命令！");
                return new List<int>();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool CalFenBuValue(string GcGuid, CostItem3 Fb)
        {
            try
            {
                #region 获取当前工程，并判断有效性
                ZaoJia_Property tmpCurGc = null;
                if (pData.gGcList.Where(c => c.Guid == GcGuid).Any())
                {
                    tmpCurGc = pData.gGcList.Where(c => c.Guid == GcGuid).FirstOrDefault();
                    if (tmpCurGc == null) return false;
                }
                else return false;
                #endregion

                List<int> ListYsid = new List<int>();

                // Reuses the single-section range from the overload above.
                ListYsid = CalFenBu(GcGuid, Fb);

                // Unlike the whole-project CalFenBu, this search also includes the ZjCsxm
                // collection, and the count below is not limited to Fbcch 0 rows.
                var listYs4Gc = from c in tmpCurGc.dwgc_data.gZhys.gDicFbfx.Union(tmpCurGc.dwgc_data.gZhys.gDicZjCsxm)
                                    .Union(tmpCurGc.dwgc_data.gZhys.gDicDjCsxm)
                                select c;

                var numCheckCal = listYs4Gc.Where(c => ListYsid.Contains(c.Id)).Count();

                // More than 100 matched rows switches to the full chain over the whole project;
                // otherwise only the collected Ids are recalculated.
                if (numCheckCal > 100)
                {
                    return ValidateProperty(tmpCurGc);
                }

                return CalDingEValue(GcGuid, ListYsid);
            }
            catch (Exception ex)
            {
                MarkErrorFlag(GcGuid);
                GlobalZaoJia.WriteLog("计算工程信息失败！原因：" + ex.Message + "执行全部重算命令！");
                return false;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool ValidateProperty(ZaoJia_Property dwgc)
        {
            try
            {
                string strEditCheckResult = string.Empty;
                // A non-empty result from ValidatePropertyData means the data failed its checks,
                // and no calculation step runs.
                strEditCheckResult = ValidatePropertyData(dwgc);
                if (strEditCheckResult != "")
                {
                    MessageBox.Show("造价有误:" + strEditCheckResult + ",请调整！！！", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    GlobalZaoJia.WriteLog("造价有误:" + strEditCheckResult + ",请调整！！！");
                    GcDataInitial.SetEditFlagErrorFirtHang(dwgc);
                    return false;
                }

                #region 预处理，计算工程对象数据
                // The combined row list and the Dezc list are built once and shared by the steps
                // that take them.
                List<CostItem3> ListYs = dwgc.dwgc_data.gZhys.gDicFbfx.Union(dwgc.dwgc_data.gZhys.gDicZjCsxm).Union(dwgc.dwgc_data.gZhys.gDicDjCsxm).ToList();
                List<CostItem> ListRcj = dwgc.dwgc_data.gZhys.gDicDezc;
                #endregion

                #region 执行全部计算

                // Every step below returns an empty string on success. The steps run in this fixed
                // order, and a non-empty message stops the chain: it is shown in a message box,
                // logged, and the project is marked with SetEditFlagErrorFirtHang.
                string strCheck = string.Empty;

                strCheck = RecalculateProperty(dwgc);
                if (strCheck != "")
                {
                    MessageBox.Show("计算公式时失败！提示：" + strCheck + "！", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    GlobalZaoJia.WriteLog("计算公式时失败！:" + strCheck + "！");
                    GcDataInitial.SetEditFlagErrorFirtHang(dwgc);
                    return false;
                }

                strCheck = CheckProperty(dwgc);
                if (strCheck != "")
                {
                    MessageBox.Show("计算主材用量及价格时出现异常！提示：" + strCheck + "！", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    GlobalZaoJia.WriteLog("计算主材用量及价格时出现异常！:" + strCheck + "！");
                    GcDataInitial.SetEditFlagErrorFirtHang(dwgc);
                    return false;
                }

                // Receives both the combined row list and the Dezc list built above.
                strCheck = CalculateGcCost(dwgc, ListYs, ListRcj);
                if (strCheck != "")
                {
                    MessageBox.Show("计算人材机：" + strCheck + "爱你出现异常！", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    GlobalZaoJia.WriteLog("计算人材机：" + strCheck + "爱你出现异常！");
                    GcDataInitial.SetEditFlagErrorFirtHang(dwgc);
                    return false;
                }
                // This call and the ones at the later CalculateCost steps use three different
                // overloads: a flag only, the row and Dezc lists, and the row list with a flag.
                strCheck = CalculateCost(dwgc, false);
                if (strCheck != "")
                {
                    MessageBox.Show("计算主材单价或价差失败！：" + strCheck + "！", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    GlobalZaoJia.WriteLog("计算主材单价或价差失败：" + strCheck + "！");
                    GcDataInitial.SetEditFlagErrorFirtHang(dwgc);
                    return false;
                }
                strCheck = Calculate(dwgc);
                if (strCheck != "")
                {
                    MessageBox.Show("计算单价出现异常：" + strCheck + "！", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    GlobalZaoJia.WriteLog("计算单价出现异常：" + strCheck + "！");
                    GcDataInitial.SetEditFlagErrorFirtHang(dwgc);
                    return false;
                }
                strCheck = CalculateCost(dwgc, ListYs, ListRcj);
                if (strCheck != "")
                {
                    MessageBox.Show("处理非定额人材机时出现异常：" + strCheck + "！", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    GlobalZaoJia.WriteLog("处理非定额人材机时出现异常：" + strCheck + "！");
                    GcDataInitial.SetEditFlagErrorFirtHang(dwgc);
                    return false;
                }
                strCheck = CalCsfxm(dwgc);
                if (strCheck != "")
                {
                    MessageBox.Show("计算汇总价时出现异常：" + strCheck + "！", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    GlobalZaoJia.WriteLog("计算汇总价时出现异常：" + strCheck + "！");
                    GcDataInitial.SetEditFlagErrorFirtHang(dwgc);
                    return false;
                }
                strCheck = CalculateCost(dwgc, ListYs, true);
                if (strCheck != "")
                {
                    MessageBox.Show("计算费用时出现异常：" + strCheck + "！", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    GlobalZaoJia.WriteLog("计算费用时出现异常：" + strCheck + "！");
                    GcDataInitial.SetEditFlagErrorFirtHang(dwgc);
                    return false;
                }
                #endregion
                return true;
            }
            catch (Exception ex)
            {
                // An exception in any step is reported and flagged the same way as a returned
                // failure message.
                MessageBox.Show("计算时出现异常：" + ex.Message + "！", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                GlobalZaoJia.WriteLog("计算时出现异常:" + ex.Message + "！");
                GcDataInitial.SetEditFlagErrorFirtHang(dwgc);
                return false;
            }
        }

        /// <summary>
        /// 向前查找当前分部所属的起始项，并与当前分部一起返回
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<CostItem3> GetLeadingSiblings(ZaoJia_Property curGc, CostItem3 fb)
        {
            ObservableCollection<CostItem3> listYs = null;
            // Qdlb values 0, 1 and 2 pick the Fbfx, DjCsxm and ZjCsxm collections. Any other value
            // leaves listYs null, so IndexOf throws, and the callers' catch blocks log the
            // exception.
            if (fb.Qdlb == 0)
            {
                listYs = curGc.dwgc_data.gZhys.gDicFbfx;
            }
            if (fb.Qdlb == 1)
            {
                listYs = curGc.dwgc_data.gZhys.gDicDjCsxm;
            }
            if (fb.Qdlb == 2)
            {
                listYs = curGc.dwgc_data.gZhys.gDicZjCsxm;
            }

            int index = listYs.IndexOf(fb);
            var result = new List<CostItem3>();
            // The loop runs down to and including the row at index 0. If fb is not in the
            // list, index is -1 and no sibling is added.
            for (int i = index - 1; i >= 0; i--)
            {
                var item = listYs[i];
                // Stops at the first earlier row that is at the same level or shallower (Fbcch <=
                // fb.Fbcch), or that has Fbcch 0. Only that one row is returned with fb. For
                // example, with fb at Fbcch 2, rows at depth 3 are skipped and the first row at
                // depth 2 or 1 ends the search.
                if (!(item.Fbcch > fb.Fbcch) || item.Fbcch == 0)
                {
                    result.Add(item);
                    break;
                }
            }
            // Fb is always the last entry, even when no earlier row matched.
            result.Add(fb);
            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<CostItem3> GetAncestors(CostItem3 item)
        {
            // Recursion adds the farthest ancestor first. For example, an item with parent P whose
            // parent is G gives [G, P]. A root item gives an empty list.
            var result = new List<CostItem3>();
            if (item.Parent != null)
            {
                result.AddRange(GetAncestors(item.Parent));
                result.Add(item.Parent);
            }
            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<CostItem3> GetDescendants(CostItem3 item)
        {
            // Depth-first pre-order: each child is followed by its whole subtree. For example,
            // children A(A1) and B give [A, A1, B]. The item itself is not included.
            var result = new List<CostItem3>();
            foreach (CostItem3 child in item.Children)
            {
                result.Add(child);
                result.AddRange(GetDescendants(child));
            }
            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool CalGcxxSwitch(string GcGuid)
        {
            ZaoJia_Property tmpCurGc = null;
            // The project lookup only checks that it exists; the recalculation itself is left to
            // CalAll.
            if (pData.gGcList.Where(c => c.Guid == GcGuid).Any())
            {
                tmpCurGc = pData.gGcList.Where(c => c.Guid == GcGuid).FirstOrDefault();
                if (tmpCurGc == null) return false;
            }
            else return false;

            // The two flags are passed through to CalAll as they stand.
            return CalAll(GcGuid, false, true);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool CalRCJSl(string GcGuid, int IntYsid, decimal Desl = 0)
        {            
            // None of the CalRCJSl overloads reads its arguments; each returns true.
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool CalRCJSl(List<CostItem> ListDezc,decimal Desl=0)
        {
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool CalRCJSl(CostItem rcj, decimal Desl=0)
        {
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool CalRCJSl(List<CostItem> ListDezc)
        {
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool CalRCJDezc(string GcGuid, List<CostItem> ListDezc)
        {
            // Collects the distinct owning rows (DePe) that are CostItem3 and hands them to the
            // CalDingEValue overload that takes rows rather than Ids. Entries whose DePe is not a
            // CostItem3 are skipped.
            var ListPE = ListDezc.Where(c => c.DePe is CostItem3).Select(c => (CostItem3)c.DePe).Distinct().ToList();
            return CalDingEValue(GcGuid, ListPE);
        }
    }
}
