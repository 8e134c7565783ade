/*
 * Classifies cost items for the subtotal passes and supplies the grouping keys and summing
 * callbacks those passes use. The predicates sort items by RcjLb category (1, 2 or 3), by whether
 * the unit Dw matches either of two looked-up strings, by depth in the PbParent chain, by whether
 * they have Children, and by the IsChaiFen flag; for unit-matched roots they also sort by SpecLB
 * code. Item amounts are Sjsl times the owning DeParent's sjgcl_Qd, rounded with the PreZCSl
 * setting. The signatures fit a chain that filters, groups, sums, rebuilds keys from those sums,
 * regroups them and sums again. Each summing method creates its callback delegate on first use,
 * keeps it in a field and reuses it.
 */
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Models;
using System;
using System.Linq;
using System.Text;

namespace BeldeDor.WPF.ZaoJia.GcDatas
{
    public partial class CostCalculator : ICalculate
    {
        private sealed partial class DelegateCache
        {
            /// <summary>
            /// True only for a category 1 root (no PbParent) whose unit is one of strings 44336 or
            /// 60182 and whose SpecLB is neither 1 nor 2. Example: RcjLb 1, a matching unit, no
            /// PbParent and SpecLB 5 gives true; SpecLB 2 gives false here and true in
            /// IsLevel1SpecifiedRoot.
            /// </summary>
            internal bool IsLevel1ExcludedRoot(CostItem dezc)
            {
                // The unit is compared with ordinal string equality against both lookups, so a
                // unit that differs only in case or spacing does not match.
                if (dezc.RcjLb == 1 && (dezc.Dw == StringTable.StringLookup.GetString(44336) || dezc.Dw == StringTable.StringLookup.GetString(60182)) && dezc.PbParent == null)
                {
                    return dezc.SpecLB != 1 && dezc.SpecLB != 2;
                }
                // Anything that fails the gate, including every item with a PbParent, counts as
                // not excluded.
                return false;
            }

            /// <summary>
            /// Returns DeParent unchanged; GetLevel2Zhys and GetLevel3Zhys do the same and differ
            /// only in name.
            /// </summary>
            internal CostItem3 GetRootZhys(CostItem h)
            {
                return h.DeParent;
            }

            /// <summary>
            /// Category 2 counterpart of IsLevel1ExcludedRoot: same unit and root gate, and every
            /// SpecLB except 11 and 12 is excluded.
            /// </summary>
            internal bool IsLevel2ExcludedRoot(CostItem dezc)
            {
                if (dezc.RcjLb == 2 && (dezc.Dw == StringTable.StringLookup.GetString(44336) || dezc.Dw == StringTable.StringLookup.GetString(60182)) && dezc.PbParent == null)
                {
                    return dezc.SpecLB != 11 && dezc.SpecLB != 12;
                }
                return false;
            }

            internal CostItem3 GetLevel2Zhys(CostItem h)
            {
                return h.DeParent;
            }

            /// <summary>
            /// Category 3 counterpart: after the same gate, SpecLB 21, 22, 23 and 24 are kept out
            /// of the excluded set.
            /// </summary>
            internal bool IsLevel3ExcludedRoot(CostItem dezc)
            {
                if (dezc.RcjLb == 3 && (dezc.Dw == StringTable.StringLookup.GetString(44336) || dezc.Dw == StringTable.StringLookup.GetString(60182)) && dezc.PbParent == null)
                {
                    return dezc.SpecLB != 21 && dezc.SpecLB != 22 && dezc.SpecLB != 23 && dezc.SpecLB != 24;
                }
                return false;
            }

            internal CostItem3 GetLevel3Zhys(CostItem h)
            {
                return h.DeParent;
            }

