/*
 * Holds the predicates, key builders and group-sum projections used by LINQ queries over CostItem,
 * CostItem2, CostItem3, RcjRecord, CostQdRcjItem and GcZgjclRecord data. A single shared
 * DelegateCache instance carries the methods, and public static Func and Predicate fields hold
 * delegates to them, so a stored delegate is reused on later calls; SumGroupDej shows the pattern
 * by filling DezcAmountSelector on first use. Key builders come in matching pairs that read the
 * same fields from two record types so both sides of a join share one key shape. Most filters
 * split lines by RcjLb, by two special unit strings, by whether a parent or children exist, and by
 * IsChaiFen. Many text tests compare against strings fetched from StringTable.StringLookup by
 * number, so their meaning lives in that table.
 */
using System;
using System.Linq;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Models;
using static BeldeDor.WPF.ZaoJia.Models.GlobalZaoJia;
using BeldeDor.WPF.ZaoJia.Views.Xmxx;
namespace BeldeDor.WPF.ZaoJia.GcZtb
{
  public partial class ClsBBZhaoTouBiaoXML
  {
    [Serializable]
    private sealed partial class DelegateCache
    {
      /// <summary>
      /// The shared instance whose methods the static delegate fields are bound to; SumGroupDej
      /// binds ComputeRoundedAmount through it.
      /// </summary>
      public static readonly DelegateCache Instance = new DelegateCache();
      /// <summary>
      /// Each field starts null. SumGroupDej shows how one gets filled: it assigns the delegate
      /// with ?? on first use, and later calls reuse what is stored. The fields are public and
      /// writable, so whatever is stored is what every later reader of that field runs.
      /// </summary>
      public static Func<CostItem2, bool> JjcxNotFullFilter;
      public static Func<CostItem3, bool> ZhysXmlbTargetFilter;
      public static Func<CostItem3, bool> ZhysExcludedFilter;
      public static Func<CostItem3, bool> ZhysXmlb19158Filter;
      public static Func<CostItem3, bool> ZhysCodeFilter;
      public static Func<CostItem3, bool> ZhysSbFilter;
      public static Func<GcZgjclRecord, bool> ZgjclbNotSbFilter;
      public static Func<GcZgjclRecord, bool> ZgjclbSbFilter;
      public static Func<RcjRecord, bool> RcjHzSlFilter;
      public static Func<RcjRecord, int> RcjHzLbSelector;
      public static Func<CostItem, bool> DezcRootFilter;
      public static Func<CostItem, bool> DezcRootAltFilter;
      public static Func<ZaoJia_Property_Xz, bool> PropertyLb3Filter;
      public static Func<RcjRecord, RcjJoinKey<string, string, string, decimal, int, int>> RcjHzItemSelector;
      public static Func<CostItem, RcjJoinKey<string, string, string, decimal, int, int>> DezcItemSelector;
      public static Func<RcjRecord, CostItem, KeyedItem<string, CostItem>> RcjHzDezcPairSelector;
      public static Func<RcjRecord, RcjJoinKey<string, string, string, decimal, int, int>> RcjHzItemSelectorAlt;
      public static Func<CostQdRcjItem, RcjJoinKey<string, string, string, decimal, int, int>> QdItemSelector;
      public static Func<RcjRecord, CostQdRcjItem, KeyedItem<string, CostQdRcjItem>> RcjHzQdPairSelector;
      public static Func<CostItem, bool> DezcLeafFilter;
      public static Func<CostItem, DezcGroupKey<string, string, int>> DezcKeySelector;
      public static Func<CostItem, decimal> DezcAmountSelector;
      public static Func<IGrouping<DezcGroupKey<string, string, int>, CostItem>, GroupSum2<DezcGroupKey<string, string, int>, decimal>> GroupSumSelector;
      public static Func<RcjRecord, BaseKey<string, string, int>> RcjHzLevelKeySelector;
      public static Func<CostItem, BaseKey<string, string, int>> DezcLevelKeySelector;
      public static Func<RcjRecord, CostItem, ItemPair<RcjRecord, CostItem>> ItemPairSelector;
      public static Func<ItemPair<RcjRecord, CostItem>, bool> PairDwFilter;
      public static Func<ItemPair<RcjRecord, CostItem>, KeyedItem<string, CostItem>> PairClIdSelector;
      public static Func<CostItem, bool> DezcChaiFenFilter;
      public static Func<CostItem, DetailGroupKey<string, string, string, decimal, decimal, int>> DezcDetailSelector;
      public static Func<RcjRecord, DetailMatchKey<string, string, string, decimal, decimal, int>> RcjHzSummarySelector;
      public static Func<CostItem, DetailMatchKey<string, string, string, decimal, decimal, int>> DezcSummarySelector;
      public static Func<RcjRecord, CostItem, ItemPair<RcjRecord, CostItem>> ItemPairSelectorAlt;
      public static Func<ItemPair<RcjRecord, CostItem>, bool> PairChaiFenFilter;
      public static Func<ItemPair<RcjRecord, CostItem>, KeyedItem<string, CostItem>> PairClIdSelectorAlt;
      public static Func<CostItem, bool> DezcUnparentedFilter;
      public static Func<CostItem, GroupKey3<string, decimal, decimal>> DezcAmountPairSelector;
      public static Func<CostItem, decimal> DezcAmountTotalSelector;
      public static Func<IGrouping<GroupKey3<string, decimal, decimal>, CostItem>, GroupSum2<GroupKey3<string, decimal, decimal>, decimal>> AmountPairGroupSumSelector;
      public static Func<CostItem, bool> DezcOneLeafFilter;
      public static Func<CostItem, bool> DezcRootLeafFilter;
      public static Func<CostItem, GroupKey3<string, decimal, decimal>> DezcAmountPairAltSelector;
      public static Func<CostItem, decimal> DezcAmountDecimalSelector;
      public static Func<IGrouping<GroupKey3<string, decimal, decimal>, CostItem>, GroupSum2<GroupKey3<string, decimal, decimal>, decimal>> AmountPairGroupSumAlt;
      public static Func<CostItem, bool> DezcPairFilter;
      public static Func<CostItem, bool> DezcXmlbFilter;
      public static Func<CostItem, GroupKeyWithFlag<string, decimal, decimal, bool>> DezcFlagPairSelector;
      public static Func<CostItem, decimal> DezcFlagAmountSelector;
      public static Func<IGrouping<GroupKeyWithFlag<string, decimal, decimal, bool>, CostItem>, GroupSum2<GroupKeyWithFlag<string, decimal, decimal, bool>, decimal>> FlagPairGroupSumSelector;
      public static Func<CostItem, bool> DezcFlagFilter;
      public static Func<CostItem, GroupKeyWithFlag<string, decimal, decimal, bool>> DezcFlagPairSelectorAlt;
      public static Func<CostItem, decimal> DezcFlagAmountSelectorAlt;
      public static Func<IGrouping<GroupKeyWithFlag<string, decimal, decimal, bool>, CostItem>, GroupSum2<GroupKeyWithFlag<string, decimal, decimal, bool>, decimal>> FlagPairGroupSumAlt;
      public static Func<CostItem, bool> DezcCodeFilter;
      public static Func<CostItem, bool> DezcSbFilter;
      public static Func<CostItem, bool> DezcBhFilter;
      public static Func<CostItem3, bool> ZhysDwFilter;
      public static Func<CostItem3, bool> ZhysMcFilter;
      public static Func<CostItem3, bool> ZhysEmptyFilter;
      /// <summary>
      /// These two are typed Predicate&lt;CostItem3&gt; rather than Func, the delegate type that
      /// List&lt;T&gt; methods such as FindAll and RemoveAll take.
      /// </summary>
      public static Predicate<CostItem3> ZhysPredicate;
      public static Predicate<CostItem3> ZhysPredicateAlt;
      public static Func<CostItem3, bool> ZhysRootFilter;
      public static Func<RcjRecord, JoinKey<string>> RcjHzNameSelector;
      public static Func<CostItem, JoinKey<string>> DezcNameSelector;
      public static Func<RcjRecord, CostItem, DezcRow<string, string, string, decimal, decimal, int, int, CostItem>> RcjHzDezcExtendedSelector;
      public static Func<CostItem, decimal> DezcDecimalSelector;
      public static Func<CostItem, bool> DezcIsLeafFilter;
      public static Func<CostItem, decimal> DezcDejSelector;
      public static Func<CostItem, bool> DezcIsRootFilter;
      public static Func<RcjRecord, JoinKey<string>> RcjHzNameSelectorAlt;
      public static Func<CostItem, JoinKey<string>> DezcNameSelectorAlt;
      public static Func<RcjRecord, CostItem, ItemPair<RcjRecord, CostItem>> RcjHzDezcPairAltSelector;
      public static Func<ItemPair<RcjRecord, CostItem>, bool> PairLeafFilter;
      public static Func<ItemPair<RcjRecord, CostItem>, DezcRow<string, string, string, decimal, decimal, int, int, CostItem>> PairExtendedSelector;
      public static Func<RcjRecord, bool> RcjHzHasSlFilter;
      public static Func<RcjRecord, bool> RcjHzIsSbFilter;
      public static Func<RcjRecord, bool> RcjHzRootFilter;

