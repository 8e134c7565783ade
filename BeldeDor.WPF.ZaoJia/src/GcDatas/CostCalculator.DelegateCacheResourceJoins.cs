/*
 * Supplies the small key, pairing, filter and projection callbacks that the cost calculation's
 * LINQ joins and groupings use to match priced items (CostItem) with resource records (RcjRecord,
 * CostQdRcjItem) and to total items under their PbParent. Join callbacks come in matched pairs:
 * one projects a CostItem or RcjRecord into a LockKey or RcjJoinKey, the other projects the
 * opposite side into the same fields, and a pair method then bundles the matched rows. The
 * grouping methods sum each PbParent group through selector delegates that are created on first
 * use and kept in fields such as XhjSelector, so later groups reuse them.
 */
using System;
using System.Linq;
using System.Text;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Models;

namespace BeldeDor.WPF.ZaoJia.GcDatas
{
    /// <summary>
    ///     项目造价计算类
    /// </summary>
    public partial class CostCalculator : ICalculate
    {
        private sealed partial class DelegateCache
        {
            /// <summary>
            /// Builds a seven-field key (Dej, Bh, Mc, Dw, IsChaiFen, RcjLb, RcjLbMx) from the item.
            /// ProjectRcjKey builds the same fields in the same order for the other join side, so a
            /// change to one must be copied to the other.
            /// </summary>
            internal LockKey<decimal, string, string, string, bool, int, int> ProjectDezcKey(CostItem c1)
            {
                return new LockKey<decimal, string, string, string, bool, int, int>(c1.Dej, c1.Bh, c1.Mc, c1.Dw, c1.IsChaiFen, c1.RcjLb, c1.RcjLbMx);
            }

            internal LockKey<decimal, string, string, string, bool, int, int> ProjectRcjKey(RcjRecord c2)
            {
                return new LockKey<decimal, string, string, string, bool, int, int>(c2.Dej, c2.Bh, c2.Mc, c2.Dw, c2.IsChaiFen, c2.RcjLb, c2.RcjLbMx);
            }

            internal ItemPair<CostItem, RcjRecord> PairDezcRcj(CostItem c1, RcjRecord c2)
            {
                return new ItemPair<CostItem, RcjRecord>(c1, c2);
            }

            internal bool HasRegularDw(ItemPair<CostItem, RcjRecord> a)
            {
                // Keeps a pair only when the record's Dw differs from both of the two strings
                // fetched from StringTable; a record equal to either one is filtered out.
                return a.c2.Dw != StringTable.StringLookup.GetString(44336) && a.c2.Dw != StringTable.StringLookup.GetString(60182);
            }

            /// <summary>
            /// Copies the record's prices into the PricedItem in the order Xxj, Hsdj, Csdj, Sjfl,
            /// Cbffl, and readers of the PricedItem depend on that order.
            /// </summary>
            internal PricedItem<CostItem, decimal, decimal, decimal, decimal, decimal> BuildRcjValues(ItemPair<CostItem, RcjRecord> a)
            {
                return new PricedItem<CostItem, decimal, decimal, decimal, decimal, decimal>(a.c1, a.c2.Xxj, a.c2.Hsdj, a.c2.Csdj, a.c2.Sjfl, a.c2.Cbffl);
            }

            internal CostItem GetDezcFromValues(PricedItem<CostItem, decimal, decimal, decimal, decimal, decimal> h)
            {
                return h.c1;
            }

            internal bool HasPbParent(CostItem dezc)
            {
                // Casting to object makes this a plain reference null check that ignores any ==
                // operator CostItem might define.
                return (object)dezc.PbParent != null;
            }

            /// <summary>
            /// Wraps PbParent so that items sharing the same parent fall into one group, which
            /// SumGroupTotals then totals.
            /// </summary>
            internal GroupKey8<CostItem> WrapPbParent(CostItem dezc)
            {
                return new GroupKey8<CostItem>(dezc.PbParent);
            }