            /// <summary>
            /// Same gate as IsLevel1ExcludedRoot, returning true only for SpecLB 1 or 2, so for an
            /// item that passes the gate exactly one of the two methods is true.
            /// </summary>
            internal bool IsLevel1SpecifiedRoot(CostItem dezc)
            {
                if (dezc.RcjLb == 1 && (dezc.Dw == StringTable.StringLookup.GetString(44336) || dezc.Dw == StringTable.StringLookup.GetString(60182)) && dezc.PbParent == null)
                {
                    return dezc.SpecLB == 1 || dezc.SpecLB == 2;
                }
                return false;
            }

            /// <summary>
            /// For gated category 2 roots, true for SpecLB 11 or 12, which is the opposite of
            /// IsLevel2ExcludedRoot.
            /// </summary>
            internal bool IsLevel2SpecifiedRoot(CostItem dezc)
            {
                if (dezc.RcjLb == 2 && (dezc.Dw == StringTable.StringLookup.GetString(44336) || dezc.Dw == StringTable.StringLookup.GetString(60182)) && dezc.PbParent == null)
                {
                    return dezc.SpecLB == 11 || dezc.SpecLB == 12;
                }
                return false;
            }

            /// <summary>
            /// For gated category 3 roots, accepts SpecLB 21, 22 and 23.
            /// </summary>
            internal bool IsLevel3SpecifiedRoot(CostItem dezc)
            {
                if (dezc.RcjLb == 3 && (dezc.Dw == StringTable.StringLookup.GetString(44336) || dezc.Dw == StringTable.StringLookup.GetString(60182)) && dezc.PbParent == null)
                {
                    return dezc.SpecLB == 21 || dezc.SpecLB == 22 || dezc.SpecLB == 23;
                }
                return false;
            }

            /// <summary>
            /// Takes a CostItem3 rather than a CostItem and tests whether Fbcch is exactly zero.
            /// </summary>
            internal bool IsFbcchZero2(CostItem3 h)
            {
                return h.Fbcch == 0;
            }

            internal bool HasZg(CostItem h)
            {
                return h.IsZg;
            }

            /// <summary>
            /// Category 2 root outside the two units with no Children list at all. An item whose
            /// Children is non-null but empty fails this test and, if it is not IsChaiFen, matches
            /// HasChildrenNotSplit instead.
            /// </summary>
            internal bool IsLeafLevel2Item(CostItem h)
            {
                return h.RcjLb == 2 && h.Dw != StringTable.StringLookup.GetString(44336) && h.Dw != StringTable.StringLookup.GetString(60182) && h.PbParent == null && h.Children == null;
            }

            /// <summary>
            /// GetXHjValue and GetXHjAmount both return XHj without rounding.
            /// </summary>
            internal decimal GetXHjValue(CostItem h)
            {
                return h.XHj;
            }

            /// <summary>
            /// Category 2 root outside the two units that has a Children list and is not IsChaiFen.
            /// Together with IsLeafLevel2Item, this splits unsplit category 2 roots by whether
            /// Children is null.
            /// </summary>
            internal bool HasChildrenNotSplit(CostItem h)
            {
                return h.RcjLb == 2 && h.Dw != StringTable.StringLookup.GetString(44336) && h.Dw != StringTable.StringLookup.GetString(60182) && h.PbParent == null && h.Children != null && !h.IsChaiFen;
            }

            internal decimal GetXHjAmount(CostItem h)
            {
                return h.XHj;
            }

            /// <summary>
            /// Category 2 item outside the two units that hangs under a PbParent and is not
            /// IsChaiFen.
            /// </summary>
            internal bool IsLevel2ChildNotSplit(CostItem dezc)
            {
                return dezc.RcjLb == 2 && dezc.Dw != StringTable.StringLookup.GetString(44336) && dezc.Dw != StringTable.StringLookup.GetString(60182) && dezc.PbParent != null && !dezc.IsChaiFen;
            }