      /// <summary>
      /// True for any Fl other than exactly 100: 100 gives false, 95 or 100.5 give true. Decimal
      /// equality ignores trailing zeros, so 100.00 also gives false.
      /// </summary>
      internal bool IsNotFullPrice(CostItem2 h) => h.Fl != new decimal(100);

      /// <summary>
      /// Makes the same test as IsXmlb21838.
      /// </summary>
      internal bool IsZhysXmlbTarget(CostItem3 h) => h.Xmlb == StringTable.StringLookup.GetString(21838);

      /// <summary>
      /// True when Xmlb equals any of eight looked-up strings; the || chain stops at the first
      /// match. The list includes the strings tested by IsXmlb21838 and IsXmlb19158, so every item
      /// those two accept is accepted here too.
      /// </summary>
      internal bool IsExcludedXmlb(CostItem3 h) =>
        h.Xmlb == StringTable.StringLookup.GetString(58962)
        || h.Xmlb == StringTable.StringLookup.GetString(15304)
        || h.Xmlb == StringTable.StringLookup.GetString(21838)
        || h.Xmlb == StringTable.StringLookup.GetString(21844)
        || h.Xmlb == StringTable.StringLookup.GetString(21850)
        || h.Xmlb == StringTable.StringLookup.GetString(19158)
        || h.Xmlb == StringTable.StringLookup.GetString(19164)
        || h.Xmlb == StringTable.StringLookup.GetString(21856);