            internal GroupTotals<GroupKey8<CostItem>, decimal, decimal, decimal> SumGroupTotals(IGrouping<GroupKey8<CostItem>, CostItem> g)
            {
                // Each selector is built once, on the first group, and stored in its field, so
                // every later group reuses the same delegate instead of allocating a new one.
                decimal xhj = g.Sum(XhjSelector ?? (XhjSelector = new Func<CostItem, decimal>(Instance.GetXhj)));
                // Unlike the XHj total, the Csdj and Hsdj totals are sums of rounded per-item
                // products, so rounding happens before summing.
                decimal csdj = g.Sum(CsdjRoundedSelector ?? (CsdjRoundedSelector = new Func<CostItem, decimal>(Instance.GetCsdjRounded)));
                decimal hsdj = g.Sum(HsdjRoundedSelector ?? (HsdjRoundedSelector = new Func<CostItem, decimal>(Instance.GetHsdjRounded)));
                // The constructor takes xhj, csdj, hsdj in that order, and PairDezcGroup reads
                // them back as Xxj, Csdj, Hsdj.
                return new GroupTotals<GroupKey8<CostItem>, decimal, decimal, decimal>(g.Key, xhj, csdj, hsdj);
            }

            internal decimal GetXhj(CostItem h)
            {
                return h.XHj;
            }

            internal decimal GetCsdjRounded(CostItem h)
            {
                // Multiplies actual quantity by unit price and rounds with PreZCXhj from the
                // global settings, for example Sjsl 2.5 × Csdj 3.333 gives 8.3325 before rounding.
                return MathExtension.Round(h.Sjsl * h.Csdj, GlobalZaoJia.gSet.SoftInfo.Precision.PreZCXhj);
            }

            internal decimal GetHsdjRounded(CostItem h)
            {
                return MathExtension.Round(h.Sjsl * h.Hsdj, GlobalZaoJia.gSet.SoftInfo.Precision.PreZCXhj);
            }

            internal bool IsTypeTwoSplitOne(CostItem dezc)
            {
                // Matches only split items with RcjLb 2 and PbLb 1; an item that is not split
                // fails even when both codes match.
                return dezc.RcjLb == 2 && dezc.PbLb == 1 && dezc.IsChaiFen;
            }

            internal ItemKey<CostItem> WrapDezc(CostItem c1)
            {
                return new ItemKey<CostItem>(c1);
            }

            internal ItemKey<CostItem> WrapGroupParent(GroupTotals<GroupKey8<CostItem>, decimal, decimal, decimal> c2)
            {
                // Keys the group by its parent item, so the join pairs each item with the totals
                // of the group it is parent of.
                return new ItemKey<CostItem>(c2.Key.PbParent);
            }

            internal DezcGroupPair<CostItem, decimal, decimal, decimal> PairDezcGroup(CostItem c1, GroupTotals<GroupKey8<CostItem>, decimal, decimal, decimal> c2)
            {
                // Carries the three group totals alongside the item so the caller can use them
                // with no second lookup.
                return new DezcGroupPair<CostItem, decimal, decimal, decimal>(c1, c2.Xxj, c2.Csdj, c2.Hsdj);
            }

            internal bool IsTypeThreeSplit(CostItem dezc)
            {
                // PbLb is not checked here, so any split item with RcjLb 3 passes.
                return dezc.RcjLb == 3 && dezc.IsChaiFen;
            }

            internal ItemKey<CostItem> WrapDezcForSplit(CostItem c1)
            {
                return new ItemKey<CostItem>(c1);
            }

            internal ItemKey<CostItem> WrapGroupParentForSplit(GroupTotals<GroupKey8<CostItem>, decimal, decimal, decimal> c2)
            {
                return new ItemKey<CostItem>(c2.Key.PbParent);
            }

            internal DezcGroupPair<CostItem, decimal, decimal, decimal> PairDezcGroupForSplit(CostItem c1, GroupTotals<GroupKey8<CostItem>, decimal, decimal, decimal> c2)
            {
                return new DezcGroupPair<CostItem, decimal, decimal, decimal>(c1, c2.Xxj, c2.Csdj, c2.Hsdj);
            }

