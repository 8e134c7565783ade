/*
 * Supplies one shared set of small predicates, key selectors and aggregators over cost rows,
 * quantity rows, template rows and grid rows, which the view model's queries pass as delegates
 * instead of inline lambdas. Most methods read one or two fields and compare them with fixed
 * numbers, or with strings fetched by id from the string table, so a match depends on that table's
 * text at call time. HasGclJssEntries and the two group-total builders fill the static delegate
 * fields on their first call and reuse them afterwards. Apart from those cached delegates the
 * class keeps no state of its own.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;

using Stimulsoft.Base.Drawing;

using Caliburn.Micro;

using C1.WPF.FlexGrid;

using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Views;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Views.Qdxm;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.ViewModels;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public partial class ucFenBuFxViewModel : ModelBase, IDisposable
    {
        private sealed partial class DelegateCache
        {
            // The one instance whose methods the callers pass as delegates, and the delegates cached on first use.
            public static readonly DelegateCache Instance = new DelegateCache();
            /// <summary>
            /// Both stay null until HasGclJssEntries first runs; each assignment binds the same
            /// Instance method, so a second assignment would store an equivalent delegate.
            /// </summary>
            public static Func<ProjectQuantityItem, bool> GclJssAllEmpty;
            public static Func<ProjectQuantityItem, bool> GclJssAnyFilled;
            /// <summary>
            /// The ByKey pair is filled only by MakeGroupTotalsAlt and the other pair only by
            /// MakeGroupTotals, so the two builders never share a cached delegate.
            /// </summary>
            public static Func<CostItem3, decimal> SjgclSumByKeySelector;
            public static Func<CostItem3, decimal> SjgclSumSelector;
            public static Func<CostItem3, decimal> ZhxsWeightedSjgclByKeySelector;
            public static Func<CostItem3, decimal> ZhxsWeightedSjgclSelector;
            /// <summary>
            /// Fbcch splits rows three ways here: -1 rows are left out by the IsNotDeleted and
            /// IsValid checks, 0 rows match this check, and 1 through 7 match the IsFbcchInRange
            /// checks.
            /// </summary>
            internal bool IsFbcchZero(CostItem3 h)
            {
                return h.Fbcch == 0;
            }

            internal bool IsBoolHsSetOnKind34374(DeHuanSuan h)
            {
                // Result is unboxed only after the label matches, so rows with other labels may
                // hold any Result; a matching row whose Result is null or not a boolean throws.
                return h.Label == StringTable.StringLookup.GetString(34374) && (bool)h.Result;
            }

            internal bool IsSimpleKindA(DeHuanSuan h)
            {
                return h.Label == StringTable.StringLookup.GetString(34374);
            }

            internal bool IsHsDiffersFromBhMc(DeHuanSuan h)
            {
                // Builds Code, the looked-up separator and Name into one string and tests whether
                // Result differs from it; for Code "A1" and Name "B" the expected text is "A1",
                // the separator, then "B". A null Result counts as different, and a non-string
                // Result throws on the cast.
                return h.Label == StringTable.StringLookup.GetString(34362)
                    && h.Code + StringTable.StringLookup.GetString(18458) + h.Name != (string)h.Result;
            }

            internal bool IsHsMismatchOnKind34362(DeHuanSuan h)
            {
                return h.Label == StringTable.StringLookup.GetString(34362)
                    && h.Code + StringTable.StringLookup.GetString(18458) + h.Name != (string)h.Result;
            }

            internal bool IsKind73536(DeHuanSuan h)
            {
                return h.Label == StringTable.StringLookup.GetString(73536);
            }

            internal bool IsKind73536Plain(DeHuanSuan h)
            {
                return h.Label == StringTable.StringLookup.GetString(73536);
            }

            internal bool IsHsChangedDecimal(DeHuanSuan h)
            {
                // Compares parsed values rather than raw text, so two spellings that parse to the
                // same number count as unchanged. Result and OldHs must both be non-null for
                // ToString to run.
                return h.Label == StringTable.StringLookup.GetString(73994)
                    && MathExtension.StringToDecimal(h.Result.ToString()) != MathExtension.StringToDecimal(h.OldHs.ToString());
            }

            internal bool IsKind73994(DeHuanSuan h)
            {
                return h.Label == StringTable.StringLookup.GetString(73994);
            }

            internal decimal HsAsDecimal(DeHuanSuan h)
            {
                // Uses the same parse as IsHsChangedDecimal, so a sum over it agrees with what
                // that check treats as the current value.
                return MathExtension.StringToDecimal(h.Result.ToString());
            }

            internal bool IsMrqfSet(CheckedList h)
            {
                return h.Mrqf;
            }

            internal bool IsBzKind124656(CostItem h)
            {
                return h.Bz == StringTable.StringLookup.GetString(124656);
            }

            internal bool IsBzKind124666(CostItem h)
            {
                return h.Bz == StringTable.StringLookup.GetString(124666);
            }

            internal bool IsBzKind124676(CostItem h)
            {
                return h.Bz == StringTable.StringLookup.GetString(124676);
            }

            internal bool IsRootLevel1(CostItem fz)
            {
                return fz.RcjLb == 1 && fz.PbParent == null;
            }

            internal bool IsLevel2Root(CostItem fz)
            {
                // A level-2 item counts as a root when it has no parent, or when its parent has
                // PbLb 1 and no parent of its own. This test reads the parent's PbLb, while the
                // other level checks read RcjLb.
                return fz.RcjLb == 2
                    && (fz.PbParent == null || (fz.PbParent != null && fz.PbParent.PbLb == 1 && fz.PbParent.PbParent == null));
            }

            internal bool IsLevel3Orphan(CostItem fz)
            {
                // Worked cases: level 3 with no parent gives true, and the grandparent is never
                // read; level 3 directly under level 2 gives false; level 3 under level 3 under
                // level 2 gives false; level 3 under level 3 under level 1 gives true.
                return fz.RcjLb == 3
                    && (fz.PbParent == null || fz.PbParent.RcjLb != 2)
                    && (!(fz.PbParent != null && fz.PbParent.RcjLb == 3 && fz.PbParent.PbParent != null) || fz.PbParent.PbParent.RcjLb != 2);
            }

            internal bool IsRcjIdMinus10WithBz(CostItem h)
            {
                return h.RcjID == -10 && !string.IsNullOrEmpty(h.Bz);
            }

            internal bool HasNonZeroFbcch(CostItem3 h)
            {
                return h.Fbcch != 0;
            }

            internal bool HasXmtz(ListItemEntry h)
            {
                // Trim makes a whitespace-only Xmtz count as empty, unlike the IsNullOrEmpty
                // checks nearby; a null Xmtz throws.
                return h.Xmtz.Trim() != "";
            }

            internal bool HasGznr(ZaoJia_Qd_Qdzy h)
            {
                return !string.IsNullOrEmpty(h.Gznr);
            }

            internal bool IsCodeOrXmlbItem(CostItem3 item)
            {
                // Adds to the IsValidItem test the need for a non-empty Code or a non-empty Xmlb.
                return item.Fbcch != -1
                    && item.Zybj != StringTable.StringLookup.GetString(68782)
                    && (!string.IsNullOrEmpty(item.Code) || !string.IsNullOrEmpty(item.Xmlb));
            }

            internal bool IsValidItemFbcch(CostItem3 item)
            {
                return item.Fbcch != -1 && item.Zybj != StringTable.StringLookup.GetString(68782);
            }

            internal bool IsValidItem(CostItem3 item)
            {
                return item.Fbcch != -1 && item.Zybj != StringTable.StringLookup.GetString(68782);
            }

            // Cut and copy leave out the Fbcch -1 row and refuse the Zybj-marked rows, as IsValidItem does.
            internal bool IsNotDeletedEntry(CostItem3 h) { return h.Fbcch != -1; }
            internal bool IsNotDeletedRecord(CostItem3 h) { return h.Fbcch != -1; }
            internal bool IsNotDeletedNode(CostItem3 h) { return h.Fbcch != -1; }
            internal bool IsNotDeletedLine(CostItem3 h) { return h.Fbcch != -1; }
            internal bool HasSpecialZybj(CostItem3 h) { return h.Zybj == StringTable.StringLookup.GetString(68782); }
            internal bool HasSpecialZybjRecord(CostItem3 h) { return h.Zybj == StringTable.StringLookup.GetString(68782); }
            internal bool HasSpecialZybjNode(CostItem3 h) { return h.Zybj == StringTable.StringLookup.GetString(68782); }

            internal int FbcchOf(CostItem3 h1)
            {
                return h1.Fbcch;
            }

            internal int FbcchValue(CostItem3 h)
            {
                return h.Fbcch;
            }

            internal bool IsLxFour(ZaoJia_De_Mbgj h)
            {
                return h.Lx == 4;
            }

            internal bool IsLxThree(ZaoJia_De_Mbgj h)
            {
                return h.Lx == 3;
            }

            internal bool IsLxFourRow(ZaoJia_De_Mbgj h)
            {
                return h.Lx == 4;
            }

            internal bool IsLxThreeRow(ZaoJia_De_Mbgj h)
            {
                return h.Lx == 3;
            }

            internal EntityPair<ZaoJia_GC_Mbgj, CostItem3> CreatePair(ZaoJia_GC_Mbgj e1, CostItem3 e2)
            {
                return new EntityPair<ZaoJia_GC_Mbgj, CostItem3>(e1, e2);
            }

            internal IntPair<int, int> PairToIntKey(EntityPair<ZaoJia_GC_Mbgj, CostItem3> a)
            {
                // The key keeps only the template's Ysid and Lx, so pairs that share both, such as
                // Ysid 12 with Lx 3, land in one group whatever cost row they carry.
                return new IntPair<int, int>(a.e1.Ysid, a.e1.Lx);
            }

            internal bool HasGclJssEntries(CostItem3 h)
            {
                // True only when the list holds at least one row with text and at least one fully
                // empty row: [{Wz "a"}, {}] gives true, [{Wz "a"}] gives false, an empty list
                // gives false.
                return h.ListGclJss.Any(GclJssAnyFilled ?? (GclJssAnyFilled = new Func<ProjectQuantityItem, bool>(Instance.HasAnyGclJssText)))
                    && h.ListGclJss.Any(GclJssAllEmpty ?? (GclJssAllEmpty = new Func<ProjectQuantityItem, bool>(Instance.IsAllGclJssEmpty)));
            }

            internal bool HasAnyGclJssText(ProjectQuantityItem h1)
            {
                // Exactly the negation of IsAllGclJssEmpty: a row has text when Wz, Mc or Jss is
                // non-empty.
                return !(string.IsNullOrEmpty(h1.Wz) && string.IsNullOrEmpty(h1.Mc)) || !string.IsNullOrEmpty(h1.Jss);
            }

            internal bool IsAllGclJssEmpty(ProjectQuantityItem h1)
            {
                return string.IsNullOrEmpty(h1.Wz) && string.IsNullOrEmpty(h1.Mc) && string.IsNullOrEmpty(h1.Jss);
            }

            internal bool IsLittleQdRow(Row h)
            {
                // The as cast yields null for any data item that is not a CostItem3, and that null
                // is passed on to IsLittleQd.
                return GcDataInitial.IsLittleQd(h.DataItem as CostItem3, false);
            }

            internal bool IsFrozenColumn(Column h)
            {
                // The frozen column name is read from the user settings on each call, so a changed
                // setting takes effect at the next query.
                return h.BoundPropertyName == GlobalZaoJia.gSet.UserDef.Basic.QdFrozenCol;
            }

            internal bool IsZybj126638(DeList h)
            {
                return h.Zybj == StringTable.StringLookup.GetString(126638);
            }

            internal string AppendDebh(string current, ZaoJia_De_Mbgj t)
            {
                // Step for an aggregate over Debh values; starting from "" over Debh "X1" and "X2"
                // gives separator, "X1", separator, "X2", so the result begins with the separator.
                return current + StringTable.StringLookup.GetString(73988) + t.Debh;
            }

            internal bool IsZybj60974Match(CostItem3 dezc)
            {
                // The tests run left to right and stop at the first failure, so Bh is read only
                // when Zybj and Zmlb both match; a null Bh at that point throws.
                return dezc.Zybj == StringTable.StringLookup.GetString(60974)
                    && dezc.Zmlb == StringTable.StringLookup.GetString(78880)
                    && dezc.Bh.StartsWith(StringTable.StringLookup.GetString(126648))
                    && dezc.Fbcch == 0;
            }

            internal GroupKey6<string, string, decimal> MakeGroupKey(CostItem3 dezc)
            {
                // Rows that agree on Bh, Zhmc and Zhdj fall into one group; Zhdj is compared as a
                // decimal value.
                return new GroupKey6<string, string, decimal>(dezc.Bh, dezc.Zhmc, dezc.Zhdj);
            }

            internal GroupSummary<GroupKey6<string, string, decimal>, decimal, decimal> MakeGroupTotals(IGrouping<GroupKey6<string, string, decimal>, CostItem3> g)
            {
                // Returns the key, the total Sjgcl and the total of Sjgcl times Zhxs; rows (Sjgcl
                // 2, Zhxs 1.5) and (3, 2) give 5 and 3 + 6 = 9.
                return new GroupSummary<GroupKey6<string, string, decimal>, decimal, decimal>(
                    g.Key,
                    g.Sum(SjgclSumSelector ?? (SjgclSumSelector = new Func<CostItem3, decimal>(Instance.SjgclOf))),
                    g.Sum(ZhxsWeightedSjgclSelector ?? (ZhxsWeightedSjgclSelector = new Func<CostItem3, decimal>(Instance.SjgclTimesZhxs))));
            }

            internal decimal SjgclOf(CostItem3 h)
            {
                return h.Sjgcl;
            }

            internal decimal SjgclTimesZhxs(CostItem3 h)
            {
                // Decimal multiplication throws OverflowException when the product exceeds the
                // decimal range.
                return h.Sjgcl * h.Zhxs;
            }

            internal bool IsYsidMinusOne(ZaoJia_GC_Mbgj h)
            {
                return h.Ysid == -1;
            }

            internal string LeftDebh4(ZaoJia_De_Mbgj h)
            {
                // Takes the leading four characters of Debh through StringExtension.Left, for use
                // as a grouping or matching key.
                return StringExtension.Left(h.Debh, 4);
            }

            internal GroupKey6<string, string, decimal> MakeGroupKeyAlt(CostItem3 dezc)
            {
                return new GroupKey6<string, string, decimal>(dezc.Bh, dezc.Zhmc, dezc.Zhdj);
            }

            /// <summary>
            /// Computes the same totals as MakeGroupTotals but caches its selectors in the ByKey
            /// fields.
            /// </summary>
            internal GroupSummary<GroupKey6<string, string, decimal>, decimal, decimal> MakeGroupTotalsAlt(IGrouping<GroupKey6<string, string, decimal>, CostItem3> g)
            {
                return new GroupSummary<GroupKey6<string, string, decimal>, decimal, decimal>(
                    g.Key,
                    g.Sum(SjgclSumByKeySelector ?? (SjgclSumByKeySelector = new Func<CostItem3, decimal>(Instance.SjgclOfAlt))),
                    g.Sum(ZhxsWeightedSjgclByKeySelector ?? (ZhxsWeightedSjgclByKeySelector = new Func<CostItem3, decimal>(Instance.SjgclTimesZhxsAlt))));
            }

            internal decimal SjgclOfAlt(CostItem3 h)
            {
                return h.Sjgcl;
            }

            internal decimal SjgclTimesZhxsAlt(CostItem3 h)
            {
                return h.Sjgcl * h.Zhxs;
            }

            internal bool IsYsidMinusOneAlt(ZaoJia_GC_Mbgj h)
            {
                return h.Ysid == -1;
            }

            internal bool IsLittleQdItem(CostItem3 h)
            {
                return GcDataInitial.IsLittleQd(h, false);
            }

            internal bool IsFbcchZeroAlt(CostItem3 h)
            {
                return h.Fbcch == 0;
            }

            internal decimal ParseLeftDecimal(CostItem3 h)
            {
                // Only a Bh containing the looked-up text is parsed: Bh is passed through
                // MingChengChuLi and split on '-', and the part before the first '-' is parsed, so
                // "10-20" gives 10. Any other Bh gives zero.
                if (h.Bh.IndexOf(StringTable.StringLookup.GetString(58728)) >= 0)
                {
                    return MathExtension.StringToDecimal(HardwareInfo.MingChengChuLi(h.Bh).Split('-')[0]);
                }
                return decimal.Zero;
            }

            internal decimal ParseRightDecimal(CostItem3 h)
            {
                if (h.Bh.IndexOf(StringTable.StringLookup.GetString(58728)) >= 0)
                {
                    // Reads the part after the first '-', so "10-20" gives 20; when the processed
                    // text has no '-', Split returns one element and this index throws.
                    return MathExtension.StringToDecimal(HardwareInfo.MingChengChuLi(h.Bh).Split('-')[1]);
                }
                return decimal.Zero;
            }

            internal bool IsFbcchZeroRow(CostItem3 h)
            {
                return h.Fbcch == 0;
            }

            internal bool IsFbcchZeroCell(CostItem3 h)
            {
                return h.Fbcch == 0;
            }

            internal bool IsFbcchZeroItem(CostItem3 item)
            {
                return item.Fbcch == 0;
            }

            internal bool HasNoParent(CostItem h)
            {
                return h.PbParent == null;
            }

            internal bool IsRcjLbMxNotOne(CostItem h)
            {
                return h.RcjLbMx != 1;
            }

            internal bool IsNotPrefix48404(CostItem h)
            {
                // IndexOf returns -1 when the text is absent and 0 only when Bh starts with it, so
                // both "absent" and "found later" give true.
                return h.Bh.IndexOf(StringTable.StringLookup.GetString(48404)) != 0;
            }

            internal bool IsDwOutsideSet(CostItem h)
            {
                // The unit passes only when it differs from all eight looked-up units; matching
                // any one of them gives false.
                return h.Dw != StringTable.StringLookup.GetString(175526)
                    && h.Dw != StringTable.StringLookup.GetString(175532)
                    && h.Dw != StringTable.StringLookup.GetString(62746)
                    && h.Dw != StringTable.StringLookup.GetString(16064)
                    && h.Dw != StringTable.StringLookup.GetString(175538)
                    && h.Dw != StringTable.StringLookup.GetString(111146)
                    && h.Dw != StringTable.StringLookup.GetString(84774)
                    && h.Dw != StringTable.StringLookup.GetString(84786);
            }

            /// <summary>
            /// True only for items flagged neither IsJg nor IsZg.
            /// </summary>
            internal bool IsNeitherJgNorZg(CostItem h)
            {
                return !h.IsJg && !h.IsZg;
            }

            internal bool IsLevel1(CostItem h)
            {
                return h.RcjLb == 1;
            }

            internal bool IsLevel2(CostItem h)
            {
                return h.RcjLb == 2;
            }

            internal bool IsLevel3(CostItem h)
            {
                return h.RcjLb == 3;
            }

            internal bool IsLevel1Row(CostItem h)
            {
                return h.RcjLb == 1;
            }

            internal bool IsLevel2Row(CostItem h)
            {
                return h.RcjLb == 2;
            }

            internal bool IsLevel3Row(CostItem h)
            {
                return h.RcjLb == 3;
            }

            /// <summary>
            /// Lets a call that needs a selector keep the row itself as the value.
            /// </summary>
            internal CostItem3 Identity(CostItem3 zhys)
            {
                return zhys;
            }

            internal bool IsFbcchInRange(CostItem3 item)
            {
                // Inclusive range: 1 and 7 match, while 0, -1 and 8 do not.
                return item.Fbcch > 0 && item.Fbcch <= 7;
            }

            internal bool IsFbcchInRangeRow(CostItem3 h)
            {
                return h.Fbcch > 0 && h.Fbcch <= 7;
            }

            internal bool IsFbcchInRangeItem(CostItem3 item)
            {
                return item.Fbcch > 0 && item.Fbcch <= 7;
            }

            internal bool IsFbcchZeroZybj(CostItem3 item)
            {
                // The reverse of the Zybj part of IsValidItem, limited to Fbcch 0 rows.
                return item.Fbcch == 0 && item.Zybj == StringTable.StringLookup.GetString(68782);
            }

            internal bool IsFbcchInRangeH(CostItem3 h)
            {
                return h.Fbcch > 0 && h.Fbcch <= 7;
            }

            internal bool HasNegativeRcjIdPb(CostItem h)
            {
                // RcjID_pb negative means any value below zero, -10 included.
                return h.RcjID_pb < 0;
            }

            internal bool IsRcjIdNotMinus10NotFu(CostItem h)
            {
                // True for items whose RcjID is not -10 and that are not IsFu;
                // IsRcjIdMinus10WithBz picks rows on the other side of the -10 test.
                return h.RcjID != -10 && !h.IsFu;
            }
        }
    }
}
