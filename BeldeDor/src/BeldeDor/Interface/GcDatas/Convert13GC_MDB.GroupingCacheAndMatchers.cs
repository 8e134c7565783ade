/*
 * Parses XML template entries and classifies ZaoJia_GC_Dezc records, so that the conversion code
 * can filter, group and sum them with LINQ. GroupingCache sorts records by RcjLb, RcjLbMx, Dw,
 * their PbParent/Children links and IsChaiFen. It groups them on a composite key built from Bh,
 * Mc, Dw, Dej and Xxj, and sums amounts that are each rounded to six decimals. The matcher classes
 * hold a captured group or record, so that one instance method can be passed as a predicate to
 * find the ZaoJia_GC_RcjHz entries with the same key. The field of each matcher or filter must be
 * assigned before its method runs, because the method reads it on every call.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Aspose.Cells;
using Beldedor.Lock;
using BeldeDor.WPF.ConvertData;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Models;
using StringResources;

namespace BeldeDor.Interface.GcDatas
{
    public partial class Convert13GC_MDB
    {
        private sealed partial class GcConvertContext
        {
            /// <summary>
            /// Must be set before MatchMuban is used, because MatchMuban calls ParseCategoryText on
            /// it.
            /// </summary>
            public Convert13GC_MDB Owner;
            public string strZY;
            public string strJJFF;

            /// <summary>
            /// Accepts a template only when all three parts agree: ZyMark equals the parsed
            /// category of strZY, Jjff equals strJJFF exactly, and DiquMark equals one fixed
            /// decoded string.
            /// </summary>
            internal bool MatchMuban(MubanList h)
            {
                return h.ZyMark == Owner.ParseCategoryText(strZY) && h.Jjff == strJJFF && h.DiquMark == StringDecoder.i9TTtrkJO(908);
            }
        }

        /// <summary>
        /// Holds the record classifiers and group selectors used in the LINQ queries, all on one
        /// shared Instance. The static delegate fields cache bound methods so the same delegate
        /// object is reused across queries.
        /// </summary>
        [Serializable]
        private sealed class GroupingCache
        {
            public static readonly GroupingCache Instance = new GroupingCache();
            /// <summary>
            /// Static delegate slots; the GroupSum methods below fill DezcSubtotal,
            /// DezcLevelAmount, DezcFlagAmount, DezcFlagAmountAlt and DezcDeepAmount on first use
            /// with the ??= pattern.
            /// </summary>
            public static Func<XElement, MubanList> MubanParser;
            public static Func<CostCategory, bool> ZhysHasNoParentIndex;
            public static Predicate<CostCategory> ZhysHasParentIndex;
            public static Predicate<CostCategory> ZhysHasParentIndexAlt;
            public static Func<CostCategory, bool> ZhysContainsMarker;
            public static Func<CostCategory, bool> ZhysHasText;
            public static Func<CostCategory, string> ZhysTextSelector;
            public static Func<ZaoJia_GC_RcjHz, bool> RcjHzNeedsFill;
            public static Func<ZaoJia_GC_Dezc, bool> DezcRootLeaf;
            public static Func<ZaoJia_GC_Dezc, GroupKey<string, string, string, decimal, decimal>> DezcGroupKey;
            public static Func<ZaoJia_GC_Dezc, decimal> DezcSubtotal;
            public static Func<IGrouping<GroupKey<string, string, string, decimal, decimal>, ZaoJia_GC_Dezc>, GroupSum<GroupKey<string, string, string, decimal, decimal>, decimal>> GroupSumSelector;
            public static Func<ZaoJia_GC_Dezc, bool> DezcFlaggedRoot;
            public static Func<ZaoJia_GC_Dezc, bool> DezcLeafTypeTwo;
            public static Func<ZaoJia_GC_Dezc, GroupKeyWithLevel<string, string, string, decimal, decimal, int>> DezcLevelKey;
            public static Func<ZaoJia_GC_Dezc, decimal> DezcLevelAmount;
            public static Func<IGrouping<GroupKeyWithLevel<string, string, string, decimal, decimal, int>, ZaoJia_GC_Dezc>, GroupSum<GroupKeyWithLevel<string, string, string, decimal, decimal, int>, decimal>> LevelGroupSum;
            public static Func<ZaoJia_GC_Dezc, bool> DezcFlaggedTypeTwo;
            public static Func<ZaoJia_GC_Dezc, bool> DezcChildRoot;
            public static Func<ZaoJia_GC_Dezc, GroupKeyWithFlag<string, string, string, decimal, decimal, bool>> DezcFlagKey;
            public static Func<ZaoJia_GC_Dezc, decimal> DezcFlagAmount;
            public static Func<IGrouping<GroupKeyWithFlag<string, string, string, decimal, decimal, bool>, ZaoJia_GC_Dezc>, GroupSum<GroupKeyWithFlag<string, string, string, decimal, decimal, bool>, decimal>> FlagGroupSum;
            public static Func<ZaoJia_GC_Dezc, bool> DezcChildFlagless;
            public static Func<ZaoJia_GC_Dezc, GroupKeyWithFlag<string, string, string, decimal, decimal, bool>> DezcFlagKeyAlt;
            public static Func<ZaoJia_GC_Dezc, decimal> DezcFlagAmountAlt;
            public static Func<IGrouping<GroupKeyWithFlag<string, string, string, decimal, decimal, bool>, ZaoJia_GC_Dezc>, GroupSum<GroupKeyWithFlag<string, string, string, decimal, decimal, bool>, decimal>> FlagGroupSumAlt;
            public static Func<ZaoJia_GC_Dezc, bool> DezcNestedFlag;
            public static Func<ZaoJia_GC_Dezc, bool> DezcNestedPlain;
            public static Func<ZaoJia_GC_Dezc, bool> DezcDeepChild;
            public static Func<ZaoJia_GC_Dezc, GroupKeyWithLevel<string, string, string, decimal, decimal, int>> DezcDeepKey;
            public static Func<ZaoJia_GC_Dezc, decimal> DezcDeepAmount;
            public static Func<IGrouping<GroupKeyWithLevel<string, string, string, decimal, decimal, int>, ZaoJia_GC_Dezc>, GroupSum<GroupKeyWithLevel<string, string, string, decimal, decimal, int>, decimal>> DeepGroupSum;
            public static Func<ZaoJia_GC_Dezc, bool> DezcDeepLeaf;

            /// <summary>
            /// Jjff comes from the parent element, the other five values from the element itself.
            /// The element must have a parent, and every attribute must exist, or .Value throws
            /// NullReferenceException.
            /// </summary>
            internal MubanList ParseMubanList(XElement xelementMX)
            {
                return new MubanList
                {
                    Jjff = xelementMX.Parent.Attribute(StringDecoder.i9TTtrkJO(7800)).Value,
                    Mc = xelementMX.Attribute(StringDecoder.i9TTtrkJO(6366)).Value,
                    File = xelementMX.Attribute(StringDecoder.i9TTtrkJO(7816)).Value,
                    DekId = xelementMX.Attribute(StringDecoder.i9TTtrkJO(7828)).Value,
                    DiquMark = xelementMX.Attribute(StringDecoder.i9TTtrkJO(7842)).Value,
                    ZyMark = xelementMX.Attribute(StringDecoder.i9TTtrkJO(7862)).Value
                };
            }

            /// <summary>
            /// -1 is the only value tested; any other value, zero included, counts as present.
            /// </summary>
            internal bool HasNoFbcch(CostCategory h)
            {
                return h.Fbcch == -1;
            }

            internal bool HasFbcch(CostCategory h)
            {
                return h.Fbcch != -1;
            }

            internal bool IsLinked(CostCategory h)
            {
                return h.Fbcch != -1;
            }

            /// <summary>
            /// Throws if Zybj is null; callers can filter with HasText first. string.Contains
            /// compares ordinally.
            /// </summary>
            internal bool ContainsMarker(CostCategory h)
            {
                return h.Zybj.Contains(StringDecoder.i9TTtrkJO(7682));
            }

            internal bool HasText(CostCategory h)
            {
                return !string.IsNullOrEmpty(h.Zybj);
            }

            internal string GetText(CostCategory h)
            {
                return h.Zybj;
            }

            /// <summary>
            /// Selects summary rows whose RcjLb is not 1 and whose Sjfl is zero; decimal equality
            /// ignores scale, so 0.00 also counts as zero.
            /// </summary>
            internal bool IsPendingRcjHz(ZaoJia_GC_RcjHz h)
            {
                return h.RcjLb != 1 && h.Sjfl == decimal.Zero;
            }

            /// <summary>
            /// Selects RcjLb 1 records with neither a PbParent nor Children, IsChaiFen not tested,
            /// excluding two Dw values. It is disjoint from IsFlaggedRoot, which needs at least one
            /// link.
            /// </summary>
            internal bool IsRootLeaf(ZaoJia_GC_Dezc dezc)
            {
                return dezc.RcjLb == 1 && dezc.Dw != StringDecoder.i9TTtrkJO(5340) && dezc.Dw != StringDecoder.i9TTtrkJO(7878)
                    && dezc.PbParent == null && dezc.Children == null;
            }

            /// <summary>
            /// Key parts in order Bh, Mc, Dw, Dej, Xxj; records that agree on all five fall into
            /// one group.
            /// </summary>
            internal GroupKey<string, string, string, decimal, decimal> ToGroupKey(ZaoJia_GC_Dezc dezc)
            {
                return new GroupKey<string, string, string, decimal, decimal>(dezc.Bh, dezc.Mc, dezc.Dw, dezc.Dej, dezc.Xxj);
            }

            /// <summary>
            /// Sums SubtotalOf across the group. Each item is rounded before the sum, so the total
            /// can differ from rounding the raw sum.
            /// </summary>
            internal GroupSum<GroupKey<string, string, string, decimal, decimal>, decimal> ToGroupSum(IGrouping<GroupKey<string, string, string, decimal, decimal>, ZaoJia_GC_Dezc> g)
            {
                return new GroupSum<GroupKey<string, string, string, decimal, decimal>, decimal>(g.Key, g.Sum(DezcSubtotal ?? (DezcSubtotal = Instance.SubtotalOf)));
            }

            /// <summary>
            /// DeParent must be non-null. Example: Sjsl 0.1234567 and Sjgcl 3 give 0.3703701,
            /// stored as 0.370370.
            /// </summary>
            internal decimal SubtotalOf(ZaoJia_GC_Dezc h)
            {
                return MathExtension.Round(h.Sjsl * h.DeParent.Sjgcl, 6);
            }

            /// <summary>
            /// RcjLb 1 records that are not IsChaiFen and have a PbParent, or have Children but no
            /// PbParent. Records that are IsChaiFen and have any link match neither this nor
            /// IsRootLeaf.
            /// </summary>
            internal bool IsFlaggedRoot(ZaoJia_GC_Dezc dezc)
            {
                return dezc.RcjLb == 1 && dezc.Dw != StringDecoder.i9TTtrkJO(5340) && dezc.Dw != StringDecoder.i9TTtrkJO(7878)
                    && ((dezc.PbParent != null && !dezc.IsChaiFen) || (dezc.PbParent == null && dezc.Children != null && !dezc.IsChaiFen));
            }

            /// <summary>
            /// Same shape as IsRootLeaf but for RcjLb 2.
            /// </summary>
            internal bool IsLeafTypeTwo(ZaoJia_GC_Dezc dezc)
            {
                return dezc.RcjLb == 2 && dezc.Dw != StringDecoder.i9TTtrkJO(5340) && dezc.Dw != StringDecoder.i9TTtrkJO(7878)
                    && dezc.PbParent == null && dezc.Children == null;
            }

            /// <summary>
            /// Adds RcjLbMx as a sixth key part, so RcjLb 2 records that agree on the other five
            /// still split by RcjLbMx.
            /// </summary>
            internal GroupKeyWithLevel<string, string, string, decimal, decimal, int> ToLevelKey(ZaoJia_GC_Dezc dezc)
            {
                return new GroupKeyWithLevel<string, string, string, decimal, decimal, int>(dezc.Bh, dezc.Mc, dezc.Dw, dezc.Dej, dezc.Xxj, dezc.RcjLbMx);
            }

            /// <summary>
            /// Sums LevelAmountOf, the same per-item rounded product as SubtotalOf.
            /// </summary>
            internal GroupSum<GroupKeyWithLevel<string, string, string, decimal, decimal, int>, decimal> ToLevelGroupSum(IGrouping<GroupKeyWithLevel<string, string, string, decimal, decimal, int>, ZaoJia_GC_Dezc> g)
            {
                return new GroupSum<GroupKeyWithLevel<string, string, string, decimal, decimal, int>, decimal>(g.Key, g.Sum(DezcLevelAmount ?? (DezcLevelAmount = Instance.LevelAmountOf)));
            }

            internal decimal LevelAmountOf(ZaoJia_GC_Dezc h)
            {
                return MathExtension.Round(h.Sjsl * h.DeParent.Sjgcl, 6);
            }

            /// <summary>
            /// Same test as IsFlaggedRoot but for RcjLb 2.
            /// </summary>
            internal bool IsFlaggedTypeTwo(ZaoJia_GC_Dezc dezc)
            {
                return dezc.RcjLb == 2 && dezc.Dw != StringDecoder.i9TTtrkJO(5340) && dezc.Dw != StringDecoder.i9TTtrkJO(7878)
                    && ((dezc.PbParent != null && !dezc.IsChaiFen) || (dezc.PbParent == null && dezc.Children != null && !dezc.IsChaiFen));
            }

            /// <summary>
            /// The RcjLb 3, RcjLbMx 0 records with allowed Dw fall into four disjoint cases:
            /// PbParent null or not, times IsChaiFen true or false. This is the no-parent,
            /// IsChaiFen case.
            /// </summary>
            internal bool IsChildRoot(ZaoJia_GC_Dezc dezc)
            {
                return dezc.RcjLb == 3 && dezc.RcjLbMx == 0 && dezc.Dw != StringDecoder.i9TTtrkJO(5340) && dezc.Dw != StringDecoder.i9TTtrkJO(7878)
                    && dezc.PbParent == null && dezc.IsChaiFen;
            }

            /// <summary>
            /// IsChaiFen joins the key, so records that differ only in that flag are summed apart.
            /// </summary>
            internal GroupKeyWithFlag<string, string, string, decimal, decimal, bool> ToFlagKey(ZaoJia_GC_Dezc dezc)
            {
                return new GroupKeyWithFlag<string, string, string, decimal, decimal, bool>(dezc.Bh, dezc.Mc, dezc.Dw, dezc.Dej, dezc.Xxj, dezc.IsChaiFen);
            }

            internal GroupSum<GroupKeyWithFlag<string, string, string, decimal, decimal, bool>, decimal> ToFlagGroupSum(IGrouping<GroupKeyWithFlag<string, string, string, decimal, decimal, bool>, ZaoJia_GC_Dezc> g)
            {
                return new GroupSum<GroupKeyWithFlag<string, string, string, decimal, decimal, bool>, decimal>(g.Key, g.Sum(DezcFlagAmount ?? (DezcFlagAmount = Instance.FlagAmountOf)));
            }

            internal decimal FlagAmountOf(ZaoJia_GC_Dezc h)
            {
                return MathExtension.Round(h.Sjsl * h.DeParent.Sjgcl, 6);
            }

            /// <summary>
            /// The no-parent, not IsChaiFen case of the four RcjLb 3, RcjLbMx 0 cases.
            /// </summary>
            internal bool IsChildFlagless(ZaoJia_GC_Dezc dezc)
            {
                return dezc.RcjLb == 3 && dezc.RcjLbMx == 0 && dezc.Dw != StringDecoder.i9TTtrkJO(5340) && dezc.Dw != StringDecoder.i9TTtrkJO(7878)
                    && dezc.PbParent == null && !dezc.IsChaiFen;
            }

            internal GroupKeyWithFlag<string, string, string, decimal, decimal, bool> ToFlagKeyAlt(ZaoJia_GC_Dezc dezc)
            {
                return new GroupKeyWithFlag<string, string, string, decimal, decimal, bool>(dezc.Bh, dezc.Mc, dezc.Dw, dezc.Dej, dezc.Xxj, dezc.IsChaiFen);
            }

            internal GroupSum<GroupKeyWithFlag<string, string, string, decimal, decimal, bool>, decimal> ToFlagGroupSumAlt(IGrouping<GroupKeyWithFlag<string, string, string, decimal, decimal, bool>, ZaoJia_GC_Dezc> g)
            {
                return new GroupSum<GroupKeyWithFlag<string, string, string, decimal, decimal, bool>, decimal>(g.Key, g.Sum(DezcFlagAmountAlt ?? (DezcFlagAmountAlt = Instance.FlagAmountOfAlt)));
            }

            internal decimal FlagAmountOfAlt(ZaoJia_GC_Dezc h)
            {
                return MathExtension.Round(h.Sjsl * h.DeParent.Sjgcl, 6);
            }

            /// <summary>
            /// The has-parent, IsChaiFen case of the four RcjLb 3, RcjLbMx 0 cases.
            /// </summary>
            internal bool IsNestedFlag(ZaoJia_GC_Dezc dezc)
            {
                return dezc.RcjLb == 3 && dezc.RcjLbMx == 0 && dezc.Dw != StringDecoder.i9TTtrkJO(5340) && dezc.Dw != StringDecoder.i9TTtrkJO(7878)
                    && dezc.PbParent != null && dezc.IsChaiFen;
            }

            internal bool IsNestedPlain(ZaoJia_GC_Dezc dezc)
            {
                return dezc.RcjLb == 3 && dezc.RcjLbMx == 0 && dezc.Dw != StringDecoder.i9TTtrkJO(5340) && dezc.Dw != StringDecoder.i9TTtrkJO(7878)
                    && dezc.PbParent != null && !dezc.IsChaiFen;
            }

            /// <summary>
            /// RcjLb 3 records with nonzero RcjLbMx, exactly one ancestor, and that parent
            /// IsChaiFen.
            /// </summary>
            internal bool IsDeepChild(ZaoJia_GC_Dezc dezc)
            {
                return dezc.RcjLb == 3 && dezc.RcjLbMx != 0 && dezc.Dw != StringDecoder.i9TTtrkJO(5340) && dezc.Dw != StringDecoder.i9TTtrkJO(7878)
                    && dezc.PbParent != null && dezc.PbParent.PbParent == null && dezc.PbParent.IsChaiFen;
            }

            internal GroupKeyWithLevel<string, string, string, decimal, decimal, int> ToDeepKey(ZaoJia_GC_Dezc dezc)
            {
                return new GroupKeyWithLevel<string, string, string, decimal, decimal, int>(dezc.Bh, dezc.Mc, dezc.Dw, dezc.Dej, dezc.Xxj, dezc.RcjLbMx);
            }

            internal GroupSum<GroupKeyWithLevel<string, string, string, decimal, decimal, int>, decimal> ToDeepGroupSum(IGrouping<GroupKeyWithLevel<string, string, string, decimal, decimal, int>, ZaoJia_GC_Dezc> g)
            {
                return new GroupSum<GroupKeyWithLevel<string, string, string, decimal, decimal, int>, decimal>(g.Key, g.Sum(DezcDeepAmount ?? (DezcDeepAmount = Instance.DeepAmountOf)));
            }

            /// <summary>
            /// Multiplies through the parent and rounds after each step. Example: Sjsl 0.3333333
            /// and parent Sjsl 3 give 0.9999999, rounded to 1.000000; times Sjgcl 10 gives 10,
            /// where one rounding at the end would give 9.999999. PbParent and its DeParent must be
            /// non-null.
            /// </summary>
            internal decimal DeepAmountOf(ZaoJia_GC_Dezc h)
            {
                return MathExtension.Round(MathExtension.Round(h.Sjsl * h.PbParent.Sjsl, 6) * h.PbParent.DeParent.Sjgcl, 6);
            }

            /// <summary>
            /// Needs exactly two ancestors: a grandparent must exist and have no PbParent of its
            /// own. IsChaiFen is not tested here.
            /// </summary>
            internal bool IsDeepLeaf(ZaoJia_GC_Dezc dezc)
            {
                return dezc.RcjLb == 3 && dezc.Dw != StringDecoder.i9TTtrkJO(5340) && dezc.Dw != StringDecoder.i9TTtrkJO(7878)
                    && dezc.RcjLbMx != 0 && dezc.PbParent != null && dezc.PbParent.PbParent != null && dezc.PbParent.PbParent.PbParent == null;
            }
        }

        /// <summary>
        /// Ordinal substring tests of one attribute of element against a text field. The attribute
        /// must exist, and an empty attribute value matches every item, since IndexOf of an empty
        /// string returns 0.
        /// </summary>
        private sealed class ElementAttributeFilter
        {
            public XElement element;

            internal bool MatchesJsgs(UnitSummary h)
            {
                return h.Jsgs.IndexOf(element.Attribute(StringDecoder.i9TTtrkJO(7294)).Value, StringComparison.Ordinal) >= 0;
            }

            internal bool MatchesJsjc(CostCategory h)
            {
                return h.Jsjc.IndexOf(element.Attribute(StringDecoder.i9TTtrkJO(7294)).Value, StringComparison.Ordinal) >= 0;
            }

            internal bool MatchesJsjcQtxm(OtherItem h)
            {
                return h.Jsjc.IndexOf(element.Attribute(StringDecoder.i9TTtrkJO(7294)).Value, StringComparison.Ordinal) >= 0;
            }
        }

        private sealed class GroupKeyMatcher
        {
            public GroupSum<GroupKey<string, string, string, decimal, decimal>, decimal> result;

            /// <summary>
            /// Compares four of the key's five parts, leaving out Xxj, and accepts only RcjLb 1
            /// rows.
            /// </summary>
            internal bool MatchesGroupKey(ZaoJia_GC_RcjHz h)
            {
                return h.Bh == result.Key.Bh && h.Mc == result.Key.Mc && h.Dw == result.Key.Dw && h.Dej == result.Key.Dej && h.RcjLb == 1;
            }
        }

        private sealed class DezcKeyMatcher
        {
            public ZaoJia_GC_Dezc result;

            /// <summary>
            /// Same test as MatchesGroupKey, taken from a single record instead of a grouped key.
            /// </summary>
            internal bool MatchesDezcKey(ZaoJia_GC_RcjHz h)
            {
                return h.Bh == result.Bh && h.Mc == result.Mc && h.Dw == result.Dw && h.Dej == result.Dej && h.RcjLb == 1;
            }
        }

        private sealed class GroupLevelMatcher
        {
            public GroupSum<GroupKeyWithLevel<string, string, string, decimal, decimal, int>, decimal> result;

            /// <summary>
            /// Adds RcjLbMx to the comparison and accepts only RcjLb 2 rows, matching keys built by
            /// ToLevelKey or ToDeepKey.
            /// </summary>
            internal bool MatchesGroupLevel(ZaoJia_GC_RcjHz h)
            {
                return h.Bh == result.Key.Bh && h.Mc == result.Key.Mc && h.Dw == result.Key.Dw && h.Dej == result.Key.Dej
                    && h.RcjLbMx == result.Key.RcjLbMx && h.RcjLb == 2;
            }
        }

        private sealed class DezcLevelMatcher
        {
            public ZaoJia_GC_Dezc result;

            /// <summary>
            /// Record-based form of MatchesGroupLevel: RcjLbMx must agree and RcjLb must be 2.
            /// </summary>
            internal bool MatchesLevelKey(ZaoJia_GC_RcjHz h)
            {
                return h.Bh == result.Bh && h.Mc == result.Mc && h.Dw == result.Dw && h.Dej == result.Dej
                    && h.RcjLbMx == result.RcjLbMx && h.RcjLb == 2;
            }
        }

        private sealed partial class DirectKeyFilter
        {
            /// <summary>
            /// Holds a flag-keyed group sum for the predicate that reads it; assign it before that
            /// predicate runs.
            /// </summary>
            public GroupSum<GroupKeyWithFlag<string, string, string, decimal, decimal, bool>, decimal> result;
        }
    }
}
