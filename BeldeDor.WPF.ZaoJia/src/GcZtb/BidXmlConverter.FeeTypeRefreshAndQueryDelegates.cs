/*
 * Normalises the default-fee flag (Mrqf) on a unit project's pricing-method list so that at most
 * one entry carries it, and holds the predicates, key selectors and group-sum selectors that LINQ
 * Where, Join, GroupBy and Select calls take over cost items, resource records and list-item
 * records. UpdateFlAboutYgzFl_ZTB clears the flag on every entry when more than one is set, then
 * sets it on the entry at index 1 when none is set and the list has more than one entry. The
 * nested DelegateCache exposes one shared Instance whose methods match the delegate shapes of its
 * static fields. The two private instance helpers sum per-item rounded amounts for groups keyed by
 * the six-field detail key that DezcTupleKey builds.
 */
using BeldeDor.WPF.ZaoJia.Common;
using System;
using System.Data;
using System.Linq;
using System.Text;
using Caliburn.Micro;
using System.Windows;
using System.Runtime.CompilerServices;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using System.Windows.Ink;

namespace BeldeDor.WPF.ZaoJia.GcZtb
{
    public partial class BidXmlConverter
    {


        /// <summary>
        /// NoInlining keeps the JIT from inlining this method into its callers.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void UpdateFlAboutYgzFl_ZTB(XmProject_Data xmpro, ZaoJia_Property dwgc, bool clearJjcx = true)
        {
            //设置费率
            var jjff = GlobalZaoJia.gSet.DeData.GetJjff(dwgc.GetValue("GFQFID", "BuildType"));
            // Count with a predicate walks the whole list, so a list with two or more flagged
            // entries always goes through the reset below.
            if (dwgc.dwgc_data.gJjcx.gJjcxList.Count(DelegateCache.Instance.HasMrqf) > 1)
            {
                // Clearing every entry, not all but one, means the step below decides which entry
                // keeps the flag.
                foreach (var c1 in dwgc.dwgc_data.gJjcx.gJjcxList)
                {
                    c1.Mrqf = false;
                }
            }
            // If exactly one entry was flagged before this call, it is found here and nothing else
            // changes.
            var jjcx1 = dwgc.dwgc_data.gJjcx.gJjcxList.FirstOrDefault(DelegateCache.Instance.IsMrqfSet);
            // Trace: flags true, true, false; the reset clears all three, nothing is found, Count
            // is 3, so the entry at index 1 is flagged. A list of zero or one entries with no flag
            // is left with none.
            if (jjcx1 == null && dwgc.dwgc_data.gJjcx.gJjcxList.Count > 1)
            {
                // Index 1 is the second entry; the first entry is never chosen by this fallback.
                dwgc.dwgc_data.gJjcx.gJjcxList[1].Mrqf = true;
            }
        }

        /// <summary>
        /// Group-total selector for groups keyed by DezcTupleKey (Bh, Mc, Dw, Dej, Xxj, RcjLb);
        /// each item is rounded before it is added.
        /// </summary>
        private GroupSum2<DetailGroupKey<string, string, string, decimal, decimal, int>, decimal> SumGroupAmounts(IGrouping<DetailGroupKey<string, string, string, decimal, decimal, int>, CostItem> g)
        {
            // Because rounding happens per item, the total is a sum of rounded amounts and can
            // differ from rounding the raw sum.
            return new GroupSum2<DetailGroupKey<string, string, string, decimal, decimal, int>, decimal>(g.Key, g.Sum(h => RoundedItemAmount(h)));
        }

        /// <summary>
        /// Leaf quantity of one cost item, rounded to the precision configured for PreZCSl.
        /// </summary>
        private decimal RoundedItemAmount(CostItem a)
        {
            // ComputeLeafQuantity is called with a second argument of 1 for every item.
            return MathExtension.Round(ComputeLeafQuantity(a, 1), GlobalZaoJia.gSet.SoftInfo.Precision.PreZCSl);
        }

