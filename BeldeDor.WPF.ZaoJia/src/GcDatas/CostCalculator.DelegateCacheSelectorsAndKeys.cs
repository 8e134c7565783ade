/*
 * Holds the small selectors, predicates, rounding helpers and join-key builders that the cost
 * calculation uses as delegates in LINQ queries. Key builders come in pairs, one for each side of
 * a join. Both sides of a pair must build their key from the same fields in the same order, or the
 * join matches nothing. Per-row amounts multiply a unit price by Sjgcl and round each row to the
 * PreDeGLJ precision. Two predicates store a child matcher in a shared field on first use and
 * reuse it on later calls.
 */
using System.Collections.Generic;
using System.Linq;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Models;

namespace BeldeDor.WPF.ZaoJia.GcDatas
{
    public partial class CostCalculator
    {
        private sealed partial class DelegateCache
        {
            /// <summary>
            /// Provisional amount of a bill row: its Zgr times its quantity, rounded per row to the
            /// PreDeGLJ precision like the other per-row amounts below.
            /// </summary>
            internal decimal ComputeZgrSjgcl(CostItem3 h) => MathExtension.Round(h.Zgr * h.Sjgcl, GlobalZaoJia.gSet.SoftInfo.Precision.PreDeGLJ);

            /// <summary>
            /// Provisional-material rows and bill resources pair on price, code, name and unit, the
            /// fields the bill-resource flagging of CostCalculator.ResourceSummary joins on.
            /// </summary>
            internal CodeKey<decimal, string, string, string> CreateZgjclbNameRecord(GcZgjclRecord c1) => new CodeKey<decimal, string, string, string>(c1.Dej, c1.Bh, c1.Mc, c1.Dw);

            /// <summary>
            /// Bill-resource side of the join with CreateZgjclbNameRecord. The field order Dej, Bh,
            /// Mc, Dw must match that method exactly, or no rows will pair.
            /// </summary>
            internal CodeKey<decimal, string, string, string> CreateQdRcjPriceRecord(CostQdRcjItem c2) => new CodeKey<decimal, string, string, string>(c2.Dej, c2.Bh, c2.Mc, c2.Dw);

            /// <summary>
            /// Keeps both joined rows together, so the later filter can test the bill resource and
            /// the wrap step can pick it out.
            /// </summary>
            internal ItemPair<GcZgjclRecord, CostQdRcjItem> NewPair(GcZgjclRecord c1, CostQdRcjItem c2) => new ItemPair<GcZgjclRecord, CostQdRcjItem>(c1, c2);

            /// <summary>
            /// Keeps only pairs whose bill resource is a material row (RcjLb 2). Pairs with any
            /// other category are dropped before wrapping.
            /// </summary>
            internal bool HasRcjLbTwo(ItemPair<GcZgjclRecord, CostQdRcjItem> pair) => pair.c2.RcjLb == 2;

            /// <summary>
            /// Only the bill-resource side goes forward; the provisional record is left behind at
            /// this point.
            /// </summary>
            internal DezcLink<CostQdRcjItem> WrapQdRcj2(ItemPair<GcZgjclRecord, CostQdRcjItem> pair) => new DezcLink<CostQdRcjItem>(pair.c2);

            /// <summary>
            /// IsNotSb and IsSb split the records on IsSb, so every record falls into exactly one
            /// of the two Hj selections.
            /// </summary>
            internal bool IsNotSb(GcZgjclRecord h) => !h.IsSb;

            internal decimal SelectHj(GcZgjclRecord h) => h.Hj;

            internal bool IsSb(GcZgjclRecord h) => h.IsSb;

            internal decimal SelectHjForSum(GcZgjclRecord h) => h.Hj;

            /// <summary>
            /// Keeps rows with Fbcch 0. The variants B to E below apply the same test, each placed
            /// beside the amount helper it goes with.
            /// </summary>
            internal bool IsFbcchZero3(CostItem3 zhys) => zhys.Fbcch == 0;

