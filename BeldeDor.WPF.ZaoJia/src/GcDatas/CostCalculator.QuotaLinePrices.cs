/*
 * Prices the material rows of a unit project (dwgc) whose Ysid appears in a caller-supplied list,
 * writing unit prices and line totals straight onto those rows and onto matching summary rows.
 * CalcDezcPrices runs several stages in a fixed order over the same filtered list. It reconciles
 * the Xxj, Csdj and Hsdj price fields against the project's rcj summary (gDicRcjHz), then copies
 * summary prices onto selected rows. Next it rolls up totals of grouped child rows onto their
 * parents. The predicates, key selectors and projections all come from DelegateCache.Instance, and
 * success or failure is reported as a string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Models;

namespace BeldeDor.WPF.ZaoJia.GcDatas
{
    public partial class CostCalculator : ICalculate
    {
        /// <summary>
        /// Returns an empty string on success or the exception message on failure. No rows are
        /// rolled back, so a failure part way leaves every stage that already ran in effect.
        /// </summary>
        private string CalcDezcPrices(ZaoJia_Property dwgc, bool isAll, List<int> ListYsid)
        {
            try
            {
                // Snapshot of the material rows restricted to the requested Ysid values; an empty
                // ListYsid yields an empty list, and each later stage is then skipped by its Any()
                // guard.
                var listdezc = dwgc.dwgc_data.gZhys.gDicDezc.Where(c=>ListYsid.Contains(c.Ysid)).ToList();
                // Called before any filtering below, so every later stage sees the rows after this
                // merge.
                MergeDezcIntoRcj(dwgc, listdezc, 2);
                var listtemp2 = listdezc.Where(DelegateCache.Instance.IsChaiFenOrRcj).ToList();
                if (listtemp2.Any())
                {
                    // The setting is compared as text with the string form of the enum member's
                    // hash code, so the pricing mode decides both the join keys and which price
                    // feeds Xxj for non-type-1 rows.
                    if (pData.gGcList[0].GetValue("AppName", "dwgc_jsff") == BeldeDor.WPF.ZaoJia.Models.EnumJSFF.取费模式01
                        .GetHashCode().ToString())
                    {
                        var listAll = listtemp2.Join(dwgc.dwgc_data.gGchz.gDicRcjHz,
                            DelegateCache.Instance.ToTupleDezc,
                            DelegateCache.Instance.ToTupleRcjHz,
                            DelegateCache.Instance.WrapRcjHz).ToList();
                        if (listAll.Any())
                        {
                            foreach (var item in listAll)
                            {
                                // For RcjLb 1 the Xxj price is treated as fixed: both the market
                                // and tax-inclusive prices are overwritten with it, and the two
                                // rates are cleared.
                                if (item.c2.RcjLb == 1)
                                {
                                    item.c2.Csdj = item.c2.Xxj;
                                    item.c2.Hsdj = item.c2.Xxj;
                                    item.c2.Sjfl = 0;
                                    item.c2.Cbffl = 0;
                                }
                                else
                                {
                                    // In mode 01 Xxj follows Csdj; in the other branch it follows
                                    // Hsdj instead.
                                    item.c2.Xxj = item.c2.Csdj;
                                }
                            }
                        }
                    }
                    else
                    {
                        var listAll = listtemp2.Join(dwgc.dwgc_data.gGchz.gDicRcjHz,
                            DelegateCache.Instance.ToTupleDezcB,
                            DelegateCache.Instance.ToTupleRcjHzB,
                            DelegateCache.Instance.WrapRcjHzB).ToList();
                        if (listAll.Any())
                        {
                            foreach (var item in listAll)
                            {
                                if (item.c2.RcjLb == 1)
                                {
                                    item.c2.Csdj = item.c2.Xxj;
                                    item.c2.Hsdj = item.c2.Xxj;
                                    item.c2.Sjfl = 0;
                                    item.c2.Cbffl = 0;
                                }
                                else
                                {
                                    item.c2.Xxj = item.c2.Hsdj;
                                }
                            }
                        }
                    }
                }
                // Second stage: copy prices from the summary onto the material rows themselves
                // (c1), using a different key and only pairs passing HasRegularDw.
                listtemp2 = listdezc.Where(DelegateCache.Instance.IsRcjOtherOrChaiFen).ToList();
                if (listtemp2.Any())
                {
                    var listAll = listtemp2.Join(dwgc.dwgc_data.gGchz.gDicRcjHz,
                            DelegateCache.Instance.ProjectDezcKey,
                            DelegateCache.Instance.ProjectRcjKey,
                            DelegateCache.Instance.PairDezcRcj)
                        .Where(DelegateCache.Instance.HasRegularDw)
                        .Select(DelegateCache.Instance.BuildRcjValues).ToList();
                    // One c1 per joined result; if the distinct count is smaller, some material
                    // row matched more than one summary row, because Join yields one result per
                    // inner match.
                    var listrcjhz = listAll.Select(DelegateCache.Instance.GetDezcFromValues).Distinct().ToList();
                    // Without duplicates every result can be applied directly; with duplicates the
                    // branch below keeps the first match so later matches cannot overwrite it.
                    if (listrcjhz.Count == listAll.Count)
                    {
                        if (listAll.Any())
                        {
                            foreach (var item in listAll)
                            {
                                item.c1.Xxj = item.Xxj;
                                item.c1.Hsdj = item.Hsdj;
                                item.c1.Csdj = item.Csdj;
                                item.c1.Sjfl = item.Sjfl;
                                item.c1.Cbffl = item.Cbffl;
                                // Line total is unit price times quantity rounded to the
                                // configured material precision, e.g. Xxj 12.5 and Sjsl 3 give
                                // 37.5 before rounding.
                                item.c1.XHj = (item.c1.Xxj * item.c1.Sjsl).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCXhj);
                            }
                        }
                    }
                    else
                    {
                        if (listAll.Any())
                        {
                            var listtemp3 = new List<CostItem>();
                            foreach (var item in listAll)
                            {
                                // listtemp3 records rows already priced; a repeated c1 is skipped
                                // so only its first joined result counts.
                                if (listtemp3.Contains(item.c1))
                                {
                                    continue;
                                }
                                else
                                {
                                    item.c1.Xxj = item.Xxj;
                                    item.c1.Hsdj = item.Hsdj;
                                    item.c1.Csdj = item.Csdj;
                                    item.c1.Sjfl = item.Sjfl;
                                    item.c1.Cbffl = item.Cbffl;
                                    item.c1.XHj = (item.c1.Xxj * item.c1.Sjsl).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCXhj);
                                    listtemp3.Add(item.c1);
                                }
                            }
                        }
                    }
                }
                // Groups child rows by their parent key and sums them; ToList runs the grouping
                // once, here, over the rows as the two stages above left them.
                var listgroup = listdezc.Where(DelegateCache.Instance.HasPbParent)
                    .GroupBy(DelegateCache.Instance.WrapPbParent)
                    .Select(DelegateCache.Instance.SumGroupTotals)
                    .ToList();
                // Third stage: rows selected by IsTypeTwoSplitOne take their prices from the
                // matching parent group; Sjfl and Cbffl are left as they were.
                listtemp2 = listdezc.Where(DelegateCache.Instance.IsTypeTwoSplitOne).ToList();
                if (listtemp2.Any())
                {
                    var listAll = listtemp2.Join(listgroup,
                        DelegateCache.Instance.WrapDezc,
                        DelegateCache.Instance.WrapGroupParent,
                        DelegateCache.Instance.PairDezcGroup).ToList();
                    if (listAll.Any())
                    {
                        foreach (var item in listAll)
                        {
                            item.c1.Xxj = item.Xxj;
                            item.c1.Csdj = item.Csdj;
                            item.c1.Hsdj = item.Hsdj;
                            item.c1.XHj = (item.c1.Xxj * item.c1.Sjsl).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCXhj);
                        }
                    }
                }
                // Fourth stage joins a different row set to the same group sums, using the
                // ForSplit key selectors.
                listtemp2 = listdezc.Where(DelegateCache.Instance.IsTypeThreeSplit).ToList();
                if (listtemp2.Any())
                {
                    var listAll = listtemp2.Join(listgroup,
                        DelegateCache.Instance.WrapDezcForSplit,
                        DelegateCache.Instance.WrapGroupParentForSplit,
                        DelegateCache.Instance.PairDezcGroupForSplit).ToList();
                    if (listAll.Any())
                    {
                        foreach (var item in listAll)
                        {
                            item.c1.Xxj = item.Xxj;
                            item.c1.Csdj = item.Csdj;
                            item.c1.Hsdj = item.Hsdj;
                            item.c1.XHj = (item.c1.Xxj * item.c1.Sjsl).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCXhj);
                        }
                    }
                    // Runs after the group join, so for a row matched both ways the
                    // summary-derived prices written here win.
                    if (dwgc.dwgc_data.gGchz.gDicRcjHz.Any(DelegateCache.Instance.IsJsTypeThree))
                    {
                        var listAllC = listtemp2.Join(dwgc.dwgc_data.gGchz.gDicRcjHz,
                                DelegateCache.Instance.ProjectDezcKeyAlt,
                                DelegateCache.Instance.ProjectRcjKeyAlt,
                                DelegateCache.Instance.PairDezcRcjAlt)
                            .Where(DelegateCache.Instance.IsJsTypeThreeInPair)
                            .Select(DelegateCache.Instance.BuildRcjValuesAlt).ToList();
                        if (listAllC.Any())
                        {
                            foreach (var item in listAllC)
                            {
                                item.c1.Xxj = item.Xxj;
                                item.c1.Csdj = item.Csdj;
                                item.c1.Hsdj = item.Hsdj;
                                item.c1.XHj = (item.c1.Xxj * item.c1.Sjsl).Round(GlobalZaoJia.gSet.SoftInfo.Precision
                                    .PreZCXhj);
                            }
                        }
                    }
                }
                // Fifth stage: rows are ordered by Ysid then by Sjxh2 descending; Join keeps the
                // outer order, so the writes below follow this order.
                listtemp2 = listdezc.Where(DelegateCache.Instance.IsTypeThreeSplitTwoPbThree)
                    .OrderBy(DelegateCache.Instance.GetYsid)
                    .ThenByDescending(DelegateCache.Instance.GetSjxh2).ToList();
                if (listtemp2.Any())
                {
                    // ParentListScope carries the selected rows so its HasParentInList predicate
                    // can restrict grouping to children whose parent is among them.
                    var parentScope = new ParentListScope { Listtemp2 = listtemp2 };
                    // A separate group set built only for this stage, summing with SumGroupXhj
                    // instead of SumGroupTotals.
                    var listgroup_temp = listdezc.Where(parentScope.HasParentInList)
                        .GroupBy(DelegateCache.Instance.WrapPbParentAlt)
                        .Select(DelegateCache.Instance.SumGroupXhj)
                        .ToList();
                    var listAll = listtemp2.Join(listgroup_temp,
                        DelegateCache.Instance.WrapDezcAlt,
                        DelegateCache.Instance.WrapGroupKeyParent,
                        DelegateCache.Instance.PairDezcXhj).ToList();
                    if (listAll.Any())
                    {
                        foreach (var item in listAll)
                        {
                            item.c1.Xxj = item.Xxj;
                            // Only Xxj comes from the group; Csdj and Hsdj are cleared, unless the
                            // summary pass below sets them again.
                            item.c1.Csdj = 0;
                            item.c1.Hsdj = 0;
                            item.c1.XHj = (item.c1.Xxj * item.c1.Sjsl).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCXhj);
                        }
                    }
                    // Same override pattern as the fourth stage, using the AltTwo keys, so summary
                    // prices replace the group values for rows matched in both.
                    if (dwgc.dwgc_data.gGchz.gDicRcjHz.Any(DelegateCache.Instance.IsJsTypeThreeAlt))
                    {
                        var listAllC = listtemp2.Join(dwgc.dwgc_data.gGchz.gDicRcjHz,
                                DelegateCache.Instance.ProjectDezcKeyAltTwo,
                                DelegateCache.Instance.ProjectRcjKeyAltTwo,
                                DelegateCache.Instance.PairDezcRcjAltTwo)
                            .Where(DelegateCache.Instance.IsJsTypeThreePairAlt)
                            .Select(DelegateCache.Instance.BuildRcjValuesAltTwo).ToList();
                        if (listAllC.Any())
                        {
                            foreach (var item in listAllC)
                            {
                                item.c1.Xxj = item.Xxj;
                                item.c1.Csdj = item.Csdj;
                                item.c1.Hsdj = item.Hsdj;
                                item.c1.XHj = (item.c1.Xxj * item.c1.Sjsl).Round(GlobalZaoJia.gSet.SoftInfo.Precision
                                    .PreZCXhj);
                            }
                        }
                    }
                }
                // An empty string signals success to the caller.
                return "";
            }
            catch (Exception ex)
            {
                // Only the message is returned; the stack trace is dropped, and every write made
                // before the failure stays in place.
                return ex.Message;
            }
        }
    }
}