            internal bool IsJsTypeThree(RcjRecord h)
            {
                // Passes only records that have IsJs set and RcjLb 3; either condition alone is
                // not enough.
                return h.IsJs && h.RcjLb == 3;
            }

            internal LockKey<decimal, string, string, string, bool, int, int> ProjectDezcKeyAlt(CostItem c1)
            {
                // Uses the same seven fields and order as ProjectRcjKeyAlt, so the two sides of
                // this second join stay comparable.
                return new LockKey<decimal, string, string, string, bool, int, int>(c1.Dej, c1.Bh, c1.Mc, c1.Dw, c1.IsChaiFen, c1.RcjLb, c1.RcjLbMx);
            }

            internal LockKey<decimal, string, string, string, bool, int, int> ProjectRcjKeyAlt(RcjRecord c2)
            {
                return new LockKey<decimal, string, string, string, bool, int, int>(c2.Dej, c2.Bh, c2.Mc, c2.Dw, c2.IsChaiFen, c2.RcjLb, c2.RcjLbMx);
            }

            internal ItemPair<CostItem, RcjRecord> PairDezcRcjAlt(CostItem c1, RcjRecord c2)
            {
                return new ItemPair<CostItem, RcjRecord>(c1, c2);
            }

            internal bool IsJsTypeThreeInPair(ItemPair<CostItem, RcjRecord> a)
            {
                // Applies the IsJs and RcjLb 3 test after the join, to the record half of the
                // pair.
                return a.c2.IsJs && a.c2.RcjLb == 3;
            }

            internal PricedItem<CostItem, decimal, decimal, decimal, decimal, decimal> BuildRcjValuesAlt(ItemPair<CostItem, RcjRecord> a)
            {
                return new PricedItem<CostItem, decimal, decimal, decimal, decimal, decimal>(a.c1, a.c2.Xxj, a.c2.Hsdj, a.c2.Csdj, a.c2.Sjfl, a.c2.Cbffl);
            }

            internal bool IsTypeThreeSplitTwoPbThree(CostItem dezc)
            {
                // Despite the name, the test is RcjLb 2, PbLb 3 and IsChaiFen.
                return dezc.RcjLb == 2 && dezc.PbLb == 3 && dezc.IsChaiFen;
            }

            internal int GetYsid(CostItem dezc)
            {
                return dezc.Ysid;
            }

            internal double GetSjxh2(CostItem dezc)
            {
                return dezc.Sjxh;
            }

            internal GroupKey8<CostItem> WrapPbParentAlt(CostItem dezc)
            {
                return new GroupKey8<CostItem>(dezc.PbParent);
            }

            internal GroupSum<GroupKey8<CostItem>, decimal> SumGroupXhj(IGrouping<GroupKey8<CostItem>, CostItem> g)
            {
                // Sums only XHj per PbParent group, using its own cached selector field that is
                // separate from the one SumGroupTotals uses.
                decimal xhj = g.Sum(XhjValueSelector ?? (XhjValueSelector = new Func<CostItem, decimal>(Instance.GetXhjAlt)));
                return new GroupSum<GroupKey8<CostItem>, decimal>(g.Key, xhj);
            }

            internal decimal GetXhjAlt(CostItem h)
            {
                return h.XHj;
            }

            internal ItemKey<CostItem> WrapDezcAlt(CostItem c1)
            {
                return new ItemKey<CostItem>(c1);
            }

            internal ItemKey<CostItem> WrapGroupKeyParent(GroupSum<GroupKey8<CostItem>, decimal> c2)
            {
                return new ItemKey<CostItem>(c2.Key.PbParent);
            }

            internal DezcXhjPair<CostItem, decimal> PairDezcXhj(CostItem c1, GroupSum<GroupKey8<CostItem>, decimal> c2)
            {
                // Pairs the item with its child group's XHj total, which the GroupSum exposes as
                // Xxj.
                return new DezcXhjPair<CostItem, decimal>(c1, c2.Xxj);
            }