      internal bool IsXmlb21838(CostItem3 h) => h.Xmlb == StringTable.StringLookup.GetString(21838);

      internal bool IsXmlb19158(CostItem3 h) => h.Xmlb == StringTable.StringLookup.GetString(19158);

      /// <summary>
      /// Tests Code rather than Xmlb; an item passes if its Code equals any one of the three
      /// looked-up strings.
      /// </summary>
      internal bool IsCodeMatch(CostItem3 h) =>
        h.Code == StringTable.StringLookup.GetString(150846)
        || h.Code == StringTable.StringLookup.GetString(150854)
        || h.Code == StringTable.StringLookup.GetString(150862);

      /// <summary>
      /// IsNotSb and IsSb are exact complements, so together they split a GcZgjclRecord sequence
      /// into two disjoint parts with nothing left over.
      /// </summary>
      internal bool IsNotSb(GcZgjclRecord h) => !h.IsSb;

      internal bool IsSb(GcZgjclRecord h) => h.IsSb;

      /// <summary>
      /// Exact decimal comparison: any nonzero quantity passes, negative ones such as -1 included.
      /// </summary>
      internal bool HasSl(RcjRecord h) => h.Sl != decimal.Zero;

      internal int GetRcjLb(RcjRecord h) => h.RcjLb;