        [Serializable]
        private sealed partial class DelegateCache
        {
            /// <summary>
            /// Single shared instance; the instance methods below are reached through it, as
            /// UpdateFlAboutYgzFl_ZTB does with HasMrqf and IsMrqfSet.
            /// </summary>
            public static readonly DelegateCache Instance = new DelegateCache();
            /// <summary>
            /// The static fields are delegate slots with the same shapes as the instance methods; a
            /// static field of delegate type holds null until it is assigned.
            /// </summary>
            public static Func<CostItem2, bool> JjcxFlNotFullFilter;
            public static Func<CostItem3, bool> ZhysXmlbPrimaryFilter;
            public static Func<CostItem3, bool> ZhysXmlbOtherFilter;
            public static Func<CostItem3, bool> ZhysCodeSpecialFilter;
            public static Func<CostItem3, bool> SingleRcjLbTwoFilter;
            public static Func<CostItem3, bool> NoFbcchFilter;
            /// <summary>
            /// Filter and selector slots over resource records (RcjRecord).
            /// </summary>
            public static Func<RcjRecord, bool> NonZeroSlFilter;
            public static Func<RcjRecord, int> RcjLbSelector;
            /// <summary>
            /// Key-selector and result-selector slots for joins of resource records with cost items
            /// and with list resource items; both sides of a join must yield the same key type.
            /// </summary>
            public static Func<RcjRecord, RcjJoinKey<string, string, string, decimal, int, int>> RcjHzItemSelector;
            public static Func<CostItem, RcjJoinKey<string, string, string, decimal, int, int>> DezcItemSelector;
            public static Func<RcjRecord, CostItem, KeyedItem<string, CostItem>> DezcPairByClIdSelector;
            public static Func<RcjRecord, RcjJoinKey<string, string, string, decimal, int, int>> RcjHzRecordSelector;
            public static Func<CostQdRcjItem, RcjJoinKey<string, string, string, decimal, int, int>> QdRcjRecordSelector;
            public static Func<RcjRecord, CostQdRcjItem, KeyedItem<string, CostQdRcjItem>> QdRcjPairByClIdSelector;
            /// <summary>
            /// Slots for grouping special-unit cost items by Bh, Mc and RcjLb and summing their
            /// amounts.
            /// </summary>
            public static Func<CostItem, bool> DezcWdOrSpecialFilter;
            public static Func<CostItem, DezcGroupKey<string, string, int>> DezcBhMcLbKeySelector;
            public static Func<CostItem, decimal> DezcAmountSelector;
            public static Func<IGrouping<DezcGroupKey<string, string, int>, CostItem>, GroupSum2<DezcGroupKey<string, string, int>, decimal>> SumDezcGroupSelector;
            /// <summary>
            /// Slots for the three-field BaseKey join and for filtering and projecting the
            /// resulting record and item pairs.
            /// </summary>
            public static Func<RcjRecord, BaseKey<string, string, int>> RcjHzBhMcLbKeySelector;
            public static Func<CostItem, BaseKey<string, string, int>> DezcBhMcLbKeyOnlySelector;
            public static Func<RcjRecord, CostItem, ItemPair<RcjRecord, CostItem>> PairRcjHzDezcSelector;
            public static Func<ItemPair<RcjRecord, CostItem>, bool> PairDwMatchFilter;
            public static Func<ItemPair<RcjRecord, CostItem>, KeyedItem<string, CostItem>> PairClIdDezcSelector;
            public static Func<CostItem, bool> ChaiFenDezcFilter;
            /// <summary>
            /// Slots for the six-field detail join that also keys on Dw, Dej and Xxj.
            /// </summary>
            public static Func<CostItem, DetailGroupKey<string, string, string, decimal, decimal, int>> DezcTupleKeySelector;
            public static Func<RcjRecord, DetailMatchKey<string, string, string, decimal, decimal, int>> RcjHzTupleKeySelector;
            public static Func<CostItem, DetailMatchKey<string, string, string, decimal, decimal, int>> DezcTupleKeyAltSelector;
            public static Func<RcjRecord, CostItem, ItemPair<RcjRecord, CostItem>> PairRcjHzDezcAltSelector;
            public static Func<ItemPair<RcjRecord, CostItem>, bool> PairFilter;
            public static Func<ItemPair<RcjRecord, CostItem>, KeyedItem<string, CostItem>> PairClIdSelector;
            /// <summary>
            /// Filter, key and sum slots shaped like the classification predicates and Sjsl sums
            /// below.
            /// </summary>
            public static Func<CostItem3, bool> ZhysFilterOne;
            public static Func<CostItem3, bool> ZhysFilterTwo;
            public static Func<CostItem3, bool> ZhysFilterThree;
            public static Func<CostItem3, bool> ZhysFilterFour;
            public static Func<CostItem, bool> DezcFilterOne;
            public static Func<CostItem, bool> DezcFilterTwo;
            public static Func<CostItem, GroupKey3<string, decimal, decimal>> DezcKeyBrSelector;
            public static Func<CostItem, decimal> DezcDecimalSelectorOne;
            public static Func<IGrouping<GroupKey3<string, decimal, decimal>, CostItem>, GroupSum2<GroupKey3<string, decimal, decimal>, decimal>> DezcGroupSumBrSelector;
            public static Func<CostItem, bool> DezcFilterThree;
            public static Func<CostItem, bool> DezcFilterFour;
            public static Func<CostItem, GroupKey3<string, decimal, decimal>> DezcKeyBrSelectorTwo;
            public static Func<CostItem, decimal> DezcDecimalSelectorTwo;
            public static Func<IGrouping<GroupKey3<string, decimal, decimal>, CostItem>, GroupSum2<GroupKey3<string, decimal, decimal>, decimal>> DezcGroupSumBrSelectorTwo;
            public static Func<CostItem, bool> DezcFilterFive;
            public static Func<CostItem, bool> DezcFilterSix;
            public static Func<CostItem, GroupKeyWithFlag<string, decimal, decimal, bool>> DezcKeyBsSelector;
            public static Func<CostItem, decimal> DezcDecimalSelectorThree;
            public static Func<IGrouping<GroupKeyWithFlag<string, decimal, decimal, bool>, CostItem>, GroupSum2<GroupKeyWithFlag<string, decimal, decimal, bool>, decimal>> DezcGroupSumBsSelector;
            public static Func<CostItem, bool> DezcFilterSeven;
            public static Func<CostItem, GroupKeyWithFlag<string, decimal, decimal, bool>> DezcKeyBsSelectorTwo;
            public static Func<CostItem, decimal> DezcDecimalSelectorFour;
            public static Func<IGrouping<GroupKeyWithFlag<string, decimal, decimal, bool>, CostItem>, GroupSum2<GroupKeyWithFlag<string, decimal, decimal, bool>, decimal>> DezcGroupSumBsSelectorTwo;
            public static Func<CostItem, bool> DezcFilterEight;
            public static Func<CostItem, bool> DezcFilterNine;
            public static Func<CostItem, bool> DezcFilterTen;
            /// <summary>
            /// A Predicate rather than a Func, the delegate type that List&lt;T&gt; methods such as
            /// FindAll and Exists take.
            /// </summary>
            public static Predicate<CostItem3> ZhysPredicate;
            /// <summary>
            /// Slots keyed on a single string and projecting joined pairs into DezcRow rows.
            /// </summary>
            public static Func<RcjRecord, JoinKey<string>> RcjHzNameSelector;
            public static Func<CostItem, JoinKey<string>> DezcNameSelector;
            public static Func<RcjRecord, CostItem, DezcRow<string, string, string, decimal, decimal, int, int, CostItem>> RcjHzDezcJoinSelector;
            public static Func<CostItem, decimal> DezcDecimalSelectorFive;
            public static Func<CostItem, bool> DezcFilterEleven;
            public static Func<CostItem, decimal> DezcDecimalSelectorSix;
            public static Func<CostItem, bool> DezcFilterTwelve;
            public static Func<RcjRecord, JoinKey<string>> RcjHzNameSelectorTwo;
            public static Func<CostItem, JoinKey<string>> DezcNameSelectorTwo;
            public static Func<RcjRecord, CostItem, ItemPair<RcjRecord, CostItem>> PairRcjHzDezcSelectorTwo;
            public static Func<ItemPair<RcjRecord, CostItem>, bool> PairFilterTwo;
            public static Func<ItemPair<RcjRecord, CostItem>, DezcRow<string, string, string, decimal, decimal, int, int, CostItem>> PairJoinSelector;
            /// <summary>
            /// Record filters and pricing-method list filters.
            /// </summary>
            public static Func<RcjRecord, bool> RcjHzFilterOne;
            public static Func<RcjRecord, bool> RcjHzFilterTwo;
            public static Func<RcjRecord, bool> RcjHzFilterThree;
            public static Func<CheckedList, bool> JjcxListFilterOne;
            public static Func<CheckedList, bool> JjcxListFilterTwo;

