/*
 * Provides the small tests, key selectors and pair builders used to filter inspection results and
 * to compare two sets of cost and material records. Instance methods on the view model test an
 * inspection item against the selected tree node (SelTreeItem), using its Label or its Name, and
 * append matches to ListJcxm. ExtensionFilter and PropertyMatcher each hold a comparison value in
 * a public field, which must be set before their method is handed out as a predicate.
 * DelegateCache exposes one shared Instance. Its methods key records by Xh or Mc for joins, wrap
 * joined rows in ItemPair values, flag pairs whose compared fields differ, and select Zhhj
 * amounts.
 */
namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    #region

    using BeldeDor.WPF.ZaoJia.Models;
    using System;
    using System.Linq;

    #endregion
    /// <summary>
    /// 检查招标文件视图模型
    /// </summary>
    public partial class frmCheckZTBFileViewModel : ModelBase, IDisposable
    {
        /// <summary>
        /// True only when Fbcch is positive, IsLeafQualifying rejects the item, and Xmlb is null or
        /// empty. An entry with Fbcch of 0 or below never qualifies, whatever its Xmlb holds.
        /// </summary>
        private bool IsUnassignedEntry(CostItem3 item)
        {
            return item.Fbcch > 0 && !IsLeafQualifying(item) && string.IsNullOrEmpty(item.Xmlb);
        }

        /// <summary>
        /// Uses ordinal string equality between Category and the selected node's Label. SelTreeItem
        /// is read without a null check, so a node must already be selected when this runs as a
        /// filter.
        /// </summary>
        private bool MatchesSelectedLb(InspectionItem2 item)
        {
            return item.Category == SelTreeItem.Label;
        }

        /// <summary>
        /// Appends without checking for duplicates, so applying the same filter twice lists each
        /// match twice.
        /// </summary>
        private void AddItem(InspectionItem2 item)
        {
            ListJcxm.Add(item);
        }

        /// <summary>
        /// Matches errLb against the node's Name rather than its Label. Error nodes and category
        /// nodes are therefore filtered on different node fields.
        /// </summary>
        private bool MatchesSelectedError(InspectionItem2 item)
        {
            return item.errLb == SelTreeItem.Name;
        }

        /// <summary>
        /// Writes to the same ListJcxm as AddItem, so callers that use both fill one shared list.
        /// </summary>
        private void AddErrorItem(InspectionItem2 item)
        {
            ListJcxm.Add(item);
        }

        /// <summary>
        /// Applies the same Label test as MatchesSelectedLb.
        /// </summary>
        private bool MatchesSelectedLbFilter(InspectionItem2 item)
        {
            return item.Category == SelTreeItem.Label;
        }

        /// <summary>
        /// A per-call holder. Assign strExten first, then pass MatchesExtension as a predicate over
        /// ZtbFilter entries.
        /// </summary>
        private sealed class ExtensionFilter
        {
            public string strExten;

            /// <summary>
            /// Both sides are lowered with the current culture before comparing, so "ZBF" matches
            /// "zbf". A null ZbFilter or null strExten throws NullReferenceException.
            /// </summary>
            internal bool MatchesExtension(ZtbFilter filter)
            {
                return filter.ZbFilter.ToLower() == strExten.ToLower();
            }
        }

        /// <summary>
        /// Assign TargetProperty before using MatchesSameValue; the method dereferences it on every
        /// call.
        /// </summary>
        private sealed class PropertyMatcher
        {
            public ZaoJia_Property TargetProperty;

            /// <summary>
            /// A property matches only when all three conditions hold: its Lb is 3, its Mc equals
            /// the target's Mc, and the value read with the same two looked-up arguments equals the
            /// target's value under ==. The Lb test runs first, so properties with any other Lb are
            /// rejected before GetValue is called.
            /// </summary>
            internal bool MatchesSameValue(ZaoJia_Property property)
            {
                return property.Lb == 3
                    && property.Mc == TargetProperty.Mc
                    && property.GetValue(StringTable.StringLookup.GetString(23758), StringTable.StringLookup.GetString(69886))
                        == TargetProperty.GetValue(StringTable.StringLookup.GetString(23758), StringTable.StringLookup.GetString(69886));
            }
        }

        [Serializable]
        private sealed partial class DelegateCache
        {
            /// <summary>
            /// A single shared instance whose methods can be bound to the static delegate fields
            /// declared below.
            /// </summary>
            public static readonly DelegateCache Instance = new DelegateCache();

            /// <summary>
            /// Static delegate slots whose types match the instance methods below, such as SortNum
            /// keys, active-Zhys tests and Mc join keys. Like any static field, each starts as null
            /// until it is assigned.
            /// </summary>
            public static Func<ZaoJia_Property, bool> PropertyFilter;
            public static Func<InspectionItem2, int> SortNumKey;
            public static Func<InspectionItem2, string> DingWeiKey;
            public static Func<InspectionItem2, string> ErrorLxKey;
            public static Predicate<CostItem3> ActiveZhysFilter;
            public static Predicate<CostItem3> ActiveZhysFilterAlt;
            public static Func<CostItem3, bool> ZhysRemovalFilter;
            public static Func<CostItem3, string> XhKey;
            public static Func<IGrouping<string, CostItem3>, bool> DuplicateGroupFilter;
            public static Func<IGrouping<string, CostItem3>, CostItem3> FirstOfGroupSelector;
            public static Func<CostItem3, JoinKey2<string>> XhKeySelector;
            public static Func<CostItem3, JoinKey2<string>> XhKeySelectorAlt;
            public static Func<CostItem3, CostItem3, ItemPair<CostItem3, CostItem3>> XhPairSelector;
            public static Func<ItemPair<CostItem3, CostItem3>, bool> ChangedZhysFilter;
            public static Func<ItemPair<CostItem3, CostItem3>, ItemPair<CostItem3, CostItem3>> ClonePairSelector;
            public static Func<EmployerMaterialItem, JoinKey2<string>> McKeyJgclb;
            public static Func<EmployerMaterialItem, JoinKey2<string>> McKeyJgclbAlt;
            public static Func<EmployerMaterialItem, EmployerMaterialItem, ItemPair<EmployerMaterialItem, EmployerMaterialItem>> McPairJgclb;
            public static Func<ItemPair<EmployerMaterialItem, EmployerMaterialItem>, bool> ChangedJgclbFilter;
            public static Func<ItemPair<EmployerMaterialItem, EmployerMaterialItem>, ItemPair<EmployerMaterialItem, EmployerMaterialItem>> CloneJgclb;
            public static Func<GcZgjclRecord, JoinKey2<string>> McKeyZgjclb;
            public static Func<GcZgjclRecord, JoinKey2<string>> McKeyZgjclbAlt;
            public static Func<GcZgjclRecord, GcZgjclRecord, ItemPair<GcZgjclRecord, GcZgjclRecord>> McPairZgjclb;
            public static Func<ItemPair<GcZgjclRecord, GcZgjclRecord>, bool> ChangedZgjclbFilter;
            public static Func<ItemPair<GcZgjclRecord, GcZgjclRecord>, ItemPair<GcZgjclRecord, GcZgjclRecord>> CloneZgjclb;
            public static Func<CostJpclbItem, JoinKey2<string>> McKeyJpclb;
            public static Func<CostJpclbItem, JoinKey2<string>> McKeyJpclbAlt;
            public static Func<CostJpclbItem, CostJpclbItem, ItemPair<CostJpclbItem, CostJpclbItem>> McPairJpclb;
            public static Func<ItemPair<CostJpclbItem, CostJpclbItem>, bool> ChangedJpclbFilter;
            public static Func<ItemPair<CostJpclbItem, CostJpclbItem>, ItemPair<CostJpclbItem, CostJpclbItem>> CloneJpclb;
            public static Func<CostItem3, decimal> ZhhjSelector;
            public static Func<CostItem3, decimal> ZhhjSelectorAlt;
            public static Func<CostItem3, bool> ZhysFlagFilter;
            public static Func<CostItem3, decimal> ZhhjSelectorForDuplicates;
            public static Func<CostItem3, decimal> ZhhjSelectorForGroups;
            public static Func<CostItem3, decimal> ZhhjSelectorForChanges;
            public static Func<CostItem3, decimal> ZhhjSelectorForTotals;
            public static Func<GcDwhzRecord, bool> DwhzFilterA;
            public static Func<GcDwhzRecord, bool> DwhzFilterB;
            public static Func<GcDwhzRecord, bool> DwhzFilterC;
            public static Func<GcDwhzRecord, decimal> DwhzZhhjSelector;
            public static Func<CostItem3, bool> ZhysXmlbFilter;
            public static Func<CostItem3, decimal> ZhysZhhjSelector;
            public static Func<GcDwhzRecord, bool> DwhzFilterD;
            public static Func<GcDwhzRecord, bool> DwhzFilterE;
            public static Func<GcDwhzRecord, decimal> DwhzZhhjSelectorAlt;
            public static Func<GcDwhzRecord, bool> DwhzFilterF;
            public static Func<GcDwhzRecord, bool> DwhzFilterG;
            public static Func<GcDwhzRecord, bool> DwhzFilterH;
            public static Func<InspectionItem2, bool> ItemFilterA;
            public static Func<InspectionItem2, bool> ItemFilterB;
            public static Func<InspectionItem2, string> ItemDingWeiKey;
            public static Func<InspectionItem2, string> ItemErrorLxKey;
            public static Func<CheckTree, bool> TreeFilterA;
            public static Func<CheckTree, bool> TreeFilterB;

            /// <summary>
            /// Applies the same Lb-equals-3 test that PropertyMatcher checks first.
            /// </summary>
            internal bool IsGroupProperty(ZaoJia_Property property)
            {
                return property.Lb == 3;
            }

            /// <summary>
            /// Together with DingWeiOf and ErrorLxOf, returns a field of the item unchanged, for
            /// use as a LINQ ordering or grouping key.
            /// </summary>
            internal int SortNumOf(InspectionItem2 item)
            {
                return item.SortNum;
            }

            internal string DingWeiOf(InspectionItem2 item)
            {
                return item.DingWei;
            }

            internal string ErrorLxOf(InspectionItem2 item)
            {
                return item.ErrorLx;
            }

            /// <summary>
            /// A row passes only when Fbcch is 0 and Jsjc differs from both looked-up strings.
            /// IsActiveZhysAlt repeats exactly the same test.
            /// </summary>
            internal bool IsActiveZhys(CostItem3 item)
            {
                return item.Fbcch == 0
                    && item.Jsjc != StringTable.StringLookup.GetString(21838)
                    && item.Jsjc != StringTable.StringLookup.GetString(21844);
            }

            internal bool IsActiveZhysAlt(CostItem3 item)
            {
                return item.Fbcch == 0
                    && item.Jsjc != StringTable.StringLookup.GetString(21838)
                    && item.Jsjc != StringTable.StringLookup.GetString(21844);
            }

            /// <summary>
            /// Rejects only the Fbcch value -1; 0 and positive values all pass. IsChangedZhys also
            /// skips a c1 whose Fbcch is -1.
            /// </summary>
            internal bool IsNotRemoved(CostItem3 zhys1)
            {
                return zhys1.Fbcch != -1;
            }

            internal string XhOf(CostItem3 zhys1)
            {
                return zhys1.Xh;
            }

            /// <summary>
            /// Used with XhOf as the grouping key, a group larger than one means an Xh value
            /// repeats. For example, three rows with Xh "1-1" give Count() 3 and pass. Count()
            /// enumerates the group on each call.
            /// </summary>
            internal bool HasDuplicates(IGrouping<string, CostItem3> group)
            {
                return group.Count() > 1;
            }

            /// <summary>
            /// Returns the first element in group order. Enumerable.GroupBy keeps source order
            /// inside each group, so this is the earliest row carrying that Xh.
            /// </summary>
            internal CostItem3 FirstOfGroup(IGrouping<string, CostItem3> group)
            {
                return group.ElementAt(0);
            }

            /// <summary>
            /// KeyByXh and KeyByXhAlt build identical JoinKey2 keys from Xh, one for each side of a
            /// join, so both selectors yield the same key type.
            /// </summary>
            internal JoinKey2<string> KeyByXh(CostItem3 c1)
            {
                return new JoinKey2<string>(c1.Xh);
            }

            internal JoinKey2<string> KeyByXhAlt(CostItem3 c2)
            {
                return new JoinKey2<string>(c2.Xh);
            }

            /// <summary>
            /// Keeps argument order: c1 is the row from the first joined sequence and c2 the row
            /// from the second.
            /// </summary>
            internal ItemPair<CostItem3, CostItem3> PairOfZhys(CostItem3 c1, CostItem3 c2)
            {
                return new ItemPair<CostItem3, CostItem3>(c1, c2);
            }

            /// <summary>
            /// A pair counts as changed when c1's Fbcch is not -1 and at least one of nine fields
            /// differs. For example, rows identical except for Bz are flagged, while a c1 with
            /// Fbcch -1 is never flagged, however much differs. Zhhj is not compared, so a
            /// difference in amount alone does not count.
            /// </summary>
            internal bool IsChangedZhys(ItemPair<CostItem3, CostItem3> pair)
            {
                return pair.c1.Fbcch != -1
                    && (pair.c1.Mc != pair.c2.Mc
                        || pair.c1.Zhmc != pair.c2.Zhmc
                        || pair.c1.Dw != pair.c2.Dw
                        || pair.c1.Qdtz != pair.c2.Qdtz
                        || pair.c1.QdGznr != pair.c2.QdGznr
                        || pair.c1.QdJsgz != pair.c2.QdJsgz
                        || pair.c1.Yssl != pair.c2.Yssl
                        || pair.c1.Bz != pair.c2.Bz
                        || pair.c1.Bh != pair.c2.Bh);
            }

            /// <summary>
            /// Returns a new ItemPair built over the same c1 and c2.
            /// </summary>
            internal ItemPair<CostItem3, CostItem3> ClonePairZhys(ItemPair<CostItem3, CostItem3> pair)
            {
                return new ItemPair<CostItem3, CostItem3>(pair.c1, pair.c2);
            }

            /// <summary>
            /// Material rows join on Mc alone. If an Mc repeats on either side, a LINQ join yields
            /// one pair for every combination of matching rows.
            /// </summary>
            internal JoinKey2<string> KeyByMcJgclb(EmployerMaterialItem c1)
            {
                return new JoinKey2<string>(c1.Mc);
            }

            internal JoinKey2<string> KeyByMcJgclbAlt(EmployerMaterialItem c2)
            {
                return new JoinKey2<string>(c2.Mc);
            }

            internal ItemPair<EmployerMaterialItem, EmployerMaterialItem> PairOfJgclb(EmployerMaterialItem c1, EmployerMaterialItem c2)
            {
                return new ItemPair<EmployerMaterialItem, EmployerMaterialItem>(c1, c2);
            }

            /// <summary>
            /// Compares only Dw, Gg, Dj and Bz; Bh is not compared for this list.
            /// </summary>
            internal bool IsChangedJgclb(ItemPair<EmployerMaterialItem, EmployerMaterialItem> pair)
            {
                return pair.c1.Dw != pair.c2.Dw
                    || pair.c1.Gg != pair.c2.Gg
                    || pair.c1.Dj != pair.c2.Dj
                    || pair.c1.Bz != pair.c2.Bz;
            }

            internal ItemPair<EmployerMaterialItem, EmployerMaterialItem> ClonePairJgclb(ItemPair<EmployerMaterialItem, EmployerMaterialItem> pair)
            {
                return new ItemPair<EmployerMaterialItem, EmployerMaterialItem>(pair.c1, pair.c2);
            }

            internal JoinKey2<string> KeyByMcZgjclb(GcZgjclRecord c1)
            {
                return new JoinKey2<string>(c1.Mc);
            }

            internal JoinKey2<string> KeyByMcZgjclbAlt(GcZgjclRecord c2)
            {
                return new JoinKey2<string>(c2.Mc);
            }

            internal ItemPair<GcZgjclRecord, GcZgjclRecord> PairOfZgjclb(GcZgjclRecord c1, GcZgjclRecord c2)
            {
                return new ItemPair<GcZgjclRecord, GcZgjclRecord>(c1, c2);
            }

            /// <summary>
            /// Compares Bh and IsSb in addition to Dw, Gg, Dj and Bz.
            /// </summary>
            internal bool IsChangedZgjclb(ItemPair<GcZgjclRecord, GcZgjclRecord> pair)
            {
                return pair.c1.Bh != pair.c2.Bh
                    || pair.c1.Dw != pair.c2.Dw
                    || pair.c1.Gg != pair.c2.Gg
                    || pair.c1.Dj != pair.c2.Dj
                    || pair.c1.Bz != pair.c2.Bz
                    || pair.c1.IsSb != pair.c2.IsSb;
            }

            internal ItemPair<GcZgjclRecord, GcZgjclRecord> ClonePairZgjclb(ItemPair<GcZgjclRecord, GcZgjclRecord> pair)
            {
                return new ItemPair<GcZgjclRecord, GcZgjclRecord>(pair.c1, pair.c2);
            }

            internal JoinKey2<string> KeyByMcJpclb(CostJpclbItem c1)
            {
                return new JoinKey2<string>(c1.Mc);
            }

            internal JoinKey2<string> KeyByMcJpclbAlt(CostJpclbItem c2)
            {
                return new JoinKey2<string>(c2.Mc);
            }

            internal ItemPair<CostJpclbItem, CostJpclbItem> PairOfJpclb(CostJpclbItem c1, CostJpclbItem c2)
            {
                return new ItemPair<CostJpclbItem, CostJpclbItem>(c1, c2);
            }

            /// <summary>
            /// Compares the same fields as IsChangedZgjclb, minus IsSb.
            /// </summary>
            internal bool IsChangedJpclb(ItemPair<CostJpclbItem, CostJpclbItem> pair)
            {
                return pair.c1.Bh != pair.c2.Bh
                    || pair.c1.Dw != pair.c2.Dw
                    || pair.c1.Gg != pair.c2.Gg
                    || pair.c1.Dj != pair.c2.Dj
                    || pair.c1.Bz != pair.c2.Bz;
            }

            internal ItemPair<CostJpclbItem, CostJpclbItem> ClonePairJpclb(ItemPair<CostJpclbItem, CostJpclbItem> pair)
            {
                return new ItemPair<CostJpclbItem, CostJpclbItem>(pair.c1, pair.c2);
            }

            /// <summary>
            /// This method and the ZhhjOf variants below all return Zhhj unchanged. Each fits as a
            /// decimal selector for Sum, and on an empty sequence Sum returns 0.
            /// </summary>
            internal decimal ZhhjOf(CostItem3 item)
            {
                return item.Zhhj;
            }

            internal decimal ZhhjOfAlt(CostItem3 item)
            {
                return item.Zhhj;
            }

            /// <summary>
            /// Uses an exact, case-sensitive match against one looked-up string, so a null or empty
            /// Xmlb never matches.
            /// </summary>
            internal bool HasXmlbValue(CostItem3 item)
            {
                return item.Xmlb == StringTable.StringLookup.GetString(19158);
            }

            internal decimal ZhhjOfTotals(CostItem3 item)
            {
                return item.Zhhj;
            }

            internal decimal ZhhjOfChanges(CostItem3 item)
            {
                return item.Zhhj;
            }

            internal decimal ZhhjOfGroups(CostItem3 item)
            {
                return item.Zhhj;
            }

            internal decimal ZhhjOfDuplicates(CostItem3 item)
            {
                return item.Zhhj;
            }

            /// <summary>
            /// Tests Xmlb against the same looked-up string that IsActiveZhys excludes from Jsjc.
            /// </summary>
            internal bool HasXmlbDwhz(GcDwhzRecord item)
            {
                return item.Xmlb == StringTable.StringLookup.GetString(21838);
            }
        }
    }
}