            /// <summary>
            /// Matches only category 3 items whose unit is string 75018 or 140866 and whose RcjLbMx
            /// is nonzero. The item must sit exactly one level below a root PbParent, and that
            /// parent must be IsChaiFen.
            /// </summary>
            internal bool IsSplitLevel3UnderRoot(CostItem dezc)
            {
                return (dezc.Dw == StringTable.StringLookup.GetString(75018) || dezc.Dw == StringTable.StringLookup.GetString(140866))
                    && dezc.RcjLb == 3 && dezc.RcjLbMx != 0
                    && dezc.Dw != StringTable.StringLookup.GetString(44336) && dezc.Dw != StringTable.StringLookup.GetString(60182)
                    && dezc.PbParent != null && dezc.PbParent.PbParent == null
                    && dezc.PbParent.IsChaiFen;
            }

            /// <summary>
            /// First multiplies the item's Sjsl by its PbParent's Sjsl and rounds with PreZCSl,
            /// then multiplies by the item's Xxj and rounds with PreDeGLJ. Example, if both
            /// settings round to two places: Sjsl 0.5 under a parent Sjsl of 3 gives 1.5, and times
            /// Xxj 12.34 gives 18.51. PbParent must be non-null; items that pass
            /// IsSplitLevel3UnderRoot have one.
            /// </summary>
            internal decimal ComputeRoundedChildAmount(CostItem h)
            {
                return MathExtension.Round(MathExtension.Round(h.Sjsl * h.PbParent.Sjsl, GlobalZaoJia.gSet.SoftInfo.Precision.PreZCSl) * h.Xxj, GlobalZaoJia.gSet.SoftInfo.Precision.PreDeGLJ);
            }

            /// <summary>
            /// Uses the same unit and RcjLbMx rules as IsSplitLevel3UnderRoot, but the item sits
            /// two levels down: its PbParent's own PbParent is a root. The IsChaiFen state of the
            /// ancestors is not checked.
            /// </summary>
            internal bool IsLevel3ChainRoot(CostItem dezc)
            {
                return (dezc.Dw == StringTable.StringLookup.GetString(75018) || dezc.Dw == StringTable.StringLookup.GetString(140866))
                    && dezc.RcjLb == 3
                    && dezc.Dw != StringTable.StringLookup.GetString(44336) && dezc.Dw != StringTable.StringLookup.GetString(60182)
                    && dezc.RcjLbMx != 0
                    && dezc.PbParent != null && dezc.PbParent.PbParent != null
                    && dezc.PbParent.PbParent.PbParent == null;
            }

            /// <summary>
            /// Category 1 root outside the two units with a null Children list. DeParent must be
            /// non-null because it is dereferenced, and DeParent.Parent must exist because the
            /// group key reads its Ysid.
            /// </summary>
            internal bool IsLevel1Leaf(CostItem dezc)
            {
                return dezc.RcjLb == 1 && dezc.Dw != StringTable.StringLookup.GetString(44336) && dezc.Dw != StringTable.StringLookup.GetString(60182) && dezc.PbParent == null && dezc.Children == null && dezc.DeParent.Parent != null;
            }

            /// <summary>
            /// Keys on Bh, Mc, Dw, Dej, Xxj, RcjLb, RcjLbMx and the Ysid of DeParent.Parent, so
            /// items that are otherwise identical but have different Ysid values stay in separate
            /// groups.
            /// </summary>
            internal GroupKey<string, string, string, decimal, decimal, int, int, int> CreateGroupKey(CostItem dezc)
            {
                return new GroupKey<string, string, string, decimal, decimal, int, int, int>(dezc.Bh, dezc.Mc, dezc.Dw, dezc.Dej, dezc.Xxj, dezc.RcjLb, dezc.RcjLbMx, dezc.DeParent.Parent.Ysid);
            }

            /// <summary>
            /// Sums ComputeItemSubtotal over the group, so each item is rounded before it is added,
            /// rather than rounding the total.
            /// </summary>
            internal GroupSum2<GroupKey<string, string, string, decimal, decimal, int, int, int>, decimal> SumGroupSubtotal(IGrouping<GroupKey<string, string, string, decimal, decimal, int, int, int>, CostItem> g)
            {
                return new GroupSum2<GroupKey<string, string, string, decimal, decimal, int, int, int>, decimal>(g.Key, g.Sum(SubtotalOfItem ?? (SubtotalOfItem = new Func<CostItem, decimal>(Instance.ComputeItemSubtotal))));
            }

