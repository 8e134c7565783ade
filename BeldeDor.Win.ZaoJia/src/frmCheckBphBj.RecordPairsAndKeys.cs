/*
 * Holds small single-purpose methods used as selectors and predicates in comparisons of CostRecord
 * pairs. DelegateCache takes two CostRecords and returns a Pair, rebuilds a Pair, or projects one
 * record to a key: its code alone, code with name, code with Qdlb, or code with three cleaned text
 * fields. Each key selector has a first-side and a second-side twin that return the same type, so
 * both sequences yield comparable keys. PropertyRowState stamps a stored unit code onto records.
 * CheckContext tests a Pair against price rules, reading the drawing code it holds and live values
 * from the owning form.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Forms;
using Aspose.Cells;
using C1.Win.C1FlexGrid;
using C1.Win.C1Ribbon;
using BeldeDor.Win.ZaoJia.Common;
using BeldeDor.Win.ZaoJia.GcDatas;
using BeldeDor.Win.ZaoJia.Common.Extensions;
using BeldeDor.Win.ZaoJiaDb.Models;

namespace BeldeDor.Win.ZaoJia
{
    public partial class frmCheckBphBj : C1RibbonForm
    {
        private sealed partial class DelegateCache
        {
            /// <summary>
            /// Puts the two records into a Pair in argument order, c1 first and c2 second.
            /// PairOrderedRecords, PairSecondaryRecords, PairFilterRecords and the later
            /// Pair*Records methods have the same body and differ only in name.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal Pair<CostRecord, CostRecord> CreatePairFromRecords(CostRecord c1, CostRecord c2) => new Pair<CostRecord, CostRecord>(c1,
                c2);

            /// <summary>
            /// Rebuilds a Pair from b's c1 and c2 fields and keeps their order. Its (Pair) → Pair
            /// signature lets it serve as a pass-through result step. The Copy*Pair methods further
            /// down have the same body.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal Pair<CostRecord, CostRecord> CopyPair(Pair<CostRecord, CostRecord> b) => new Pair<CostRecord, CostRecord>(b.c1, b.c2);

            /// <summary>
            /// Projects a record to its Bh wrapped in a Box&lt;string&gt;. Bh is used raw here,
            /// with no GetChuliStr cleaning.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal Box<string> WrapCode(CostRecord c1) => new Box<string>(c1.Bh);

            /// <summary>
            /// Second-side twin of WrapCode with the same body. Both sides therefore produce
            /// Box&lt;string&gt;, which a key comparison needs on each side.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal Box<string> WrapCodeOfSecond(CostRecord c2) => new Box<string>(c2.Bh);

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal Pair<CostRecord, CostRecord> PairOrderedRecords(CostRecord c1, CostRecord c2) => new Pair<CostRecord, CostRecord>(c1,
                c2);

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal Pair<CostRecord, CostRecord> CopyOrderedPair(Pair<CostRecord, CostRecord> b) => new Pair<CostRecord, CostRecord>(b.c1, b.c2);

            /// <summary>
            /// Carries both Bh and Mc, neither cleaned. This differs from the Quad selectors below,
            /// which pass Mc through GetChuliStr.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal Couple<string, string> CodeNamePair(CostRecord c1) => new Couple<string, string>(c1.Bh, c1.Mc);

            /// <summary>
            /// Second-side twin of CodeNamePair, so the two sides produce keys of the same
            /// Couple&lt;string, string&gt; type.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal Couple<string, string> CodeNamePairOfSecond(CostRecord c2) => new Couple<string, string>(c2.Bh, c2.Mc);

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal Pair<CostRecord, CostRecord> PairSecondaryRecords(CostRecord c1, CostRecord c2) => new Pair<CostRecord, CostRecord>(c1,
                c2);

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal Pair<CostRecord, CostRecord> CopySecondaryPair(Pair<CostRecord, CostRecord> b) => new Pair<CostRecord, CostRecord>(b.c1, b.c2);

            /// <summary>
            /// Pairs Bh with the integer Qdlb, which makes the record's Qdlb part of the key
            /// alongside its code.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal CodeCountPair<string, int> CodeQuantityPair(CostRecord c1) => new CodeCountPair<string, int>(c1.Bh, c1.Qdlb);

            /// <summary>
            /// Second-side twin of CodeQuantityPair with the same body.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal CodeCountPair<string, int> CodeQuantityPairOfSecond(CostRecord c2) => new CodeCountPair<string, int>(c2.Bh, c2.Qdlb);

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal Pair<CostRecord, CostRecord> PairFilterRecords(CostRecord c1, CostRecord c2) => new Pair<CostRecord, CostRecord>(c1,
                c2);

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal Pair<CostRecord, CostRecord> CopyFilterPair(Pair<CostRecord, CostRecord> b) => new Pair<CostRecord, CostRecord>(b.c1, b.c2);

            /// <summary>
            /// Keeps only the first record of a pair and drops c2, for example after a match to get
            /// back to the left-hand records.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal CostRecord FirstRecord(Pair<CostRecord, CostRecord> h) => h.c1;

            /// <summary>
            /// True only when Fbcch is exactly 5 or 6. Any other value, including 0, gives false.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal bool IsCategoryFiveOrSix(CostRecord h) => h.Fbcch == 5 ||
                                                  h.Fbcch == 6;

            /// <summary>
            /// Builds a four-part key: Bh unchanged, then Mc, Qdtz and Dw each passed through
            /// GetChuliStr. Two records with equal Bh but differently formatted text can still
            /// yield equal keys if GetChuliStr maps their text to the same result. The Material,
            /// Labour, Machine, Other and Tax variants below have the same body.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal Quad<string, string, string, string> CleanedCostQuadOfFirst(CostRecord c1) => new Quad<string, string, string, string>(c1.Bh,
                GcFuctionHelper.GetChuliStr(c1.Mc), GcFuctionHelper.GetChuliStr(c1.Qdtz), GcFuctionHelper.GetChuliStr(c1.Dw));

            /// <summary>
            /// Second-side twin of CleanedCostQuadOfFirst. Keeping both bodies identical keeps the
            /// two sides' keys comparable, so any change must be made in both.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal Quad<string, string, string, string> CleanedCostQuadOfSecond(CostRecord c2) => new Quad<string, string, string, string>(c2.Bh,
                GcFuctionHelper.GetChuliStr(c2.Mc), GcFuctionHelper.GetChuliStr(c2.Qdtz), GcFuctionHelper.GetChuliStr(c2.Dw));

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal Pair<CostRecord, CostRecord> PairCostRecords(CostRecord c1, CostRecord c2) => new Pair<CostRecord, CostRecord>(c1,
                c2);

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal Pair<CostRecord, CostRecord> CopyCostPair(Pair<CostRecord, CostRecord> b) => new Pair<CostRecord, CostRecord>(b.c1, b.c2);

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal Quad<string, string, string, string> CleanedMaterialQuadOfFirst(CostRecord c1) => new Quad<string, string, string, string>(c1.Bh,
                GcFuctionHelper.GetChuliStr(c1.Mc), GcFuctionHelper.GetChuliStr(c1.Qdtz), GcFuctionHelper.GetChuliStr(c1.Dw));

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal Quad<string, string, string, string> CleanedMaterialQuadOfSecond(CostRecord c2) => new Quad<string, string, string, string>(c2.Bh,
                GcFuctionHelper.GetChuliStr(c2.Mc), GcFuctionHelper.GetChuliStr(c2.Qdtz), GcFuctionHelper.GetChuliStr(c2.Dw));

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal Pair<CostRecord, CostRecord> PairMaterialRecords(CostRecord c1, CostRecord c2) => new Pair<CostRecord, CostRecord>(c1,
                c2);

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal Pair<CostRecord, CostRecord> CopyMaterialPair(Pair<CostRecord, CostRecord> b) => new Pair<CostRecord, CostRecord>(b.c1, b.c2);

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal Quad<string, string, string, string> CleanedLabourQuadOfFirst(CostRecord c1) => new Quad<string, string, string, string>(c1.Bh,
                GcFuctionHelper.GetChuliStr(c1.Mc), GcFuctionHelper.GetChuliStr(c1.Qdtz), GcFuctionHelper.GetChuliStr(c1.Dw));

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal Quad<string, string, string, string> CleanedLabourQuadOfSecond(CostRecord c2) => new Quad<string, string, string, string>(c2.Bh,
                GcFuctionHelper.GetChuliStr(c2.Mc), GcFuctionHelper.GetChuliStr(c2.Qdtz), GcFuctionHelper.GetChuliStr(c2.Dw));

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal Pair<CostRecord, CostRecord> PairLabourRecords(CostRecord c1, CostRecord c2) => new Pair<CostRecord, CostRecord>(c1,
                c2);

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal Pair<CostRecord, CostRecord> CopyLabourPair(Pair<CostRecord, CostRecord> b) => new Pair<CostRecord, CostRecord>(b.c1, b.c2);

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal Quad<string, string, string, string> CleanedMachineQuadOfFirst(CostRecord c1) => new Quad<string, string, string, string>(c1.Bh,
                GcFuctionHelper.GetChuliStr(c1.Mc), GcFuctionHelper.GetChuliStr(c1.Qdtz), GcFuctionHelper.GetChuliStr(c1.Dw));

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal Quad<string, string, string, string> CleanedMachineQuadOfSecond(CostRecord c2) => new Quad<string, string, string, string>(c2.Bh,
                GcFuctionHelper.GetChuliStr(c2.Mc), GcFuctionHelper.GetChuliStr(c2.Qdtz), GcFuctionHelper.GetChuliStr(c2.Dw));

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal Pair<CostRecord, CostRecord> PairMachineRecords(CostRecord c1, CostRecord c2) => new Pair<CostRecord, CostRecord>(c1,
                c2);

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal Pair<CostRecord, CostRecord> CopyMachinePair(Pair<CostRecord, CostRecord> b) => new Pair<CostRecord, CostRecord>(b.c1, b.c2);

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal Quad<string, string, string, string> CleanedOtherQuadOfFirst(CostRecord c1) => new Quad<string, string, string, string>(c1.Bh,
                GcFuctionHelper.GetChuliStr(c1.Mc), GcFuctionHelper.GetChuliStr(c1.Qdtz), GcFuctionHelper.GetChuliStr(c1.Dw));

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal Quad<string, string, string, string> CleanedOtherQuadOfSecond(CostRecord c2) => new Quad<string, string, string, string>(c2.Bh,
                GcFuctionHelper.GetChuliStr(c2.Mc), GcFuctionHelper.GetChuliStr(c2.Qdtz), GcFuctionHelper.GetChuliStr(c2.Dw));

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal Pair<CostRecord, CostRecord> PairOtherRecords(CostRecord c1, CostRecord c2) => new Pair<CostRecord, CostRecord>(c1,
                c2);

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal Pair<CostRecord, CostRecord> CopyOtherPair(Pair<CostRecord, CostRecord> b) => new Pair<CostRecord, CostRecord>(b.c1, b.c2);

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal Quad<string, string, string, string> CleanedTaxQuadOfFirst(CostRecord c1) => new Quad<string, string, string, string>(c1.Bh,
                GcFuctionHelper.GetChuliStr(c1.Mc), GcFuctionHelper.GetChuliStr(c1.Qdtz), GcFuctionHelper.GetChuliStr(c1.Dw));

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal Quad<string, string, string, string> CleanedTaxQuadOfSecond(CostRecord c2) => new Quad<string, string, string, string>(c2.Bh,
                GcFuctionHelper.GetChuliStr(c2.Mc), GcFuctionHelper.GetChuliStr(c2.Qdtz), GcFuctionHelper.GetChuliStr(c2.Dw));

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal Pair<CostRecord, CostRecord> PairTaxRecords(CostRecord c1, CostRecord c2) => new Pair<CostRecord, CostRecord>(c1,
                c2);

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal Pair<CostRecord, CostRecord> CopyTaxPair(Pair<CostRecord, CostRecord> b) => new Pair<CostRecord, CostRecord>(b.c1, b.c2);

            /// <summary>
            /// Tests the value returned by jcxm.GetUnit(), not a code. It returns true for both
            /// null and the empty string.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal bool IsCodeMissing(GcItem jcxm) => string.IsNullOrEmpty(jcxm.GetUnit());

            /// <summary>
            /// Needs both conditions: Value must be true and Key must contain the string-table
            /// entry 12542. Because of short-circuit &amp;&amp;, the lookup and Contains run only
            /// when Value is true.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal bool HasCheckedKeyOfFirst(KeyValuePair<string, bool> c) => c.Value && c.Key.Contains(StringTable.StringLookup.GetString(12542));

            /// <summary>
            /// Same test as HasCheckedKeyOfFirst, but with string-table entry 12872.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal bool HasCheckedKeyOfSecond(KeyValuePair<string, bool> c) => c.Value && c.Key.Contains(StringTable.StringLookup.GetString(12872));

            /// <summary>
            /// Identity predicate: used as a filter over bools, it keeps true values and drops
            /// false ones.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal bool ReturnFlag(bool b) => b;

            /// <summary>
            /// Selects properties whose Lb equals 3 exactly.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal bool IsPropertyTypeThree(ZaoJia_Property h) => h.Lb == 3;

            /// <summary>
            /// True only for items whose GetLevel() returns 1. IsMaterialKindOneCheck has the same
            /// body.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal bool IsMaterialKindOne(CheckRowItem h) => h.GetLevel() == 1;

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal bool IsMaterialKindOneCheck(CheckRowItem h) => h.GetLevel() == 1;

            /// <summary>
            /// Projects a check row to its Name.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal string SelectMaterialName(CheckRowItem t) => t.Name;

            /// <summary>
            /// Projects a GcItem to its Description text rather than its key.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal string SelectGcName(GcItem h) => h.Description;

            /// <summary>
            /// Projects a GcItem to the value of GetKey(), unlike SelectGcName, which uses
            /// Description.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal string SelectGcKey(GcItem h) => h.GetKey();
        }

        /// <summary>
        /// Carries one unit code and writes it into every record passed to ApplyUnitCode. Set
        /// UnitCode first: as a reference field it starts null, and applying it unset writes null
        /// into Bzbh.
        /// </summary>
        private sealed class PropertyRowState
        {
            public string UnitCode;

            /// <summary>
            /// Overwrites Bzbh on the record in place and returns nothing. Any earlier Bzbh value
            /// is lost.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal void ApplyUnitCode(CostRecord h) => h.Bzbh = UnitCode;
        }

        private sealed partial class CheckContext
        {
            /// <summary>
            /// Compared for equality with c2.Bzbh in all three predicates below, so only pairs
            /// whose second record belongs to this code can pass.
            /// </summary>
            public string DrawingCode;
            /// <summary>
            /// Supplies ComputeValueRatio, BaseUnitPrice, the mode radio and the two text boxes.
            /// These are read again on every call, so edits in the form affect the next evaluation.
            /// </summary>
            public frmCheckBphBj Form;

            public ZaoJia_Property Project;

            /// <summary>
            /// c2 must have Qdlb 0 or 1, Bzbh equal to DrawingCode, and Fbcch 5; then c1.Zhdj must
            /// be strictly greater than c2.Zhdj. Example: Zhdj 120 against 100 gives true, while
            /// 100 against 100 gives false.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal bool IsHigherPriceInUnit(Pair<CostRecord, CostRecord> b) => (b.c2.Qdlb == 0 || 
                                                                       b.c2.Qdlb == 1) && 
                                                                      (b.c2.Bzbh == DrawingCode && b.c2.Fbcch == 5) && b.c1.Zhdj > b.c2.Zhdj;

            /// <summary>
            /// Uses the same c2 filter as IsHigherPriceInUnit, then compares ComputeValueRatio
            /// minus BaseUnitPrice with ExtraValueBox read as a percentage. Example: if the ratio
            /// minus BaseUnitPrice is 0.08 and the box reads 5, then 0.08 &gt; 0.05 and the result
            /// is true. The ratio depends on MultiModeRadio.Checked at call time.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal bool IsOverThresholdInUnit(Pair<CostRecord, CostRecord> b) => (b.c2.Qdlb == 0 ||
                                                                       b.c2.Qdlb == 1) &&
                                                                      (b.c2.Bzbh == DrawingCode && b.c2.Fbcch == 5) && 
                                                                      Form.ComputeValueRatio(b.c1, b.c2, Form.MultiModeRadio.Checked) - Form.BaseUnitPrice >
                                                                      Form.ExtraValueBox.Text.StringToDecimal() / 100;

            /// <summary>
            /// Stricter than the two methods above: only Qdlb 0 qualifies, and c2.Zhdj must be
            /// non-zero. Short-circuit &amp;&amp; keeps ComputeValueRatio from running for such
            /// zero-priced pairs. The ratio is measured against 1 and the tolerance comes from
            /// LowerLimitBox. Example: ratio 1.12 with the box at 10 gives 0.12 &gt; 0.10, true;
            /// ratio 1.10 gives equality, false.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal bool IsExceedingTolerance(Pair<CostRecord, CostRecord> b) => b.c2.Qdlb == 0 &&
                                                                     b.c2.Bzbh == DrawingCode && b.c2.Fbcch == 5 && 
                                                                     b.c2.Zhdj != decimal.Zero && Form.ComputeValueRatio(b.c1, b.c2, Form.MultiModeRadio.Checked) - 1 >
                                                                     Form.LowerLimitBox.Text.StringToDecimal() / 100;
        }
    }
}