      /// <summary>
      /// IsRootDezc and IsRootDezcAlt apply the same test, a null PbParent; Children is not looked
      /// at, so a root that has children still passes.
      /// </summary>
      internal bool IsRootDezc(CostItem h) => h.PbParent == null;

      internal bool IsRootDezcAlt(CostItem h) => h.PbParent == null;

      /// <summary>
      /// Reads Lb through ZaoJiaProperty, so an item whose ZaoJiaProperty is null throws
      /// NullReferenceException here.
      /// </summary>
      internal bool IsPropertyLb3(ZaoJia_Property_Xz h) => h.ZaoJiaProperty.Lb == 3;

      /// <summary>
      /// ToItemRecordRcjHz and ToItemRecordDezc read the same six fields, Bh, Mc, Dw, Dej, RcjLb
      /// and RcjLbMx, from the two record types, giving both join sides one key shape; the field
      /// order must stay identical in both or the keys will not line up.
      /// </summary>
      internal RcjJoinKey<string, string, string, decimal, int, int> ToItemRecordRcjHz(RcjRecord c1) =>
        new RcjJoinKey<string, string, string, decimal, int, int>(c1.Bh, c1.Mc, c1.Dw, c1.Dej, c1.RcjLb, c1.RcjLbMx);

      internal RcjJoinKey<string, string, string, decimal, int, int> ToItemRecordDezc(CostItem c2) =>
        new RcjJoinKey<string, string, string, decimal, int, int>(c2.Bh, c2.Mc, c2.Dw, c2.Dej, c2.RcjLb, c2.RcjLbMx);

      /// <summary>
      /// The result is keyed by the RcjRecord's ClID, not the CostItem's, and carries the matched
      /// CostItem as its value.
      /// </summary>
      internal KeyedItem<string, CostItem> PairClIdWithDezc(RcjRecord c1, CostItem c2) =>
        new KeyedItem<string, CostItem>(c1.ClID, c2);

      /// <summary>
      /// Same six-field key as ToItemRecordRcjHz, paired with ToItemRecordFromQd so RcjRecord rows
      /// can be joined with CostQdRcjItem rows.
      /// </summary>
      internal RcjJoinKey<string, string, string, decimal, int, int> ToItemRecordFromRcj(RcjRecord c1) =>
        new RcjJoinKey<string, string, string, decimal, int, int>(c1.Bh, c1.Mc, c1.Dw, c1.Dej, c1.RcjLb, c1.RcjLbMx);

      internal RcjJoinKey<string, string, string, decimal, int, int> ToItemRecordFromQd(CostQdRcjItem c2) =>
        new RcjJoinKey<string, string, string, decimal, int, int>(c2.Bh, c2.Mc, c2.Dw, c2.Dej, c2.RcjLb, c2.RcjLbMx);

      internal KeyedItem<string, CostQdRcjItem> PairClIdWithQd(RcjRecord c1, CostQdRcjItem c2) =>
        new KeyedItem<string, CostQdRcjItem>(c1.ClID, c2);

      /// <summary>
      /// True when Dw equals either of two looked-up unit strings; IsPairDwSpecial tests the same
      /// two strings on a pair's CostItem, and the classifiers further down exclude exactly these
      /// units.
      /// </summary>
      internal bool IsDwSpecial(CostItem dezc) =>
        dezc.Dw == StringTable.StringLookup.GetString(44336) || dezc.Dw == StringTable.StringLookup.GetString(60182);

      /// <summary>
      /// Three-field key of Bh, Mc and RcjLb: lines that differ only in Dw, Dej or Xxj fall into
      /// one group.
      /// </summary>
      internal DezcGroupKey<string, string, int> ToItemKey(CostItem dezc) =>
        new DezcGroupKey<string, string, int>(dezc.Bh, dezc.Mc, dezc.RcjLb);