            /// <summary>
            /// Scales the item quantity by its DeParent's sjgcl_Qd and rounds with PreZCSl. Example
            /// at two places: Sjsl 0.333 and sjgcl_Qd 10 give 3.33.
            /// </summary>
            internal decimal ComputeItemSubtotal(CostItem h)
            {
                return MathExtension.Round(h.Sjsl * h.DeParent.sjgcl_Qd, GlobalZaoJia.gSet.SoftInfo.Precision.PreZCSl);
            }

            /// <summary>
            /// Category 1 item outside the two units that is not IsChaiFen and either sits under a
            /// PbParent or is a root with a Children list. Roots with null Children fall to
            /// IsLevel1Leaf instead. DeParent.Parent must exist because the key reads its Ysid.
            /// </summary>
            internal bool IsLevel1Billable(CostItem dezc)
            {
                return dezc.RcjLb == 1 && dezc.Dw != StringTable.StringLookup.GetString(44336) && dezc.Dw != StringTable.StringLookup.GetString(60182)
                    && ((dezc.PbParent != null && !dezc.IsChaiFen) || (dezc.PbParent == null && dezc.Children != null && !dezc.IsChaiFen))
                    && dezc.DeParent.Parent != null;
            }

            /// <summary>
            /// Builds the key from the same eight fields as CreateGroupKey.
            /// </summary>
            internal GroupKey<string, string, string, decimal, decimal, int, int, int> CreateBillableGroupKey(CostItem dezc)
            {
                return new GroupKey<string, string, string, decimal, decimal, int, int, int>(dezc.Bh, dezc.Mc, dezc.Dw, dezc.Dej, dezc.Xxj, dezc.RcjLb, dezc.RcjLbMx, dezc.DeParent.Parent.Ysid);
            }

            /// <summary>
            /// Rebuilds a key field by field from an existing sum's key, so groups that have
            /// already been summed can be grouped a second time by the same fields.
            /// </summary>
            internal GroupKey<string, string, string, decimal, decimal, int, int, int> CreateKeyFromSum(GroupSum2<GroupKey<string, string, string, decimal, decimal, int, int, int>, decimal> dezc)
            {
                return new GroupKey<string, string, string, decimal, decimal, int, int, int>(dezc.Key.Bh, dezc.Key.Mc, dezc.Key.Dw, dezc.Key.Dej, dezc.Key.Xxj, dezc.Key.RcjLb, dezc.Key.RcjLbMx, dezc.Key.Ysid);
            }

            /// <summary>
            /// Adds the sums under a regrouped key, rounding each one with PreZCSl first. Example
            /// at two places: 1.234 and 2.346 become 1.23 and 2.35, for a total of 3.58.
            /// </summary>
            internal GroupSum2<GroupKey<string, string, string, decimal, decimal, int, int, int>, decimal> SumGroupOfSums(IGrouping<GroupKey<string, string, string, decimal, decimal, int, int, int>, GroupSum2<GroupKey<string, string, string, decimal, decimal, int, int, int>, decimal>> g)
            {
                return new GroupSum2<GroupKey<string, string, string, decimal, decimal, int, int, int>, decimal>(g.Key, g.Sum(SubtotalOfGroup ?? (SubtotalOfGroup = new Func<GroupSum2<GroupKey<string, string, string, decimal, decimal, int, int, int>, decimal>, decimal>(Instance.GetSumValue))));
            }

            /// <summary>
            /// Reads the sl amount of a sum, not its key.
            /// </summary>
            internal decimal GetSumValue(GroupSum2<GroupKey<string, string, string, decimal, decimal, int, int, int>, decimal> h)
            {
                return MathExtension.Round(h.sl, GlobalZaoJia.gSet.SoftInfo.Precision.PreZCSl);
            }