            /// <summary>
            /// Rounds each row before any later sum. For example, with Rgjj 12.345, Sjgcl 3 and a
            /// PreDeGLJ of 2, the row gives 37.035 and rounds to 37.04.
            /// </summary>
            internal decimal ComputeRgjjValue(CostItem3 h) => MathExtension.Round(h.Rgjj * h.Sjgcl, GlobalZaoJia.gSet.SoftInfo.Precision.PreDeGLJ);

            internal bool IsFbcchZeroB(CostItem3 zhys) => zhys.Fbcch == 0;

            /// <summary>
            /// The three prices are added before multiplying, so the row is rounded once on the
            /// combined amount rather than once per price.
            /// </summary>
            internal decimal ComputeFcjjZcjjSptjjValue(CostItem3 h) => MathExtension.Round((h.Fcjj + h.Zcjj + h.Sptjj) * h.Sjgcl, GlobalZaoJia.gSet.SoftInfo.Precision.PreDeGLJ);

            internal bool IsFbcchZeroC(CostItem3 zhys) => zhys.Fbcch == 0;

            internal decimal ComputeJxjjValue(CostItem3 h) => MathExtension.Round(h.Jxjj * h.Sjgcl, GlobalZaoJia.gSet.SoftInfo.Precision.PreDeGLJ);

            internal bool IsFbcchZeroD(CostItem3 zhys) => zhys.Fbcch == 0;

            internal decimal ComputeJxgValue(CostItem3 h) => MathExtension.Round(h.Jxg * h.Sjgcl, GlobalZaoJia.gSet.SoftInfo.Precision.PreDeGLJ);

            internal bool IsFbcchZeroE(CostItem3 zhys) => zhys.Fbcch == 0;

            internal decimal ComputeZhdjValue(CostItem3 h) => MathExtension.Round(h.Zhdj * h.Sjgcl, GlobalZaoJia.gSet.SoftInfo.Precision.PreDeGLJ);

            /// <summary>
            /// True for Zd rows with a nonzero Fbcch that have no children or at least one child
            /// with Fbcch 0. The Count check is needed because Any returns false on an empty list.
            /// The matcher is built from Instance on the first call, so Instance must be set by
            /// then.
            /// </summary>
            internal bool IsZdWithZeroChild(CostItem3 zhys)
            {
                return zhys.IsZd
                    && (zhys.Children.Any(ZeroChildMatcher ?? (ZeroChildMatcher = Instance.IsFbcchZeroChild)) || zhys.Children.Count == 0)
                    && zhys.Fbcch != 0;
            }

            internal bool IsFbcchZeroChild(CostItem3 h) => h.Fbcch == 0;

            internal decimal GetZhhj(CostItem3 h) => h.Zhhj;

            internal bool HasText(string h) => !string.IsNullOrEmpty(h);

            /// <summary>
            /// Needs both a nonzero Fbcch and a non-empty Jsgs; a null Jsgs counts as empty.
            /// </summary>
            internal bool HasFbcchAndJsgs(CostItem3 JsQd) => JsQd.Fbcch != 0 && !string.IsNullOrEmpty(JsQd.Jsgs);

            internal bool HasFbcchAndCode(CostItem3 JsQd) => JsQd.Fbcch != 0 && !string.IsNullOrEmpty(JsQd.Code);

            internal int GetJsxh(CostItem3 h) => h.Jsxh;

            internal bool HasJsxh(CostItem3 h) => h.Jsxh != 0;

            internal bool HasJsjc(CostItem3 h) => !string.IsNullOrEmpty(h.Jsjc);

            internal bool HasCode(CostItem3 h) => !string.IsNullOrEmpty(h.Code);

            internal string GetCode(CostItem3 h) => h.Code;

            internal int GetJsxhB(CostItem3 h) => h.Jsxh;

            /// <summary>
            /// Admits positive Fbcch and the single negative value -1. Zero and every other
            /// negative value are excluded.
            /// </summary>
            internal bool IsFbcchPositiveOrMinusOne(CostItem3 zhys) => zhys.Fbcch > 0 || zhys.Fbcch == -1;