            /// <summary>
            /// Passes entries whose Fl is anything other than exactly 100; decimal equality treats
            /// 100.0 as 100, so such an entry is excluded while 99.5 passes.
            /// </summary>
            internal bool IsJjcxNotFull(CostItem2 h)
            {
                return h.Fl != 100m;
            }

            /// <summary>
            /// Matches Xmlb against a single looked-up string; the comparison is ordinal and
            /// case-sensitive.
            /// </summary>
            internal bool IsZhysXmlbPrimary(CostItem3 h)
            {
                return h.Xmlb == StringTable.StringLookup.GetString(21838);
            }

            /// <summary>
            /// The first of the six strings is the one IsZhysXmlbPrimary tests, so every item
            /// passing that filter also passes this one. Each call looks the strings up again.
            /// </summary>
            internal bool IsZhysXmlbOther(CostItem3 h)
            {
                return h.Xmlb == StringTable.StringLookup.GetString(21838)
                    || h.Xmlb == StringTable.StringLookup.GetString(21844)
                    || h.Xmlb == StringTable.StringLookup.GetString(21850)
                    || h.Xmlb == StringTable.StringLookup.GetString(19158)
                    || h.Xmlb == StringTable.StringLookup.GetString(19164)
                    || h.Xmlb == StringTable.StringLookup.GetString(21856);
            }

