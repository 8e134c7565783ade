/*
 * Holds small filter, projection and pairing methods over the cost types CostItem, CostItem2,
 * CostItem3, RcjRecord and CostJpclbItem, each shaped to fit a single-argument predicate or
 * selector or a two-argument result selector. The CostItem2 tests compare FyBh against strings
 * fetched by numeric id from StringTable.StringLookup, and the amount getters all return Fl
 * unchanged. The CostItem/RcjRecord methods come in parallel sets: project both sides to the same
 * six-field JoinResult, wrap a matched pair in DezcRcjLinkPair, filter the pair on the CostItem
 * side's RcjLb, RcjLbMx, IsChaiFen and ancestor flags, then take one side back out. No method
 * keeps state between calls.
 */
using ActiproSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt.Implementation;
using C1.WPF.FlexGrid;
using Caliburn.Micro;
using BeldeDor.WPF.ConvertData;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Models;
using C1.WPF.Excel;
using C1.WPF.Extended;
using Beldedor.CLPrice.Model;
using Newtonsoft.Json.Linq;
using Stimulsoft.Report;
using System.Data;
using System.Text;
using System.Windows.Forms;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public partial class frmTongYiTZZJViewModel : ModelBase
    {
        private sealed partial class DelegateCache
        {
            /// <summary>
            /// True when FyBh equals any of eight looked-up strings. The comparison is ordinal
            /// string equality, so a null FyBh matches none of them and yields false rather than
            /// throwing.
            /// </summary>
            internal bool IsNotListedCode(CostItem2 h)
            {
                return h.FyBh == StringTable.StringLookup.GetString(120258)
                    || h.FyBh == StringTable.StringLookup.GetString(175308)
                    || h.FyBh == StringTable.StringLookup.GetString(175318)
                    || h.FyBh == StringTable.StringLookup.GetString(139046)
                    || h.FyBh == StringTable.StringLookup.GetString(175328)
                    || h.FyBh == StringTable.StringLookup.GetString(175338)
                    || h.FyBh == StringTable.StringLookup.GetString(175348)
                    || h.FyBh == StringTable.StringLookup.GetString(120188);
            }

            /// <summary>
            /// Returns Fl as is. GetUnitAmount, GetSubtotal, GetTotalAmount and the other GetAmount
            /// variants below do the same, so any change in which field is summed must be made in
            /// each of them.
            /// </summary>
            internal decimal GetAmount(CostItem2 h)
            {
                return h.Fl;
            }

            /// <summary>
            /// Single-code test. IsPrimaryCodeForLink and IsPrimaryCodeForGroup use the same lookup
            /// id, and the three must stay in step.
            /// </summary>
            internal bool IsPrimaryCode(CostItem2 h)
            {
                return h.FyBh == StringTable.StringLookup.GetString(120828);
            }

            internal decimal GetUnitAmount(CostItem2 h)
            {
                return h.Fl;
            }

            internal bool IsSecondaryCode(CostItem2 h)
            {
                return h.FyBh == StringTable.StringLookup.GetString(156750);
            }

            internal decimal GetSubtotal(CostItem2 h)
            {
                return h.Fl;
            }

            /// <summary>
            /// True only when Fbcch is exactly zero. HasNoChildItems below applies the identical
            /// test.
            /// </summary>
            internal bool HasNoItems(CostItem3 h)
            {
                return h.Fbcch == 0;
            }

            /// <summary>
            /// Five-way FyBh membership test, built the same way as IsNotListedCode but against a
            /// separate set of ids.
            /// </summary>
            internal bool IsExcludedGroupCode(CostItem2 h)
            {
                return h.FyBh == StringTable.StringLookup.GetString(175278)
                    || h.FyBh == StringTable.StringLookup.GetString(120198)
                    || h.FyBh == StringTable.StringLookup.GetString(175288)
                    || h.FyBh == StringTable.StringLookup.GetString(120268)
                    || h.FyBh == StringTable.StringLookup.GetString(175298);
            }

            internal decimal GetTotalAmount(CostItem2 h)
            {
                return h.Fl;
            }

            internal bool IsPrimaryCodeForLink(CostItem2 h)
            {
                return h.FyBh == StringTable.StringLookup.GetString(120828);
            }

            internal decimal GetAmountForLink(CostItem2 h)
            {
                return h.Fl;
            }

            internal bool IsSecondaryCodeForLink(CostItem2 h)
            {
                return h.FyBh == StringTable.StringLookup.GetString(156750);
            }

            internal decimal GetAmountForGroup(CostItem2 h)
            {
                return h.Fl;
            }

            internal bool HasNoChildItems(CostItem3 h)
            {
                return h.Fbcch == 0;
            }

            internal bool IsPrimaryCodeForGroup(CostItem2 h)
            {
                return h.FyBh == StringTable.StringLookup.GetString(120828);
            }

            internal decimal GetAmountForSet(CostItem2 h)
            {
                return h.Fl;
            }

            internal bool IsSecondaryCodeForGroup(CostItem2 h)
            {
                return h.FyBh == StringTable.StringLookup.GetString(156750);
            }

            internal decimal GetAmountForTotal(CostItem2 h)
            {
                return h.Fl;
            }

            /// <summary>
            /// Projects a CostItem to Bh, Mc, Dw, Dej, RcjLb, RcjLbMx. ToRcjSummary2 projects an
            /// RcjRecord to the same fields in the same order, so the two results line up position
            /// by position when used as matching keys.
            /// </summary>
            internal JoinResult<string, string, string, decimal, int, int> ToNodeSummary(CostItem c)
            {
                return new JoinResult<string, string, string, decimal, int, int>(c.Bh, c.Mc, c.Dw, c.Dej, c.RcjLb, c.RcjLbMx);
            }

            internal JoinResult<string, string, string, decimal, int, int> ToRcjSummary2(RcjRecord c1)
            {
                return new JoinResult<string, string, string, decimal, int, int>(c1.Bh, c1.Mc, c1.Dw, c1.Dej, c1.RcjLb, c1.RcjLbMx);
            }

            /// <summary>
            /// Keeps both matched records together so later filters can inspect the CostItem side
            /// (a.c) and the RcjRecord side (a.c1).
            /// </summary>
            internal DezcRcjLinkPair<CostItem, RcjRecord> PairNodes(CostItem c, RcjRecord c1)
            {
                return new DezcRcjLinkPair<CostItem, RcjRecord>(c, c1);
            }

            internal bool IsLeafLevelTwoEligible(DezcRcjLinkPair<CostItem, RcjRecord> a)
            {
                // Requires RcjLb 2, IsChaiFen false, and DeParent.Zmlb equal to a looked-up
                // string. DeParent must be non-null here or the access throws. In the ancestor
                // test && binds tighter than ||, so it reads PbParent == null ||
                // (PbParent.IsChaiFen && (grandparent == null || grandparent.IsChaiFen)). For
                // example, a parent flagged IsChaiFen with no grandparent passes, and an unflagged
                // parent fails. Short-circuiting keeps the null parent from being dereferenced.
                // Ancestors above the grandparent are not examined.
                return a.c.RcjLb == 2
                    && !a.c.IsChaiFen
                    && a.c.DeParent.Zmlb == StringTable.StringLookup.GetString(70732)
                    && (a.c.PbParent == null || a.c.PbParent.IsChaiFen && (a.c.PbParent.PbParent == null || a.c.PbParent.PbParent.IsChaiFen));
            }

            internal CostItem GetPairNode(DezcRcjLinkPair<CostItem, RcjRecord> a)
            {
                return a.c;
            }

            internal JoinResult<string, string, string, decimal, int, int> ToNodeSummaryCopy(CostItem c)
            {
                return new JoinResult<string, string, string, decimal, int, int>(c.Bh, c.Mc, c.Dw, c.Dej, c.RcjLb, c.RcjLbMx);
            }

            internal JoinResult<string, string, string, decimal, int, int> ToRcjSummaryCopy(RcjRecord c1)
            {
                return new JoinResult<string, string, string, decimal, int, int>(c1.Bh, c1.Mc, c1.Dw, c1.Dej, c1.RcjLb, c1.RcjLbMx);
            }

            internal DezcRcjLinkPair<CostItem, RcjRecord> PairNodesCopy(CostItem c, RcjRecord c1)
            {
                return new DezcRcjLinkPair<CostItem, RcjRecord>(c, c1);
            }

            /// <summary>
            /// Same level-2 and ancestor rules as above, but it checks RcjLbMx (1 or 2) instead of
            /// DeParent.Zmlb. For example, RcjLbMx 4 is rejected here and handled by
            /// IsLevelTwoWithModeFour.
            /// </summary>
            internal bool IsLevelTwoWithMinorMode(DezcRcjLinkPair<CostItem, RcjRecord> a)
            {
                return a.c.RcjLb == 2
                    && !a.c.IsChaiFen
                    && (a.c.RcjLbMx == 1 || a.c.RcjLbMx == 2)
                    && (a.c.PbParent == null || a.c.PbParent.IsChaiFen && (a.c.PbParent.PbParent == null || a.c.PbParent.PbParent.IsChaiFen));
            }

            internal CostItem GetPairDezc(DezcRcjLinkPair<CostItem, RcjRecord> a)
            {
                return a.c;
            }

            internal CodeKey<decimal, string, string, string> ToPriceItem(CostItem c)
            {
                // Builds the display name from Mc and Gg. If Gg is exactly "", the result is Mc
                // alone. Otherwise it is Mc, then the looked-up separator, then Gg. A null Gg is
                // not equal to "", so it takes the second branch and concatenates as empty,
                // leaving Mc followed by the separator. Xxj goes in the first slot.
                return new CodeKey<decimal, string, string, string>(c.Xxj, c.Bh, c.Gg == "" ? c.Mc : c.Mc + StringTable.StringLookup.GetString(18458) + c.Gg, c.Dw);
            }

            /// <summary>
            /// Mirrors ToPriceItem for the CostJpclbItem side, with Dj in the first slot and Mc
            /// used without any Gg suffix.
            /// </summary>
            internal CodeKey<decimal, string, string, string> ToPriceItemFromJpclb(CostJpclbItem c1)
            {
                return new CodeKey<decimal, string, string, string>(c1.Dj, c1.Bh, c1.Mc, c1.Dw);
            }

            internal DezcRcjLinkPair<CostItem, CostJpclbItem> PairWithJpclb(CostItem c, CostJpclbItem c1)
            {
                return new DezcRcjLinkPair<CostItem, CostJpclbItem>(c, c1);
            }

            /// <summary>
            /// Checks only RcjLb 2 and RcjLbMx 1 or 2. Unlike the RcjRecord pair filters, it
            /// applies no IsChaiFen or ancestor test.
            /// </summary>
            internal bool IsLevelTwoMatchedJpclb(DezcRcjLinkPair<CostItem, CostJpclbItem> a)
            {
                return a.c.RcjLb == 2 && (a.c.RcjLbMx == 1 || a.c.RcjLbMx == 2);
            }

            internal CostItem GetJpclbPairDezc(DezcRcjLinkPair<CostItem, CostJpclbItem> a)
            {
                return a.c;
            }

            internal JoinResult<string, string, string, decimal, int, int> ToNodeSummaryAlt(CostItem c)
            {
                return new JoinResult<string, string, string, decimal, int, int>(c.Bh, c.Mc, c.Dw, c.Dej, c.RcjLb, c.RcjLbMx);
            }

            internal JoinResult<string, string, string, decimal, int, int> ToRcjSummaryAlt(RcjRecord c1)
            {
                return new JoinResult<string, string, string, decimal, int, int>(c1.Bh, c1.Mc, c1.Dw, c1.Dej, c1.RcjLb, c1.RcjLbMx);
            }

            internal DezcRcjLinkPair<CostItem, RcjRecord> PairNodesAlt(CostItem c, RcjRecord c1)
            {
                return new DezcRcjLinkPair<CostItem, RcjRecord>(c, c1);
            }

            /// <summary>
            /// Level-3 counterpart of the pair filters. It accepts RcjLbMx 3 or 0 and applies the
            /// same IsChaiFen and two-level ancestor rules.
            /// </summary>
            internal bool IsLevelThreeEligible(DezcRcjLinkPair<CostItem, RcjRecord> a)
            {
                return a.c.RcjLb == 3
                    && !a.c.IsChaiFen
                    && (a.c.RcjLbMx == 3 || a.c.RcjLbMx == 0)
                    && (a.c.PbParent == null || a.c.PbParent.IsChaiFen && (a.c.PbParent.PbParent == null || a.c.PbParent.PbParent.IsChaiFen));
            }

            internal CostItem GetPairDezcB(DezcRcjLinkPair<CostItem, RcjRecord> a)
            {
                return a.c;
            }

            internal JoinResult<string, string, string, decimal, int, int> ToNodeSummaryB(CostItem c)
            {
                return new JoinResult<string, string, string, decimal, int, int>(c.Bh, c.Mc, c.Dw, c.Dej, c.RcjLb, c.RcjLbMx);
            }

            internal JoinResult<string, string, string, decimal, int, int> ToRcjSummaryB(RcjRecord c1)
            {
                return new JoinResult<string, string, string, decimal, int, int>(c1.Bh, c1.Mc, c1.Dw, c1.Dej, c1.RcjLb, c1.RcjLbMx);
            }

            internal DezcRcjLinkPair<CostItem, RcjRecord> PairNodesB(CostItem c, RcjRecord c1)
            {
                return new DezcRcjLinkPair<CostItem, RcjRecord>(c, c1);
            }

            /// <summary>
            /// Level-2 pairs whose RcjLbMx is exactly 4, with the shared IsChaiFen and ancestor
            /// rules.
            /// </summary>
            internal bool IsLevelTwoWithModeFour(DezcRcjLinkPair<CostItem, RcjRecord> a)
            {
                return a.c.RcjLb == 2
                    && !a.c.IsChaiFen
                    && a.c.RcjLbMx == 4
                    && (a.c.PbParent == null || a.c.PbParent.IsChaiFen && (a.c.PbParent.PbParent == null || a.c.PbParent.PbParent.IsChaiFen));
            }

            internal CostItem GetPairDezcC(DezcRcjLinkPair<CostItem, RcjRecord> a)
            {
                return a.c;
            }

            internal JoinResult<string, string, string, decimal, int, int> ToNodeSummaryC(CostItem c)
            {
                return new JoinResult<string, string, string, decimal, int, int>(c.Bh, c.Mc, c.Dw, c.Dej, c.RcjLb, c.RcjLbMx);
            }

            internal JoinResult<string, string, string, decimal, int, int> ToRcjSummaryC(RcjRecord c1)
            {
                return new JoinResult<string, string, string, decimal, int, int>(c1.Bh, c1.Mc, c1.Dw, c1.Dej, c1.RcjLb, c1.RcjLbMx);
            }

            internal DezcRcjLinkPair<CostItem, RcjRecord> PairNodesC(CostItem c, RcjRecord c1)
            {
                return new DezcRcjLinkPair<CostItem, RcjRecord>(c, c1);
            }

            /// <summary>
            /// Unlike the other pair filters, this one tests the RcjRecord side (c1) through IsJg
            /// and ignores the CostItem entirely.
            /// </summary>
            internal bool IsJgPair(DezcRcjLinkPair<CostItem, RcjRecord> a)
            {
                return a.c1.IsJg;
            }

            internal CostItem GetPairDezcD(DezcRcjLinkPair<CostItem, RcjRecord> a)
            {
                return a.c;
            }

            /// <summary>
            /// Level-1 items whose Dw differs from both looked-up strings. A null Dw passes,
            /// because it is unequal to each of them.
            /// </summary>
            internal bool IsLevelOneNotExcluded(CostItem h)
            {
                return h.RcjLb == 1
                    && h.Dw != StringTable.StringLookup.GetString(44336)
                    && h.Dw != StringTable.StringLookup.GetString(60182);
            }

            /// <summary>
            /// Stricter than IsLevelThreeEligible: besides excluding the two Dw strings, it accepts
            /// RcjLbMx 0 only, not 3.
            /// </summary>
            internal bool IsLevelThreeNotExcluded(CostItem h)
            {
                return h.RcjLb == 3
                    && h.Dw != StringTable.StringLookup.GetString(44336)
                    && h.Dw != StringTable.StringLookup.GetString(60182)
                    && h.RcjLbMx == 0;
            }

            /// <summary>
            /// Combines the Dw exclusion with the level-2, IsChaiFen and ancestor rules. It has no
            /// DeParent check, so items without a DeParent are safe here.
            /// </summary>
            internal bool IsLevelTwoNotExcluded(CostItem c)
            {
                return c.RcjLb == 2
                    && c.Dw != StringTable.StringLookup.GetString(44336)
                    && c.Dw != StringTable.StringLookup.GetString(60182)
                    && !c.IsChaiFen
                    && (c.PbParent == null || c.PbParent.IsChaiFen && (c.PbParent.PbParent == null || c.PbParent.PbParent.IsChaiFen));
            }

            /// <summary>
            /// Tests only RcjLb on an RcjRecord. Unlike the CostItem filters, it applies no Dw or
            /// ancestor condition.
            /// </summary>
            internal bool IsLevelOneRcj(RcjRecord h)
            {
                return h.RcjLb == 1;
            }

            internal JoinResult<string, string, string, decimal, int, int> ToNodeSummaryD(CostItem c)
            {
                return new JoinResult<string, string, string, decimal, int, int>(c.Bh, c.Mc, c.Dw, c.Dej, c.RcjLb, c.RcjLbMx);
            }

            internal JoinResult<string, string, string, decimal, int, int> ToRcjSummaryD(RcjRecord c1)
            {
                return new JoinResult<string, string, string, decimal, int, int>(c1.Bh, c1.Mc, c1.Dw, c1.Dej, c1.RcjLb, c1.RcjLbMx);
            }

            internal DezcRcjLinkPair<CostItem, RcjRecord> PairNodesD(CostItem c, RcjRecord c1)
            {
                return new DezcRcjLinkPair<CostItem, RcjRecord>(c, c1);
            }

            /// <summary>
            /// Same condition as IsLeafLevelTwoEligible, including the DeParent.Zmlb requirement.
            /// It is paired with GetPairRcj, so the surviving pairs yield their RcjRecord rather
            /// than their CostItem.
            /// </summary>
            internal bool IsLevelTwoPairEligible(DezcRcjLinkPair<CostItem, RcjRecord> a)
            {
                return a.c.RcjLb == 2
                    && !a.c.IsChaiFen
                    && a.c.DeParent.Zmlb == StringTable.StringLookup.GetString(70732)
                    && (a.c.PbParent == null || a.c.PbParent.IsChaiFen && (a.c.PbParent.PbParent == null || a.c.PbParent.PbParent.IsChaiFen));
            }

            /// <summary>
            /// Returns the RcjRecord side (c1). The other pair getters in this class all return the
            /// CostItem side.
            /// </summary>
            internal RcjRecord GetPairRcj(DezcRcjLinkPair<CostItem, RcjRecord> a)
            {
                return a.c1;
            }

            internal JoinResult<string, string, string, decimal, int, int> ToNodeSummaryE(CostItem c)
            {
                return new JoinResult<string, string, string, decimal, int, int>(c.Bh, c.Mc, c.Dw, c.Dej, c.RcjLb, c.RcjLbMx);
            }

            internal JoinResult<string, string, string, decimal, int, int> ToRcjSummaryE(RcjRecord c1)
            {
                return new JoinResult<string, string, string, decimal, int, int>(c1.Bh, c1.Mc, c1.Dw, c1.Dej, c1.RcjLb, c1.RcjLbMx);
            }

            internal DezcRcjLinkPair<CostItem, RcjRecord> PairNodesE(CostItem c, RcjRecord c1)
            {
                return new DezcRcjLinkPair<CostItem, RcjRecord>(c, c1);
            }

            /// <summary>
            /// Identical condition to IsLevelThreeEligible, kept for the E-suffixed set of
            /// projections.
            /// </summary>
            internal bool IsLevelThreeMinorMode(DezcRcjLinkPair<CostItem, RcjRecord> a)
            {
                return a.c.RcjLb == 3
                    && !a.c.IsChaiFen
                    && (a.c.RcjLbMx == 3 || a.c.RcjLbMx == 0)
                    && (a.c.PbParent == null || a.c.PbParent.IsChaiFen && (a.c.PbParent.PbParent == null || a.c.PbParent.PbParent.IsChaiFen));
            }

            internal CostItem GetPairDezcE(DezcRcjLinkPair<CostItem, RcjRecord> a)
            {
                return a.c;
            }

            /// <summary>
            /// RcjRecord counterpart of the level-2 RcjLbMx 1-or-2 test. It has no IsChaiFen or
            /// parent checks, since it inspects the record alone.
            /// </summary>
            internal bool IsLevelTwoRcjMinor(RcjRecord h)
            {
                return h.RcjLb == 2 && (h.RcjLbMx == 1 || h.RcjLbMx == 2);
            }
        }
    }
}