            internal bool IsFbcchPositiveOrMinusOneB(CostItem3 zhys) => zhys.Fbcch > 0 || zhys.Fbcch == -1;

            internal bool HasFbcchAndJsgsB(CostItem3 h) => h.Fbcch != 0 && !string.IsNullOrEmpty(h.Jsgs);

            internal string GetCodeB(CostItem3 h) => h.Code;

            internal int GetJsxhC(CostItem3 h) => h.Jsxh;

            /// <summary>
            /// Compares Code with the text that StringTable returns for this id. A null Code never
            /// matches unless the lookup itself returns null.
            /// </summary>
            internal bool IsSpecialCode(CostItem3 h) => h.Code == StringTable.StringLookup.GetString(122170);

            internal bool IsFbcchMinusOne(CostItem3 h) => h.Fbcch == -1;

            internal bool HasCodeB(CostItem3 h) => !string.IsNullOrEmpty(h.Code);

            /// <summary>
            /// HasListFtMb lets empty lists be skipped. GetListFtMb and SelectFtMb then act as the
            /// collection and result selectors of a SelectMany that flattens the FtMb items.
            /// </summary>
            internal bool HasListFtMb(ZaoJia_GC_Ftmx mxList) => mxList.ListFtMb.Count > 0;

            internal IEnumerable<ZaoJia_GC_FtMb> GetListFtMb(ZaoJia_GC_Ftmx mxList) => mxList.ListFtMb;

            internal ZaoJia_GC_FtMb SelectFtMb(ZaoJia_GC_Ftmx mxList, ZaoJia_GC_FtMb mxitem) => mxitem;

            internal decimal GetFtJe2(ZaoJia_GC_FtMb h) => h.FtJe;

            /// <summary>
            /// Same flattening pattern as above, applied to the FtY lists.
            /// </summary>
            internal bool HasListFty(ZaoJia_GC_Ftmx mxList) => mxList.ListFty.Count > 0;

            internal IEnumerable<ZaoJia_GC_FtY> GetListFty(ZaoJia_GC_Ftmx mxList) => mxList.ListFty;

            internal ZaoJia_GC_FtY SelectFty(ZaoJia_GC_Ftmx mxList, ZaoJia_GC_FtY mxitem) => mxitem;

            internal decimal GetZhhjB(CostItem3 h) => h.Zhhj;

            internal decimal GetZhhjC(CostItem3 h) => h.Zhhj;

            internal int GetYsid2(CostItem3 h) => h.Ysid;

            internal int GetYsidB(CostItem3 h) => h.Ysid;

            internal int GetYsidC(CostItem3 h) => h.Ysid;

            internal int GetYsidD(CostItem3 h) => h.Ysid;

            internal int GetYsidE(CostItem3 h) => h.Ysid;

            /// <summary>
            /// Ysid grouping keys. Each GroupEntry keeps the key together with its grouping, so
            /// later steps can read both.
            /// </summary>
            internal IdKey<int> CreateDezcYsidKey(CostItem dezc) => new IdKey<int>(dezc.Ysid);

            internal GroupEntry<IdKey<int>, IGrouping<IdKey<int>, CostItem>> CreateDezcGroup(IGrouping<IdKey<int>, CostItem> g) => new GroupEntry<IdKey<int>, IGrouping<IdKey<int>, CostItem>>(g.Key, g);

            internal IdKey<int> CreateZhysYsidKey(CostItem3 zhys) => new IdKey<int>(zhys.Ysid);

            internal GroupEntry<IdKey<int>, IGrouping<IdKey<int>, CostItem3>> CreateZhysGroup(IGrouping<IdKey<int>, CostItem3> g) => new GroupEntry<IdKey<int>, IGrouping<IdKey<int>, CostItem3>>(g.Key, g);

