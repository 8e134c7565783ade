/*
 * Computes four fee totals over lists of cost items; each method keeps a running decimal, adds one
 * contribution per qualifying item, and returns it. Each contribution is a rate applied to a base
 * amount, rounded to two decimals, then multiplied by the item's Sjgcl. Three methods filter items
 * with a DelegateCache predicate and build rates by summing selected amounts from the gJjcx rows
 * whose Qfid matches the item. The fourth applies rate fields held on each entry's DeParent and
 * reuses one matched row while consecutive parents share a Qfid. An empty or fully filtered list
 * yields zero.
 */
using Caliburn.Micro;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public partial class frmTongYiTZZJViewModel : ModelBase
    {
        /// <summary>
        /// Applies up to four summed rates (jjGlf, jjLr, jjQt, jjSj) to Jxjj. For example, Jxjj 200
        /// with jjGlf 8 gives Round(200 * 8 / 100, 2) = 16.00, and Sjgcl 3 makes the contribution
        /// 48.00.
        /// </summary>
        private decimal CalcGlfCost(ZaoJia_Property Proterty, List<CostItem3> listzhystemp)
        {
            decimal deGcDej = 0M;
            // ToList takes a snapshot of the filtered items before the loop runs.
            foreach (var zhystemp in listzhystemp.Where(DelegateCache.Instance.IsZhysFbcchZeroForKey).ToList())
            {
                // A fresh context is created for each item so that MatchesQfid compares rows
                // against this item and not an earlier one.
                GlfAllocationContext context = new GlfAllocationContext();
                context.zhystemp = zhystemp;
                // If no row matches, every sum below is zero, and the item adds nothing.
                var listJjcx = Proterty.dwgc_data.gJjcx.gJjcx.Where(context.MatchesQfid).ToList();

                var jjGlf = listJjcx.Where(DelegateCache.Instance.IsJjcxCodeInGroupAForKey)
                            .Select(DelegateCache.Instance.GetJjcxAmountForKey).Sum();
                var jjQt = listJjcx.Where(DelegateCache.Instance.IsNotListedCode)
                            .Select(DelegateCache.Instance.GetAmount).Sum();
                var jjLr = listJjcx.Where(DelegateCache.Instance.IsPrimaryCode)
                            .Select(DelegateCache.Instance.GetUnitAmount).Sum();
                var jjSj = listJjcx.Where(DelegateCache.Instance.IsSecondaryCode)
                            .Select(DelegateCache.Instance.GetSubtotal).Sum();

                // The item's Glf, Lr, Qtgc and Sj fields only decide whether a rate is used; their
                // values never enter the product.
                if (context.zhystemp.Glf != decimal.Zero)
                {
                    // Rounding happens before the multiplication by Sjgcl, so the per-unit amount
                    // is rounded to two decimals and then scaled.
                    deGcDej += MathExtension.Round(context.zhystemp.Jxjj * jjGlf / 100M, 2) * context.zhystemp.Sjgcl;
                }
                if (context.zhystemp.Lr != decimal.Zero)
                {
                    deGcDej += MathExtension.Round(context.zhystemp.Jxjj * jjLr / 100M, 2) * context.zhystemp.Sjgcl;
                }
                if (context.zhystemp.Qtgc != decimal.Zero)
                {
                    deGcDej += MathExtension.Round(context.zhystemp.Jxjj * jjQt / 100M, 2) * context.zhystemp.Sjgcl;
                }
                if (context.zhystemp.Sj != decimal.Zero)
                {
                    deGcDej += MathExtension.Round(context.zhystemp.Jxjj * jjSj / 100M, 2) * context.zhystemp.Sjgcl;
                }
            }
            return deGcDej;
        }

        /// <summary>
        /// Same scheme as CalcGlfCost, but the base is Zcjj and there are three rates: it has no
        /// Qtgc branch.
        /// </summary>
        private decimal CalcZcjjCost(ZaoJia_Property Proterty, List<CostItem3> listzhystemp)
        {
            decimal deGcDej = 0M;
            foreach (var zhystemp in listzhystemp.Where(DelegateCache.Instance.HasNoItems).ToList())
            {
                QfidMatcher2 context = new QfidMatcher2();
                context.zhystemp = zhystemp;
                var listJjcx = Proterty.dwgc_data.gJjcx.gJjcx.Where(context.IsSameQfid).ToList();

                var jjGlf = listJjcx.Where(DelegateCache.Instance.IsExcludedGroupCode)
                            .Select(DelegateCache.Instance.GetTotalAmount).Sum();
                var jjLr = listJjcx.Where(DelegateCache.Instance.IsPrimaryCodeForLink)
                            .Select(DelegateCache.Instance.GetAmountForLink).Sum();
                var jjSj = listJjcx.Where(DelegateCache.Instance.IsSecondaryCodeForLink)
                            .Select(DelegateCache.Instance.GetAmountForGroup).Sum();

                if (context.zhystemp.Glf != decimal.Zero)
                {
                    deGcDej += MathExtension.Round(context.zhystemp.Zcjj * jjGlf / 100M, 2) * context.zhystemp.Sjgcl;
                }
                if (context.zhystemp.Lr != decimal.Zero)
                {
                    deGcDej += MathExtension.Round(context.zhystemp.Zcjj * jjLr / 100M, 2) * context.zhystemp.Sjgcl;
                }
                if (context.zhystemp.Sj != decimal.Zero)
                {
                    deGcDej += MathExtension.Round(context.zhystemp.Zcjj * jjSj / 100M, 2) * context.zhystemp.Sjgcl;
                }
            }
            return deGcDej;
        }

        /// <summary>
        /// Same scheme with Sptjj as the base; only the Lr and Sj rates are applied.
        /// </summary>
        private decimal CalcSptjjCost(ZaoJia_Property Proterty, List<CostItem3> listzhystemp)
        {
            decimal deGcDej = 0M;
            foreach (var zhystemp in listzhystemp.Where(DelegateCache.Instance.HasNoChildItems).ToList())
            {
                QfidMatcherScope context = new QfidMatcherScope();
                context.zhystemp = zhystemp;
                var listJjcx = Proterty.dwgc_data.gJjcx.gJjcx.Where(context.IsSameQfid).ToList();

                var jjLr = listJjcx.Where(DelegateCache.Instance.IsPrimaryCodeForGroup)
                            .Select(DelegateCache.Instance.GetAmountForSet).Sum();
                var jjSj = listJjcx.Where(DelegateCache.Instance.IsSecondaryCodeForGroup)
                            .Select(DelegateCache.Instance.GetAmountForTotal).Sum();

                if (context.zhystemp.Lr != decimal.Zero)
                {
                    deGcDej += MathExtension.Round(context.zhystemp.Sptjj * jjLr / 100M, 2) * context.zhystemp.Sjgcl;
                }
                if (context.zhystemp.Sj != decimal.Zero)
                {
                    deGcDej += MathExtension.Round(context.zhystemp.Sptjj * jjSj / 100M, 2) * context.zhystemp.Sjgcl;
                }
            }
            return deGcDej;
        }

        /// <summary>
        /// Unlike the methods above, the rates here come straight from the parent's Glffl, Lrfl,
        /// Qtgc and Sjfl fields; the matched row only controls whether the entry counts.
        /// </summary>
        private decimal CalcDezcCost(ZaoJia_Property Proterty, List<CostItem> ListDezctemp)
        {
            decimal deGcDej = 0M;
            CostItem2 jajjcxtemp = null;
            decimal zcTemp = default(decimal);
            foreach (CostItem item1 in ListDezctemp)
            {
                DeParentAllocationContext context = new DeParentAllocationContext();
                context.zhystemp = item1.DeParent;
                // The row is looked up again only when none is cached or the parent's Qfid
                // differs. Grouping entries by Qfid therefore saves lookups, and a failed lookup
                // is retried on the next entry.
                if (jajjcxtemp == null || jajjcxtemp.Qfid != context.zhystemp.Qfid)
                {
                    jajjcxtemp = Proterty.dwgc_data.gJjcx.gJjcx.FirstOrDefault(context.IsSameQfidAndFyBh);
                }
                // The base amount is the rounded SummaryFtRcjSl result times Dej, rounded again to
                // two decimals.
                zcTemp = MathExtension.Round(GcFuctionHelper.SummaryFtRcjSl(item1, 2) * item1.Dej, 2);
                // Entries whose parent has no matching row contribute nothing.
                if (jajjcxtemp != null)
                {
                    // If the row's uppercased Sjgs lacks the looked-up string, entries with RcjLb
                    // 3 are skipped entirely.
                    if (!jajjcxtemp.Sjgs.ToUpper().Contains(StringTable.StringLookup.GetString(105560)))
                    {
                        if (item1.RcjLb == 3)
                        {
                            continue;
                        }
                    }

                    if (context.zhystemp.Glf != decimal.Zero)
                    {
                        deGcDej += MathExtension.Round(zcTemp * context.zhystemp.Glffl, 2) * context.zhystemp.Sjgcl;
                    }
                    if (context.zhystemp.Lr != decimal.Zero)
                    {
                        deGcDej += MathExtension.Round(zcTemp * context.zhystemp.Lrfl, 2) * context.zhystemp.Sjgcl;
                    }
                    // In this branch Qtgc acts as both the switch and the multiplier.
                    if (context.zhystemp.Qtgc != decimal.Zero)
                    {
                        deGcDej += MathExtension.Round(zcTemp * context.zhystemp.Qtgc, 2) * context.zhystemp.Sjgcl;
                    }
                    if (context.zhystemp.Sj != decimal.Zero)
                    {
                        deGcDej += MathExtension.Round(zcTemp * context.zhystemp.Sjfl, 2) * context.zhystemp.Sjgcl;
                    }
                }
            }
            // The total is the sum of all per-entry contributions; it is zero if the list is
            // empty.
            return deGcDej;
        }
    }
}