            /// <summary>
            /// Category 2 version of IsLevel1Leaf: a root with null Children and a DeParent.Parent
            /// present.
            /// </summary>
            internal bool IsLevel2Leaf(CostItem dezc)
            {
                return dezc.RcjLb == 2 && dezc.Dw != StringTable.StringLookup.GetString(44336) && dezc.Dw != StringTable.StringLookup.GetString(60182) && dezc.PbParent == null && dezc.Children == null && dezc.DeParent.Parent != null;
            }

            /// <summary>
            /// Uses the same fields as the category 1 keys; because RcjLb is part of the key,
            /// category 2 groups stay apart from category 1 groups.
            /// </summary>
            internal GroupKey<string, string, string, decimal, decimal, int, int, int> CreateLevel2GroupKey(CostItem dezc)
            {
                return new GroupKey<string, string, string, decimal, decimal, int, int, int>(dezc.Bh, dezc.Mc, dezc.Dw, dezc.Dej, dezc.Xxj, dezc.RcjLb, dezc.RcjLbMx, dezc.DeParent.Parent.Ysid);
            }

            /// <summary>
            /// Uses ComputeLevel2Subtotal, which gives the same rounded Sjsl times sjgcl_Qd as
            /// ComputeItemSubtotal, through its own delegate kept in SubtotalOfItemByParent.
            /// </summary>
            internal GroupSum2<GroupKey<string, string, string, decimal, decimal, int, int, int>, decimal> SumLevel2Group(IGrouping<GroupKey<string, string, string, decimal, decimal, int, int, int>, CostItem> g)
            {
                return new GroupSum2<GroupKey<string, string, string, decimal, decimal, int, int, int>, decimal>(g.Key, g.Sum(SubtotalOfItemByParent ?? (SubtotalOfItemByParent = new Func<CostItem, decimal>(Instance.ComputeLevel2Subtotal))));
            }

            internal decimal ComputeLevel2Subtotal(CostItem h)
            {
                return MathExtension.Round(h.Sjsl * h.DeParent.sjgcl_Qd, GlobalZaoJia.gSet.SoftInfo.Precision.PreZCSl);
            }

            /// <summary>
            /// Category 2 counterpart of IsLevel1Billable, with the same structure.
            /// </summary>
            internal bool IsLevel2Billable(CostItem dezc)
            {
                return dezc.RcjLb == 2 && dezc.Dw != StringTable.StringLookup.GetString(44336) && dezc.Dw != StringTable.StringLookup.GetString(60182)
                    && ((dezc.PbParent != null && !dezc.IsChaiFen) || (dezc.PbParent == null && dezc.Children != null && !dezc.IsChaiFen))
                    && dezc.DeParent.Parent != null;
            }

            internal GroupKey<string, string, string, decimal, decimal, int, int, int> CreateLevel2BillableKey(CostItem dezc)
            {
                return new GroupKey<string, string, string, decimal, decimal, int, int, int>(dezc.Bh, dezc.Mc, dezc.Dw, dezc.Dej, dezc.Xxj, dezc.RcjLb, dezc.RcjLbMx, dezc.DeParent.Parent.Ysid);
            }

            /// <summary>
            /// Same field-by-field rebuild as CreateKeyFromSum, applied to category 2 sums.
            /// </summary>
            internal GroupKey<string, string, string, decimal, decimal, int, int, int> CreateKeyFromLevel2Sum(GroupSum2<GroupKey<string, string, string, decimal, decimal, int, int, int>, decimal> dezc)
            {
                return new GroupKey<string, string, string, decimal, decimal, int, int, int>(dezc.Key.Bh, dezc.Key.Mc, dezc.Key.Dw, dezc.Key.Dej, dezc.Key.Xxj, dezc.Key.RcjLb, dezc.Key.RcjLbMx, dezc.Key.Ysid);
            }