            /// <summary>
            /// Matches Code against three looked-up strings; an item whose Code is null passes only
            /// if a lookup returns null.
            /// </summary>
            internal bool IsZhysCodeSpecial(CostItem3 h)
            {
                return h.Code == StringTable.StringLookup.GetString(150846)
                    || h.Code == StringTable.StringLookup.GetString(150854)
                    || h.Code == StringTable.StringLookup.GetString(150862);
            }

            /// <summary>
            /// True only for an item with Fbcch 0 whose single resource line has RcjLb 2 and
            /// RcjLbMx 1 or 2.
            /// </summary>
            internal bool HasSingleRcjLbTwo(CostItem3 zhys)
            {
                // The && chain checks Count == 1 before indexing ListRcj[0], so an empty list
                // returns false instead of throwing.
                return zhys.Fbcch == 0 && zhys.ListRcj.Count == 1 && zhys.ListRcj[0].RcjLb == 2 && (zhys.ListRcj[0].RcjLbMx == 1 || zhys.ListRcj[0].RcjLbMx == 2);
            }

            /// <summary>
            /// Keeps items whose Fbcch is 0.
            /// </summary>
            internal bool HasNoFbcch(CostItem3 h)
            {
                return h.Fbcch == 0;
            }

            /// <summary>
            /// Drops records whose Sl is zero.
            /// </summary>
            internal bool HasNonZeroSl(RcjRecord h)
            {
                return h.Sl != 0m;
            }

            /// <summary>
            /// Key selector that groups or orders records by their RcjLb value.
            /// </summary>
            internal int GetRcjLb(RcjRecord h)
            {
                return h.RcjLb;
            }

