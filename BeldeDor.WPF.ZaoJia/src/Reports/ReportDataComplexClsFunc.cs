/*
 * Builds two kinds of multi-column material quantity tables for reports. Each QbdTbhz row holds
 * one shared resource list with a quantity column per source: up to nine bill items or ten unit
 * projects. BuildReportRows4 picks the top-level bill nodes according to the bid type and splits
 * them into groups of nine with SplitZhysGroups. For each node it gathers leaf items with
 * CollectLeafZhys and totals their resources with BuildRcjSummary, which uses
 * ComputeParentScaledQty for entries coded "1" or "2". BuildChaifenRows instead reads each unit
 * project's stored resource summary, loading it on demand and releasing it afterwards when the
 * project is not open; both number their records and total the columns into Zsl.
 */
namespace BeldeDor.WPF.ZaoJia.Reports
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Windows;

    using BeldeDor.WPF.ZaoJia.Common.Extensions;
    using BeldeDor.WPF.ZaoJia.GcDatas;
    using BeldeDor.WPF.ZaoJia.Models;
    using BeldeDor.WPF.ZaoJia.Models.Report;
    /// <summary>
    /// 报表数据
    /// </summary>
    public partial class ReportDataComplex
    {
        #region 清表单

        /// <summary>
        /// 清单类表
        /// </summary>
        /// <param name="tgcItem"></param>
        /// <param name="gcInfo"></param>
        /// <param name="rptModel"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<QbdTbhz> BuildReportRows4(ZaoJia_Property tgcItem, RptGcInfo gcInfo, ReportModel rptModel)
        {
            var list = new List<QbdTbhz>();
            // 单办类型
            var czzt = this.projectData.gGcList[0].GetValue(EnumPlugIn.pManageCostSet, PlugInKeys.pBidType);
            List<ItemRecord> rcjxx = null;
            var listChildren = new List<CostItem3>();
            var listChildAll = new List<CostItem3>();

            // The bid type is read from the first project in gGcList rather than from tgcItem. For
            // the three FBFX types the columns are the children of the node numbered "01"; for any
            // other type they are the top-level nodes numbered "A".
            if (czzt == ItemState.FBFX_ZJFBFX.ToString() || czzt == ItemState.FBFX_DJFBFX.ToString() || czzt == ItemState.FBFX_QDFBFX.ToString())// 专业分部分项
            {
                var fbfx = tgcItem.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(c => c.Bh == "01");
                // If no "01" node exists, listChildren becomes null, the error message below is
                // shown and an empty list is returned.
                listChildren = fbfx != null ? fbfx.Children : null;
            }
            else // 项目清单
            {
                // Where never yields null, so a missing "A" node gives an empty list rather than
                // the error. SplitZhysGroups then returns one empty group, and one blank QbdTbhz
                // is added.
                listChildren = tgcItem.dwgc_data.gZhys.gDicFbfx.Where(c => c.Bh == "A").ToList();
            }

            if (listChildren != null)
            {
                // Groups of nine match the nine Sl/Mc column pairs filled by the switch below; for
                // example, 20 nodes give groups of 9, 9 and 2.
                var listItems = SplitZhysGroups(listChildren, 9); // 清单拆分
                foreach (var items in listItems)
                {
                    // rcjxx aliases the new row's Rcjxx list, so records added below land directly
                    // in the row until it is replaced by a sorted copy at the end.
                    var qbdItem = new QbdTbhz();
                    rcjxx = qbdItem.Rcjxx;
                    // j is the column number, 1 to 9, of the current node within the group.
                    int j = 1;
                    foreach (var item in items.Children)
                    {
                        // listChildAll is reused across nodes, so it is cleared before each node's
                        // leaves are collected.
                        listChildAll.Clear();
                        CollectLeafZhys(item, listChildAll);
                        var rsList = BuildRcjSummary(listChildAll);
                        // A node with no leaf items yields null and is skipped before j++ runs, so
                        // the next node takes over the same column.
                        if (rsList == null)
                        {
                            continue;
                        }

                        foreach (var rcjItem in rsList)
                        {
                            if (rcjItem.Sl == 0) continue;

                            // Records are merged across the group's nodes by code alone (Xh holds
                            // Bh), so a resource used by several nodes gets one record with a
                            // quantity in each node's column. Name, unit, price and category come
                            // from the first node that used it.
                            var rcjItemHz = rcjxx.FirstOrDefault(c => c.Xh == rcjItem.Bh);
                            if (rcjItemHz == null)
                            {
                                var temp = new ItemRecord();
                                temp.Xh = rcjItem.Bh;
                                temp.Mc = rcjItem.Mc;
                                temp.Dw = rcjItem.Dw;
                                temp.Dj = rcjItem.Xxj;
                                temp.RcjLb = rcjItem.RcjLb;

                                rcjxx.Add(temp);
                                rcjItemHz = temp;
                            }

                            // Each node writes into the column for its position. The column's Mc
                            // is set to the node name only when the node contributes at least one
                            // resource.
                            switch (j)
                            {
                                case 1:
                                    rcjItemHz.Sl1 = rcjItem.Sl;
                                    qbdItem.Mc1 = item.Mc;
                                    break;
                                case 2:
                                    rcjItemHz.Sl2 = rcjItem.Sl;
                                    qbdItem.Mc2 = item.Mc;
                                    break;
                                case 3:
                                    rcjItemHz.Sl3 = rcjItem.Sl;
                                    qbdItem.Mc3 = item.Mc;
                                    break;
                                case 4:
                                    rcjItemHz.Sl4 = rcjItem.Sl;
                                    qbdItem.Mc4 = item.Mc;
                                    break;
                                case 5:
                                    rcjItemHz.Sl5 = rcjItem.Sl;
                                    qbdItem.Mc5 = item.Mc;
                                    break;
                                case 6:
                                    rcjItemHz.Sl6 = rcjItem.Sl;
                                    qbdItem.Mc6 = item.Mc;
                                    break;
                                case 7:
                                    rcjItemHz.Sl7 = rcjItem.Sl;
                                    qbdItem.Mc7 = item.Mc;
                                    break;
                                case 8:
                                    rcjItemHz.Sl8 = rcjItem.Sl;
                                    qbdItem.Mc8 = item.Mc;
                                    break;
                                case 9:
                                    rcjItemHz.Sl9 = rcjItem.Sl;
                                    qbdItem.Mc9 = item.Mc;
                                    break;
                                default:
                                    break;
                            }
                        }

                        j++;
                    }

                    // Xc numbers records in insertion order before the sort by RcjLb, so after
                    // sorting the numbers follow first appearance rather than printed order. Zsl
                    // is the sum of the nine columns, e.g. Sl1 = 2 and Sl3 = 5 with the rest 0
                    // give 7.
                    int xc = 1;
                    foreach (var dw in rcjxx)
                    {
                        dw.Xc = xc.ToString();
                        // [XXX-XXX]修改工料清单一些数据
                        dw.Zsl = dw.Sl1 + dw.Sl2 + dw.Sl3 + dw.Sl4 + dw.Sl5 + dw.Sl6 + dw.Sl7 + dw.Sl8 + dw.Sl9;
                        xc++;
                    }

                    qbdItem.Rcjxx = rcjxx.OrderBy(c => c.RcjLb).ToList();
                    list.Add(qbdItem);
                }
            }
            else
            {
                ShowReportMessage(LKey.NotFindZhys, LKey.Error, MessageBoxButton.OK, MessageBoxImage.Asterisk, MessageBoxResult.None);
            }

            // When this instance's zeroAmounts flag is set, prices and amounts are cleared on
            // every record after all rows are built, while quantities stay as they are.
            if (zeroAmounts)
            {
                foreach (var qdItem in list)
                {
                    foreach (var rcjItem in qdItem.Rcjxx)
                    {
                        rcjItem.Dj = 0;
                        rcjItem.Dwje2 = 0;
                        rcjItem.Dwje3 = 0;
                        rcjItem.Dwje4 = 0;
                        rcjItem.Dwje5 = 0;
                        rcjItem.Dwje6 = 0;
                        rcjItem.Hj = 0;
                        rcjItem.Jsjjzb = 0;
                        rcjItem.Fybl = 0;
                    }
                }
            }

            return list;
        }

        /// <summary>
        /// 清单9个最详级子目
        /// </summary>
        /// <param name="ZhysList"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<ZhysQdChaifen> SplitZhysGroups(List<CostItem3> ZhysList, int a = 8)
        {
            var listList = new List<ZhysQdChaifen>();
            // Fewer than a entries give one group that holds ZhysList itself rather than a copy.
            // Otherwise the list is cut into count full groups of a consecutive entries plus one
            // partial group for any remainder.
            if (ZhysList.Count < a)
            {
                var item = new ZhysQdChaifen();
                item.Children = ZhysList;
                listList.Add(item);
            }
            else
            {
                // With 20 entries and a = 9, count is 2, giving groups 0–8 and 9–17, and 20 % 9 =
                // 2 leaves a last group with 18 and 19. Exactly a entries make one full group and
                // no remainder group.
                var count = ZhysList.Count / a;
                for (int i = 0; i < count; i++)
                {
                    var item = new ZhysQdChaifen();
                    // The chained index checks cover group sizes up to ten; the caller here passes
                    // 9.
                    if (a > 0) item.Children.Add(ZhysList[i * a]);
                    if (a > 1) item.Children.Add(ZhysList[i * a + 1]);
                    if (a > 2) item.Children.Add(ZhysList[i * a + 2]);
                    if (a > 3) item.Children.Add(ZhysList[i * a + 3]);
                    if (a > 4) item.Children.Add(ZhysList[i * a + 4]);
                    if (a > 5) item.Children.Add(ZhysList[i * a + 5]);
                    if (a > 6) item.Children.Add(ZhysList[i * a + 6]);
                    if (a > 7) item.Children.Add(ZhysList[i * a + 7]);
                    if (a > 8) item.Children.Add(ZhysList[i * a + 8]);
                    if (a > 9) item.Children.Add(ZhysList[i * a + 9]);
                    listList.Add(item);
                }

                if (ZhysList.Count % a != 0)
                {
                    var item = new ZhysQdChaifen();
                    // Each bound check stops at the list end, so the last group holds only the
                    // Count % a leftovers.
                    if ((count * a) < ZhysList.Count) item.Children.Add(ZhysList[count * a]);
                    if ((count * a + 1) < ZhysList.Count) item.Children.Add(ZhysList[count * a + 1]);
                    if ((count * a + 2) < ZhysList.Count) item.Children.Add(ZhysList[count * a + 2]);
                    if ((count * a + 3) < ZhysList.Count) item.Children.Add(ZhysList[count * a + 3]);
                    if ((count * a + 4) < ZhysList.Count) item.Children.Add(ZhysList[count * a + 4]);
                    if ((count * a + 5) < ZhysList.Count) item.Children.Add(ZhysList[count * a + 5]);
                    if ((count * a + 6) < ZhysList.Count) item.Children.Add(ZhysList[count * a + 6]);
                    if ((count * a + 7) < ZhysList.Count) item.Children.Add(ZhysList[count * a + 7]);
                    if ((count * a + 8) < ZhysList.Count) item.Children.Add(ZhysList[count * a + 8]);
                    if ((count * a + 9) < ZhysList.Count) item.Children.Add(ZhysList[count * a + 9]);
                    listList.Add(item);
                }
            }

            return listList;
        }

        /// <summary>
        /// 获取清单的最底层子分部
        /// </summary>
        /// <param name="a">清单</param>
        /// <param name="rsList">最详细的清单</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CollectLeafZhys(CostItem3 a, List<CostItem3> rsList)
        {
            // Depth-first: children with Fbcch 0 are taken as leaves in order, and any other child
            // is searched recursively. A non-zero child with no children adds nothing.
            if (a.Children.Count == 0)
                return;
            foreach (var item in a.Children)
            {
                if (item.Fbcch == 0)
                    rsList.Add(item);
                else
                    CollectLeafZhys(item, rsList);
            }

            return;
        }

        /// <summary>
        /// 取工程量
        /// </summary>
        /// <param name="a"></param>
        /// <param name="rsList"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CollectBranchZhys(CostItem3 a, List<CostItem3> rsList)
        {
            // Adds every descendant whose Fbcch is non-zero. It recurses into any child that has
            // children, whatever its Fbcch, so results come out in pre-order.
            if (a.Children.Count == 0)
                return;
            foreach (var item in a.Children)
            {
                if (item.Fbcch != 0)
                    rsList.Add(item);
                if (item.Children.Count > 0)
                {
                    CollectBranchZhys(item, rsList);
                }
            }
        }

        /// <summary>
        /// 合并统计人材机汇总汇清
        /// </summary>
        /// <param name="rsList"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<RcjRecord> BuildRcjSummary(List<CostItem3> rsList)
        {
            // Null for an empty input lets the caller skip the node. A non-empty input can still
            // give an empty list after the final filters.
            if (rsList.Count == 0)
                return null;

            var listResult = new List<RcjRecord>();

            // The resources of all leaf items are pooled before grouping.
            var list = new List<CostItem>();
            foreach (var qdNode in rsList)
            {
                list.AddRange(qdNode.ListRcj);
            }

            // Ordinary resources (codes other than "1" and "2", RcjLbMx 0) are grouped on all
            // descriptive fields and summed as Pbyt times quantity, where split entries use their
            // share Sl / ParentSl. For example, Pbyt 2, Sl 6 and ParentSl 3 give 2 × 2 = 4 when
            // split and 12 when not.
            var rs = from c in list
                     where c.Bh != "1" && c.Bh != "2" && c.RcjLbMx == 0
                     group c by new
                     {
                         c.Bh,
                         c.Mc,
                         c.Dw,
                         c.Dej,
                         c.Xxj,
                         c.RcjLb,
                         c.IsChaiFen,
                         c.RcjLbMx
                     } into g
                     select new
                     {
                         g.Key,
                         sl = g.Sum(c => c.Pbyt * (c.IsChaiFen ? c.Sl / c.ParentSl : c.Sl))
                     };
            foreach (var result in rs)
            {
                // Groups differing only in unit, prices, category or split flag are merged again
                // by code and name. The merged record keeps the first group's fields and adds the
                // quantities.
                var rcjItemHz = listResult.FirstOrDefault(c =>
                    result.Key.Bh == c.Bh && result.Key.Mc == c.Mc);
                if (rcjItemHz == null)
                {
                    var temp = new RcjRecord();
                    temp.Bh = result.Key.Bh;
                    temp.Mc = result.Key.Mc;
                    temp.Dw = result.Key.Dw;
                    temp.Dej = result.Key.Dej;
                    temp.Xxj = result.Key.Xxj;
                    temp.RcjLb = result.Key.RcjLb;
                    temp.RcjLbMx = result.Key.RcjLbMx;
                    temp.IsChaiFen = result.Key.IsChaiFen;
                    temp.Sl = result.sl;
                    temp.IsZycl = true;
                    listResult.Add(temp);
                }
                else
                {
                    rcjItemHz.Sl += result.sl;
                }
            }

            // Entries coded "1" and "2" skip the RcjLbMx filter. They are also kept apart by
            // IsShouZiPipei, and their quantity comes from ComputeParentScaledQty instead of Pbyt
            // × Sl.
            var rcjs = list.Where(c => c.Bh == "1" || c.Bh == "2");
            foreach (var rcj in rcjs)
            {
                var rcjItemHz = listResult.FirstOrDefault(c =>
                    rcj.Bh == c.Bh && rcj.Mc == c.Mc && rcj.IsShouZiPipei == c.IsShouZiPipei);
                if (rcjItemHz == null)
                {
                    var temp = new RcjRecord();
                    temp.Bh = rcj.Bh;
                    temp.Mc = rcj.Mc;
                    temp.Dw = rcj.Dw;
                    temp.Dej = rcj.Dej;
                    temp.Xxj = rcj.Xxj;
                    temp.RcjLb = rcj.RcjLb;
                    temp.RcjLbMx = rcj.RcjLbMx;
                    temp.IsChaiFen = rcj.IsChaiFen;
                    temp.IsShouZiPipei = rcj.IsShouZiPipei;
                    temp.Sl = this.ComputeParentScaledQty(rcj);
                    temp.IsZycl = true;
                    listResult.Add(temp);
                }
                else
                {
                    rcjItemHz.Sl += this.ComputeParentScaledQty(rcj);
                }
            }

            // Zero totals are dropped. The RcjLbMx check then removes "1"/"2" records with a
            // non-zero RcjLbMx, since the grouping above already excluded such entries for other
            // codes.
            listResult.RemoveAll(c => c.Sl == 0);
            listResult.RemoveAll(c => c.RcjLbMx != 0);
            return listResult;
        }

        /// <summary>
        /// Derives an item's quantity by walking up its PbParent chain. With no parent, Sjsl is
        /// multiplied by its DeParent's Sjgcl when b is 1 and used alone otherwise. A parent that
        /// is not split yields 0, and a split parent's result is multiplied by the item's Sjsl.
        /// Each level is rounded to the PreZCSl precision; e.g. a root with Sjsl 2 and Sjgcl 10
        /// gives 20, and a child with Sjsl 0.5 under it gives 10.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private decimal ComputeParentScaledQty(CostItem a, int b = 1)
        {
            decimal Num = new decimal();
            if (a.PbParent == null)
            {
                if (b == 1)
                {
                    return ((a.Sjsl * a.DeParent.Sjgcl).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCSl));
                }
                else
                {
                    return (a.Sjsl.Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCSl));
                }
            }
            else if (a.PbParent != null)
            {
                if (!a.PbParent.IsChaiFen)
                    return 0;
                else
                {
                    return (a.Sjsl * ComputeParentScaledQty(a.PbParent, b)).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCSl);
                }
            }
            else
                return (Num);
        }

        /// <summary>
        /// 生成单位工程清单单项合一表
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<QbdTbhz> BuildChaifenRows(ZaoJia_Property tgcItem, ReportModel rptModel)
        {
            var list = new List<QbdTbhz>();

            // Columns here are the unit projects with Lb 3 from the whole project list, ten per
            // row, each read from its stored resource summary gDicRcjHz.
            var tgcItems = this.projectData.gGcList.Where(c => c.Lb == 3)
                .ToList();

            var listItems = SplitIntoGroups(tgcItems, 10); // 清单拆分
            foreach (var items in listItems)
            {
                var qbdItem = new QbdTbhz();
                var rcjxx = qbdItem.Qbdrcjxx;

                int j = 1;

                foreach (var item in items.Children)
                {
                    // A project whose data is not loaded is deserialized on demand. If that fails,
                    // a message is shown and null is returned, discarding rows already built.
                    if (item.dwgc_data == null)
                    {
                        // 详情界面调用不解析汇总表
                        if (!GcOpenSave.DeserializeDWGC(item, false, false, true))
                        {
                            MessageBox.Show(LKey.ProjectDataError, LKey.Error, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                            return null;
                        }
                    }

                    var gchz = item.dwgc_data.gGchz.gDicRcjHz;

                    foreach (var qdItem in gchz)
                    {
                        // 不含补充定额清单人材机
                        if ((qdItem.RcjLb == 3 && qdItem.RcjLbMx != 0)
                            || qdItem.Sl == 0)
                        {
                            continue;
                        }

                        // Records are matched by code among those whose RcjLb is not 2. New
                        // records get only code, name and unit, so no price or category is carried
                        // here.
                        var rcjItemHz = rcjxx.FirstOrDefault(c => c.Xh == qdItem.Bh && c.RcjLb != 2);
                        if (rcjItemHz == null)
                        {
                            var temp = new ItemRecord();
                            temp.Xh = qdItem.Bh;
                            temp.Mc = qdItem.Mc;
                            temp.Dw = qdItem.Dw;
                            rcjxx.Add(temp);
                            rcjItemHz = temp;
                        }

                        // Each project writes its quantity into the column for its position.
                        // Unlike BuildReportRows4, j advances for every project, so a project with
                        // no resources leaves its column and name blank.
                        switch (j)
                        {
                            case 1:
                                rcjItemHz.Sl1 = qdItem.Sl;
                                qbdItem.Mc1 = item.Mc;
                                break;
                            case 2:
                                rcjItemHz.Sl2 = qdItem.Sl;
                                qbdItem.Mc2 = item.Mc;
                                break;
                            case 3:
                                rcjItemHz.Sl3 = qdItem.Sl;
                                qbdItem.Mc3 = item.Mc;
                                break;
                            case 4:
                                rcjItemHz.Sl4 = qdItem.Sl;
                                qbdItem.Mc4 = item.Mc;
                                break;
                            case 5:
                                rcjItemHz.Sl5 = qdItem.Sl;
                                qbdItem.Mc5 = item.Mc;
                                break;
                            case 6:
                                rcjItemHz.Sl6 = qdItem.Sl;
                                qbdItem.Mc6 = item.Mc;
                                break;
                            case 7:
                                rcjItemHz.Sl7 = qdItem.Sl;
                                qbdItem.Mc7 = item.Mc;
                                break;
                            case 8:
                                rcjItemHz.Sl8 = qdItem.Sl;
                                qbdItem.Mc8 = item.Mc;
                                break;
                            case 9:
                                rcjItemHz.Sl9 = qdItem.Sl;
                                qbdItem.Mc9 = item.Mc;
                                break;
                            case 10:
                                rcjItemHz.Sl10 = qdItem.Sl;
                                qbdItem.Mc10 = item.Mc;
                                break;
                            default:
                                break;
                        }
                    }

                    // 内存优化
                    if (!item.IsDwgcOpen)
                    {
                        // Data loaded only for this report is disposed and cleared after use, so a
                        // later call deserializes it again. Projects flagged IsDwgcOpen keep their
                        // data.
                        item.dwgc_data.Dispose();
                        item.dwgc_data = null;
                    }

                    j++;
                }

                // Numbering and totals span all ten columns. Unlike BuildReportRows4, records are
                // not sorted by category and zeroAmounts is not applied.
                int xc = 1;
                foreach (var dw in rcjxx)
                {
                    dw.Xc = xc.ToString();
                    // [XXX-XXX]修改工料清单一些数据
                    dw.Zsl = dw.Sl1 + dw.Sl2 + dw.Sl3 + dw.Sl4 + dw.Sl5 + dw.Sl6 + dw.Sl7 + dw.Sl8 + dw.Sl9 + dw.Sl10;
                    xc++;
                }

                list.Add(qbdItem);
            }

            return list;
        }
        #endregion
    }
}