            /// <summary>
            /// Groups by Ysid_Gl instead of Ysid.
            /// </summary>
            internal GlKey<int> CreateZhysYsidGlKey(CostItem3 zhys) => new GlKey<int>(zhys.Ysid_Gl);

            internal GroupEntry<GlKey<int>, IGrouping<GlKey<int>, CostItem3>> CreateZhysYsidGlGroup(IGrouping<GlKey<int>, CostItem3> g) => new GroupEntry<GlKey<int>, IGrouping<GlKey<int>, CostItem3>>(g.Key, g);

            internal IdKey<int> CreateMbgjYsidKey(ZaoJia_GC_Mbgj zhys) => new IdKey<int>(zhys.Ysid);

            internal GroupEntry<IdKey<int>, IGrouping<IdKey<int>, ZaoJia_GC_Mbgj>> CreateMbgjGroup(IGrouping<IdKey<int>, ZaoJia_GC_Mbgj> g) => new GroupEntry<IdKey<int>, IGrouping<IdKey<int>, ZaoJia_GC_Mbgj>>(g.Key, g);

            internal CostItem3 Identity2(CostItem3 zhys) => zhys;

            internal bool IsFbcchMinusOneB(CostItem3 zhys) => zhys.Fbcch == -1;

            /// <summary>
            /// Picks rows whose Fbcch differs from NewFbcch.
            /// </summary>
            internal bool IsFbcchNotNewFbcch(CostItem3 zhys) => zhys.Fbcch != zhys.NewFbcch;

            /// <summary>
            /// The children are scanned before Qfid is checked. The test uses its own cached
            /// matcher field, separate from the one in IsZdWithZeroChild.
            /// </summary>
            internal bool HasZeroChildAndZeroQfid(CostItem3 zhys) => zhys.Children.Any(ZeroChildChecker ?? (ZeroChildChecker = Instance.IsFbcchZeroG)) && zhys.Qfid == 0;

            internal bool IsFbcchZeroG(CostItem3 h) => h.Fbcch == 0;

            internal bool IsFbcchZeroH(CostItem3 h) => h.Fbcch == 0;

            internal bool IsFbcchPositive(CostItem3 zhys) => zhys.Fbcch > 0;

            internal bool HasXmlb2(CostItem3 h) => !string.IsNullOrEmpty(h.Xmlb);

            internal bool IsZhmcEmpty2(CostItem3 zhys) => string.IsNullOrEmpty(zhys.Zhmc);

            internal bool HasNoDeParent2(CostItem h) => h.DeParent == null;

            /// <summary>
            /// Needs a positive Ysid_Gl and excludes rows with Fbcch 6.
            /// </summary>
            internal bool HasYsidGlAndNotSix(CostItem3 zhys) => zhys.Ysid_Gl > 0 && zhys.Fbcch != 6;

            internal int GetYsidMbgj(ZaoJia_GC_Mbgj p) => p.Ysid;

            /// <summary>
            /// Sums Gcl within one grouping. For example, two rows with key 7 and Gcl 2.5 and 1.5
            /// give the pair (7, 4.0).
            /// </summary>
            internal IntDecimalPair<int, decimal> CreateGclSumGroup(IGrouping<int, ZaoJia_GC_Mbgj> g) => new IntDecimalPair<int, decimal>(g.Key, g.Select(AmountSelector2 ?? (AmountSelector2 = Instance.GetGcl2)).Sum());

            internal decimal GetGcl2(ZaoJia_GC_Mbgj o) => o.Gcl;

            internal bool IsQdlbZeroOrOneAndFbcchZero(CostItem3 zhys) => (zhys.Qdlb == 0 || zhys.Qdlb == 1) && zhys.Fbcch == 0;

            /// <summary>
            /// Applies to Qdlb 0 or 1 with Fbcch from 1 to 9. The rows that have a nonzero Yssl or
            /// IsBzj set are kept here.
            /// </summary>
            internal bool ComputeYsslNonZeroOrBzj(CostItem3 zhys)
            {
                return (zhys.Qdlb == 0 || zhys.Qdlb == 1)
                    && zhys.Fbcch > 0 && zhys.Fbcch < 10
                    && (zhys.Yssl != 0m || zhys.IsBzj);
            }