            internal bool IsJsTypeThreeAlt(RcjRecord h)
            {
                return h.IsJs && h.RcjLb == 3;
            }

            internal LockKey<decimal, string, string, string, bool, int, int> ProjectDezcKeyAltTwo(CostItem c1)
            {
                return new LockKey<decimal, string, string, string, bool, int, int>(c1.Dej, c1.Bh, c1.Mc, c1.Dw, c1.IsChaiFen, c1.RcjLb, c1.RcjLbMx);
            }

            internal LockKey<decimal, string, string, string, bool, int, int> ProjectRcjKeyAltTwo(RcjRecord c2)
            {
                return new LockKey<decimal, string, string, string, bool, int, int>(c2.Dej, c2.Bh, c2.Mc, c2.Dw, c2.IsChaiFen, c2.RcjLb, c2.RcjLbMx);
            }

            internal ItemPair<CostItem, RcjRecord> PairDezcRcjAltTwo(CostItem c1, RcjRecord c2)
            {
                return new ItemPair<CostItem, RcjRecord>(c1, c2);
            }

            internal bool IsJsTypeThreePairAlt(ItemPair<CostItem, RcjRecord> a)
            {
                return a.c2.IsJs && a.c2.RcjLb == 3;
            }

            internal PricedItem<CostItem, decimal, decimal, decimal, decimal, decimal> BuildRcjValuesAltTwo(ItemPair<CostItem, RcjRecord> a)
            {
                return new PricedItem<CostItem, decimal, decimal, decimal, decimal, decimal>(a.c1, a.c2.Xxj, a.c2.Hsdj, a.c2.Csdj, a.c2.Sjfl, a.c2.Cbffl);
            }

            internal bool HasDeParentFbcch(CostItem dezc)
            {
                // DeParent is dereferenced with no check, so a null DeParent throws, and only a
                // positive Fbcch counts.
                return dezc.DeParent.Fbcch > 0;
            }

            internal CostItem3 PassThroughZhys(CostItem3 zhys)
            {
                // Returns the argument unchanged, as an identity selector.
                return zhys;
            }

            internal int GetZhysYsid(CostItem3 h)
            {
                return h.Ysid;
            }

            internal bool IsSlZero(RcjRecord h)
            {
                // Matches records whose Sl is exactly zero.
                return h.Sl == decimal.Zero;
            }

            internal LockKey<decimal, string, string, string, bool, int, int> ProjectRcjKeyFirst(RcjRecord c1)
            {
                return new LockKey<decimal, string, string, string, bool, int, int>(c1.Dej, c1.Bh, c1.Mc, c1.Dw, c1.IsChaiFen, c1.RcjLb, c1.RcjLbMx);
            }

            internal LockKey<decimal, string, string, string, bool, int, int> ProjectRcjKeySecond(RcjRecord c2)
            {
                return new LockKey<decimal, string, string, string, bool, int, int>(c2.Dej, c2.Bh, c2.Mc, c2.Dw, c2.IsChaiFen, c2.RcjLb, c2.RcjLbMx);
            }

            internal ItemPair<RcjRecord, RcjRecord> PairRcjRcj(RcjRecord c1, RcjRecord c2)
            {
                // Joins records against other records on the seven-field key that
                // ProjectRcjKeyFirst and ProjectRcjKeySecond both produce.
                return new ItemPair<RcjRecord, RcjRecord>(c1, c2);
            }

            internal LockKey<decimal, string, string, string, bool, int, int> ProjectRcjKeyThird(RcjRecord c1)
            {
                return new LockKey<decimal, string, string, string, bool, int, int>(c1.Dej, c1.Bh, c1.Mc, c1.Dw, c1.IsChaiFen, c1.RcjLb, c1.RcjLbMx);
            }

            internal LockKey<decimal, string, string, string, bool, int, int> ProjectDezcKeySecond(CostItem c2)
            {
                return new LockKey<decimal, string, string, string, bool, int, int>(c2.Dej, c2.Bh, c2.Mc, c2.Dw, c2.IsChaiFen, c2.RcjLb, c2.RcjLbMx);
            }

