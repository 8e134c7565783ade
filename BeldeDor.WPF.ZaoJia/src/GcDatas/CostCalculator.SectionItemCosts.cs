/*
 * Computes the sub-item cost totals for the selected items (CostItem3) and their resource rows
 * (CostItem) in a fixed sequence of passes. Each pass changes those objects in place. The passes
 * first add resource costs to each item's Zgr. They then push each resource row's XHj into its
 * parent's category totals Rgf, Zcf, Sbf, Sw, Fcf and Jxf. Next they derive percentage rows,
 * either from those totals or from a source item found by PId in three item collections, and
 * finally set Zgf, Zghj, Jxrgf and six difference fields. The order matters, because each pass
 * reads totals that earlier passes wrote.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xaml;

using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Models;

namespace BeldeDor.WPF.ZaoJia.GcDatas
{
    public partial class CostCalculator : ICalculate
    {
        /// <summary>
        /// 分部分项费用计算
        /// </summary>
        private string CalculateCost(ZaoJia_Property dwgc, List<CostItem3> ListSelZhys, List<CostItem> ListSelDezcs)
        {
            // Any exception in the passes is caught below and turned into the returned message.
            // Changes already made to the items stay in place, since nothing here undoes them.
            try
            {
                // Items with no resource rows are left out of the Zgr step and the final
                // difference step. ToList fixes this set now, so later changes to ListRcj do not
                // alter which items those two steps visit.
                List<CostItem3> ListSelZhysByRcj = ListSelZhys.Where(c => c.ListRcj.Count > 0).ToList(); ;
                if (ListSelZhysByRcj.Any())
                {
                    foreach (var Zhys in ListSelZhysByRcj)
                    {
                        // Non-special rows contribute their Rcf directly. That sum is added to the
                        // existing Zgr, and the combined value is rounded once to PreZgr.
                        decimal Sum = Zhys.ListRcj.Where(c => !c.IsSpec).Select(c => c.Rcf).Sum();
                        Zhys.Zgr = (Zhys.Zgr + Sum).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZgr);

                        List<CostItem> dwgc_rcj_Spec = Zhys.ListRcj.Where(c => c.IsSpec).ToList();
                        foreach (var dezc in dwgc_rcj_Spec)
                        {
                            // Each special row adds its own ResolveSplitQuantity result, rounded
                            // separately to PreZgr. Zgr therefore ends as the rounded non-special
                            // total plus one separately rounded term per special row.
                            Zhys.Zgr += ResolveSplitQuantity(dezc).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZgr);
                        }
                    }
                }
                // Top-level rows, other than split mix rows, add their XHj unscaled to the
                // parent's category total, as CalculateGcCost adds their DeHj to the budget totals
                // that the differences below subtract. RcjLb 1 is labour, RcjLb 3 is machinery, and
                // RcjLb 2 is split by RcjLbMx. RcjLbMx 4 goes to Sw only when the row is not split,
                // and any other material falls through to Fcf.
                List<CostItem> lstdezcByrcj = ListSelDezcs.Where(DelegateCache.Instance.NeedsDezcAdjust).ToList();
                if (lstdezcByrcj.Any())
                {
                    foreach (CostItem dezc in lstdezcByrcj)
                    {

                        // RcjLb 1 and RcjLb 3 are tested in their own if statements outside the
                        // RcjLb 2 chain. A row holds one RcjLb value, so it still reaches at most
                        // one category, and a row with any other RcjLb adds nothing.
                        if (dezc.RcjLb == 1)
                        {
                            dezc.DeParent.Rgf += dezc.XHj;
                        }
                        if (dezc.RcjLb == 2 && dezc.RcjLbMx == 1)
                        {
                            dezc.DeParent.Zcf += dezc.XHj;
                        }
                        else if (dezc.RcjLb == 2 && dezc.RcjLbMx == 2)
                        {
                            dezc.DeParent.Sbf += dezc.XHj;
                        }
                        else if (dezc.RcjLb == 2 && dezc.RcjLbMx == 4 && !dezc.IsChaiFen)
                        {
                            dezc.DeParent.Sw += dezc.XHj;
                        }
                        else if (dezc.RcjLb == 2)
                        {
                            dezc.DeParent.Fcf += dezc.XHj;
                        }

                        if (dezc.RcjLb == 3)
                        {
                            dezc.DeParent.Jxf += dezc.XHj;
                        }

                        //此处为什么不用考虑分部分项的小计数据呢，主要是为了及时的更新价差
                        //因为小计就等于人材机总价合计，所以这里一样处理了
                        //人工的小计就是人工费合计
                        //材料的小计就是材料费合计
                        //设备的小计就是设备费合计
                    }
                }
                // Split mix rows at the top level act as groups. Each child's XHj is multiplied by
                // the group's Sjsl and rounded to PreDeGLJ before it is added to the child's own
                // parent. For example, XHj 12.5 with Sjsl 3 adds 37.5.
                lstdezcByrcj = ListSelDezcs.Where(DelegateCache.Instance.IsRootChaiFen).ToList();
                if (lstdezcByrcj.Any())
                {

                    foreach (CostItem parentDezc in lstdezcByrcj)
                    {
                        // Children are found only among ListSelDezcs rows whose Parent equals this
                        // group row, so a child outside that list adds nothing. Each amount lands
                        // in the child's own DeParent, not in the group row.
                        var lstChild = ListSelDezcs.Where(c => c.Parent == parentDezc);
                        foreach (CostItem dezc in lstChild)
                        {
                            // Category choice matches the top-level pass above, so a split child
                            // with RcjLbMx 4 goes to Fcf. Each scaled amount is rounded on its own
                            // before it is added.
                            if (dezc.RcjLb == 1)
                            {
                                dezc.DeParent.Rgf += (dezc.XHj * parentDezc.Sjsl).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreDeGLJ);
                            }
                            if (dezc.RcjLb == 2 && dezc.RcjLbMx == 1)
                            {
                                dezc.DeParent.Zcf += (dezc.XHj * parentDezc.Sjsl).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreDeGLJ);

                            }
                            else if (dezc.RcjLb == 2 && dezc.RcjLbMx == 2)
                            {
                                dezc.DeParent.Sbf += (dezc.XHj * parentDezc.Sjsl).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreDeGLJ);

                            }
                            else if (dezc.RcjLb == 2 && dezc.RcjLbMx == 4 && !dezc.IsChaiFen)
                            {
                                dezc.DeParent.Sw += (dezc.XHj * parentDezc.Sjsl).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreDeGLJ);

                            }
                            else if (dezc.RcjLb == 2)
                            {
                                dezc.DeParent.Fcf += (dezc.XHj * parentDezc.Sjsl).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreDeGLJ);

                            }
                            if (dezc.RcjLb == 3)
                            {
                                dezc.DeParent.Jxf += (dezc.XHj * parentDezc.Sjsl).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreDeGLJ);

                            }
                        }
                    }
                }
                // Percentage rows: each top-level row with SpecLB 1 and a non-zero GLJ takes its
                // parent's Rgf as its base Xxj. Its XHj is Sjsl percent of that base, and this XHj
                // is added back to the same Rgf.
                List<CostItem> SpecLb1 = ListSelDezcs.Where(c => c.Lvx == 0 && c.SpecLB == 1 && c.GLJ != decimal.Zero).ToList();
                if (SpecLb1.Any())
                {
                    // Distinct keeps each parent once, so all rows of one parent are handled
                    // together against a single base.
                    List<CostItem3> listZhys = SpecLb1.Select(c => c.DeParent).Distinct().ToList();
                    foreach (var zhys in listZhys)
                    {
                        // The base is read once before the inner loop, so rows of the same parent
                        // do not compound. With Rgf 200, a row with Sjsl 5 adds 10 and one with
                        // Sjsl 3 adds 6, giving 216 rather than 216.3.
                        decimal xxj = zhys.Rgf;
                        var lstRes = SpecLb1.Where(c => c.DeParent == zhys).ToList();
                        foreach (var result in lstRes)
                        {
                            result.Xxj = xxj;
                            result.XHj = (result.Xxj * result.Sjsl / 100).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCXhj);
                            result.DeParent.Rgf += result.XHj;
                        }
                    }

                }
                // SpecLB 2 follows the same pattern with Fcf as both base and target. Here Fcf
                // already includes what the resource-row passes added to it.
                SpecLb1 = ListSelDezcs.Where(c => c.Lvx == 0 && c.SpecLB == 2 && c.GLJ != decimal.Zero).ToList();
                if (SpecLb1.Any())
                {
                    List<CostItem3> listZhys = SpecLb1.Select(c => c.DeParent).Distinct().ToList();
                    foreach (var zhys in listZhys)
                    {
                        decimal xxj = zhys.Fcf;
                        var lstRes = SpecLb1.Where(c => c.DeParent == zhys).ToList();
                        foreach (var result in lstRes)
                        {
                            result.Xxj = xxj;
                            result.XHj = (result.Xxj * result.Sjsl / 100).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCXhj);
                            result.DeParent.Fcf += result.XHj;
                        }
                    }
                }
                // SpecLB 3 does the same on Jxf.
                SpecLb1 = ListSelDezcs.Where(c => c.Lvx == 0 && c.SpecLB == 3 && c.GLJ != decimal.Zero).ToList();
                if (SpecLb1.Any())
                {
                    List<CostItem3> listZhys = SpecLb1.Select(c => c.DeParent).Distinct().ToList();
                    foreach (var zhys in listZhys)
                    {
                        decimal xxj = zhys.Jxf;
                        var lstRes = SpecLb1.Where(c => c.DeParent == zhys).ToList();
                        foreach (var result in lstRes)
                        {
                            result.Xxj = xxj;
                            result.XHj = (result.Xxj * result.Sjsl / 100).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCXhj);
                            result.DeParent.Jxf += result.XHj;
                        }
                    }
                }
                // This second SpecLB == 1 pass takes the amount added above back out of the
                // parent's Rgf, resets Xxj and XHj and recomputes them from the item whose Id
                // equals PId, then adds the new XHj to the parent's Rgf. Items picked
                // up here were already added to Rgf in the pass above, so both passes touch the
                // same rows.
                SpecLb1 = ListSelDezcs.Where(c => c.Lvx == 0 && c.SpecLB == 1 && c.GLJ != decimal.Zero).ToList();
                if (SpecLb1.Any())
                {
                    // Source items for the PId lookup come from the union of the three item
                    // collections. Union drops duplicates and FirstOrDefault takes the first
                    // match, so an unmatched PId leaves Xxj and XHj at zero.
                    var dic = dwgc.dwgc_data.gZhys.gDicFbfx.Union(dwgc.dwgc_data.gZhys.gDicZjCsxm).Union(dwgc.dwgc_data.gZhys.gDicDjCsxm);
                    foreach (var result in SpecLb1)
                    {
                        result.DeParent.Rgf -= result.XHj;
                        result.Xxj = decimal.Zero;
                        result.XHj = decimal.Zero;
                        CostItem3 dzc_zhys = dic.FirstOrDefault(c => c.Id == result.PId);
                        if (dzc_zhys != null)
                        {
                            if (result.SpecLB == 1)
                            {
                                // Xxj rescales the source's Rgf from the source's Sjgcl to the
                                // parent's Sjgcl, using 1 when the parent's Sjgcl is zero. For
                                // example, source Rgf 50, source Sjgcl 10 and parent Sjgcl 4 give
                                // 125, and Sjsl 8 then gives XHj 10.
                                result.Xxj = (dzc_zhys.Rgf * dzc_zhys.Sjgcl / (result.DeParent.Sjgcl == decimal.Zero ? 1 : result.DeParent.Sjgcl)).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCXxj);
                                result.XHj = (result.Xxj * result.Sjsl / 100).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCXhj);
                            }
                            if (result.SpecLB == 2)
                            {
                                result.Xxj = ((dzc_zhys.Rgf + dzc_zhys.Jxf) * dzc_zhys.Sjgcl / (result.DeParent.Sjgcl == decimal.Zero ? 1 : result.DeParent.Sjgcl)).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCXxj);
                                result.XHj = (result.Xxj * result.Sjsl / 100).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCXhj);
                            }
                        }

                        // When the lookup fails, the subtraction above still happens and zero is
                        // added back. The row then contributes nothing to Rgf.
                        result.DeParent.Rgf += result.XHj;

                    }

                }
                // SpecLB 11 rows use the source's Rgf in the same way but add the result to the
                // parent's Fcf. No earlier pass added these rows, so nothing is subtracted before
                // the reset.
                SpecLb1 = ListSelDezcs.Where(c => c.Lvx == 0 && c.SpecLB == 11 && c.GLJ != decimal.Zero).ToList();
                if (SpecLb1.Any())
                {
                    var dic = dwgc.dwgc_data.gZhys.gDicFbfx.Union(dwgc.dwgc_data.gZhys.gDicZjCsxm).Union(dwgc.dwgc_data.gZhys.gDicDjCsxm);
                    foreach (var result in SpecLb1)
                    {
                        result.Xxj = decimal.Zero;
                        result.XHj = decimal.Zero;
                        // The source's Rgf is read as it stands now, including any additions the
                        // passes above made to that object.
                        CostItem3 dzc_zhys = dic.FirstOrDefault(c => c.Id == result.PId);
                        if (dzc_zhys != null)
                        {
                            if (result.SpecLB == 11)
                            {
                                result.Xxj = (dzc_zhys.Rgf * dzc_zhys.Sjgcl / (result.DeParent.Sjgcl == decimal.Zero ? 1 : result.DeParent.Sjgcl)).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCXxj);
                                result.XHj = (result.Xxj * result.Sjsl / 100).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCXhj);
                            }
                            if (result.SpecLB == 12)
                            {
                                result.Xxj = ((dzc_zhys.Rgf + dzc_zhys.Jxf) * dzc_zhys.Sjgcl / (result.DeParent.Sjgcl == decimal.Zero ? 1 : result.DeParent.Sjgcl)).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCXxj);
                                result.XHj = (result.Xxj * result.Sjsl / 100).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCXhj);
                            }
                        }
                        result.DeParent.Fcf += result.XHj;
                    }
                }
                // SpecLB 21 rows use the source's Rgf and add the result to the parent's Jxf, just
                // as the SpecLB 11 pass does for Fcf.
                SpecLb1 = ListSelDezcs.Where(c => c.Lvx == 0 && c.SpecLB == 21 && c.GLJ != decimal.Zero).ToList();
                if (SpecLb1.Any())
                {
                    var dic = dwgc.dwgc_data.gZhys.gDicFbfx.Union(dwgc.dwgc_data.gZhys.gDicZjCsxm).Union(dwgc.dwgc_data.gZhys.gDicDjCsxm);
                    foreach (var result in SpecLb1)
                    {
                        result.Xxj = decimal.Zero;
                        result.XHj = decimal.Zero;
                        CostItem3 dzc_zhys = dic.FirstOrDefault(c => c.Id == result.PId);
                        if (dzc_zhys != null)
                        {
                            if (result.SpecLB == 21)
                            {
                                result.Xxj = (dzc_zhys.Rgf * dzc_zhys.Sjgcl / (result.DeParent.Sjgcl == decimal.Zero ? 1 : result.DeParent.Sjgcl)).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCXxj);
                                result.XHj = (result.Xxj * result.Sjsl / 100).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCXhj);
                            }
                            if (result.SpecLB == 22)
                            {
                                result.Xxj = ((dzc_zhys.Rgf + dzc_zhys.Jxf) * dzc_zhys.Sjgcl / (result.DeParent.Sjgcl == decimal.Zero ? 1 : result.DeParent.Sjgcl)).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCXxj);
                                result.XHj = (result.Xxj * result.Sjsl / 100).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCXhj);
                            }
                            if (result.SpecLB == 23)
                            {
                                result.Xxj = ((dzc_zhys.Jxf) * dzc_zhys.Sjgcl / (result.DeParent.Sjgcl == decimal.Zero ? 1 : result.DeParent.Sjgcl)).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCXxj);
                                result.XHj = (result.Xxj * result.Sjsl / 100).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCXhj);
                            }
                        }
                        result.DeParent.Jxf += result.XHj;
                    }
                }


                // This step overwrites Zgf and Zghj rather than adding to them. Single-use rows,
                // where RcjLbMx is neither 3 nor 4, count Sjsl × XHj, and Zghj also scales each
                // term by the item's Sjgcl. RcjLbMx 3 rows are kept out of this first split and
                // their unsplit rows are summed by XHj in the next step.
                foreach (var zhys in ListSelZhys.Where(c => c.ListRcj.Count > 0))
                {
                    // Only material rows with RcjLbMx 2, 3 or 4 enter here, and RcjLbMx 4 rows
                    // flagged IsUserDY are left out of both sums. When nothing matches, Zgf and
                    // Zghj keep whatever values they held before this call.
                    var lstRes = zhys.ListRcj.Where(c => (c.RcjLb == 2 && c.RcjLbMx == 2) || (c.RcjLb == 2 && c.RcjLbMx == 3) || (c.RcjLb == 2 && c.RcjLbMx == 4 && !c.IsUserDY)).ToList();
                    if (lstRes.Any())
                    {
                        //单次消耗的
                        var lstDezc = lstRes.Where(c => !((c.RcjLb == 2 && c.RcjLbMx == 4) || ((c.RcjLb == 2 && c.RcjLbMx == 3)))).ToList();
                        // After the filter above, this list holds only RcjLbMx 2 rows, split or
                        // not. Zgf is left unrounded while each Zghj term is rounded to PreDeGLJ.
                        // For example, Sjsl 2, XHj 3.5 and Sjgcl 10 add 7 to Zgf and 70 to Zghj.
                        zhys.Zgf = lstDezc.Sum(c => c.Sjsl * c.XHj);
                        zhys.Zghj = lstDezc.Sum(c => (c.Sjsl * c.XHj * zhys.Sjgcl).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreDeGLJ));

                        lstDezc = lstRes.Where(c => c.RcjLb == 2 && c.RcjLbMx == 3 && !c.IsChaiFen).ToList();
                        zhys.Zgf += lstDezc.Sum(c => c.XHj);
                        // These rows are not multiplied by Sjsl. Zghj still scales each by the
                        // item's Sjgcl and rounds per row.
                        zhys.Zghj += lstDezc.Sum(c => (c.XHj * zhys.Sjgcl).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreDeGLJ));

                        lstDezc = lstRes.Where(c => c.RcjLb == 2 && c.RcjLbMx == 4 && !c.IsChaiFen).ToList();
                        foreach (var dezc in lstDezc)
                        {
                            // Unsplit RcjLbMx 4 rows are priced by ComputeRoundedQuantity with
                            // argument 2 times Xxj, not by XHj. Zgf and Zghj round their own
                            // products separately, so Zghj need not equal Zgf times Sjgcl.
                            decimal SalNum = ComputeRoundedQuantity(dezc, 2);

                            zhys.Zgf += (SalNum * dezc.Xxj).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreDeGLJ);

                            zhys.Zghj += (SalNum * dezc.Xxj * zhys.Sjgcl).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreDeGLJ);
                        }
                    }
                }
                //计算综合工天，时机，重机费，以及他的小计
                if (ListSelZhysByRcj.Any())
                {
                    foreach (var zhys in ListSelZhysByRcj)
                    {
                        // Jxrgf is overwritten here rather than added to, so calling this method
                        // again does not pile up earlier values. Labour rows flagged IsJxf add
                        // their Xxj unscaled by any quantity.
                        decimal Jxrgf = zhys.ListRcj.Where(c => c.RcjLb == 1 && c.IsJxf).Sum(c => c.Xxj);
                        zhys.Jxrgf = Jxrgf;

                        var lstRcjs = zhys.ListRcj.Where(c => c.RcjLb == 3 && c.IsJxf).ToList();
                        foreach (var rcj in lstRcjs)
                        {
                            // Machinery rows flagged IsJxf add ComputeRoundedQuantity with
                            // argument 1 times Xxj, and each product is rounded to PreDeGLJ before
                            // it is added.
                            decimal roundedQuantity = ComputeRoundedQuantity(rcj, 1);
                            zhys.Jxrgf += (roundedQuantity * rcj.Xxj).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreDeGLJ);
                        }
                        // The differences run last so that each total includes every amount the
                        // passes above added, percentage rows included. Computing them earlier
                        // would leave those amounts out.
                        zhys.Sptjc = zhys.Sw - zhys.Sptjj;
                        zhys.Rgjc = zhys.Rgf - zhys.Rgjj;
                        zhys.Fcjc = zhys.Fcf - zhys.Fcjj;
                        zhys.Zcjc = zhys.Zcf - zhys.Zcjj;
                        zhys.Sbjc = zhys.Sbf - zhys.Sbjj;
                        zhys.Jxjc = zhys.Jxf - zhys.Jxjj;
                    }
                }

                // An empty string means every pass finished without an exception.
                return "";
            }
            catch (Exception ex)
            {
                // Callers receive only the exception's message, not the exception object or its
                // stack trace.
                return ex.Message;
            }
        }
    }
}