            /// <summary>
            /// Six-field join key from a resource record; ToDezcItem builds the same fields in the
            /// same order from a cost item so that a join matches on all six.
            /// </summary>
            internal RcjJoinKey<string, string, string, decimal, int, int> ToRcjHzItem(RcjRecord c1)
            {
                return new RcjJoinKey<string, string, string, decimal, int, int>(c1.Bh, c1.Mc, c1.Dw, c1.Dej, c1.RcjLb, c1.RcjLbMx);
            }

            /// <summary>
            /// Cost-item side of the six-field join; a difference in any field, such as Dej, leaves
            /// the pair unmatched.
            /// </summary>
            internal RcjJoinKey<string, string, string, decimal, int, int> ToDezcItem(CostItem c2)
            {
                return new RcjJoinKey<string, string, string, decimal, int, int>(c2.Bh, c2.Mc, c2.Dw, c2.Dej, c2.RcjLb, c2.RcjLbMx);
            }

            /// <summary>
            /// The result carries the record's ClID with the cost item, not the item's own ClID.
            /// </summary>
            internal KeyedItem<string, CostItem> PairByClId(RcjRecord c1, CostItem c2)
            {
                return new KeyedItem<string, CostItem>(c1.ClID, c2);
            }

            /// <summary>
            /// Builds the same key as ToRcjHzItem, for the join with list resource items.
            /// </summary>
            internal RcjJoinKey<string, string, string, decimal, int, int> ToRcjHzRecord(RcjRecord c1)
            {
                return new RcjJoinKey<string, string, string, decimal, int, int>(c1.Bh, c1.Mc, c1.Dw, c1.Dej, c1.RcjLb, c1.RcjLbMx);
            }

            /// <summary>
            /// List-resource-item side of that join, same fields and order as ToRcjHzRecord.
            /// </summary>
            internal RcjJoinKey<string, string, string, decimal, int, int> ToQdRcjRecord(CostQdRcjItem c2)
            {
                return new RcjJoinKey<string, string, string, decimal, int, int>(c2.Bh, c2.Mc, c2.Dw, c2.Dej, c2.RcjLb, c2.RcjLbMx);
            }

            /// <summary>
            /// Pairs the record's ClID with the matched list resource item.
            /// </summary>
            internal KeyedItem<string, CostQdRcjItem> PairByClIdQd(RcjRecord c1, CostQdRcjItem c2)
            {
                return new KeyedItem<string, CostQdRcjItem>(c1.ClID, c2);
            }

            /// <summary>
            /// True when Dw equals either of two looked-up unit strings; the level predicates below
            /// exclude exactly these lines.
            /// </summary>
            internal bool IsDezcWdOrSpecial(CostItem dezc)
            {
                return dezc.Dw == StringTable.StringLookup.GetString(44336) || dezc.Dw == StringTable.StringLookup.GetString(60182);
            }

            /// <summary>
            /// Three-field key that ignores Dw and Dej, so items that differ only in unit or price
            /// fall into one group.
            /// </summary>
            internal DezcGroupKey<string, string, int> DezcKeyBhMcLb(CostItem dezc)
            {
                return new DezcGroupKey<string, string, int>(dezc.Bh, dezc.Mc, dezc.RcjLb);
            }

            /// <summary>
            /// Adds up DezcAmount for every item in the group.
            /// </summary>
            internal GroupSum2<DezcGroupKey<string, string, int>, decimal> SumDezcGroup(IGrouping<DezcGroupKey<string, string, int>, CostItem> g)
            {
                return new GroupSum2<DezcGroupKey<string, string, int>, decimal>(g.Key, g.Sum(h => DezcAmount(h)));
            }

            /// <summary>
            /// Trace: XHj 0.25 and DeParent.Sjgcl 40 give 10, which is then rounded to the PreZCSl
            /// precision. An item whose DeParent is null throws here.
            /// </summary>
            internal decimal DezcAmount(CostItem h)
            {
                return MathExtension.Round(h.XHj * h.DeParent.Sjgcl, GlobalZaoJia.gSet.SoftInfo.Precision.PreZCSl);
            }