            internal ItemPair<RcjRecord, CostItem> PairRcjDezc(RcjRecord c1, CostItem c2)
            {
                return new ItemPair<RcjRecord, CostItem>(c1, c2);
            }

            internal RcjJoinKey<string, string, string, decimal, int, int> ProjectRcjValues(RcjRecord c1)
            {
                // This six-field key omits IsChaiFen and orders the fields Bh, Mc, Dw, Dej, RcjLb,
                // RcjLbMx. ProjectQdRcjValues and ProjectDezcValues must follow the same order.
                return new RcjJoinKey<string, string, string, decimal, int, int>(c1.Bh, c1.Mc, c1.Dw, c1.Dej, c1.RcjLb, c1.RcjLbMx);
            }

            internal RcjJoinKey<string, string, string, decimal, int, int> ProjectQdRcjValues(CostQdRcjItem c2)
            {
                return new RcjJoinKey<string, string, string, decimal, int, int>(c2.Bh, c2.Mc, c2.Dw, c2.Dej, c2.RcjLb, c2.RcjLbMx);
            }

            internal ItemPair<RcjRecord, CostQdRcjItem> PairRcjQdRcj(RcjRecord c1, CostQdRcjItem c2)
            {
                return new ItemPair<RcjRecord, CostQdRcjItem>(c1, c2);
            }

            internal bool IsLbTwo(ItemPair<RcjRecord, CostQdRcjItem> a)
            {
                // Checks RcjLb on the CostQdRcjItem side of the pair, not on the record side.
                return a.c2.RcjLb == 2;
            }

            internal FlaggedPair<bool, bool, CostQdRcjItem> BuildLockZyclFlags(ItemPair<RcjRecord, CostQdRcjItem> a)
            {
                // Carries the record's IsLock and IsZycl flags alongside the matched
                // CostQdRcjItem, in that order.
                return new FlaggedPair<bool, bool, CostQdRcjItem>(a.c1.IsLock, a.c1.IsZycl, a.c2);
            }

            internal bool HasNonZeroSl(RcjRecord h)
            {
                // The opposite of IsSlZero, for keeping records with a nonzero quantity.
                return h.Sl != decimal.Zero;
            }

            internal bool IsSlZeroAlt(RcjRecord h)
            {
                return h.Sl == decimal.Zero;
            }

            internal RcjJoinKey<string, string, string, decimal, int, int> ProjectRcjValuesAlt(RcjRecord c1)
            {
                return new RcjJoinKey<string, string, string, decimal, int, int>(c1.Bh, c1.Mc, c1.Dw, c1.Dej, c1.RcjLb, c1.RcjLbMx);
            }

            internal RcjJoinKey<string, string, string, decimal, int, int> ProjectDezcValues(CostItem c2)
            {
                return new RcjJoinKey<string, string, string, decimal, int, int>(c2.Bh, c2.Mc, c2.Dw, c2.Dej, c2.RcjLb, c2.RcjLbMx);
            }

            internal ItemPair<RcjRecord, CostItem> PairRcjDezcAlt(RcjRecord c1, CostItem c2)
            {
                return new ItemPair<RcjRecord, CostItem>(c1, c2);
            }

            internal bool IsSlZeroInPair(ItemPair<RcjRecord, CostItem> a)
            {
                // Tests the quantity of the record half of the pair, not of the item half.
                return a.c1.Sl == decimal.Zero;
            }

            internal Holder<RcjRecord> WrapRcjHzSelector(ItemPair<RcjRecord, CostItem> a)
            {
                // Wraps the record alone, dropping the matched item; UnwrapRcjHz reads it back
                // through Item1.
                return new Holder<RcjRecord>(a.c1);
            }

            internal RcjRecord UnwrapRcjHz(Holder<RcjRecord> h)
            {
                return h.Item1;
            }
        }
    }
}
