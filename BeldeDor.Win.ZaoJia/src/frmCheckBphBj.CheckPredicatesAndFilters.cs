/*
 * Supplies the filter predicates for a cost check. Each one tests a pair of cost records (c1, c2)
 * or a single GcItem. Every CheckContext predicate except FillRecord first requires that c2.Bzbh
 * equals the context's DrawingCode, and most also require c2.Fbcch of 5. It then checks a Qdlb
 * category and a comparison, reading computed values and input boxes from the owning Form. The
 * small classes each hold one value, set before their predicate runs, and match items against it.
 */
#pragma warning disable 1591

namespace BeldeDor.Win.ZaoJia
{
    using C1.Win.C1Ribbon;
    using BeldeDor.Win.ZaoJia.Common.Extensions;
    using BeldeDor.Win.ZaoJiaDb.Models;
    using System;
    using System.ComponentModel;

    public partial class frmCheckBphBj : C1RibbonForm
    {
        private sealed partial class CheckContext
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal bool MatchesDeviationA(Pair<CostRecord, CostRecord> b)
            {
                // With BaseUnitPrice 1.00, a ratio of 0.90 and TargetBox "5", the test is 1.00 -
                // 0.90 = 0.10 > 0.05, which is true. Because && short-circuits, the ratio is
                // computed only for rows that pass the cheaper field tests.
                return (b.c2.Qdlb == 0 || b.c2.Qdlb == 1) && (b.c2.Bzbh == this.DrawingCode && b.c2.Fbcch == 5 && b.c2.Zhdj != 0M) && ((this.Form.BaseUnitPrice - this.Form.ComputeValueRatio(b.c1, b.c2, this.Form.MultiModeRadio.Checked)) > (this.Form.TargetBox.Text.StringToDecimal() / 100M));
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal bool MatchesDeviationB(Pair<CostRecord, CostRecord> b)
            {
                // Unlike MatchesDeviationA, this accepts only Qdlb 0 and measures the ratio
                // against 1 rather than BaseUnitPrice. With a ratio of 0.97 and RateBox "5", the
                // test is 0.03 > 0.05, which is false.
                return ((b.c2.Qdlb == 0) && (b.c2.Bzbh == this.DrawingCode) && ((b.c2.Fbcch == 5) && (b.c2.Zhdj != 0M))) && ((1M - this.Form.ComputeValueRatio(b.c1, b.c2, this.Form.MultiModeRadio.Checked)) > (this.Form.RateBox.Text.StringToDecimal() / 100M));
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal bool HasNewerRevision(Pair<CostRecord, CostRecord> b)
            {
                // The comparison is strict, so equal Zhhj totals do not match.
                return (((b.c2.Qdlb == 2) && (b.c2.Bzbh == this.DrawingCode)) && ((b.c2.Fbcch == 6) && (b.c1.Zhhj > b.c2.Zhhj)));
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal bool MatchesActiveStatus(Pair<CostRecord, CostRecord> b)
            {
                // Places no restriction on Qdlb, and accepts Fbcch 6 as well as 5.
                return ((b.c2.Bzbh == this.DrawingCode) && ((b.c2.Fbcch == 5) || (b.c2.Fbcch == 6)));
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal bool HasChangedPrice(Pair<CostRecord, CostRecord> b)
            {
                // This is decimal equality, so 1.50 and 1.5 count as the same price.
                return (((b.c2.Qdlb == 0) || (b.c2.Qdlb == 1)) && ((b.c2.Bzbh == this.DrawingCode) && (b.c2.Fbcch == 5))) && (b.c1.Zhdj != b.c2.Zhdj);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal bool HasChangedItemA(Pair<CostRecord, CostRecord> b)
            {
                // Unlike the other predicates, this also requires c1.Fbcch to be 5, so both
                // records of the pair must have that value.
                return (((b.c2.Qdlb == 0) || (b.c2.Qdlb == 1)) && ((b.c2.Bzbh == this.DrawingCode) && (b.c1.Fbcch == 5) && (b.c2.Fbcch == 5))) && this.Form.HasThresholdViolation(b.c1, b.c2, StringTable.StringLookup.GetString(12542));
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal bool HasChangedItemB(Pair<CostRecord, CostRecord> b)
            {
                // Identical to HasChangedItemA except for the string key passed to
                // HasThresholdViolation.
                return (((b.c2.Qdlb == 0) || (b.c2.Qdlb == 1)) && ((b.c2.Bzbh == this.DrawingCode) && (b.c1.Fbcch == 5) && (b.c2.Fbcch == 5))) && this.Form.HasThresholdViolation(b.c1, b.c2, StringTable.StringLookup.GetString(12872));
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal bool HasNonZeroAmount(Pair<CostRecord, CostRecord> b)
            {
                // Same as HasNonZeroPendingAmount, but for Qdlb 0 instead of 1.
                return (b.c2.Qdlb == 0) && (((b.c2.Bzbh == this.DrawingCode) && (b.c2.Fbcch == 5)) && (this.Form.CheckByCalculationResultDetail(b.c1, b.c2) != 0M));
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal bool HasNonZeroPendingAmount(Pair<CostRecord, CostRecord> b)
            {
                return (b.c2.Qdlb == 1) && (((b.c2.Bzbh == this.DrawingCode) && (b.c2.Fbcch == 5)) && (this.Form.CheckByCalculationResultDetail(b.c1, b.c2) != 0M));
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal void FillRecord(GcItem o)
            {
                // Copies the context Project's GcGuid and Mc onto the item.
                o.SetUnit(this.Project.GcGuid);
                o.Description = this.Project.Mc;
            }
        }

        /// <summary>
        /// Matches a pair when the text from BuildWarningText equals ExpectedValue. Owner must be
        /// set first, because it supplies DrawingCode and Form.
        /// </summary>
        private sealed class MatchBySameValue
        {
            public string ExpectedValue;
            public CheckContext Owner;
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal bool MatchesSameValue(Pair<CostRecord, CostRecord> b)
            {
                // Uses ordinal string equality, so a null ExpectedValue matches only null text.
                return ((b.c2.Qdlb == 0) || (b.c2.Qdlb == 1)) && ((b.c2.Bzbh == this.Owner.DrawingCode) && (b.c2.Fbcch == 5)) && (this.Owner.Form.BuildWarningText(b.c1, b.c2) == this.ExpectedValue);
            }
        }

        /// <summary>
        /// Holds the current row item. The predicate keeps the GcItems whose key differs from its
        /// Name.
        /// </summary>
        private sealed class ItemGroupState
        {
            public CheckRowItem item;
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal bool DiffersFromItemMc(GcItem h)
            {
                // item must be assigned before this runs, since its Name is read on every call.
                return h.GetKey() != this.item.Name;
            }
        }

        private sealed class SelectedMcFilter
        {
            public System.Collections.Generic.List<string> selectedMcValues;
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal bool IsSelectedMc(GcItem jcxm)
            {
                // List.Contains scans the list linearly and compares with the default
                // case-sensitive string equality.
                return this.selectedMcValues.Contains(jcxm.GetKey());
            }
        }

        private sealed class McValueFilter
        {
            public string str;
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal bool MatchesMc(GcItem h)
            {
                // Compares Description, not GetKey as the neighbouring filters do.
                return h.Description == this.str;
            }
        }

        private sealed class CodeValueFilter
        {
            public string CodeValue;
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal bool MatchesCode(GcItem h)
            {
                // Ordinal comparison of the item's key against CodeValue.
                return h.GetKey() == this.CodeValue;
            }
        }
    }
}
