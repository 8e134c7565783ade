/*
 * Supplies ucXMGLViewModel with one shared DelegateCache instance and a set of static delegate
 * fields for LINQ filters, key selectors, projections and group builders. The instance methods are
 * small predicates and projections over properties, cost entries and files: each reads a stage
 * number, flag, quantity, unit or code from the item passed in. The static fields hold delegates;
 * BuildRcjGroupTotal shows the pattern of filling a field on first use with a method bound to
 * Instance and reusing it afterwards. Entries grouped by a ToRcjTuple key flow into
 * BuildRcjGroupTotal, which sums each entry's rounded quantity per key. Several predicates compare
 * against strings fetched by numeric id from StringTable, so their results depend on that table's
 * contents.
 */
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Views.Xmxx;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public partial class ucXMGLViewModel : ModelBase, IDisposable
    {
        [Serializable]
        private sealed partial class DelegateCache
        {
            /// <summary>
            /// The single object whose methods the cached delegates are bound to; as a static
            /// readonly field it is created once, when the class is first used, and never replaced.
            /// </summary>
            public static readonly DelegateCache Instance = new DelegateCache();

            /// <summary>
            /// Every field starts null. Converting an instance method group to a delegate allocates
            /// a new delegate each time, so storing the result once (as the ?? assignment in
            /// BuildRcjGroupTotal does) lets repeated LINQ calls share one object. If two callers
            /// fill the same field at once, each may build a delegate and the last write stays;
            /// both wrap the same method, so results match.
            /// </summary>
            public static Func<ZaoJia_Property, bool> CachedStageThreeFilter;
            public static Func<ZaoJia_Property, bool> CachedDwgcClosedFilter;
            public static Func<CostItem3, int> CachedYsidSelector;
            public static Func<ZaoJia_Property, bool> CachedStageThreeSaveFilter;
            public static Func<KeyValuePair<string, List<_Property>>, bool> CachedNotExcludedGroupFilter;
            public static Func<_Property, bool> CachedShownFilter;
            public static Func<_Property, bool> CachedLbFourFilter;
            public static Func<_Property, bool> CachedLbFourReportFilter;
            public static Func<System.IO.FileInfo, DateTime> CachedCreationTimeSelector;
            public static Func<gHsz, gHsz> CachedItemSelector;
            public static Func<gHsz, gHsz> CachedItemCopySelector;
            public static Func<ZaoJia_Property, bool> CachedPrintStageFilter;
            public static Func<ZaoJia_Property, bool> CachedCheckStageFilter;
            public static Func<ZaoJia_Property, bool> CachedAuditStageFilter;
            public static Func<ZaoJia_Property_Xz, bool> CachedXzSelectedFilter;
            public static Func<ZaoJia_Property_Xz, bool> CachedXzSelectedStageFilter;
            public static Func<ZaoJia_Property, bool> CachedNotStageOneFilter;
            public static Func<ZaoJia_Property, bool> CachedSummaryStageFilter;
            public static Func<ZaoJia_Property, bool> CachedTotalStageFilter;
            public static Func<ZaoJia_Property, bool> CachedDwgcOpenedFilter;
            public static Func<ZaoJia_Property, bool> CachedStageThreeNoDwgcFilter;
            public static Func<ZaoJia_Property, bool> CachedExportStageFilter;
            public static Func<ZaoJia_Property, bool> CachedNoDwgcDataFilter;
            public static Func<StrcutRcjHz, bool> CachedActiveRcjFilter;
            /// <summary>
            /// The 23 type arguments follow the order of the values ToRcjTuple reads from RcjHz, so
            /// a delegate bound to ToRcjTuple fits this field.
            /// </summary>
            public static Func<StrcutRcjHz, RcjKey<string, string, string, decimal, decimal, decimal, decimal, decimal, decimal, bool, bool, int, int, bool, bool, bool, string, string, string, string, string, string, string>> CachedRcjTupleSelector;
            /// <summary>
            /// Filled lazily inside BuildRcjGroupTotal with RoundPreZcSl, so it is non-null after
            /// the first group total is built.
            /// </summary>
            public static Func<StrcutRcjHz, decimal> CachedRoundSlSelector;
            /// <summary>
            /// Matches the signature of BuildRcjGroupTotal: it turns one group keyed by the RcjKey
            /// tuple into a key, a decimal total and the group's entries.
            /// </summary>
            public static Func<IGrouping<RcjKey<string, string, string, decimal, decimal, decimal, decimal, decimal, decimal, bool, bool, int, int, bool, bool, bool, string, string, string, string, string, string, string>, StrcutRcjHz>, RcjGroup<RcjKey<string, string, string, decimal, decimal, decimal, decimal, decimal, decimal, bool, bool, int, int, bool, bool, bool, string, string, string, string, string, string, string>, decimal, ObservableCollection<StrcutRcjHz>>> CachedGroupTotalSelector;
            public static Func<StrcutRcjHz, bool> CachedHasSlFilter;
            public static Func<StrcutRcjHz, bool> CachedUnlockedFilter;
            public static Func<StrcutRcjHz, int> CachedBhLengthSelector;
            public static Func<StrcutRcjHz, string> CachedBhSelector;
            public static Func<StrcutRcjHz, bool> CachedGroupHasSlFilter;
            public static Func<StrcutRcjHz, bool> CachedGroupUnlockedFilter;
            public static Func<StrcutRcjHz, bool> CachedJgFilter;
            public static Func<StrcutRcjHz, bool> CachedZgFilter;
            public static Func<StrcutRcjHz, int> CachedRcjLbMxSelector;
            public static Func<StrcutRcjHz, int> CachedSortBhLengthSelector;
            public static Func<StrcutRcjHz, string> CachedSortBhSelector;
            public static Func<StrcutRcjHz, bool> CachedSortHasSlFilter;
            public static Func<StrcutRcjHz, bool> CachedSortUnlockedFilter;
            public static Func<StrcutRcjHz, int> CachedFilterBhLengthSelector;
            public static Func<StrcutRcjHz, string> CachedFilterBhSelector;
            public static Func<StrcutRcjHz, bool> CachedFilterHasSlFilter;
            public static Func<StrcutRcjHz, bool> CachedFilterUnlockedFilter;
            public static Func<StrcutRcjHz, int> CachedExportBhLengthSelector;
            public static Func<StrcutRcjHz, string> CachedExportBhSelector;
            public static Func<StrcutRcjHz, bool> CachedDwNotExcludedFilter;
            public static Func<StrcutRcjHz, ItemKey2<string, string, int>> CachedNewMcDwSelector;
            public static Func<StrcutRcjHz, ItemKey2<string, string, int>> CachedNewMcDwCopySelector;
            public static Func<StrcutRcjHz, StrcutRcjHz, ItemPair<StrcutRcjHz, StrcutRcjHz>> CachedRcjPairSelector;
            public static Func<ItemPair<StrcutRcjHz, StrcutRcjHz>, bool> CachedRcjPairFilter;
            public static Func<ItemPair<StrcutRcjHz, StrcutRcjHz>, Holder<StrcutRcjHz>> CachedRcjPairGroupSelector;
            public static Func<Holder<StrcutRcjHz>, StrcutRcjHz> CachedRcjPairKeySelector;
            public static Func<CostItem, int> CachedDezcRcjLbSelector;
            public static Func<CostItem3, int> CachedZhysYsidSelector;
            public static Func<CostItem, CostItem3, DezcKeyTuple<CostItem, string, string, string, int, int, decimal>> CachedDezcZhysJoinSelector;
            public static Func<DezcKeyTuple<CostItem, string, string, string, int, int, decimal>, DezcGroupKey2<CostItem, string, string, int, string, int>> CachedDezcGroupSelector;
            public static Func<DezcKeyTuple<CostItem, string, string, string, int, int, decimal>, decimal> CachedDezcDecimalSelector;
            public static Func<IGrouping<DezcGroupKey2<CostItem, string, string, int, string, int>, DezcKeyTuple<CostItem, string, string, string, int, int, decimal>>, GroupSum2<DezcGroupKey2<CostItem, string, string, int, string, int>, decimal>> CachedDezcGroupingSelector;
            public static Func<StrcutRcjHz, bool> CachedRcjEntryCheckFilter;
            public static Func<StrcutRcjHz, CostRecord<decimal, string, string, string, bool, int, int, decimal>> CachedRcjDezcTupleSelector;
            public static Func<CostItem, CostRecord<decimal, string, string, string, bool, int, int, decimal>> CachedDezcTupleSelector;
            public static Func<StrcutRcjHz, CostItem, ItemPair<StrcutRcjHz, CostItem>> CachedRcjDezcPairSelector;
            public static Func<ItemPair<StrcutRcjHz, CostItem>, bool> CachedRcjDezcPairFilter;
            public static Func<ItemPair<StrcutRcjHz, CostItem>, DezcRcjTuple<string, string, string, decimal, int, bool, decimal, decimal, decimal, decimal, CostItem>> CachedRcjDezcTupleBuilder;
            public static Func<DezcRcjTuple<string, string, string, decimal, int, bool, decimal, decimal, decimal, decimal, CostItem>, CostItem3> CachedDezcZhysSelector;
            public static Func<StrcutRcjHz, CostRecord<decimal, string, string, string, bool, int, int, decimal>> CachedRcjTupleSelectorAlt;
            public static Func<RcjRecord, CostRecord<decimal, string, string, string, bool, int, int, decimal>> CachedRcjGcTupleSelector;
            public static Func<StrcutRcjHz, RcjRecord, ItemPair<StrcutRcjHz, RcjRecord>> CachedRcjGcPairSelector;
            public static Func<ItemPair<StrcutRcjHz, RcjRecord>, bool> CachedRcjGcPairFilter;
            public static Func<ItemPair<StrcutRcjHz, RcjRecord>, GcRcjTuple<string, string, string, decimal, int, bool, decimal, decimal, decimal, decimal, string, string, string, bool, RcjRecord>> CachedRcjGcPairBuilder;
            public static Func<StrcutRcjHz, CostRecord<decimal, string, string, string, bool, int, int, decimal>> CachedRcjTupleSelectorAltTwo;
            public static Func<RcjRecord, CostRecord<decimal, string, string, string, bool, int, int, decimal>> CachedRcjGcTupleSelectorAlt;
            public static Func<StrcutRcjHz, RcjRecord, ItemPair<StrcutRcjHz, RcjRecord>> CachedRcjGcPairSelectorAlt;
            public static Func<ItemPair<StrcutRcjHz, RcjRecord>, bool> CachedRcjGcPairFilterAlt;
            public static Func<ItemPair<StrcutRcjHz, RcjRecord>, GcRcjShortTuple<string, string, string, decimal, decimal, decimal, decimal, decimal, bool, RcjRecord>> CachedRcjGcBuilder;
            public static Func<GcRcjShortTuple<string, string, string, decimal, decimal, decimal, decimal, decimal, bool, RcjRecord>, bool> CachedRcjGcBuilderFilter;
            public static Func<GcRcjShortTuple<string, string, string, decimal, decimal, decimal, decimal, decimal, bool, RcjRecord>, RcjRecord> CachedRcjGcBuilderSelector;
            public static Func<CostItem, bool> CachedDezcFilter;
            public static Func<ZaoJia_Property, bool> CachedPropertyFilterAlt;
            public static Func<GroupInfo, string> CachedRgjginfoSelector;
            public static Func<StrcutRcjHz, bool> CachedRcjHzFilter;
            public static Func<StrcutRcjHz, RcjRecord> CachedRcjGcSelector;
            public static Func<RcjRecord, bool> CachedRcjGcFilter;
            public static Func<RcjRecord, bool> CachedRcjGcFilterAlt;

            /// <summary>
            /// True only when Lb is exactly 3; entries with Lb 1, 2, 4 or any other value are
            /// rejected. A null argument throws NullReferenceException, as in the other predicates
            /// here.
            /// </summary>
            internal bool IsStageThreeProperty(ZaoJia_Property h)
            {
                return h.Lb == 3;
            }

            /// <summary>
            /// Inverse of IsDwgcOpened, so a list split with the two predicates puts each property
            /// in exactly one part.
            /// </summary>
            internal bool IsDwgcClosed(ZaoJia_Property h)
            {
                return !h.IsDwgcOpen;
            }

            /// <summary>
            /// Projects the Ysid integer so cost items can be keyed or joined by it.
            /// </summary>
            internal int SelectYsid(CostItem3 h)
            {
                return h.Ysid;
            }

            /// <summary>
            /// Same rule as IsStageThreeProperty: Lb must equal 3.
            /// </summary>
            internal bool IsStageThreeForSave(ZaoJia_Property h)
            {
                return h.Lb == 3;
            }

            /// <summary>
            /// Uses string inequality, which is ordinal and case-sensitive, so a key that differs
            /// from the looked-up string only in letter case still passes.
            /// </summary>
            internal bool IsNotExcludedGroup(KeyValuePair<string, List<_Property>> h)
            {
                return h.Key != StringTable.StringLookup.GetString(31570);
            }

            internal bool IsShownProperty(_Property h)
            {
                return h.IsShow;
            }

            /// <summary>
            /// Keeps only items whose Lb equals 4; IsLbFourForReport applies the identical rule.
            /// </summary>
            internal bool IsLbFour(_Property h)
            {
                return h.Lb == 4;
            }

            internal bool IsLbFourForReport(_Property h)
            {
                return h.Lb == 4;
            }

            /// <summary>
            /// FileInfo keeps its attributes after the first read, so this can return an older
            /// value until Refresh is called on that FileInfo.
            /// </summary>
            internal DateTime GetCreationTime(System.IO.FileInfo h)
            {
                return h.CreationTime;
            }

            /// <summary>
            /// Identity projection: the same gHsz reference comes back, so a Select through it
            /// yields the original objects rather than new ones.
            /// </summary>
            internal gHsz SelectItem(gHsz item)
            {
                return item;
            }

            /// <summary>
            /// Also returns its argument unchanged; edits made through the result affect the
            /// original item.
            /// </summary>
            internal gHsz ReturnItem(gHsz item)
            {
                return item;
            }

            internal bool IsStageThreeForPrint(ZaoJia_Property h)
            {
                return h.Lb == 3;
            }

            internal bool IsStageThreeForCheck(ZaoJia_Property h)
            {
                return h.Lb == 3;
            }

            internal bool IsStageThreeForAudit(ZaoJia_Property h)
            {
                return h.Lb == 3;
            }

            /// <summary>
            /// Reads only the selection flag; the wrapped property's stage is not checked here,
            /// unlike IsXzSelectedStageThree.
            /// </summary>
            internal bool IsXzSelected(ZaoJia_Property_Xz h)
            {
                return h.IsSelected;
            }

            /// <summary>
            /// The &amp;&amp; stops at IsSelected, so ZaoJiaProperty is read only for selected
            /// items; an unselected item with a null ZaoJiaProperty does not throw.
            /// </summary>
            internal bool IsXzSelectedStageThree(ZaoJia_Property_Xz h)
            {
                return h.IsSelected && h.ZaoJiaProperty.Lb == 3;
            }

            /// <summary>
            /// Opposite test to the stage-three filters: any Lb other than 1 passes, so stages 2, 3
            /// and 4 are all kept.
            /// </summary>
            internal bool IsNotStageOne(ZaoJia_Property item)
            {
                return item.Lb != 1;
            }

            internal bool IsStageThreeForSummary(ZaoJia_Property h)
            {
                return h.Lb == 3;
            }

            internal bool IsStageThreeForTotal(ZaoJia_Property h)
            {
                return h.Lb == 3;
            }

            /// <summary>
            /// Complement of IsDwgcClosed.
            /// </summary>
            internal bool IsDwgcOpened(ZaoJia_Property h)
            {
                return h.IsDwgcOpen;
            }

            /// <summary>
            /// ReferenceEquals tests for a null reference directly and ignores any == operator the
            /// dwgc_data type may define. Both conditions must hold: a stage-3 property that
            /// already has data returns false.
            /// </summary>
            internal bool IsStageThreeWithoutDwgc(ZaoJia_Property h)
            {
                return h.Lb == 3 && ReferenceEquals(h.dwgc_data, null);
            }

            internal bool IsStageThreeForExport(ZaoJia_Property h)
            {
                return h.Lb == 3;
            }

            /// <summary>
            /// Same null test as IsStageThreeWithoutDwgc, without the stage condition.
            /// </summary>
            internal bool HasNoDwgcData(ZaoJia_Property h)
            {
                return ReferenceEquals(h.dwgc_data, null);
            }

            /// <summary>
            /// An entry is active when its unit matches neither of two looked-up strings and its
            /// quantity is non-zero. Decimal comparison ignores scale, so an Sl of 0.00m equals
            /// decimal.Zero and is excluded just like 0m. RcjHz must be non-null.
            /// </summary>
            internal bool IsActiveRcjEntry(StrcutRcjHz dezc)
            {
                return dezc.RcjHz.Dw != StringTable.StringLookup.GetString(44336)
                    && dezc.RcjHz.Dw != StringTable.StringLookup.GetString(60182)
                    && dezc.RcjHz.Sl != decimal.Zero;
            }

            /// <summary>
            /// Builds a composite key from 23 RcjHz values: code, name, unit, six prices and rates,
            /// several flags, category and detail category, and delivery and supplier text. When
            /// grouping by this key, two entries with the same Bh but a different Pinpai or Gys
            /// value carry different key values.
            /// </summary>
            internal RcjKey<string, string, string, decimal, decimal, decimal, decimal, decimal, decimal, bool, bool, int, int, bool, bool, bool, string, string, string, string, string, string, string> ToRcjTuple(StrcutRcjHz dezc)
            {
                // RcjHz is read into a local once, so each of the 23 arguments comes from the same
                // object.
                var rcj = dezc.RcjHz;
                return new RcjKey<string, string, string, decimal, decimal, decimal, decimal, decimal, decimal, bool, bool, int, int, bool, bool, bool, string, string, string, string, string, string, string>(
                    rcj.Bh, rcj.Mc, rcj.Dw, rcj.Dej, rcj.Xxj, rcj.Hsdj, rcj.Csdj, rcj.Sjfl, rcj.Cbffl,
                    rcj.IsChaiFen, rcj.IsLock, rcj.RcjLb, rcj.RcjLbMx, rcj.IsZg, rcj.IsJg, rcj.IsCetz,
                    rcj.DeliveryMode, rcj.DeliveryPlace, rcj.Zldj, rcj.Bz, rcj.Pinpai, rcj.Gys, rcj.Cd);
            }

            /// <summary>
            /// Produces one row per key: the key itself, the summed quantity and the group's
            /// entries as an ObservableCollection. An empty group cannot reach here from GroupBy,
            /// but if one did, Sum would give zero.
            /// </summary>
            internal RcjGroup<RcjKey<string, string, string, decimal, decimal, decimal, decimal, decimal, decimal, bool, bool, int, int, bool, bool, bool, string, string, string, string, string, string, string>, decimal, ObservableCollection<StrcutRcjHz>> BuildRcjGroupTotal(IGrouping<RcjKey<string, string, string, decimal, decimal, decimal, decimal, decimal, decimal, bool, bool, int, int, bool, bool, bool, string, string, string, string, string, string, string>, StrcutRcjHz> g)
            {
                // The selector is filled from Instance on first use and reused afterwards. Each
                // entry is rounded before adding, so the total is a sum of rounded values, not a
                // rounded sum. With a two-decimal precision, 0.004 and 0.004 each round to 0.00,
                // giving 0.00, while rounding their sum 0.008 would give 0.01.
                decimal total = g.Sum(CachedRoundSlSelector ?? (CachedRoundSlSelector = Instance.RoundPreZcSl));
                return new RcjGroup<RcjKey<string, string, string, decimal, decimal, decimal, decimal, decimal, decimal, bool, bool, int, int, bool, bool, bool, string, string, string, string, string, string, string>, decimal, ObservableCollection<StrcutRcjHz>>(
                    g.Key, total, g.ToObservableCollection());
            }

            /// <summary>
            /// The precision comes from the global PreZCSl setting on each call, so a change to
            /// that setting affects totals built afterwards.
            /// </summary>
            internal decimal RoundPreZcSl(StrcutRcjHz h)
            {
                return MathExtension.Round(h.RcjHz.Sl, GlobalZaoJia.gSet.SoftInfo.Precision.PreZCSl);
            }

            /// <summary>
            /// Same non-zero quantity test as in IsActiveRcjEntry, without the unit checks; 0.0m
            /// counts as zero.
            /// </summary>
            internal bool HasSl(StrcutRcjHz c)
            {
                return c.RcjHz.Sl != decimal.Zero;
            }

            /// <summary>
            /// Passes entries whose IsLock flag is false.
            /// </summary>
            internal bool IsUnlocked(StrcutRcjHz c)
            {
                return !c.RcjHz.IsLock;
            }

            /// <summary>
            /// Bh must be non-null, or reading Length throws. Typically paired with GetBh so that
            /// entries sort first by code length, then by code: "A10" (length 3) comes after "B2"
            /// (length 2).
            /// </summary>
            internal int GetBhLength(StrcutRcjHz c)
            {
                return c.RcjHz.Bh.Length;
            }

            /// <summary>
            /// Returns the code itself, used as the tie-breaker after code length.
            /// </summary>
            internal string GetBh(StrcutRcjHz c)
            {
                return c.RcjHz.Bh;
            }

            internal bool HasSlForGroup(StrcutRcjHz c)
            {
                return c.RcjHz.Sl != decimal.Zero;
            }

            internal bool IsUnlockedForGroup(StrcutRcjHz c)
            {
                return !c.RcjHz.IsLock;
            }

            /// <summary>
            /// Passes entries flagged IsJg; IsZgEntry does the same for the IsZg flag, and an entry
            /// with both flags passes both.
            /// </summary>
            internal bool IsJgEntry(StrcutRcjHz c)
            {
                return c.RcjHz.IsJg;
            }

            internal bool IsZgEntry(StrcutRcjHz c)
            {
                return c.RcjHz.IsZg;
            }

            /// <summary>
            /// Exposes the detail category integer for ordering or grouping.
            /// </summary>
            internal int GetRcjLbMx(StrcutRcjHz c)
            {
                return c.RcjHz.RcjLbMx;
            }

            /// <summary>
            /// Same projection as GetBhLength; a null Bh throws here too.
            /// </summary>
            internal int GetBhLengthForSort(StrcutRcjHz c)
            {
                return c.RcjHz.Bh.Length;
            }

            internal string GetBhForSort(StrcutRcjHz c)
            {
                return c.RcjHz.Bh;
            }

            internal bool HasSlForSort(StrcutRcjHz c)
            {
                return c.RcjHz.Sl != decimal.Zero;
            }

            internal bool IsUnlockedForSort(StrcutRcjHz c)
            {
                return !c.RcjHz.IsLock;
            }

            /// <summary>
            /// Same Bh length rule as GetBhLength.
            /// </summary>
            internal int GetBhLengthForFilter(StrcutRcjHz c)
            {
                return c.RcjHz.Bh.Length;
            }

            internal string GetBhForFilter(StrcutRcjHz c)
            {
                return c.RcjHz.Bh;
            }

            internal bool HasSlForFilter(StrcutRcjHz c)
            {
                return c.RcjHz.Sl != decimal.Zero;
            }

            internal bool IsUnlockedForFilter(StrcutRcjHz c)
            {
                return !c.RcjHz.IsLock;
            }

            /// <summary>
            /// Same Bh length rule as GetBhLength.
            /// </summary>
            internal int GetBhLengthForExport(StrcutRcjHz c)
            {
                return c.RcjHz.Bh.Length;
            }

            internal string GetBhForExport(StrcutRcjHz c)
            {
                return c.RcjHz.Bh;
            }

            /// <summary>
            /// Excludes only entries whose unit equals the looked-up string exactly; a unit that is
            /// null, or different in letter case, passes.
            /// </summary>
            internal bool IsDwNotExcluded(StrcutRcjHz h)
            {
                return h.RcjHz.Dw != StringTable.StringLookup.GetString(75276);
            }

            /// <summary>
            /// Keys an entry by its new name, new unit and RcjLb category. Two entries with the
            /// same NewMc and NewDw but RcjLb 1 and 2 give different key values, so they are not
            /// merged when grouped by this key.
            /// </summary>
            internal ItemKey2<string, string, int> ToNewMcDwTuple(StrcutRcjHz c1)
            {
                return new ItemKey2<string, string, int>(c1.NewMc, c1.NewDw, c1.RcjHz.RcjLb);
            }
        }
    }
}