            /// <summary>
            /// The complement of ComputeYsslNonZeroOrBzj within the same Qdlb and Fbcch range. For
            /// example, a row with Yssl 0 and IsBzj false lands here and not there.
            /// </summary>
            internal bool ComputeYsslZeroAndNotBzj(CostItem3 zhys)
            {
                return (zhys.Qdlb == 0 || zhys.Qdlb == 1)
                    && zhys.Fbcch > 0 && zhys.Fbcch < 10
                    && zhys.Yssl == 0m && !zhys.IsBzj;
            }

            /// <summary>
            /// Adds GcDataInitial.IsLittleQd to the conditions of ComputeYsslZeroAndNotBzj. Because
            /// it is evaluated last, only rows that already pass those conditions are checked by
            /// it.
            /// </summary>
            internal bool IsLittleQdMatch(CostItem3 zhys) => (zhys.Qdlb == 0 || zhys.Qdlb == 1) && (zhys.Fbcch > 0 && zhys.Fbcch < 10 && zhys.Yssl == 0m && !zhys.IsBzj) && GcDataInitial.IsLittleQd(zhys, false);

            /// <summary>
            /// Matches Fbcch 0 rows that sit under a parent.
            /// </summary>
            internal bool HasParentZero(CostItem3 zhys) => zhys.Fbcch == 0 && zhys.Parent != null;

            /// <summary>
            /// Covers categories 1 and 2, plus category 3 only when IsChaiFen is false.
            /// </summary>
            internal bool IsChaiFenOrRcj(CostItem dezc) => dezc.RcjLb == 1 || dezc.RcjLb == 2 || (dezc.RcjLb == 3 && !dezc.IsChaiFen);

            /// <summary>
            /// This key also carries IsChaiFen, RcjLb and RcjLbMx. A line with the same code, name,
            /// unit and price therefore pairs with a summary row only if its category and
            /// sub-category match too.
            /// </summary>
            internal LockKey<decimal, string, string, string, bool, int, int> ToTupleDezc(CostItem c1) => new LockKey<decimal, string, string, string, bool, int, int>(c1.Dej, c1.Bh, c1.Mc, c1.Dw, c1.IsChaiFen, c1.RcjLb, c1.RcjLbMx);

            internal LockKey<decimal, string, string, string, bool, int, int> ToTupleRcjHz(RcjRecord c2) => new LockKey<decimal, string, string, string, bool, int, int>(c2.Dej, c2.Bh, c2.Mc, c2.Dw, c2.IsChaiFen, c2.RcjLb, c2.RcjLbMx);

            /// <summary>
            /// Only the summary row is kept in the link.
            /// </summary>
            internal DezcLink<RcjRecord> WrapRcjHz(CostItem c1, RcjRecord c2) => new DezcLink<RcjRecord>(c2);

            internal LockKey<decimal, string, string, string, bool, int, int> ToTupleDezcB(CostItem c1) => new LockKey<decimal, string, string, string, bool, int, int>(c1.Dej, c1.Bh, c1.Mc, c1.Dw, c1.IsChaiFen, c1.RcjLb, c1.RcjLbMx);

            internal LockKey<decimal, string, string, string, bool, int, int> ToTupleRcjHzB(RcjRecord c2) => new LockKey<decimal, string, string, string, bool, int, int>(c2.Dej, c2.Bh, c2.Mc, c2.Dw, c2.IsChaiFen, c2.RcjLb, c2.RcjLbMx);

            internal DezcLink<RcjRecord> WrapRcjHzB(CostItem c1, RcjRecord c2) => new DezcLink<RcjRecord>(c2);