            /// <summary>
            /// Record side of the Bh, Mc and RcjLb join; BaseKey is a different type from
            /// DezcGroupKey, so the two keys are not interchangeable.
            /// </summary>
            internal BaseKey<string, string, int> RcjHzKeyBhMcLb(RcjRecord c1)
            {
                return new BaseKey<string, string, int>(c1.Bh, c1.Mc, c1.RcjLb);
            }

            /// <summary>
            /// Cost-item side of the same three-field join.
            /// </summary>
            internal BaseKey<string, string, int> DezcBhMcLbKey(CostItem c2)
            {
                return new BaseKey<string, string, int>(c2.Bh, c2.Mc, c2.RcjLb);
            }

            /// <summary>
            /// Keeps both sides of the join so that later steps can test the item and read the
            /// record's ClID.
            /// </summary>
            internal ItemPair<RcjRecord, CostItem> PairRcjHzDezc(RcjRecord c1, CostItem c2)
            {
                return new ItemPair<RcjRecord, CostItem>(c1, c2);
            }

            /// <summary>
            /// Applies the same unit test as IsDezcWdOrSpecial to the cost-item side of a joined
            /// pair.
            /// </summary>
            internal bool IsPairDwMatch(ItemPair<RcjRecord, CostItem> a)
            {
                return a.c2.Dw == StringTable.StringLookup.GetString(44336) || a.c2.Dw == StringTable.StringLookup.GetString(60182);
            }

            /// <summary>
            /// Projects a joined pair to the record's ClID and the cost item.
            /// </summary>
            internal KeyedItem<string, CostItem> PairClIdDezc(ItemPair<RcjRecord, CostItem> a)
            {
                return new KeyedItem<string, CostItem>(a.c1.ClID, a.c2);
            }

            /// <summary>
            /// True for lines with RcjLb 2 that are marked as split.
            /// </summary>
            internal bool IsChaiFenDezc(CostItem dezc)
            {
                return dezc.RcjLb == 2 && dezc.IsChaiFen;
            }

            /// <summary>
            /// Six-field grouping key that includes Xxj as well as Dej; it is the key type
            /// SumGroupAmounts expects.
            /// </summary>
            internal DetailGroupKey<string, string, string, decimal, decimal, int> DezcTupleKey(CostItem dezc)
            {
                return new DetailGroupKey<string, string, string, decimal, decimal, int>(dezc.Bh, dezc.Mc, dezc.Dw, dezc.Dej, dezc.Xxj, dezc.RcjLb);
            }

            /// <summary>
            /// Record side of a six-field join in the same field order as DezcTupleKeyFromGroup;
            /// DetailMatchKey is a separate type from the DetailGroupKey used for grouping.
            /// </summary>
            internal DetailMatchKey<string, string, string, decimal, decimal, int> RcjHzTupleKey(RcjRecord c1)
            {
                return new DetailMatchKey<string, string, string, decimal, decimal, int>(c1.Bh, c1.Mc, c1.Dw, c1.Dej, c1.Xxj, c1.RcjLb);
            }

            /// <summary>
            /// Cost-item side of the DetailMatchKey join.
            /// </summary>
            internal DetailMatchKey<string, string, string, decimal, decimal, int> DezcTupleKeyFromGroup(CostItem c2)
            {
                return new DetailMatchKey<string, string, string, decimal, decimal, int>(c2.Bh, c2.Mc, c2.Dw, c2.Dej, c2.Xxj, c2.RcjLb);
            }

            /// <summary>
            /// Same pairing as PairRcjHzDezc, for the DetailMatchKey join.
            /// </summary>
            internal ItemPair<RcjRecord, CostItem> PairRcjHzDezcAlt(RcjRecord c1, CostItem c2)
            {
                return new ItemPair<RcjRecord, CostItem>(c1, c2);
            }

