/*
 * Small selector, filter, projection and amount methods over RcjRecord, CostItem, CostQdRcjItem,
 * CostJpclbItem, CostItem2 and CostItem3 objects, hung off one shared instance so callers can hand
 * them to query operators as delegates. Snapshot methods copy the same fields from different
 * record types into one tuple type, Pick methods take two records and return one, Is methods
 * filter on RcjLb/RcjLbMx, Fbcch or a cost code, and Get methods yield the decimal a sum adds up.
 * No method reads or writes state besides its arguments and the string lookup, so they may be
 * called in any order and any number of times.
 */
using C1.WPF.FlexGrid;
using Caliburn.Micro;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Models;
using System;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public partial class frmTongYiTZZJViewModel : ModelBase
    {
        private sealed partial class DelegateCache
        {
            // The one instance whose methods the callers pass as delegates, and the delegates cached on first use.
            public static readonly DelegateCache Instance = new DelegateCache();
            /// <summary>
            /// Holds a delegate from RcjRecord to decimal; as a static reference field it starts
            /// out null, so any reader has to test it before invoking it.
            /// </summary>
            public static Func<RcjRecord, decimal> CachedDelegate291;
            /// <summary>
            /// Copies Bh, Mc, Dw, Dej, RcjLb and RcjLbMx in that order; SnapshotQdRcj, SnapshotDezc
            /// and the other six-field Snapshot methods use the same order, so tuples built from
            /// different record types share one type and line up position by position.
            /// </summary>
            internal JoinResult<string, string, string, decimal, int, int> SnapshotRcj(RcjRecord rcj)
            {
                return new JoinResult<string, string, string, decimal, int, int>(rcj.Bh, rcj.Mc, rcj.Dw, rcj.Dej, rcj.RcjLb, rcj.RcjLbMx);
            }

            /// <summary>
            /// Ignores its first argument and returns the second; PickFirstRcj is the mirror that
            /// keeps the first.
            /// </summary>
            internal RcjRecord PickSecondRcj(RcjRecord first, RcjRecord second)
            {
                return second;
            }

            /// <summary>
            /// True only for RcjLb 2 with RcjLbMx 1 or 2, e.g. (2,1) and (2,2) pass while (2,3) and
            /// (1,1) fail; the check methods and filter methods that follow and the pair checks use
            /// the identical test.
            /// </summary>
            internal bool IsRcjTypeTwoMxOneOrTwo(RcjRecord rcj)
            {
                return rcj.RcjLb == 2 && (rcj.RcjLbMx == 1 || rcj.RcjLbMx == 2);
            }

            /// <summary>
            /// Returns XHj unchanged; GetRcjTotal and GetRcjAmountForSum return the same field,
            /// while GetDeRcjAmount reads DeHj instead.
            /// </summary>
            internal decimal GetRcjAmount(RcjRecord rcj)
            {
                return rcj.XHj;
            }

            internal bool IsRcjLbTwoMxOneOrTwoCheck(RcjRecord rcj)
            {
                return rcj.RcjLb == 2 && (rcj.RcjLbMx == 1 || rcj.RcjLbMx == 2);
            }

            internal bool IsRcjLbTwoMxOneOrTwoFilter(RcjRecord rcj)
            {
                return rcj.RcjLb == 2 && (rcj.RcjLbMx == 1 || rcj.RcjLbMx == 2);
            }

            /// <summary>
            /// Matches RcjLbMx 4 only, so it never overlaps the 1-or-2 test above: a record with
            /// RcjLb 2 passes at most one of the two families.
            /// </summary>
            internal bool IsRcjLbTwoMxFour(RcjRecord rcj)
            {
                return rcj.RcjLb == 2 && rcj.RcjLbMx == 4;
            }

            internal decimal GetRcjTotal(RcjRecord rcj)
            {
                return rcj.XHj;
            }

            internal bool IsRcjLbTwoMxFourFilter(RcjRecord rcj)
            {
                return rcj.RcjLb == 2 && rcj.RcjLbMx == 4;
            }

            internal bool IsRcjLbTwoMxFourCheck(RcjRecord rcj)
            {
                return rcj.RcjLb == 2 && rcj.RcjLbMx == 4;
            }

            /// <summary>
            /// Builds the display name from Mc alone when Gg equals the empty string, otherwise Mc,
            /// then the separator from string 18458, then Gg; a null Gg is not equal to "" and so
            /// takes the concatenating branch, where it adds nothing after the separator.
            /// </summary>
            internal ItemSummary<decimal, string, string, string> ToJpclbSummary(CostJpclbItem item)
            {
                return new ItemSummary<decimal, string, string, string>(item.Dj, item.Bh, item.Gg == "" ? item.Mc : item.Mc + StringTable.StringLookup.GetString(18458) + item.Gg, item.Dw);
            }

            /// <summary>
            /// Puts Xxj in the first slot where the CostJpclbItem version puts Dj, and uses Mc as
            /// is with no Gg appended, so both summary kinds have the same shape.
            /// </summary>
            internal ItemSummary<decimal, string, string, string> ToRcjSummary(RcjRecord rcj)
            {
                return new ItemSummary<decimal, string, string, string>(rcj.Xxj, rcj.Bh, rcj.Mc, rcj.Dw);
            }

            /// <summary>
            /// Keeps both inputs; c2 holds the RcjRecord and is what IsPairRcjTypeTwo and
            /// GetPairRcj read.
            /// </summary>
            internal Couple<CostJpclbItem, RcjRecord> PairJpclbRcj(CostJpclbItem item, RcjRecord rcj)
            {
                return new Couple<CostJpclbItem, RcjRecord>(item, rcj);
            }

            /// <summary>
            /// Tests only the RcjRecord half of the pair; the CostJpclbItem half plays no part in
            /// the result.
            /// </summary>
            internal bool IsPairRcjTypeTwo(Couple<CostJpclbItem, RcjRecord> pair)
            {
                return pair.c2.RcjLb == 2 && (pair.c2.RcjLbMx == 1 || pair.c2.RcjLbMx == 2);
            }

            internal RcjRecord GetPairRcj(Couple<CostJpclbItem, RcjRecord> pair)
            {
                return pair.c2;
            }

            /// <summary>
            /// Same body as ToJpclbSummary, including the empty-Gg rule.
            /// </summary>
            internal ItemSummary<decimal, string, string, string> ToJpclbSummaryForList(CostJpclbItem item)
            {
                return new ItemSummary<decimal, string, string, string>(item.Dj, item.Bh, item.Gg == "" ? item.Mc : item.Mc + StringTable.StringLookup.GetString(18458) + item.Gg, item.Dw);
            }

            internal ItemSummary<decimal, string, string, string> ToRcjSummaryForList(RcjRecord rcj)
            {
                return new ItemSummary<decimal, string, string, string>(rcj.Xxj, rcj.Bh, rcj.Mc, rcj.Dw);
            }

            internal Couple<CostJpclbItem, RcjRecord> PairJpclbRcjForList(CostJpclbItem item, RcjRecord rcj)
            {
                return new Couple<CostJpclbItem, RcjRecord>(item, rcj);
            }

            internal bool IsPairRcjTypeTwoForList(Couple<CostJpclbItem, RcjRecord> pair)
            {
                return pair.c2.RcjLb == 2 && (pair.c2.RcjLbMx == 1 || pair.c2.RcjLbMx == 2);
            }

            internal RcjRecord GetPairRcjForList(Couple<CostJpclbItem, RcjRecord> pair)
            {
                return pair.c2;
            }

            internal JoinResult<string, string, string, decimal, int, int> SnapshotRcjForList(RcjRecord rcj)
            {
                return new JoinResult<string, string, string, decimal, int, int>(rcj.Bh, rcj.Mc, rcj.Dw, rcj.Dej, rcj.RcjLb, rcj.RcjLbMx);
            }

            internal JoinResult<string, string, string, decimal, int, int> SnapshotRcjAlt(RcjRecord rcj)
            {
                return new JoinResult<string, string, string, decimal, int, int>(rcj.Bh, rcj.Mc, rcj.Dw, rcj.Dej, rcj.RcjLb, rcj.RcjLbMx);
            }

            internal RcjRecord PickFirstRcj(RcjRecord first, RcjRecord second)
            {
                return first;
            }

            internal decimal GetRcjAmountForSum(RcjRecord rcj)
            {
                return rcj.XHj;
            }

            /// <summary>
            /// Like the six-field snapshots but adds IsChaiFen as a seventh field; SnapshotSplitRcj
            /// builds the same seven fields from an RcjRecord, so tuples from the two sides differ
            /// when only the IsChaiFen flag differs.
            /// </summary>
            internal JoinResultFlagged<string, string, string, decimal, int, int, bool> SnapshotSplitDezc(CostItem item)
            {
                return new JoinResultFlagged<string, string, string, decimal, int, int, bool>(item.Bh, item.Mc, item.Dw, item.Dej, item.RcjLb, item.RcjLbMx, item.IsChaiFen);
            }

            internal JoinResultFlagged<string, string, string, decimal, int, int, bool> SnapshotSplitRcj(RcjRecord rcj)
            {
                return new JoinResultFlagged<string, string, string, decimal, int, int, bool>(rcj.Bh, rcj.Mc, rcj.Dw, rcj.Dej, rcj.RcjLb, rcj.RcjLbMx, rcj.IsChaiFen);
            }

            /// <summary>
            /// Keeps the CostItem and drops the RcjRecord.
            /// </summary>
            internal CostItem PickFirstDezc(CostItem item, RcjRecord rcj)
            {
                return item;
            }

            /// <summary>
            /// True for RcjLb 1 with any RcjLbMx, or RcjLb 3 with RcjLbMx exactly 0: (1,5) and
            /// (3,0) pass, (3,1) and (2,0) fail.
            /// </summary>
            internal bool IsRcjLbOneOrThreeZero(RcjRecord rcj)
            {
                return rcj.RcjLb == 1 || (rcj.RcjLb == 3 && rcj.RcjLbMx == 0);
            }

            /// <summary>
            /// Reads DeHj, not XHj, so a sum built with it totals a different field than
            /// GetRcjAmount.
            /// </summary>
            internal decimal GetDeRcjAmount(RcjRecord rcj)
            {
                return rcj.DeHj;
            }

            internal JoinResult<string, string, string, decimal, int, int> SnapshotQdRcj(CostQdRcjItem item)
            {
                return new JoinResult<string, string, string, decimal, int, int>(item.Bh, item.Mc, item.Dw, item.Dej, item.RcjLb, item.RcjLbMx);
            }

            internal JoinResult<string, string, string, decimal, int, int> SnapshotRcjForCheck(RcjRecord rcj)
            {
                return new JoinResult<string, string, string, decimal, int, int>(rcj.Bh, rcj.Mc, rcj.Dw, rcj.Dej, rcj.RcjLb, rcj.RcjLbMx);
            }

            internal CostQdRcjItem PickFirstQdRcj(CostQdRcjItem item, RcjRecord rcj)
            {
                return item;
            }

            /// <summary>
            /// Same class test as IsRcjLbOneOrThreeZero, applied to a CostQdRcjItem.
            /// </summary>
            internal bool IsQdRcjLbOneOrThreeZero(CostQdRcjItem item)
            {
                return item.RcjLb == 1 || (item.RcjLb == 3 && item.RcjLbMx == 0);
            }

            internal decimal GetDeQdRcjAmount(CostQdRcjItem item)
            {
                return item.DeHj;
            }

            internal JoinResult<string, string, string, decimal, int, int> SnapshotDezc(CostItem item)
            {
                return new JoinResult<string, string, string, decimal, int, int>(item.Bh, item.Mc, item.Dw, item.Dej, item.RcjLb, item.RcjLbMx);
            }

            internal JoinResult<string, string, string, decimal, int, int> SnapshotRcjForSelect(RcjRecord rcj)
            {
                return new JoinResult<string, string, string, decimal, int, int>(rcj.Bh, rcj.Mc, rcj.Dw, rcj.Dej, rcj.RcjLb, rcj.RcjLbMx);
            }

            internal CostItem PickFirstDezcForSelect(CostItem item, RcjRecord rcj)
            {
                return item;
            }

            /// <summary>
            /// Adds to the RcjLb 1 or (3,0) test the requirement that PbParent is null;
            /// ReferenceEquals checks the reference itself, so any overloaded equality on
            /// PbParent's type cannot change the outcome.
            /// </summary>
            internal bool IsTopLevelDezc(CostItem item)
            {
                return (item.RcjLb == 1 || (item.RcjLb == 3 && item.RcjLbMx == 0)) && ReferenceEquals(item.PbParent, null);
            }

            /// <summary>
            /// Scales DeHj by the parent's Sjgcl, e.g. DeHj 12.5 with Sjgcl 4 gives 50; a null
            /// DeParent throws NullReferenceException, and a product beyond decimal range throws
            /// OverflowException.
            /// </summary>
            internal decimal GetDezcWeightedAmount(CostItem item)
            {
                return item.DeHj * item.DeParent.Sjgcl;
            }

            /// <summary>
            /// Zhdj times Sjgcl, e.g. 3.2 × 10 gives 32.0; unlike GetDezcWeightedAmount the
            /// quantity comes from the item itself, not from a parent.
            /// </summary>
            internal decimal GetZhysWeightedAmount(CostItem3 item)
            {
                return item.Zhdj * item.Sjgcl;
            }

            internal JoinResult<string, string, string, decimal, int, int> SnapshotQdRcjForSelect(CostQdRcjItem item)
            {
                return new JoinResult<string, string, string, decimal, int, int>(item.Bh, item.Mc, item.Dw, item.Dej, item.RcjLb, item.RcjLbMx);
            }

            internal JoinResult<string, string, string, decimal, int, int> SnapshotRcjForProject(RcjRecord rcj)
            {
                return new JoinResult<string, string, string, decimal, int, int>(rcj.Bh, rcj.Mc, rcj.Dw, rcj.Dej, rcj.RcjLb, rcj.RcjLbMx);
            }

            internal CostQdRcjItem PickFirstQdRcjForProject(CostQdRcjItem item, RcjRecord rcj)
            {
                return item;
            }

            /// <summary>
            /// Returns XHj of the CostQdRcjItem.
            /// </summary>
            internal decimal GetQdRcjAmount(CostQdRcjItem item)
            {
                return item.XHj;
            }

            internal JoinResultFlagged<string, string, string, decimal, int, int, bool> SnapshotSplitDezcForProject(CostItem item)
            {
                return new JoinResultFlagged<string, string, string, decimal, int, int, bool>(item.Bh, item.Mc, item.Dw, item.Dej, item.RcjLb, item.RcjLbMx, item.IsChaiFen);
            }

            internal JoinResultFlagged<string, string, string, decimal, int, int, bool> SnapshotSplitRcjForProject(RcjRecord rcj)
            {
                return new JoinResultFlagged<string, string, string, decimal, int, int, bool>(rcj.Bh, rcj.Mc, rcj.Dw, rcj.Dej, rcj.RcjLb, rcj.RcjLbMx, rcj.IsChaiFen);
            }

            internal CostItem PickFirstDezcForProject(CostItem item, RcjRecord rcj)
            {
                return item;
            }

            /// <summary>
            /// True only when Fbcch is exactly zero; IsZhysFbcchZeroCheck, IsZhysFbcchZeroTest and
            /// IsZhysFbcchZeroForKey use the same test.
            /// </summary>
            internal bool IsZhysFbcchZero(CostItem3 item)
            {
                return item.Fbcch == 0;
            }

            /// <summary>
            /// FyBh must equal one of five looked-up strings; string == is ordinal and
            /// case-sensitive, and each call looks the strings up again, so the result follows
            /// whatever the table returns at that moment.
            /// </summary>
            internal bool IsJjcxCodeInGroupA(CostItem2 item)
            {
                return item.FyBh == StringTable.StringLookup.GetString(175278)
                    || item.FyBh == StringTable.StringLookup.GetString(120198)
                    || item.FyBh == StringTable.StringLookup.GetString(175288)
                    || item.FyBh == StringTable.StringLookup.GetString(120268)
                    || item.FyBh == StringTable.StringLookup.GetString(175298);
            }

            /// <summary>
            /// Fl is the amount summed for this code group; the other GetJjcx amount methods return
            /// the same field.
            /// </summary>
            internal decimal GetJjcxAmount(CostItem2 item)
            {
                return item.Fl;
            }

            /// <summary>
            /// Same form as group A with eight looked-up codes; none of its lookup keys appears in
            /// group A's list.
            /// </summary>
            internal bool IsJjcxCodeInGroupB(CostItem2 item)
            {
                return item.FyBh == StringTable.StringLookup.GetString(120258)
                    || item.FyBh == StringTable.StringLookup.GetString(175308)
                    || item.FyBh == StringTable.StringLookup.GetString(175318)
                    || item.FyBh == StringTable.StringLookup.GetString(139046)
                    || item.FyBh == StringTable.StringLookup.GetString(175328)
                    || item.FyBh == StringTable.StringLookup.GetString(175338)
                    || item.FyBh == StringTable.StringLookup.GetString(175348)
                    || item.FyBh == StringTable.StringLookup.GetString(120188);
            }

            internal decimal GetJjcxCostAmount(CostItem2 item)
            {
                return item.Fl;
            }

            /// <summary>
            /// Matches a single looked-up code, compared ordinally like the groups above.
            /// </summary>
            internal bool IsJjcxCodeC(CostItem2 item)
            {
                return item.FyBh == StringTable.StringLookup.GetString(120828);
            }

            internal decimal GetJjcxTotalAmount(CostItem2 item)
            {
                return item.Fl;
            }

            /// <summary>
            /// Another single-code match, with its own lookup key.
            /// </summary>
            internal bool IsJjcxCodeD(CostItem2 item)
            {
                return item.FyBh == StringTable.StringLookup.GetString(156750);
            }

            internal decimal GetJjcxNetAmount(CostItem2 item)
            {
                return item.Fl;
            }

            /// <summary>
            /// Compares the property name ignoring case under the current culture, so the outcome
            /// can vary with the thread's culture settings.
            /// </summary>
            internal bool IsNamedProperty(PropertyInfo property)
            {
                return string.Equals(property.Name, StringTable.StringLookup.GetString(25918), StringComparison.CurrentCultureIgnoreCase);
            }

            internal bool IsZhysFbcchZeroCheck(CostItem3 item)
            {
                return item.Fbcch == 0;
            }

            internal bool IsZhysFbcchZeroTest(CostItem3 item)
            {
                return item.Fbcch == 0;
            }

            /// <summary>
            /// Returns FyBh as is, so items with the same code share one value.
            /// </summary>
            internal string GetJjcxCode(CostItem2 item)
            {
                return item.FyBh;
            }

            /// <summary>
            /// First throws InvalidOperationException on an empty sequence; groupings produced by
            /// Enumerable.GroupBy always hold at least one element.
            /// </summary>
            internal CostItem2 FirstJjcxInGroup(IGrouping<string, CostItem2> group)
            {
                return group.First();
            }

            /// <summary>
            /// Returns jsxh unchanged.
            /// </summary>
            internal int GetJjcxSortIndex(CostItem2 item)
            {
                return item.jsxh;
            }

            /// <summary>
            /// Turns the Sjgs text into a decimal through MathExtension.StringToDecimal, so the
            /// result for empty or non-numeric text is whatever that method returns.
            /// </summary>
            internal decimal ParseJjcxValue(CostItem2 item)
            {
                return MathExtension.StringToDecimal(item.Sjgs);
            }

            /// <summary>
            /// From here to the end the Alt and ForKey methods repeat the bodies of GetJjcxCode,
            /// FirstJjcxInGroup, GetJjcxSortIndex and ParseJjcxValue.
            /// </summary>
            internal string GetJjcxCodeAlt(CostItem2 item)
            {
                return item.FyBh;
            }

            internal CostItem2 FirstJjcxInGroupAlt(IGrouping<string, CostItem2> group)
            {
                return group.First();
            }

            internal int GetJjcxSortIndexAlt(CostItem2 item)
            {
                return item.jsxh;
            }

            internal decimal ParseJjcxValueAlt(CostItem2 item)
            {
                return MathExtension.StringToDecimal(item.Sjgs);
            }

            internal string GetJjcxCodeForKey(CostItem2 item)
            {
                return item.FyBh;
            }

            internal CostItem2 FirstJjcxInGroupForKey(IGrouping<string, CostItem2> group)
            {
                return group.First();
            }

            internal int GetJjcxSortIndexForKey(CostItem2 item)
            {
                return item.jsxh;
            }

            internal decimal ParseJjcxValueForKey(CostItem2 item)
            {
                return MathExtension.StringToDecimal(item.Sjgs);
            }

            internal bool IsZhysFbcchZeroForKey(CostItem3 item)
            {
                return item.Fbcch == 0;
            }

            /// <summary>
            /// Same five looked-up codes as IsJjcxCodeInGroupA.
            /// </summary>
            internal bool IsJjcxCodeInGroupAForKey(CostItem2 item)
            {
                return item.FyBh == StringTable.StringLookup.GetString(175278)
                    || item.FyBh == StringTable.StringLookup.GetString(120198)
                    || item.FyBh == StringTable.StringLookup.GetString(175288)
                    || item.FyBh == StringTable.StringLookup.GetString(120268)
                    || item.FyBh == StringTable.StringLookup.GetString(175298);
            }

            /// <summary>
            /// Returns Fl, like GetJjcxAmount.
            /// </summary>
            internal decimal GetJjcxAmountForKey(CostItem2 item)
            {
                return item.Fl;
            }
        }
    }
}