            /// <summary>
            /// Rounds then adds in the same way as SumGroupOfSums, using GetLevel2SumValue.
            /// </summary>
            internal GroupSum2<GroupKey<string, string, string, decimal, decimal, int, int, int>, decimal> SumLevel2Sums(IGrouping<GroupKey<string, string, string, decimal, decimal, int, int, int>, GroupSum2<GroupKey<string, string, string, decimal, decimal, int, int, int>, decimal>> g)
            {
                return new GroupSum2<GroupKey<string, string, string, decimal, decimal, int, int, int>, decimal>(g.Key, g.Sum(SubtotalOfSubGroup ?? (SubtotalOfSubGroup = new Func<GroupSum2<GroupKey<string, string, string, decimal, decimal, int, int, int>, decimal>, decimal>(Instance.GetLevel2SumValue))));
            }

            internal decimal GetLevel2SumValue(GroupSum2<GroupKey<string, string, string, decimal, decimal, int, int, int>, decimal> h)
            {
                return MathExtension.Round(h.sl, GlobalZaoJia.gSet.SoftInfo.Precision.PreZCSl);
            }

            /// <summary>
            /// Category 3 root with RcjLbMx zero, outside the two units, that is IsChaiFen and has
            /// a DeParent.Parent. This and the next three category 3 filters differ only in whether
            /// PbParent is present and whether the item is IsChaiFen.
            /// </summary>
            internal bool IsLevel3ZeroRoot(CostItem dezc)
            {
                return dezc.RcjLb == 3 && dezc.RcjLbMx == 0 && dezc.Dw != StringTable.StringLookup.GetString(44336) && dezc.Dw != StringTable.StringLookup.GetString(60182) && dezc.PbParent == null && dezc.IsChaiFen && dezc.DeParent.Parent != null;
            }

            /// <summary>
            /// These keys use IsChaiFen in place of RcjLbMx. The filters paired with them require
            /// RcjLbMx to be zero, so that field carries no information here, while IsChaiFen keeps
            /// split and unsplit items of the same type apart.
            /// </summary>
            internal ChaiFenGroupKey<string, string, string, decimal, decimal, bool, int, int> CreateChaiFenKey(CostItem dezc)
            {
                return new ChaiFenGroupKey<string, string, string, decimal, decimal, bool, int, int>(dezc.Bh, dezc.Mc, dezc.Dw, dezc.Dej, dezc.Xxj, dezc.IsChaiFen, dezc.RcjLb, dezc.DeParent.Parent.Ysid);
            }

            /// <summary>
            /// Sums ComputeChaiFenSubtotal for each item, which is again Sjsl times sjgcl_Qd
            /// rounded with PreZCSl.
            /// </summary>
            internal GroupSum2<ChaiFenGroupKey<string, string, string, decimal, decimal, bool, int, int>, decimal> SumChaiFenGroup(IGrouping<ChaiFenGroupKey<string, string, string, decimal, decimal, bool, int, int>, CostItem> g)
            {
                return new GroupSum2<ChaiFenGroupKey<string, string, string, decimal, decimal, bool, int, int>, decimal>(g.Key, g.Sum(ChaiFenSubtotalOfItem ?? (ChaiFenSubtotalOfItem = new Func<CostItem, decimal>(Instance.ComputeChaiFenSubtotal))));
            }

            internal decimal ComputeChaiFenSubtotal(CostItem h)
            {
                return MathExtension.Round(h.Sjsl * h.DeParent.sjgcl_Qd, GlobalZaoJia.gSet.SoftInfo.Precision.PreZCSl);
            }

            /// <summary>
            /// Unsplit version of IsLevel3ZeroRoot: the same tests, except that IsChaiFen must be
            /// false.
            /// </summary>
            internal bool IsLevel3UnsplitRoot(CostItem dezc)
            {
                return dezc.RcjLb == 3 && dezc.RcjLbMx == 0 && dezc.Dw != StringTable.StringLookup.GetString(44336) && dezc.Dw != StringTable.StringLookup.GetString(60182) && dezc.PbParent == null && !dezc.IsChaiFen && dezc.DeParent.Parent != null;
            }

