/*
 * Supplies the small predicates, key builders and projections that the view model's LINQ queries
 * pass as delegates over RcjRecord, CostJpclbItem, CostItem, CostItem3 and ZaoJia_PropertyXz rows.
 * The key and pair builders come in matching shapes, so a join can pair two sequences and a filter
 * and a projection can then run over the resulting pairs. The three classes at the end each hold
 * one public field that their method reads, so a caller must set that field before handing the
 * method over as a delegate.
 */
using System;
using System.ComponentModel.Composition;
using System.Text;
using System.Windows;
using Caliburn.Micro;
using Stimulsoft.Report;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using System.Collections.ObjectModel;
using System.Linq;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Views.Dropdowns;
using BeldeDor.WPF.ZaoJia.GcDatas;
using System.Runtime.CompilerServices;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public partial class frmTongYiTZZJViewModel : ModelBase
    {
        private sealed partial class DelegateCache
        {
            // Methods
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal CodeKey<decimal, string, string, string> MakeDecimalKeyWithSuffix(RcjRecord c) => 
                new CodeKey<decimal, string, string, string>(c.Xxj, c.Bh, (c.Gg == "") ? c.Mc : (c.Mc + StringTable.StringLookup.GetString(18458) + c.Gg), c.Dw);

            /// <summary>
            /// Builds the right-hand join key in the same four-slot shape as
            /// MakeDecimalKeyWithSuffix, putting Dj in the slot where that method puts Xxj. Mc is
            /// used unchanged here, while the other key appends a separator and Gg whenever Gg is
            /// not "". A match therefore needs this item's Mc to already hold that combined text. A
            /// null Gg also takes the append branch, because null == "" is false.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal CodeKey<decimal, string, string, string> MakeJpclbKey(CostJpclbItem c1) => 
                new CodeKey<decimal, string, string, string>(c1.Dj, c1.Bh, c1.Mc, c1.Dw);

            /// <summary>
            /// Result selector for that join, keeping both matched rows so later steps can test one
            /// side and return the other.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal DezcRcjLinkPair<RcjRecord, CostJpclbItem> PairRcjWithJpclb(RcjRecord c, CostJpclbItem c1) => 
                new DezcRcjLinkPair<RcjRecord, CostJpclbItem>(c, c1);

            /// <summary>
            /// Keeps pairs whose RcjRecord side has RcjLb 2 and RcjLbMx 1 or 2. For example,
            /// RcjLbMx 2 passes, while 0 or 4 fails.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal bool IsPairedLb2Mx1Or2(DezcRcjLinkPair<RcjRecord, CostJpclbItem> a) => 
                ((a.c.RcjLb == 2) && ((a.c.RcjLbMx == 1) || (a.c.RcjLbMx == 2)));

            /// <summary>
            /// Reduces a filtered pair back to its RcjRecord side and drops the matched
            /// CostJpclbItem.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal RcjRecord FirstOfPair(DezcRcjLinkPair<RcjRecord, CostJpclbItem> a) => 
                a.c;

            /// <summary>
            /// Accepts RcjLb 2 only together with RcjLbMx 4, which is a case excluded by
            /// IsPairedLb2Mx1Or2.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal bool IsLb2Mx4(RcjRecord h) => 
                ((h.RcjLb == 2) && (h.RcjLbMx == 4));

            /// <summary>
            /// Projects six values in a fixed order (Bh, Mc, Dw, Dej, RcjLb, RcjLbMx) so rows from
            /// different sources produce keys of one identical type.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal JoinResult<string, string, string, decimal, int, int> ToLineSummary(RcjRecord c) => 
                new JoinResult<string, string, string, decimal, int, int>(c.Bh, c.Mc, c.Dw, c.Dej, c.RcjLb, c.RcjLbMx);

            /// <summary>
            /// Same projection as ToLineSummary, so the two sides of a join yield comparable keys.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal JoinResult<string, string, string, decimal, int, int> ToLineSummaryOther(RcjRecord c1) => 
                new JoinResult<string, string, string, decimal, int, int>(c1.Bh, c1.Mc, c1.Dw, c1.Dej, c1.RcjLb, c1.RcjLbMx);

            /// <summary>
            /// Join result selector for two RcjRecord sequences, keeping both rows.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal DezcRcjLinkPair<RcjRecord, RcjRecord> PairTwoRcj(RcjRecord c, RcjRecord c1) => 
                new DezcRcjLinkPair<RcjRecord, RcjRecord>(c, c1);

            /// <summary>
            /// Tests only the second row of the pair, so which of the joined rows is kept is
            /// decided by its partner's IsZg flag.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal bool SecondIsZg(DezcRcjLinkPair<RcjRecord, RcjRecord> a) => 
                a.c1.IsZg;

            /// <summary>
            /// Returns the first row once SecondIsZg has filtered the pairs.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal RcjRecord FirstRcj(DezcRcjLinkPair<RcjRecord, RcjRecord> a) => 
                a.c;

            /// <summary>
            /// Builds the six-value key from a CostItem in the same order as ToRcjSummary3, so a
            /// CostItem can be joined to RcjRecord rows.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal JoinResult<string, string, string, decimal, int, int> ToDezcSummary(CostItem c) => 
                new JoinResult<string, string, string, decimal, int, int>(c.Bh, c.Mc, c.Dw, c.Dej, c.RcjLb, c.RcjLbMx);

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal JoinResult<string, string, string, decimal, int, int> ToRcjSummary3(RcjRecord c1) => 
                new JoinResult<string, string, string, decimal, int, int>(c1.Bh, c1.Mc, c1.Dw, c1.Dej, c1.RcjLb, c1.RcjLbMx);

            /// <summary>
            /// Keeps the CostItem together with its matched RcjRecord for the following filter.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal DezcRcjLinkPair<CostItem, RcjRecord> PairDezcWithRcj(CostItem c, RcjRecord c1) => 
                new DezcRcjLinkPair<CostItem, RcjRecord>(c, c1);

            /// <summary>
            /// As with SecondIsZg, the kept CostItem depends on its partner's IsZg flag.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal bool RcjSecondIsZg(DezcRcjLinkPair<CostItem, RcjRecord> a) => 
                a.c1.IsZg;

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal CostItem DezcFirst(DezcRcjLinkPair<CostItem, RcjRecord> a) => 
                a.c;

            /// <summary>
            /// Exact decimal comparison, so a value such as 0.00 counts as zero while 0.0001 does
            /// not.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal bool IsXxjZero(RcjRecord h) => 
                (h.Xxj == 0M);

            /// <summary>
            /// Requires RcjLb 1 and a Dw equal to neither of two looked-up strings. The comparison
            /// is ordinal string inequality, so a null Dw passes both tests.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal bool IsLb1Valid(RcjRecord h) => 
                ((h.RcjLb == 1) && ((h.Dw != StringTable.StringLookup.GetString(44336)) && (h.Dw != StringTable.StringLookup.GetString(60182))));

            /// <summary>
            /// Adds two exclusions to the RcjLb 2 and Dw checks: a row with IsJg or IsZg set fails
            /// even when its category and Dw qualify.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal bool IsLb2Eligible(RcjRecord c) => 
                ((((c.RcjLb == 2) && ((c.Dw != StringTable.StringLookup.GetString(44336)) && (c.Dw != StringTable.StringLookup.GetString(60182)))) && !c.IsJg) && !c.IsZg);

            /// <summary>
            /// The CostItem check requires RcjLb 3 and RcjLbMx 12 plus the same two Dw exclusions.
            /// Any other RcjLbMx, including 11, fails.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal bool IsDezcLb3Mx12(CostItem h) => 
                ((h.RcjLb == 3) && ((h.Dw != StringTable.StringLookup.GetString(44336)) && ((h.Dw != StringTable.StringLookup.GetString(60182)) && (h.RcjLbMx == 12))));

            /// <summary>
            /// Takes only plain RcjLb 3 rows: RcjLbMx must be 0 and IsChaiFen must be false,
            /// besides the Dw exclusions.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal bool IsLb3NotChaiFen(RcjRecord h) => 
                (((h.RcjLb == 3) && !h.IsChaiFen) && ((h.Dw != StringTable.StringLookup.GetString(44336)) && ((h.Dw != StringTable.StringLookup.GetString(60182)) && (h.RcjLbMx == 0))));

            /// <summary>
            /// The RcjLbMx 11 counterpart of IsLb3NotChaiFen; it does not look at IsChaiFen.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal bool IsLb3Mx11(RcjRecord h) => 
                ((h.RcjLb == 3) && ((h.Dw != StringTable.StringLookup.GetString(44336)) && ((h.Dw != StringTable.StringLookup.GetString(60182)) && (h.RcjLbMx == 11))));

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal bool IsXxjEmpty(RcjRecord h) => 
                (h.Xxj == 0M);

            /// <summary>
            /// Builds a seven-value row led by Dej; IsChaiFen is the last slot, so rows that differ
            /// only in that flag stay distinct values.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal DetailRow<decimal, string, string, string, int, int, bool> ToDetailRow(RcjRecord c) => 
                new DetailRow<decimal, string, string, string, int, int, bool>(c.Dej, c.Bh, c.Mc, c.Dw, c.RcjLb, c.RcjLbMx, c.IsChaiFen);

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal DetailRow<decimal, string, string, string, int, int, bool> ToDetailRowFromSecond(RcjRecord c2) => 
                new DetailRow<decimal, string, string, string, int, int, bool>(c2.Dej, c2.Bh, c2.Mc, c2.Dw, c2.RcjLb, c2.RcjLbMx, c2.IsChaiFen);

            /// <summary>
            /// Joins two RcjRecord rows into a Couple, whose second member is read as c2.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal Couple<RcjRecord, RcjRecord> PairRcjWithSecond(RcjRecord c, RcjRecord c2) => 
                new Couple<RcjRecord, RcjRecord>(c, c2);

            /// <summary>
            /// Filters couples on the second row's Xxj alone, so the first row's Xxj may be
            /// anything.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal bool SecondXxjZero(Couple<RcjRecord, RcjRecord> a) => 
                (a.c2.Xxj == 0M);

            /// <summary>
            /// Rebuilds a Couple from the same two members, passing along the original row objects.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal Couple<RcjRecord, RcjRecord> ClonePair2(Couple<RcjRecord, RcjRecord> a) => 
                new Couple<RcjRecord, RcjRecord>(a.c, a.c2);

            /// <summary>
            /// Returns the first row of a filtered couple.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal RcjRecord PairFirst(Couple<RcjRecord, RcjRecord> h) => 
                h.c;

            /// <summary>
            /// Both conditions must hold, so a row with zero Xxj but zero Sl is rejected; a
            /// negative Sl passes.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal bool IsXxjZeroWithSl(RcjRecord h) => 
                ((h.Xxj == 0M) && (h.Sl != 0M));

            /// <summary>
            /// KzjDj is read only when IsLittleQd returns true, because &amp;&amp; short-circuits.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal bool IsLittleQdWithKzj(CostItem3 h) => 
                (BeldeDor.WPF.ZaoJia.GcDatas.GcDataInitial.IsLittleQd(h, false) && (h.KzjDj != 0M));

            /// <summary>
            /// Worked example: KzjDj 12.5, Zhdj 10 and Yssl 4 give (12.5 - 10) * 4 = 10. The result
            /// is negative when KzjDj is below Zhdj, and zero whenever Yssl is 0. Decimal
            /// arithmetic throws OverflowException rather than wrapping.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal decimal ComputeDiffAmount(CostItem3 h) => 
                ((h.KzjDj - h.Zhdj) * h.Yssl);

            /// <summary>
            /// Compares Lb against PropertyLbs.Item_dwgc; every other Lb value fails.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal bool IsPropertyLb3(ZaoJia_Property h) => 
                (h.Lb == PropertyLbs.Item_dwgc);

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal bool IsItemSelected(ZaoJia_PropertyXz h) => 
                h.IsSelected;

            /// <summary>
            /// The predicates from here to IsLb2Mx4Second each pick out one RcjLb and RcjLbMx
            /// combination, and the XHj selector after each supplies the amount to add up. For this
            /// one, RcjLb 1 with RcjLbMx 0 passes and RcjLb 1 with RcjLbMx 3 fails.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal bool IsLb1Mx0(RcjRecord h) => 
                ((h.RcjLb == 1) && (h.RcjLbMx == 0));

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal decimal XHjOfRcj(RcjRecord h) => 
                h.XHj;

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal bool IsLb3Mx0(RcjRecord h) => 
                ((h.RcjLb == 3) && (h.RcjLbMx == 0));

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal decimal XHjOfRcjSecond(RcjRecord h) => 
                h.XHj;

            /// <summary>
            /// Takes every RcjLb 3 row that IsLb3Mx0 rejects, so the two together cover all RcjLb 3
            /// rows exactly once.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal bool IsLb3MxNonZero(RcjRecord h) => 
                ((h.RcjLb == 3) && (h.RcjLbMx != 0));

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal decimal XHjOfRcjThird(RcjRecord h) => 
                h.XHj;

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal bool IsLb2Mx0(RcjRecord h) => 
                ((h.RcjLb == 2) && (h.RcjLbMx == 0));

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal decimal XHjOfRcjFourth(RcjRecord h) => 
                h.XHj;

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal bool IsLb2Mx1Or2Check(RcjRecord h) => 
                ((h.RcjLb == 2) && ((h.RcjLbMx == 1) || (h.RcjLbMx == 2)));

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal decimal XHjOfRcjFifth(RcjRecord h) => 
                h.XHj;

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal bool IsLb2Mx4Second(RcjRecord h) => 
                ((h.RcjLb == 2) && (h.RcjLbMx == 4));

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal decimal XHjOfRcjSixth(RcjRecord h) => 
                h.XHj;

            /// <summary>
            /// Reads Lb through UnitProject, so the item's UnitProject must be non-null; a null one
            /// throws NullReferenceException.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal bool IsDwgcLb3Selected(ZaoJia_PropertyXz h) => 
                ((h.UnitProject.Lb == PropertyLbs.Item_dwgc) && h.IsSelected);

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal decimal DwgcZzj(ZaoJia_PropertyXz h) => 
                h.UnitProject.Zzj;

            /// <summary>
            /// Same Lb test as IsDwgcLb3Selected, without requiring IsSelected.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal bool IsDwgcLb3(ZaoJia_PropertyXz h) => 
                (h.UnitProject.Lb == PropertyLbs.Item_dwgc);

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal decimal DwgcZzjValue(ZaoJia_PropertyXz h) => 
                h.UnitProject.Zzj;

            /// <summary>
            /// Returns the item itself, for calls that need a selector but no transformation.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal ZaoJia_PropertyXz Identity(ZaoJia_PropertyXz item) => 
                item;

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal bool IsZhysSelected2(CostItem3 h) => 
                h.IsSel;

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal bool IsPropertySelected(ZaoJia_PropertyXz h) => 
                h.IsSelected;

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal bool IsLittleQdValid(CostItem3 h) => 
                BeldeDor.WPF.ZaoJia.GcDatas.GcDataInitial.IsLittleQd(h, false);

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal bool IsZgOrJg(RcjRecord h) => 
                (h.IsZg || h.IsJg);

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal bool IsPropertyXzSelected(ZaoJia_PropertyXz h) => 
                h.IsSelected;

            /// <summary>
            /// Drops rows whose Dw equals either looked-up string and rows with Sl exactly 0; a
            /// negative Sl is kept.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal bool HasValidDwAndSl(RcjRecord dezc) => 
                ((dezc.Dw != StringTable.StringLookup.GetString(44336)) && ((dezc.Dw != StringTable.StringLookup.GetString(60182)) && (dezc.Sl != 0M)));

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal int GetRcjLbMxFromDezc(RcjRecord dezc) => 
                dezc.RcjLbMx;

            /// <summary>
            /// Gathers thirteen record values, from Bh through IsJg, into one grouping key. Two
            /// records can only share a group when all thirteen values agree, which includes the
            /// IsChaiFen, IsZg and IsJg flags.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal GroupKey4<string, string, string, decimal, decimal, decimal, decimal, decimal, bool, int, int, bool, bool> ToGroupKey(RcjRecord dezc) => 
                new GroupKey4<string, string, string, decimal, decimal, decimal, decimal, decimal, bool, int, int, bool, bool>(dezc.Bh, dezc.Mc, dezc.Dw, dezc.Dej, dezc.Xxj, dezc.Hsdj, dezc.Csdj, dezc.Sjfl, dezc.IsChaiFen, dezc.RcjLb, dezc.RcjLbMx, dezc.IsZg, dezc.IsJg);

            /// <summary>
            /// Each group becomes its key, the total of its rows' rounded Sl, and its rows gathered
            /// with ToObservableCollection. The RoundSl delegate is created once and stored in
            /// CachedDelegate291 on first use, so later groups reuse it. Rounding is applied per
            /// row before adding, so the total can differ from rounding the plain sum; with two
            /// decimal places and round-to-nearest, 1.004 + 1.004 gives 2.00 rather than 2.01.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal RcjGroup<GroupKey4<string, string, string, decimal, decimal, decimal, decimal, decimal, bool, int, int, bool, bool>, decimal, ObservableCollection<RcjRecord>> ToGroupSummary(IGrouping<GroupKey4<string, string, string, decimal, decimal, decimal, decimal, decimal, bool, int, int, bool, bool>, RcjRecord> g) => 
                new RcjGroup<GroupKey4<string, string, string, decimal, decimal, decimal, decimal, decimal, bool, int, int, bool, bool>, decimal, ObservableCollection<RcjRecord>>(g.Key, g.Sum<RcjRecord>(CachedDelegate291 ?? (CachedDelegate291 = new Func<RcjRecord, decimal>(Instance.RoundSl))), g.ToObservableCollection<RcjRecord>());

            /// <summary>
            /// Reads the precision from the global settings on every call, so a settings change
            /// affects later sums.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal decimal RoundSl(RcjRecord h) => 
                h.Sl.Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCSl);

            /// <summary>
            /// Plain field selectors, usable as ordering or grouping keys.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal int GetRcjLb(RcjRecord fz) => 
                fz.RcjLb;

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal int GetRcjLbMx(RcjRecord fz) => 
                fz.RcjLbMx;

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal string GetBh(RcjRecord fz) => 
                fz.Bh;

            /// <summary>
            /// Same projection as ToDetailRow, with the same seven slots in the same order.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal DetailRow<decimal, string, string, string, int, int, bool> ToDetailRowCopy(RcjRecord c) => 
                new DetailRow<decimal, string, string, string, int, int, bool>(c.Dej, c.Bh, c.Mc, c.Dw, c.RcjLb, c.RcjLbMx, c.IsChaiFen);

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal DetailRow<decimal, string, string, string, int, int, bool> ToDetailRowFromSecondCopy(RcjRecord c2) => 
                new DetailRow<decimal, string, string, string, int, int, bool>(c2.Dej, c2.Bh, c2.Mc, c2.Dw, c2.RcjLb, c2.RcjLbMx, c2.IsChaiFen);

            /// <summary>
            /// Same as PairRcjWithSecond; it builds a Couple of the two joined rows.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal Couple<RcjRecord, RcjRecord> PairTwoRcjCopy(RcjRecord c, RcjRecord c2) => 
                new Couple<RcjRecord, RcjRecord>(c, c2);
        }

        /// <summary>
        /// Builds a single separated string of Mc values as rows are visited. strMcInfo starts as
        /// null and grows with each AppendMc call, so the caller reads it after the iteration and
        /// must use a fresh instance for each list.
        /// </summary>
        private sealed class McAccumulator
        {
            public string strMcInfo;

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal void AppendMc(RcjRecord h)
            {
                // A null or empty accumulator takes the first branch, so no separator is written
                // before the first non-empty Mc.
                if (string.IsNullOrEmpty(this.strMcInfo))
                {
                    // Concatenating onto null yields just h.Mc. If h.Mc is itself empty or null,
                    // the accumulator stays empty and the next call again takes this branch.
                    this.strMcInfo = this.strMcInfo + h.Mc;
                }
                else
                {
                    object[] objArray1 = new object[] { this.strMcInfo, StringTable.StringLookup.GetString(17170), h.Mc };
                    // string.Concat with an object array treats a null Mc as empty. For example,
                    // "A" followed by "B" becomes "A", the looked-up separator, then "B".
                    this.strMcInfo = string.Concat(objArray1);
                }
            }
        }

        /// <summary>
        /// Carries the item that a filter over ZaoJia_PropertyXz rows must skip; AnchorItem must be
        /// set before IsOtherSelected is used.
        /// </summary>
        private sealed class AnchorFilter
        {
            public ZaoJia_PropertyXz AnchorItem;

            /// <summary>
            /// Passes selected items other than the anchor. The anchor test uses Equals rather than
            /// ==, so it follows whatever equality ZaoJia_PropertyXz defines.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal bool IsOtherSelected(ZaoJia_PropertyXz h) => 
                (h.IsSelected && !h.Equals(this.AnchorItem));
        }

        /// <summary>
        /// Holds the CostItem3 whose Ysid other rows are compared against; Target must be assigned
        /// before use.
        /// </summary>
        private sealed class YsidMatcher
        {
            public CostItem3 Target;

            /// <summary>
            /// Target is dereferenced on every call, so a null Target throws NullReferenceException
            /// even for an empty match.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal bool HasSameYsid(CostItem3 h) => 
                (h.Ysid == this.Target.Ysid);
        }
    }
}