            // The material-quantity passes of the bid writer: labour (1) and material (2) lines without a parent or
            // children are grouped by ClID and price and their Sjsl summed, the other unsplit labour and material
            // lines are written one by one; machine lines (3, no sub-category) are grouped when they are roots and
            // written one by one when they hang under a parent, split and unsplit lines apart; lines in the two
            // special units form the last pass. The classification is the one CostCalculator.DelegateCacheLevelSubtotals uses for the same lines.
            internal bool IsTopLevelLeaf(CostItem dezc) => dezc.RcjLb == 1 && !(dezc.Dw == StringTable.StringLookup.GetString(44336) || dezc.Dw == StringTable.StringLookup.GetString(60182)) && dezc.PbParent == null && dezc.Children == null;

            /// <summary>
            /// Unlike IsTopLevelLeaf, this needs a parent or children and an unsplit line, so a
            /// level-1 split line that has a parent or children matches neither predicate.
            /// </summary>
            internal bool IsLevelOneNeedsSplit(CostItem dezc) => dezc.RcjLb == 1 && !(dezc.Dw == StringTable.StringLookup.GetString(44336) || dezc.Dw == StringTable.StringLookup.GetString(60182)) && !dezc.IsChaiFen && (dezc.PbParent != null || dezc.Children != null);

            /// <summary>
            /// Level-2 counterpart of IsTopLevelLeaf: no parent, no children, not in a special
            /// unit.
            /// </summary>
            internal bool IsLevelTwoLeaf(CostItem dezc) => dezc.RcjLb == 2 && !(dezc.Dw == StringTable.StringLookup.GetString(44336) || dezc.Dw == StringTable.StringLookup.GetString(60182)) && dezc.PbParent == null && dezc.Children == null;

            /// <summary>
            /// Level-2 counterpart of IsLevelOneNeedsSplit; a split level-2 line with a parent or
            /// children matches neither level-2 predicate.
            /// </summary>
            internal bool IsLevelTwoParentOrSplit(CostItem dezc) => dezc.RcjLb == 2 && !(dezc.Dw == StringTable.StringLookup.GetString(44336) || dezc.Dw == StringTable.StringLookup.GetString(60182)) && !dezc.IsChaiFen && (dezc.PbParent != null || dezc.Children != null);

            /// <summary>
            /// The four level-3 predicates all require RcjLbMx 0 and a normal unit, and then cover
            /// each combination of PbParent and IsChaiFen once; Children is not checked at this
            /// level.
            /// </summary>
            internal bool IsSplitLeafWithAmount(CostItem dezc) => dezc.RcjLb == 3 && dezc.RcjLbMx == 0 && !(dezc.Dw == StringTable.StringLookup.GetString(44336) || dezc.Dw == StringTable.StringLookup.GetString(60182)) && dezc.PbParent == null && dezc.IsChaiFen;

            /// <summary>
            /// Same as IsSplitLeafWithAmount except that the line must be unsplit.
            /// </summary>
            internal bool IsNonSplitLeaf(CostItem dezc) => dezc.RcjLb == 3 && dezc.RcjLbMx == 0 && !(dezc.Dw == StringTable.StringLookup.GetString(44336) || dezc.Dw == StringTable.StringLookup.GetString(60182)) && dezc.PbParent == null && !dezc.IsChaiFen;

            /// <summary>
            /// Trace: RcjLb 3, RcjLbMx 0, PbParent set and IsChaiFen true passes only this
            /// predicate; with IsChaiFen false it passes only IsNonSplitChildLeaf.
            /// </summary>
            internal bool IsSplitChildLeaf(CostItem dezc) => dezc.RcjLb == 3 && dezc.RcjLbMx == 0 && !(dezc.Dw == StringTable.StringLookup.GetString(44336) || dezc.Dw == StringTable.StringLookup.GetString(60182)) && dezc.PbParent != null && dezc.IsChaiFen;