      /// <summary>
      /// Sums ComputeRoundedAmount over the group, fetching the selector from DezcAmountSelector,
      /// which is filled on the first call and reused afterwards. Each item is rounded before
      /// summing, so the total can differ from rounding the raw sum once.
      /// </summary>
      internal GroupSum2<DezcGroupKey<string, string, int>, decimal> SumGroupDej(IGrouping<DezcGroupKey<string, string, int>, CostItem> g) =>
        new GroupSum2<DezcGroupKey<string, string, int>, decimal>(g.Key, g.Sum(DezcAmountSelector ?? (DezcAmountSelector = Instance.ComputeRoundedAmount)));

      /// <summary>
      /// Multiplies XHj by the parent line's Sjgcl and rounds to the PreZCSl precision in gSet; XHj
      /// 2.5 and Sjgcl 4 give 10 before rounding. DeParent must be set, otherwise reading Sjgcl
      /// throws NullReferenceException.
      /// </summary>
      internal decimal ComputeRoundedAmount(CostItem h) =>
        MathExtension.Round(h.XHj * h.DeParent.Sjgcl, gSet.SoftInfo.Precision.PreZCSl);

      /// <summary>
      /// ToLevelKeyRcj and ToLevelKeyDezc build the same Bh, Mc, RcjLb key from each side, a
      /// coarser match than the six-field RcjJoinKey because unit and prices are ignored.
      /// </summary>
      internal BaseKey<string, string, int> ToLevelKeyRcj(RcjRecord c1) =>
        new BaseKey<string, string, int>(c1.Bh, c1.Mc, c1.RcjLb);

      internal BaseKey<string, string, int> ToLevelKeyDezc(CostItem c2) =>
        new BaseKey<string, string, int>(c2.Bh, c2.Mc, c2.RcjLb);

      /// <summary>
      /// Keeps both joined records, so a later filter such as IsPairDwSpecial or IsPairChaiFen can
      /// test the CostItem before PairWithClId reshapes the pair into a ClID-keyed item.
      /// </summary>
      internal ItemPair<RcjRecord, CostItem> PairItems(RcjRecord c1, CostItem c2) =>
        new ItemPair<RcjRecord, CostItem>(c1, c2);

      internal bool IsPairDwSpecial(ItemPair<RcjRecord, CostItem> pair) =>
        pair.c2.Dw == StringTable.StringLookup.GetString(44336) || pair.c2.Dw == StringTable.StringLookup.GetString(60182);

      internal KeyedItem<string, CostItem> PairWithClId(ItemPair<RcjRecord, CostItem> pair) =>
        new KeyedItem<string, CostItem>(pair.c1.ClID, pair.c2);

      /// <summary>
      /// Split material lines, RcjLb 2 with IsChaiFen. Unlike the classifiers further down, unit
      /// and parent are not checked, so split lines in the special units and split leaves also
      /// pass.
      /// </summary>
      internal bool IsChaiMitaZa2(CostItem dezc) => dezc.RcjLb == 2 && dezc.IsChaiFen;

      /// <summary>
      /// ToItemDetail and the two ToItemSummary builders read the same six fields, Bh, Mc, Dw, Dej,
      /// Xxj and RcjLb, but return different key types: DetailGroupKey from a CostItem alone,
      /// DetailMatchKey from both the RcjRecord and CostItem sides.
      /// </summary>
      internal DetailGroupKey<string, string, string, decimal, decimal, int> ToItemDetail(CostItem dezc) =>
        new DetailGroupKey<string, string, string, decimal, decimal, int>(dezc.Bh, dezc.Mc, dezc.Dw, dezc.Dej, dezc.Xxj, dezc.RcjLb);

      internal DetailMatchKey<string, string, string, decimal, decimal, int> ToItemSummaryRcj(RcjRecord c1) =>
        new DetailMatchKey<string, string, string, decimal, decimal, int>(c1.Bh, c1.Mc, c1.Dw, c1.Dej, c1.Xxj, c1.RcjLb);