            // The delegates of ApplyDezcFlags (CostCalculator.ConsumptionAndFlags): quota lines are paired with the provisional
            // and client-supplied material lists on price, code, name and unit, and with the locked summary rows
            // on code, name, unit, price, category and sub-category, the keys the bill-resource flagging of
            // CostCalculator.ResourceSummary uses. Materials (category 2) and the material parts of machines (category 3
            // with a sub-category) carry the provisional and supplied flags.
            internal bool IsLevel2Or3WithMx(CostItem dezc) => dezc.RcjLb == 2 || (dezc.RcjLb == 3 && dezc.RcjLbMx != 0);

            /// <summary>
            /// The provisional list and the quota line build their keys in the same Dej, Bh, Mc, Dw
            /// order.
            /// </summary>
            internal CodeKey<decimal, string, string, string> ToItemEntryZgjclb(GcZgjclRecord c1) => new CodeKey<decimal, string, string, string>(c1.Dej, c1.Bh, c1.Mc, c1.Dw);

            internal CodeKey<decimal, string, string, string> ToItemEntryDezc(CostItem c2) => new CodeKey<decimal, string, string, string>(c2.Dej, c2.Bh, c2.Mc, c2.Dw);

            internal ItemPair<GcZgjclRecord, CostItem> PairZgjclbDezc(GcZgjclRecord c1, CostItem c2) => new ItemPair<GcZgjclRecord, CostItem>(c1, c2);

            /// <summary>
            /// Provisional pairs survive only for category 2.
            /// </summary>
            internal bool IsLevel2Pair(ItemPair<GcZgjclRecord, CostItem> pair) => pair.c2.RcjLb == 2;

            internal DezcLink<CostItem> ToSourceDezc(ItemPair<GcZgjclRecord, CostItem> pair) => new DezcLink<CostItem>(pair.c2);

            internal CodeKey<decimal, string, string, string> ToItemRefJgclb(EmployerMaterialItem c1) => new CodeKey<decimal, string, string, string>(c1.Dej, c1.Bh, c1.Mc, c1.Dw);

            internal CodeKey<decimal, string, string, string> ToItemRefDezc(CostItem c2) => new CodeKey<decimal, string, string, string>(c2.Dej, c2.Bh, c2.Mc, c2.Dw);

            internal ItemPair<EmployerMaterialItem, CostItem> PairJgclbDezc(EmployerMaterialItem c1, CostItem c2) => new ItemPair<EmployerMaterialItem, CostItem>(c1, c2);

            /// <summary>
            /// Supplied-material pairs also keep category 3 lines that carry a nonzero
            /// sub-category.
            /// </summary>
            internal bool IsLevel2Or3PairJgclb(ItemPair<EmployerMaterialItem, CostItem> pair) => pair.c2.RcjLb == 2 || (pair.c2.RcjLb == 3 && pair.c2.RcjLbMx != 0);

            internal DezcLink<CostItem> ToSourceDezcJgclb(ItemPair<EmployerMaterialItem, CostItem> pair) => new DezcLink<CostItem>(pair.c2);

            /// <summary>
            /// This key puts Bh, Mc, Dw first and has no IsChaiFen field. Both sides,
            /// ToLockKeyRcjHz and ToLockKeyDezc, use this same order.
            /// </summary>
            internal RcjJoinKey<string, string, string, decimal, int, int> ToLockKeyRcjHz(RcjRecord c1) => new RcjJoinKey<string, string, string, decimal, int, int>(c1.Bh, c1.Mc, c1.Dw, c1.Dej, c1.RcjLb, c1.RcjLbMx);

            internal RcjJoinKey<string, string, string, decimal, int, int> ToLockKeyDezc(CostItem c2) => new RcjJoinKey<string, string, string, decimal, int, int>(c2.Bh, c2.Mc, c2.Dw, c2.Dej, c2.RcjLb, c2.RcjLbMx);

            /// <summary>
            /// Keeps the summary row and the quota line together for the step that follows the
            /// join.
            /// </summary>
            internal ItemPair<RcjRecord, CostItem> PairRcjHzDezc(RcjRecord c1, CostItem c2) => new ItemPair<RcjRecord, CostItem>(c1, c2);
        }
    }
}