            internal ChaiFenGroupKey<string, string, string, decimal, decimal, bool, int, int> CreateUnsplitKey(CostItem dezc)
            {
                return new ChaiFenGroupKey<string, string, string, decimal, decimal, bool, int, int>(dezc.Bh, dezc.Mc, dezc.Dw, dezc.Dej, dezc.Xxj, dezc.IsChaiFen, dezc.RcjLb, dezc.DeParent.Parent.Ysid);
            }

            /// <summary>
            /// Same sum as SumChaiFenGroup, but the delegate is kept in
            /// ChaiFenSubtotalOfItemByParent and the amount comes from ComputeUnsplitSubtotal.
            /// </summary>
            internal GroupSum2<ChaiFenGroupKey<string, string, string, decimal, decimal, bool, int, int>, decimal> SumUnsplitGroup(IGrouping<ChaiFenGroupKey<string, string, string, decimal, decimal, bool, int, int>, CostItem> g)
            {
                return new GroupSum2<ChaiFenGroupKey<string, string, string, decimal, decimal, bool, int, int>, decimal>(g.Key, g.Sum(ChaiFenSubtotalOfItemByParent ?? (ChaiFenSubtotalOfItemByParent = new Func<CostItem, decimal>(Instance.ComputeUnsplitSubtotal))));
            }

            internal decimal ComputeUnsplitSubtotal(CostItem h)
            {
                return MathExtension.Round(h.Sjsl * h.DeParent.sjgcl_Qd, GlobalZaoJia.gSet.SoftInfo.Precision.PreZCSl);
            }

            /// <summary>
            /// Category 3 item with RcjLbMx zero that sits under a PbParent, is IsChaiFen and has a
            /// DeParent.Parent.
            /// </summary>
            internal bool IsLevel3SplitRoot(CostItem dezc)
            {
                return dezc.RcjLb == 3 && dezc.RcjLbMx == 0 && dezc.Dw != StringTable.StringLookup.GetString(44336) && dezc.Dw != StringTable.StringLookup.GetString(60182) && dezc.PbParent != null && dezc.IsChaiFen && dezc.DeParent.Parent != null;
            }

            internal ChaiFenGroupKey<string, string, string, decimal, decimal, bool, int, int> CreateSplitKey(CostItem dezc)
            {
                return new ChaiFenGroupKey<string, string, string, decimal, decimal, bool, int, int>(dezc.Bh, dezc.Mc, dezc.Dw, dezc.Dej, dezc.Xxj, dezc.IsChaiFen, dezc.RcjLb, dezc.DeParent.Parent.Ysid);
            }

            /// <summary>
            /// Child under a PbParent that is not IsChaiFen. With the three filters above, this
            /// covers every combination of root or child and split or unsplit for category 3 items
            /// with RcjLbMx zero, outside the two units, that have a DeParent.Parent.
            /// </summary>
            internal bool IsLevel3UnsplitChild(CostItem dezc)
            {
                return dezc.RcjLb == 3 && dezc.RcjLbMx == 0 && dezc.Dw != StringTable.StringLookup.GetString(44336) && dezc.Dw != StringTable.StringLookup.GetString(60182) && dezc.PbParent != null && !dezc.IsChaiFen && dezc.DeParent.Parent != null;
            }

            /// <summary>
            /// Uses the same fields as CreateSplitKey; IsChaiFen is false in these keys, which
            /// keeps unsplit children apart from split children of the same type.
            /// </summary>
            internal ChaiFenGroupKey<string, string, string, decimal, decimal, bool, int, int> CreateUnsplitChildKey(CostItem dezc)
            {
                return new ChaiFenGroupKey<string, string, string, decimal, decimal, bool, int, int>(dezc.Bh, dezc.Mc, dezc.Dw, dezc.Dej, dezc.Xxj, dezc.IsChaiFen, dezc.RcjLb, dezc.DeParent.Parent.Ysid);
            }
        }
    }
}