      internal DetailMatchKey<string, string, string, decimal, decimal, int> ToItemSummaryDezc(CostItem c2) =>
        new DetailMatchKey<string, string, string, decimal, decimal, int>(c2.Bh, c2.Mc, c2.Dw, c2.Dej, c2.Xxj, c2.RcjLb);

      internal ItemPair<RcjRecord, CostItem> PairItemsAlt(RcjRecord c1, CostItem c2) =>
        new ItemPair<RcjRecord, CostItem>(c1, c2);

      /// <summary>
      /// Same test as IsChaiMitaZa2, applied to the CostItem of a joined pair.
      /// </summary>
      internal bool IsPairChaiFen(ItemPair<RcjRecord, CostItem> pair) => pair.c2.RcjLb == 2 && pair.c2.IsChaiFen;

      internal KeyedItem<string, CostItem> PairWithClIdAlt(ItemPair<RcjRecord, CostItem> pair) =>
        new KeyedItem<string, CostItem>(pair.c1.ClID, pair.c2);

      /// <summary>
      /// Labour lines, RcjLb 1, outside the two special units with neither a parent nor children.
      /// Among RcjLb 1 lines outside those units this test and IsTypeOneRootItem never both pass,
      /// and a split line with a parent or children passes neither.
      /// </summary>
      internal bool IsUnparentedLeaf(CostItem dezc) =>
        dezc.RcjLb == 1
        && dezc.Dw != StringTable.StringLookup.GetString(44336)
        && dezc.Dw != StringTable.StringLookup.GetString(60182)
        && dezc.PbParent == null
        && dezc.Children == null;

      /// <summary>
      /// Key of ClID, Dej and Xxj. MakeBasicKey and both CreateSplitKey methods build the identical
      /// key, so lines sharing ClID and both prices group together whatever their Bh or Mc.
      /// </summary>
      internal GroupKey3<string, decimal, decimal> ToAmountPair(CostItem dezc) =>
        new GroupKey3<string, decimal, decimal>(dezc.ClID, dezc.Dej, dezc.Xxj);

      // The material-quantity passes of the bid writer: labour (1) and material (2) lines without a parent or
      // children are grouped by ClID and price and their Sjsl summed, the other unsplit labour and material
      // lines are written one by one; machine lines (3, no sub-category) are grouped when they are roots and
      // written one by one when they hang under a parent, split and unsplit lines apart; lines in the two
      // special units form the last pass. The classification is the one CostCalculator.DelegateCacheLevelSubtotals uses for the same lines.
      internal bool IsTypeOneRootItem(CostItem dezc) => dezc.RcjLb == 1 && !(dezc.Dw == StringTable.StringLookup.GetString(44336) || dezc.Dw == StringTable.StringLookup.GetString(60182)) && !dezc.IsChaiFen && (dezc.PbParent != null || dezc.Children != null);

      /// <summary>
      /// Material counterpart of IsUnparentedLeaf: RcjLb 2, not in the special units, no parent and
      /// no children; IsChaiFen is not checked, so split leaves pass too.
      /// </summary>
      internal bool IsTypeTwoLeaf(CostItem dezc) => dezc.RcjLb == 2 && !(dezc.Dw == StringTable.StringLookup.GetString(44336) || dezc.Dw == StringTable.StringLookup.GetString(60182)) && dezc.PbParent == null && dezc.Children == null;

      /// <summary>
      /// Disjoint from IsTypeTwoLeaf because it needs a parent or children, and it drops split
      /// lines, which IsChaiMitaZa2 accepts instead.
      /// </summary>
      internal bool IsTypeTwoParentItem(CostItem dezc) => dezc.RcjLb == 2 && !(dezc.Dw == StringTable.StringLookup.GetString(44336) || dezc.Dw == StringTable.StringLookup.GetString(60182)) && !dezc.IsChaiFen && (dezc.PbParent != null || dezc.Children != null);

