/*
 * Rebuilds the summary list under zaoJiaItem.dwgc_data.gGchz from the detail list under gZhys.
 * RebuildRcjSummary first zeroes the quantity, the two totals and three flags of every existing
 * summary row. It then runs passes for each RcjLb value (1, 2, 3 and 0), adding each quantity to
 * the first summary row that matches, or appending a new row when none does. Most passes group
 * entries without a PbParent and sum their raw Sjsl, while entries with a PbParent are added one
 * by one through CalculateQuantity, which multiplies Sjsl up the PbParent chain. Later passes
 * search rows added by earlier ones, so the order of the passes decides which rows get merged.
 */
using Aspose.Cells;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Models;
using System.Data;
using System.Linq;
using System.Windows;

namespace BeldeDor.Interface.GcDatas
{
    public partial class Convert13GC_MDB
    {
        #region  更改元素
        /// <summary>
        /// Rows are never removed, so a summary row with no matching detail entry stays in the list
        /// with Sl 0 after the reset. Every lookup uses FirstOrDefault, so when several rows share
        /// a match only the first one receives quantities.
        /// </summary>
        private void RebuildRcjSummary(ZaoJia_Property zaoJiaItem)
        {
            // Both collections come from the same zaoJiaItem. rcjHz is changed in place: existing
            // rows are updated and new rows are appended through its Add method.
            var rcjHz = zaoJiaItem.dwgc_data.gGchz.gDicRcjHz;
            var dezc = zaoJiaItem.dwgc_data.gZhys.gDicDezc;

            // The reset must come first because every pass below adds to Sl instead of assigning
            // it; without it, a second rebuild would stack its quantities on the previous result.
            // DeHj, XHj and the three flags are only cleared here and are not recomputed in this
            // method.
            foreach (var item in rcjHz)
            {
                item.Sl = 0;
                item.DeHj = 0;
                item.XHj = 0;
                item.IsJg = false;
                item.IsZg = false;
                item.IsCetz = false;
            }

            // Category 1 entries without a PbParent are grouped, and their Sjsl values are summed
            // directly, without the DeParent.Sjgcl factor that CalculateQuantity applies.
            var query1 = from b in dezc
                         where b.RcjLb == 1 && b.PbParent == null
                         group b by new
                         {
                             // Mc, Dw, Dej and Xxj are part of the key, so entries with the same
                             // Bh but a different name, unit or Dej form separate groups.
                             b.Bh,
                             b.Mc,
                             b.Dw,
                             b.Dej,
                             b.Xxj,
                         } into g
                         select new
                         {
                             g.Key,
                             sl = g.Sum(x => x.Sjsl),
                         };
            foreach (var insertItem in query1)
            {
                // The lookup matches on Bh alone, so groups that differ only in the other key
                // fields land in one row. Example: a group with Bh A, Dej 10 and sl 5 creates a
                // row with Dej 10 and Sl 5; a later group with Bh A, Dej 12 and sl 3 finds that
                // row and raises its Sl to 8.
                var outputItem = rcjHz.FirstOrDefault(o => o.Bh == insertItem.Key.Bh && o.RcjLb == 1);
                if (outputItem == null)
                {
                    outputItem = new ZaoJia_GC_RcjHz
                    {
                        Bh = insertItem.Key.Bh,
                        Mc = insertItem.Key.Mc,
                        Dw = insertItem.Key.Dw,
                        Dej = insertItem.Key.Dej,
                        Xxj = insertItem.Key.Xxj,
                        RcjLb = 1,
                        Sl = insertItem.sl,
                    };
                    // Once added, the new row is found by the lookups of all later groups and
                    // passes.
                    rcjHz.Add(outputItem);
                }
                else
                {
                    outputItem.Sl = outputItem.Sl + insertItem.sl;
                }
            }

            // Category 1 entries with a PbParent are not grouped. Each one is matched and added on
            // its own, using the quantity from CalculateQuantity, which is 0 when the parent is
            // not split.
            foreach (var insertItem in dezc.Where(b => b.RcjLb == 1 && b.PbParent != null))
            {
                // insertItem.RcjLb is always 1 here, so this lookup finds the same rows as the
                // grouped pass, including rows that pass has just created.
                var outputItem = rcjHz.FirstOrDefault(o => o.Bh == insertItem.Bh && o.RcjLb == insertItem.RcjLb);
                if (outputItem == null)
                {
                    outputItem = new ZaoJia_GC_RcjHz
                    {
                        Bh = insertItem.Bh,
                        Mc = insertItem.Mc,
                        Dw = insertItem.Dw,
                        Dej = insertItem.Dej,
                        Xxj = insertItem.Xxj,
                        RcjLb = insertItem.RcjLb,
                        Sl = CalculateQuantity(insertItem),
                    };
                    rcjHz.Add(outputItem);
                }
                else
                {
                    outputItem.Sl = outputItem.Sl + CalculateQuantity(insertItem);
                }
            }

            // 主材
            var query3 = from b in dezc
                         where b.RcjLb == 2 && b.PbParent == null
                         group b by new
                         {
                             // Category 2 adds RcjLbMx to both the key and the lookup, so entries
                             // with the same Bh but a different RcjLbMx are kept in separate rows.
                             b.Bh,
                             b.Mc,
                             b.Dw,
                             b.Dej,
                             b.Xxj,
                             b.RcjLbMx,
                         } into g
                         select new
                         {
                             g.Key,
                             sl = g.Sum(x => x.Sjsl),
                         };
            foreach (var insertItem in query3)
            {
                var outputItem = rcjHz.FirstOrDefault(o => o.Bh == insertItem.Key.Bh && o.RcjLb == 2 && o.RcjLbMx == insertItem.Key.RcjLbMx);
                if (outputItem == null)
                {
                    // Only rows created in the category 2 passes get IsZycl set. A matched
                    // existing row keeps its current IsZycl, which the reset does not touch.
                    outputItem = new ZaoJia_GC_RcjHz
                    {
                        Bh = insertItem.Key.Bh,
                        Mc = insertItem.Key.Mc,
                        Dw = insertItem.Key.Dw,
                        Dej = insertItem.Key.Dej,
                        Xxj = insertItem.Key.Xxj,
                        RcjLb = 2,
                        RcjLbMx = insertItem.Key.RcjLbMx,
                        Sl = insertItem.sl,
                        IsZycl = true,
                    };
                    rcjHz.Add(outputItem);
                }
                else
                {
                    outputItem.Sl = outputItem.Sl + insertItem.sl;
                }
            }

            // Category 2 child entries are handled one by one, like the category 1 children above,
            // with RcjLbMx added to the match.
            foreach (var insertItem in dezc.Where(b => b.RcjLb == 2 && b.PbParent != null))
            {
                var outputItem = rcjHz.FirstOrDefault(o => o.Bh == insertItem.Bh && o.RcjLb == insertItem.RcjLb && o.RcjLbMx == insertItem.RcjLbMx);
                if (outputItem == null)
                {
                    outputItem = new ZaoJia_GC_RcjHz
                    {
                        Bh = insertItem.Bh,
                        Mc = insertItem.Mc,
                        Dw = insertItem.Dw,
                        Dej = insertItem.Dej,
                        Xxj = insertItem.Xxj,
                        RcjLb = insertItem.RcjLb,
                        RcjLbMx = insertItem.RcjLbMx,
                        Sl = CalculateQuantity(insertItem),
                        IsZycl = true,
                    };
                    rcjHz.Add(outputItem);
                }
                else
                {
                    outputItem.Sl = outputItem.Sl + CalculateQuantity(insertItem);
                }
            }

            // 综合人材机
            var query5 = from b in dezc
                         where b.RcjLb == 3 && b.IsChaiFen == false && b.PbParent == null
                         group b by new
                         {
                             // Category 3 is split by IsChaiFen into two grouped passes. The
                             // lookup includes IsChaiFen, so split and unsplit entries with the
                             // same Bh end up in separate rows.
                             b.Bh,
                             b.Mc,
                             b.Dw,
                             b.Dej,
                             b.Xxj,
                             b.IsChaiFen,
                         } into g
                         select new
                         {
                             g.Key,
                             sl = g.Sum(x => x.Sjsl),
                         };
            foreach (var insertItem in query5)
            {
                var outputItem = rcjHz.FirstOrDefault(o => o.Bh == insertItem.Key.Bh && o.RcjLb == 3 && o.IsChaiFen == insertItem.Key.IsChaiFen);
                if (outputItem == null)
                {
                    // Rows created by the grouped category 3 passes always carry RcjLbMx 0,
                    // because RcjLbMx is not part of their key.
                    outputItem = new ZaoJia_GC_RcjHz
                    {
                        Bh = insertItem.Key.Bh,
                        Mc = insertItem.Key.Mc,
                        Dw = insertItem.Key.Dw,
                        Dej = insertItem.Key.Dej,
                        Xxj = insertItem.Key.Xxj,
                        IsChaiFen = insertItem.Key.IsChaiFen,
                        RcjLb = 3,
                        RcjLbMx = 0,
                        Sl = insertItem.sl,
                    };
                    rcjHz.Add(outputItem);
                }
                else
                {
                    outputItem.Sl = outputItem.Sl + insertItem.sl;
                }
            }

            // Same as the previous pass, but for split entries; the lookup ignores RcjLbMx here
            // too.
            var query6 = from b in dezc
                         where b.RcjLb == 3 && b.IsChaiFen == true && b.PbParent == null
                         group b by new
                         {
                             b.Bh,
                             b.Mc,
                             b.Dw,
                             b.Dej,
                             b.Xxj,
                             b.IsChaiFen,
                         } into g
                         select new
                         {
                             g.Key,
                             sl = g.Sum(x => x.Sjsl),
                         };
            foreach (var insertItem in query6)
            {
                var outputItem = rcjHz.FirstOrDefault(o => o.Bh == insertItem.Key.Bh && o.RcjLb == 3 && o.IsChaiFen == insertItem.Key.IsChaiFen);
                if (outputItem == null)
                {
                    outputItem = new ZaoJia_GC_RcjHz
                    {
                        Bh = insertItem.Key.Bh,
                        Mc = insertItem.Key.Mc,
                        Dw = insertItem.Key.Dw,
                        Dej = insertItem.Key.Dej,
                        Xxj = insertItem.Key.Xxj,
                        RcjLb = 3,
                        RcjLbMx = 0,
                        IsChaiFen = insertItem.Key.IsChaiFen,
                        Sl = insertItem.sl,
                    };
                    rcjHz.Add(outputItem);
                }
                else
                {
                    outputItem.Sl = outputItem.Sl + insertItem.sl;
                }
            }

            // The category 3 child passes also match RcjLbMx. A child therefore joins a row from
            // the grouped passes only when its RcjLbMx is 0, the value those rows are created
            // with.
            foreach (var insertItem in dezc.Where(b => b.RcjLb == 3 && b.IsChaiFen == true && b.PbParent != null))
            {
                var outputItem = rcjHz.FirstOrDefault(o => o.Bh == insertItem.Bh && o.RcjLb == insertItem.RcjLb && o.IsChaiFen == insertItem.IsChaiFen && o.RcjLbMx == insertItem.RcjLbMx);
                if (outputItem == null)
                {
                    outputItem = new ZaoJia_GC_RcjHz
                    {
                        Bh = insertItem.Bh,
                        Mc = insertItem.Mc,
                        Dw = insertItem.Dw,
                        Dej = insertItem.Dej,
                        Xxj = insertItem.Xxj,
                        IsChaiFen = insertItem.IsChaiFen,
                        RcjLb = insertItem.RcjLb,
                        RcjLbMx = insertItem.RcjLbMx,
                        Sl = CalculateQuantity(insertItem),
                    };
                    rcjHz.Add(outputItem);
                }
                else
                {
                    outputItem.Sl = outputItem.Sl + CalculateQuantity(insertItem);
                }
            }

            // For an unsplit child whose parent is also unsplit, CalculateQuantity yields 0, yet a
            // row with Sl 0 is still added when no match exists.
            foreach (var insertItem in dezc.Where(b => b.RcjLb == 3 && b.IsChaiFen == false && b.PbParent != null))
            {
                var outputItem = rcjHz.FirstOrDefault(o => o.Bh == insertItem.Bh && o.RcjLb == insertItem.RcjLb && o.IsChaiFen == insertItem.IsChaiFen && o.RcjLbMx == insertItem.RcjLbMx);
                if (outputItem == null)
                {
                    outputItem = new ZaoJia_GC_RcjHz
                    {
                        Bh = insertItem.Bh,
                        Mc = insertItem.Mc,
                        Dw = insertItem.Dw,
                        Dej = insertItem.Dej,
                        Xxj = insertItem.Xxj,
                        RcjLb = insertItem.RcjLb,
                        RcjLbMx = insertItem.RcjLbMx,
                        IsChaiFen = insertItem.IsChaiFen,
                        Sl = CalculateQuantity(insertItem),
                    };
                    rcjHz.Add(outputItem);
                }
                else
                {
                    outputItem.Sl = outputItem.Sl + CalculateQuantity(insertItem);
                }
            }

            // Unsplit category 0 entries are grouped with no PbParent filter, so top-level and
            // child entries alike are summed by their raw Sjsl.
            var query9 = from b in dezc
                         where b.RcjLb == 0 && b.IsChaiFen == false
                         group b by new
                         {
                             b.Bh,
                             b.Mc,
                             b.Dw,
                             b.Dej,
                             b.Xxj,
                             b.RcjLbMx,
                         } into g
                         select new
                         {
                             g.Key,
                             sl = g.Sum(x => x.Sjsl),
                         };
            foreach (var insertItem in query9)
            {
                // Both the lookup and the new row use RcjLb 3, so these category 0 groups merge
                // into category 3 rows with the same Bh and RcjLbMx, whatever that row's
                // IsChaiFen. Any new row is filed under category 3 with IsChaiFen false.
                var outputItem = rcjHz.FirstOrDefault(o => o.Bh == insertItem.Key.Bh && o.RcjLb == 3 && o.RcjLbMx == insertItem.Key.RcjLbMx);
                if (outputItem == null)
                {
                    outputItem = new ZaoJia_GC_RcjHz
                    {
                        Bh = insertItem.Key.Bh,
                        Mc = insertItem.Key.Mc,
                        Dw = insertItem.Key.Dw,
                        Dej = insertItem.Key.Dej,
                        Xxj = insertItem.Key.Xxj,
                        IsChaiFen = false,
                        RcjLb = 3,
                        RcjLbMx = insertItem.Key.RcjLbMx,
                        Sl = insertItem.sl,
                    };
                    rcjHz.Add(outputItem);
                }
                else
                {
                    outputItem.Sl = outputItem.Sl + insertItem.sl;
                }
            }

            // Split category 0 entries are added one by one. The lookup keeps RcjLb 0 and requires
            // IsChaiFen false, and any new row is created with RcjLb 0 and IsChaiFen false, not
            // under category 3 as in the previous pass.
            foreach (var insertItem in dezc.Where(b => b.RcjLb == 0 && b.IsChaiFen == true))
            {
                var outputItem = rcjHz.FirstOrDefault(o => o.Bh == insertItem.Bh && o.RcjLb == insertItem.RcjLb && o.RcjLbMx == insertItem.RcjLbMx && o.IsChaiFen == false);
                if (outputItem == null)
                {
                    outputItem = new ZaoJia_GC_RcjHz
                    {
                        Bh = insertItem.Bh,
                        Mc = insertItem.Mc,
                        Dw = insertItem.Dw,
                        Dej = insertItem.Dej,
                        Xxj = insertItem.Xxj,
                        IsChaiFen = false,
                        RcjLb = insertItem.RcjLb,
                        RcjLbMx = insertItem.RcjLbMx,
                        Sl = CalculateQuantity(insertItem),
                    };
                    rcjHz.Add(outputItem);
                }
                else
                {
                    outputItem.Sl = outputItem.Sl + CalculateQuantity(insertItem);
                }
            }
        }
        /// <summary>
        /// Computes an entry's quantity by multiplying its Sjsl by its parent's quantity, step by
        /// step up the PbParent chain. The chain ends at an entry without a PbParent, whose Sjsl is
        /// scaled by DeParent.Sjgcl. Example: a child with Sjsl 2 whose split parent has Sjsl 3, no
        /// PbParent and DeParent.Sjgcl 10 gives 30 for the parent and 60 for the child. Each step's
        /// product goes through the Round(6) extension.
        /// </summary>
        private decimal CalculateQuantity(ZaoJia_GC_Dezc item)
        {// 合区目或人材机的工日（已拆分）
            decimal ret = 0;

            if (item.PbParent == null)
            {
                // At the top of the chain, Sjsl is multiplied by the Sjgcl of DeParent, so
                // DeParent must be set on any entry reached here.
                return (item.Sjsl * item.DeParent.Sjgcl).Round(6);
            }
            else if (item.PbParent != null)
            {
                // This split check runs at every level of the recursion, so any unsplit PbParent
                // along the chain makes the whole result 0.
                if (item.PbParent.IsChaiFen == false)
                {// 未拆分，不向下查找
                    return 0;
                }
                else
                {// 拆分，向下查找
                    // The recursion stops at the first entry that has no PbParent, or whose
                    // PbParent has IsChaiFen false.
                    return (item.Sjsl * CalculateQuantity(item.PbParent)).Round(6);
                }
            }

            return ret;
        }

        private void AdvanceIndex(int i)
        {
            // The test holds for any i of 100 or more (100 + 1 = 101 > 100), and then the
            // parameter i is set to 0.
            if (i + 1 > 100)
                i = 0;
        }
        #endregion
    }
}