            /// <summary>
            /// Parented, unsplit level-3 lines.
            /// </summary>
            internal bool IsNonSplitChildLeaf(CostItem dezc) => dezc.RcjLb == 3 && dezc.RcjLbMx == 0 && !(dezc.Dw == StringTable.StringLookup.GetString(44336) || dezc.Dw == StringTable.StringLookup.GetString(60182)) && dezc.PbParent != null && !dezc.IsChaiFen;

            /// <summary>
            /// Groups by ClID, Dej and Xxj; two lines with the same ClID and Dej but different Xxj
            /// stay in separate groups.
            /// </summary>
            internal GroupKey3<string, decimal, decimal> ToDezcKey(CostItem dezc) => new GroupKey3<string, decimal, decimal>(dezc.ClID, dezc.Dej, dezc.Xxj);

            /// <summary>
            /// Builds the same key as ToDezcKey.
            /// </summary>
            internal GroupKey3<string, decimal, decimal> ToDezcKeyForSum(CostItem dezc) => new GroupKey3<string, decimal, decimal>(dezc.ClID, dezc.Dej, dezc.Xxj);

            /// <summary>
            /// Builds the same key as ToDezcKey; the split flag is not part of the key.
            /// </summary>
            internal GroupKey3<string, decimal, decimal> ToDezcKeyWithSplit(CostItem dezc) => new GroupKey3<string, decimal, decimal>(dezc.ClID, dezc.Dej, dezc.Xxj);

            /// <summary>
            /// Builds the same key as ToDezcKey; no flag field is included even though
            /// GroupKeyWithFlag slots exist above.
            /// </summary>
            internal GroupKey3<string, decimal, decimal> ToDezcKeyWithFlag(CostItem dezc) => new GroupKey3<string, decimal, decimal>(dezc.ClID, dezc.Dej, dezc.Xxj);

            /// <summary>
            /// Sums raw Sjsl with no rounding, unlike SumGroupAmounts; a group with Sjsl 2.5 and
            /// 1.5 gives 4.0.
            /// </summary>
            internal GroupSum2<GroupKey3<string, decimal, decimal>, decimal> ToSjslGroupSum(IGrouping<GroupKey3<string, decimal, decimal>, CostItem> g) => new GroupSum2<GroupKey3<string, decimal, decimal>, decimal>(g.Key, g.Sum(h => h.Sjsl));

            /// <summary>
            /// Same unrounded Sjsl sum as ToSjslGroupSum.
            /// </summary>
            internal GroupSum2<GroupKey3<string, decimal, decimal>, decimal> ToSjslGroupSumTwo(IGrouping<GroupKey3<string, decimal, decimal>, CostItem> g) => new GroupSum2<GroupKey3<string, decimal, decimal>, decimal>(g.Key, g.Sum(h => h.Sjsl));

            /// <summary>
            /// Same unrounded Sjsl sum, for groups of split lines.
            /// </summary>
            internal GroupSum2<GroupKey3<string, decimal, decimal>, decimal> ToSplitGroupSum(IGrouping<GroupKey3<string, decimal, decimal>, CostItem> g) => new GroupSum2<GroupKey3<string, decimal, decimal>, decimal>(g.Key, g.Sum(h => h.Sjsl));

            /// <summary>
            /// Same unrounded Sjsl sum, for groups of unsplit lines.
            /// </summary>
            internal GroupSum2<GroupKey3<string, decimal, decimal>, decimal> ToNonSplitGroupSum(IGrouping<GroupKey3<string, decimal, decimal>, CostItem> g) => new GroupSum2<GroupKey3<string, decimal, decimal>, decimal>(g.Key, g.Sum(h => h.Sjsl));

            // The default fee-rate flag of the pricing-method list (UpdateFlAboutYgzFl_ZTB).
            internal bool HasMrqf(CheckedList c1) => c1.Mrqf;

            /// <summary>
            /// Same test as HasMrqf; UpdateFlAboutYgzFl_ZTB uses it with FirstOrDefault to find the
            /// flagged entry after the reset.
            /// </summary>
            internal bool IsMrqfSet(CheckedList c1) => c1.Mrqf;
        }

    }
}