      /// <summary>
      /// The four RcjLb 3 tests share RcjLbMx 0 and the unit exclusion and differ only in whether
      /// PbParent is null and whether IsChaiFen is set, so each such line passes exactly one of
      /// them; a line with RcjLbMx other than 0 passes none. Children is not checked.
      /// </summary>
      internal bool IsSplitRootWithAmount(CostItem dezc) => dezc.RcjLb == 3 && dezc.RcjLbMx == 0 && !(dezc.Dw == StringTable.StringLookup.GetString(44336) || dezc.Dw == StringTable.StringLookup.GetString(60182)) && dezc.PbParent == null && dezc.IsChaiFen;

      internal bool IsUnsplitRoot(CostItem dezc) => dezc.RcjLb == 3 && dezc.RcjLbMx == 0 && !(dezc.Dw == StringTable.StringLookup.GetString(44336) || dezc.Dw == StringTable.StringLookup.GetString(60182)) && dezc.PbParent == null && !dezc.IsChaiFen;

      internal bool IsSplitChild(CostItem dezc) => dezc.RcjLb == 3 && dezc.RcjLbMx == 0 && !(dezc.Dw == StringTable.StringLookup.GetString(44336) || dezc.Dw == StringTable.StringLookup.GetString(60182)) && dezc.PbParent != null && dezc.IsChaiFen;

      internal bool IsUnsplitChild(CostItem dezc) => dezc.RcjLb == 3 && dezc.RcjLbMx == 0 && !(dezc.Dw == StringTable.StringLookup.GetString(44336) || dezc.Dw == StringTable.StringLookup.GetString(60182)) && dezc.PbParent != null && !dezc.IsChaiFen;

      internal GroupKey3<string, decimal, decimal> MakeBasicKey(CostItem dezc) => new GroupKey3<string, decimal, decimal>(dezc.ClID, dezc.Dej, dezc.Xxj);

      internal GroupKey3<string, decimal, decimal> CreateSplitKeyForAmount(CostItem dezc) => new GroupKey3<string, decimal, decimal>(dezc.ClID, dezc.Dej, dezc.Xxj);

      internal GroupKey3<string, decimal, decimal> CreateSplitKeyForRoot(CostItem dezc) => new GroupKey3<string, decimal, decimal>(dezc.ClID, dezc.Dej, dezc.Xxj);

      /// <summary>
      /// SumSjslByKeyOne to Four each total Sjsl over one group: a group holding Sjsl 1.5, 2 and
      /// 0.5 yields its key with 4. GroupBy never produces empty groups, and a decimal sum that
      /// grows too large raises OverflowException.
      /// </summary>
      internal GroupSum2<GroupKey3<string, decimal, decimal>, decimal> SumSjslByKeyOne(IGrouping<GroupKey3<string, decimal, decimal>, CostItem> g) => new GroupSum2<GroupKey3<string, decimal, decimal>, decimal>(g.Key, g.Sum(h => h.Sjsl));

      internal GroupSum2<GroupKey3<string, decimal, decimal>, decimal> SumSjslByKeyTwo(IGrouping<GroupKey3<string, decimal, decimal>, CostItem> g) => new GroupSum2<GroupKey3<string, decimal, decimal>, decimal>(g.Key, g.Sum(h => h.Sjsl));

      internal GroupSum2<GroupKey3<string, decimal, decimal>, decimal> SumSjslByKeyThree(IGrouping<GroupKey3<string, decimal, decimal>, CostItem> g) => new GroupSum2<GroupKey3<string, decimal, decimal>, decimal>(g.Key, g.Sum(h => h.Sjsl));

      internal GroupSum2<GroupKey3<string, decimal, decimal>, decimal> SumSjslByKeyFour(IGrouping<GroupKey3<string, decimal, decimal>, CostItem> g) => new GroupSum2<GroupKey3<string, decimal, decimal>, decimal>(g.Key, g.Sum(h => h.Sjsl));
    }
  }
}
