/*
 * Recalculates cost data for one project, found by matching a GUID against pData.gGcList, with the
 * work limited to a set of Ysid row ids. The overloads that take rows or bill (QingDan) rows first
 * turn their input into such an id list and then hand it to CalDingEValue(string, List<int>). That
 * method runs the per-id quantity and bill steps, then a fixed chain of calculation steps that
 * stops at the first step returning a non-empty message. A step failure shows a message box,
 * writes a log entry and sets the project's error edit flag; an exception is only logged and
 * flagged, then turns into false or an empty list. The ids for a bill come from the bill row and
 * its children, plus the nearest qualifying row above it and that row's children.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using BeldeDor.WPF.ZaoJia.Models;

namespace BeldeDor.WPF.ZaoJia.GcDatas
{
    /// <summary>
    /// 计算造价
    /// </summary>
    public partial class CostCalculator : ICalculate
    {
        /// <summary>
        /// 以一个定额值为根节点进行计算
        /// </summary>
        public bool CalDingEValue(string GcGuid, List<int> ListYsid)
        {
            try
            {
                string Msg = string.Empty;
                ZaoJia_Property dwgc = null;
                // When no project matches GcGuid, the method returns false at once, without
                // logging or flagging anything.
                if (pData.gGcList.Where(x => x.dwgc_data.dwgc_guid == GcGuid).Any())
                {
                    dwgc = pData.gGcList.Where(x => x.dwgc_data.dwgc_guid == GcGuid).FirstOrDefault();
                    if (dwgc == null) return false;
                }
                else return false;
                // Distinct().ToList() builds a new list, so the caller's list is not changed, and
                // duplicate ids are processed only once.
                ListYsid = ListYsid.Distinct().ToList();
                // Union is lazy and also drops duplicate items, so each later query enumerates the
                // three collections in their current state, in the order Fbfx, ZjCsxm, DjCsxm.
                IEnumerable<CostItem3> ListQd = dwgc.dwgc_data.gZhys.gDicFbfx.Union(dwgc.dwgc_data.gZhys.gDicZjCsxm).Union(dwgc.dwgc_data.gZhys.gDicDjCsxm);
                // For large batches the whole project is validated instead. For example, 150 ids
                // of which 120 match rows with Fbcch == 0 take this path, while 150 ids with only
                // 80 such matches continue below. The count is of matching rows, so an id present
                // in two collections counts twice.
                if (ListYsid.Count > 100)
                {
                    if (ListQd.Where(x => ListYsid.Contains(x.Ysid) && x.Fbcch == 0).ToList().Count > 100)
                    {
                        return ValidateProperty(dwgc);
                    }
                }
                // Every id goes through CalRCJSl before any id reaches the single-id CalQingDan
                // call below, so the bill step sees all the updated quantities.
                ListYsid.ToList().ForEach(x =>
                {
                    CalRCJSl(GcGuid, x);
                });
                ListYsid.ToList().ForEach(x =>
                {
                    CalQingDan(GcGuid, new List<int> { x });
                });
                ListYsid = ListYsid.Distinct().ToList();
                // The steps from here run in a fixed order, and each one depends on the results of
                // the step before it. A non-empty message from any step shows a box, logs, flags
                // the project and returns false, so none of the later steps run.
                Msg = PrepareGcData(dwgc, ListYsid);
                if (Msg != "")
                {
                    MessageBox.Show("计算安装定额，出错：" + Msg + "。校验计算公式和按照规范重新计算。", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    GlobalZaoJia.WriteLog("计算安装定额，出错：" + Msg + "。校验计算公式和按照规范重新计算。"); GcDataInitial.SetEditFlagErrorFirtHang(dwgc);
                    return false;
                }
                
                // Both selections are materialised after PrepareGcData, so they reflect the
                // collections in their prepared state, and the same snapshots are passed to both
                // CalculateCost calls.
                var listSelZhys = ListQd.Where(x => ListYsid.Contains(x.Ysid)).ToList();
                var listSelDezcs = dwgc.dwgc_data.gZhys.gDicDezc.Where(x => ListYsid.Contains(x.Ysid)).ToList();
                Msg = CalculateGcCost(dwgc, listSelZhys, listSelDezcs);
                if (Msg != "")
                {
                    MessageBox.Show("计算安装定额，出错：" + Msg + "。校验计算公式和按照规范重新计算。", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    GlobalZaoJia.WriteLog("计算安装定额，出错：" + Msg + "。校验计算公式和按照规范重新计算。"); GcDataInitial.SetEditFlagErrorFirtHang(dwgc);
                    return false;
                }
                Msg = CalcDezcPrices(dwgc, false, ListYsid);
                if (Msg != "")
                {
                    MessageBox.Show("计算安装定额，出错：" + Msg + "。校验计算公式和按照规范重新计算。", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    GlobalZaoJia.WriteLog("计算安装定额，出错：" + Msg + "。校验计算公式和按照规范重新计算。"); GcDataInitial.SetEditFlagErrorFirtHang(dwgc);
                    return false;
                }
                Msg = ApplyDezcFlags(dwgc, ListYsid);
                if (Msg != "")
                {
                    MessageBox.Show("计算安装定额，出错：" + Msg + "。校验计算公式和按照规范重新计算。", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    GlobalZaoJia.WriteLog("计算安装定额，出错：" + Msg + "。校验计算公式和按照规范重新计算。"); GcDataInitial.SetEditFlagErrorFirtHang(dwgc);
                    return false;
                }
                Msg = CalculateCost(dwgc, listSelZhys, listSelDezcs);
                if (Msg != "")
                {
                    MessageBox.Show("计算安装定额，出错：" + Msg + "。校验计算公式和按照规范重新计算。", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    GlobalZaoJia.WriteLog("计算安装定额，出错：" + Msg + "。校验计算公式和按照规范重新计算。"); GcDataInitial.SetEditFlagErrorFirtHang(dwgc);
                    return false;
                }
                Msg = RecalculateCosts(dwgc, ListYsid);
                if (Msg != "")
                {
                    MessageBox.Show("计算安装定额，出错：" + Msg + "。校验计算公式和按照规范重新计算。", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    GlobalZaoJia.WriteLog("计算安装定额，出错：" + Msg + "。校验计算公式和按照规范重新计算。"); GcDataInitial.SetEditFlagErrorFirtHang(dwgc);
                    return false;
                }
                // This second CalculateCost pass runs after RecalculateCosts, so it works on the
                // recalculated values, using the overload that takes only the rows and false.
                Msg = CalculateCost(dwgc, listSelZhys, false);
                if (Msg != "")
                {
                    MessageBox.Show("计算安装定额，出错：" + Msg + "。校验计算公式和按照规范重新计算。", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    GlobalZaoJia.WriteLog("计算安装定额，出错：" + Msg + "。校验计算公式和按照规范重新计算。"); GcDataInitial.SetEditFlagErrorFirtHang(dwgc);
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                // Exceptions flag and log the project but show no message box, unlike the step
                // failures above.
                MarkErrorFlag(GcGuid);
                GlobalZaoJia.WriteLog("计算安装定额，出错：" + ex.Message + "。校验计算公式和按照规范重新计算。");
                return false;
            }
}

        /// <summary>
        /// Looks up the project by GUID and sets its error edit flag. It returns quietly when no
        /// project matches, so catch blocks can call it with an unknown GUID.
        /// </summary>
        private void MarkErrorFlag(string GcGuid)
        {
            string Msg = string.Empty;
            ZaoJia_Property dwgc = null;
            if (pData.gGcList.Where(x => x.dwgc_data.dwgc_guid == GcGuid).Any())
            {
                dwgc = pData.gGcList.Where(x => x.dwgc_data.dwgc_guid == GcGuid).FirstOrDefault();
                if (dwgc == null)
                {
                    return;
                }
            }
            else
            {
                return;
            }
            GcDataInitial.SetEditFlagErrorFirtHang(dwgc);
        }

        /// <summary>
        /// 计算带选定的定额子目
        /// </summary>
        public bool CalDingEValue(string GcGuid, List<CostItem3> ListZhys)
        {
            try
            {
                string Msg = string.Empty;
                ZaoJia_Property dwgc = null;
                if (pData.gGcList.Where(x => x.dwgc_data.dwgc_guid == GcGuid).Any())
                {
                    dwgc = pData.gGcList.Where(x => x.dwgc_data.dwgc_guid == GcGuid).FirstOrDefault();
                    if (dwgc == null)
                        return false;
                }
                else return false;
                // The lookup above serves only to return false early for an unknown GUID. The rows
                // are reduced to their Ysid values, and the callee removes any duplicates. An
                // exception here is logged without setting the flag.
                var Ysids = ListZhys.Select(x => x.Ysid).ToList();
                return this.CalDingEValue(GcGuid, Ysids);
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("计算安装定额，出错：" + ex.Message + "。校验计算公式和按照规范重新计算。");
                return false;
            }
            
        }

        /// <summary>
        /// 计算可能带有选定的计算
        /// </summary>
        public bool CalDingEValue(string GcGuid)
        {
            try
            {
                string Msg = string.Empty;
                ZaoJia_Property dwgc = null;
                if (pData.gGcList.Where(x => x.dwgc_data.dwgc_guid == GcGuid).Any())
                {
                    dwgc = pData.gGcList.Where(x => x.dwgc_data.dwgc_guid == GcGuid).FirstOrDefault();
                    if (dwgc == null) return false;
                }
                else return false;
                // Validates the whole project, the same path taken for large batches in the
                // id-list overload.
                return ValidateProperty(dwgc);
            }
            catch (Exception ex)
            {
                MarkErrorFlag(GcGuid);
                GlobalZaoJia.WriteLog("计算安装定额，出错：" + ex.Message + "。校验计算公式和按照规范重新计算。");
                return false;
            }
        }
        /// <summary>
        /// 清单，根据清单定额子目，可能是带有自由定额和手工定额子目的汇总
        /// </summary>
        public List<int> CalQingDan(string GcGuid, CostItem3 Qd)
        {
            try
            {
                string Msg = string.Empty;
                ZaoJia_Property dwgc = null;
                if (pData.gGcList.Where(x => x.dwgc_data.dwgc_guid == GcGuid).Any())
                {
                    dwgc = pData.gGcList.Where(x => x.dwgc_data.dwgc_guid == GcGuid).FirstOrDefault();
                    if (dwgc == null) return new List<int>();
                }
                else return new List<int>();
                List<int> ListYsId = new List<int>();
                // Ids can repeat, for example when the row above is also a child, so they are
                // deduplicated before being returned.
                ListYsId.AddRange(CollectQingDanIds(dwgc, Qd));
                ListYsId = ListYsId.Distinct().ToList();
                return ListYsId;
            }
            catch (Exception ex)
            {
                MarkErrorFlag(GcGuid);
                GlobalZaoJia.WriteLog("计算安装定额，出错：" + ex.Message + "。校验计算公式和按照规范重新计算。");
                return new List<int>();
            }
            
        }

        public List<int> CalQingDan(string GcGuid, List<int> ListYsid)
        {
            return null;
        }

        /// <summary>
        /// 清单，根据带有自由定额和手工定额子目的清单指定的清单，获取清单涉及的汇总
        /// </summary>
        public List<int> CalQingDan(string GcGuid, List<CostItem3> ListQd)
        {
            List<int> ListYsId = new List<int>();
            foreach (var item in ListQd)
            {
                // Each bill is looked up and collected on its own. A bill that throws contributes
                // an empty list while the remaining bills still count.
                ListYsId.AddRange(CalQingDan(GcGuid, item));
            }
            ListYsId = ListYsId.Distinct().ToList();
            return ListYsId;
        }

        public bool CalQingDan(string GcGuid)
        {
            return true;
        }

        /// <summary>
        /// 清单，根据带有自由定额和手工定额子目的清单指定的清单，更新清单和清单涉及的汇总
        /// </summary>
        public bool CalQingDanValue(string GcGuid, CostItem3 Qd)
        {
            try
            {
                string Msg = string.Empty;
                ZaoJia_Property dwgc = null;
                if (pData.gGcList.Where(x => x.dwgc_data.dwgc_guid == GcGuid).Any())
                {
                    dwgc = pData.gGcList.Where(x => x.dwgc_data.dwgc_guid == GcGuid).FirstOrDefault();
                    if (dwgc == null) return false;
                }
                else return false;
                // Wraps the single bill in a list and delegates to the list overload, which
                // gathers its ids and runs the full recalculation.
                List<CostItem3> ListQd = new List<CostItem3>();
                ListQd.Add(Qd);
                return CalQingDanValue(GcGuid, ListQd);
            }
            catch (Exception ex)
            {
                MarkErrorFlag(GcGuid);
                GlobalZaoJia.WriteLog("计算安装定额，出错：" + ex.Message + "。校验计算公式和按照规范重新计算。");
                return false;
            }
        }

        /// <summary>
        /// Qdlb picks the collection that holds the bill: 0 is Fbfx, 1 is DjCsxm and 2 is ZjCsxm.
        /// Any other value leaves Rows null, so IndexOf throws and the calling overload's catch
        /// returns an empty list.
        /// </summary>
        private List<int> CollectQingDanIds(ZaoJia_Property dwgc_data, CostItem3 Qd)
        {
            ObservableCollection<CostItem3> Rows = null;
            if (Qd.Qdlb == 0)
            {
                Rows = dwgc_data.dwgc_data.gZhys.gDicFbfx;
            }
            if (Qd.Qdlb == 1)
            {
                Rows = dwgc_data.dwgc_data.gZhys.gDicDjCsxm;
            }
            if (Qd.Qdlb == 2)
            {
                Rows = dwgc_data.dwgc_data.gZhys.gDicZjCsxm;
            }
            // If Qd is not in Rows, IndexOf gives -1, the backward scan is skipped, and only Qd
            // and its children are collected.
            var Index = Rows.IndexOf(Qd);
            List<int> ListYsid = new List<int>();
            // Scans upward from the row just above Qd and takes the first row that passes
            // IsLittleQd(row, false) or has Fbcch == 0, together with its direct children, then
            // stops. For example, with Qd at index 5, row 4 not qualifying and row 3 qualifying,
            // row 3 and its children are collected. If no row qualifies, nothing is added from
            // above.
            for (int i = Index - 1; i >= 0; i--)
            {
                if (GcDataInitial.IsLittleQd(Rows[i], false) || Rows[i].Fbcch == 0)
                {
                    ListYsid.Add(Rows[i].Ysid);
                    ListYsid.AddRange(Rows[i].Children.Select(x => x.Ysid));
                    break;
                }
            }
            // Qd and its direct children are always included; only one level of Children is read.
            ListYsid.Add(Qd.Ysid);
            ListYsid.AddRange(Qd.Children.Select(x => x.Ysid));
            return ListYsid;
        }

        /// <summary>
        /// 清单，根据带有自由定额和手工定额子目的清单指定的清单，更新清单和清单涉及的汇总
        /// </summary>
        public bool CalQingDanValue(string GcGuid, List<CostItem3> ListQd)
        {
            try
            {
                string Msg = string.Empty;
                ZaoJia_Property dwgc = null;
                if (pData.gGcList.Where(x => x.dwgc_data.dwgc_guid == GcGuid).Any())
                {
                    dwgc = pData.gGcList.Where(x => x.dwgc_data.dwgc_guid == GcGuid).FirstOrDefault();
                    if (dwgc == null) return false;
                }
                else return false;
                // Ids from all bills are merged and deduplicated before one call to CalDingEValue,
                // so rows shared by several bills are calculated once. An empty ListQd still
                // passes an empty id list, and CalDingEValue then runs its step chain with nothing
                // selected.
                List<int> ListYsId = new List<int>();
                foreach (var item in ListQd)
                {
                    ListYsId.AddRange(CalQingDan(GcGuid, item));
                }
                ListYsId = ListYsId.Distinct().ToList();
                return CalDingEValue(GcGuid, ListYsId);
            }
            catch (Exception ex)
            {
                MarkErrorFlag(GcGuid);
                GlobalZaoJia.WriteLog("计算安装定额，出错：" + ex.Message + "。校验计算公式和按照规范重新计算。");
                return false;
            }
            
        }

        public bool CalQingDanValue(string GcGuid)
        {
            return true;
        }
    }
}
