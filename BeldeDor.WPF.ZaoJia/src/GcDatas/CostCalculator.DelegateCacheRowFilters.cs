/*
 * Supplies the predicates, key selectors and pair builders that CostCalculator hands to LINQ
 * queries over cost rows, all as instance methods on the one shared DelegateCache. Some methods
 * call Any or Select with another method of this class, and they store that delegate in a static
 * field the first time, so later calls reuse it. Many filters classify rows by Fbcch: zero,
 * positive, below 10 or -1. Others compare Dw with strings from StringTable.StringLookup. Join
 * helpers key FtY and FtMb rows and CostItem3 rows on Ysid, pair the matches, and check the pairs
 * for a stored amount that differs.
 */
using System;
using System.Linq;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Models;

namespace BeldeDor.WPF.ZaoJia.GcDatas
{
	public partial class CostCalculator : ICalculate
	{
		private sealed partial class DelegateCache
		{
			// The one instance whose methods the callers pass as delegates, and the delegates cached on first use.
			public static readonly DelegateCache Instance = new DelegateCache();
			/// <summary>
			/// These fields start null. AmountSelector, ZeroCodeChecker, NonZeroCodeChecker,
			/// TopCodeChecker and ZeroCodeChildChecker are filled through a ??= style assignment by
			/// the methods below the first time those methods run.
			/// </summary>
			public static Func<ZaoJia_GC_Mbgj, decimal> AmountSelector;
			public static Func<ZaoJia_GC_Mbgj, decimal> AmountSelector2;
			public static Func<CostItem3, bool> ZeroCodeChecker;
			public static Func<CostItem3, bool> NonZeroCodeChecker;
			public static Func<CostItem3, bool> TopCodeChecker;
			public static Func<CostItem3, bool> ZeroCodeChildChecker;
			public static Func<CostItem, decimal> XhjSelector;
			public static Func<CostItem, decimal> CsdjRoundedSelector;
			public static Func<CostItem, decimal> HsdjRoundedSelector;
			public static Func<CostItem, decimal> ChaiFenSubtotalOfItem;
			public static Func<CostItem, decimal> ChaiFenSubtotalOfItemByParent;
			public static Func<GroupSum2<GroupKey<string, string, string, decimal, decimal, int, int, int>, decimal>, decimal> SubtotalOfGroup;
			public static Func<CostItem, decimal> SubtotalOfItem;
			public static Func<CostItem, decimal> SubtotalOfItemByParent;
			public static Func<GroupSum2<GroupKey<string, string, string, decimal, decimal, int, int, int>, decimal>, decimal> SubtotalOfSubGroup;
			public static Func<CostItem, decimal> XhjValueSelector;
			public static Func<CostItem3, bool> ZeroChildChecker;
			public static Func<CostItem3, bool> ZeroChildMatcher;
			internal bool IsListRegistered(DeList h)
			{
				return h.IsRegistered;
			}

			internal bool HasBothChildKinds(CostItem3 zhys)
			{
				// True only when at least one child has Fbcch 0 and at least one has a nonzero
				// Fbcch; an empty Children list gives false, and if no zero child exists the
				// second Any never runs.
				return zhys.Children.Any(ZeroCodeChecker ?? (ZeroCodeChecker = Instance.IsZeroCode))
					&& zhys.Children.Any(NonZeroCodeChecker ?? (NonZeroCodeChecker = Instance.IsNonZeroCode));
			}

			internal bool IsZeroCode(CostItem3 h)
			{
				return h.Fbcch == 0;
			}

			internal bool IsNonZeroCode(CostItem3 h)
			{
				return h.Fbcch != 0;
			}

			/// <summary>
			/// Applies the same test as IsNonZeroCode.
			/// </summary>
			internal bool HasNonZeroCodeItem(CostItem3 h)
			{
				return h.Fbcch != 0;
			}

			/// <summary>
			/// Matches a zero-code row whose Zhmc has text while Mc is null or empty.
			/// </summary>
			internal bool HasMissingMc(CostItem3 zhys)
			{
				return zhys.Fbcch == 0 && !string.IsNullOrEmpty(zhys.Zhmc) && string.IsNullOrEmpty(zhys.Mc);
			}

			internal bool IsShallowLevel(CostItem3 zhys)
			{
				// Accepts Fbcch 0 through 9 inclusive, so -1 rows and codes of 10 or more are left
				// out.
				return zhys.Fbcch >= 0 && zhys.Fbcch < 10;
			}

			internal bool IsEligibleForCalc(CostItem3 zhys)
			{
				// The && order means IsLittleQd is called only for rows with a positive code; the
				// row must also have Qdlb other than 3 and a Zybj that differs from the looked-up
				// string.
				return zhys.Fbcch > 0
					&& !GcDataInitial.IsLittleQd(zhys, false)
					&& zhys.Qdlb != 3
					&& zhys.Zybj != StringTable.StringLookup.GetString(68782);
			}

			internal bool HasDwMissingCgdw(CostItem3 zhys)
			{
				return string.IsNullOrEmpty(zhys.Cgdw) && !string.IsNullOrEmpty(zhys.Dw);
			}

			/// <summary>
			/// Join key for the FtY side; ZhysToYsidKey builds the matching key from CostItem3.Ysid
			/// so the two sides compare as IdHolder&lt;int&gt; values.
			/// </summary>
			internal IdHolder<int> ToYsidKey(ZaoJia_GC_FtY c1)
			{
				return new IdHolder<int>(c1.Ysid);
			}

			internal IdHolder<int> ZhysToYsidKey(CostItem3 c2)
			{
				return new IdHolder<int>(c2.Ysid);
			}

			internal ItemPair<ZaoJia_GC_FtY, CostItem3> PairFtYWithZhys(ZaoJia_GC_FtY c1, CostItem3 c2)
			{
				return new ItemPair<ZaoJia_GC_FtY, CostItem3>(c1, c2);
			}

			internal bool IsJeMismatch(ItemPair<ZaoJia_GC_FtY, CostItem3> pair)
			{
				// Exact decimal comparison of the row's Zhhj_Before with the FtY Je, so 2.0 and
				// 2.00 count as equal while 2.00 and 2.01 are a mismatch.
				return pair.c2.Zhhj_Before != pair.c1.Je;
			}

			internal ItemPair<ZaoJia_GC_FtY, CostItem3> ClonePairFtY(ItemPair<ZaoJia_GC_FtY, CostItem3> pair)
			{
				// Builds a new ItemPair holding the same c1 and c2.
				return new ItemPair<ZaoJia_GC_FtY, CostItem3>(pair.c1, pair.c2);
			}

			internal IdHolder<int> MbToYsidKey(ZaoJia_GC_FtMb c1)
			{
				return new IdHolder<int>(c1.Ysid);
			}

			internal IdHolder<int> ZhysToYsidKeyForMb(CostItem3 c2)
			{
				return new IdHolder<int>(c2.Ysid);
			}

			internal ItemPair<ZaoJia_GC_FtMb, CostItem3> PairMbWithZhys(ZaoJia_GC_FtMb c1, CostItem3 c2)
			{
				return new ItemPair<ZaoJia_GC_FtMb, CostItem3>(c1, c2);
			}

			internal bool IsYsJeMismatch(ItemPair<ZaoJia_GC_FtMb, CostItem3> pair)
			{
				// Same check as IsJeMismatch, but against YsJe of an FtMb row.
				return pair.c2.Zhhj_Before != pair.c1.YsJe;
			}

			internal ItemPair<ZaoJia_GC_FtMb, CostItem3> ClonePairFtMb(ItemPair<ZaoJia_GC_FtMb, CostItem3> pair)
			{
				return new ItemPair<ZaoJia_GC_FtMb, CostItem3>(pair.c1, pair.c2);
			}

			internal bool IsEmptyZeroRow(CostItem3 h1)
			{
				// Selects zero-code rows that GcFuctionHelper.IsEmptyRowOfYss does not report as
				// empty.
				return h1.Fbcch == 0 && !GcFuctionHelper.IsEmptyRowOfYss(h1);
			}

			internal int GetYsid(CostItem3 h)
			{
				return h.Ysid;
			}

			internal bool ContainsDwFlag(CostItem3 h)
			{
				// Calls IndexOf on Dw, so Dw must be non-null; the row also needs a Zhxs of
				// exactly 1.
				return h.Dw.IndexOf(StringTable.StringLookup.GetString(15304), StringComparison.Ordinal) >= 0 && h.Zhxs == 1;
			}

			internal bool HasRateDeviation(CostItem3 h)
			{
				// Divides Cysl by Zhxs, so a Zhxs of 0 throws DivideByZeroException. Example: Cysl
				// 10 and Zhxs 4 give 2.5; a Yssl of 2.48 differs by 0.02 and returns true, while
				// 2.495 differs by 0.005 and returns false.
				return Math.Abs(h.Cysl / h.Zhxs - h.Yssl) > 0.01m;
			}

			internal bool IsColSetKeyMatch(ColSet h)
			{
				return h.Key == StringTable.StringLookup.GetString(119366);
			}

			internal bool HasValidGcljss(CostItem3 h)
			{
				// Needs Gcljss with non-whitespace text on a row whose Fbcch is not -1, the value
				// IsRemoved tests for.
				return !string.IsNullOrWhiteSpace(h.Gcljss) && h.Fbcch != -1;
			}

			internal bool HasQdlb(CostItem3 h)
			{
				return h.Qdlb != 0;
			}

			internal CostItem3 Identity(CostItem3 zhys)
			{
				return zhys;
			}

			internal bool IsRemoved(CostItem3 zhys)
			{
				return zhys.Fbcch == -1;
			}

			internal bool IsCodeChanged(CostItem3 zhys)
			{
				return zhys.Fbcch != zhys.NewFbcch;
			}

			internal bool HasUnassignedChildren(CostItem3 zhys)
			{
				// Any runs before the Qfid test, so children are scanned even when Qfid is
				// nonzero.
				return zhys.Children.Any(TopCodeChecker ?? (TopCodeChecker = Instance.IsTopCode)) && zhys.Qfid == 0;
			}

			internal bool IsTopCode(CostItem3 h)
			{
				return h.Fbcch == 0;
			}

			internal bool IsZeroCodeRow(CostItem3 h)
			{
				return h.Fbcch == 0;
			}

			internal bool IsPositiveCode(CostItem3 zhys)
			{
				return zhys.Fbcch > 0;
			}

			internal bool HasXmlb(CostItem3 h)
			{
				return !string.IsNullOrEmpty(h.Xmlb);
			}

			internal bool IsZhmcEmpty(CostItem3 zhys)
			{
				return string.IsNullOrEmpty(zhys.Zhmc);
			}

			internal bool HasZeroCodeChild(CostItem3 zhys)
			{
				return zhys.Children.Any(ZeroCodeChildChecker ?? (ZeroCodeChildChecker = Instance.IsZeroCodeChild));
			}

			internal bool IsZeroCodeChild(CostItem3 h)
			{
				return h.Fbcch == 0;
			}

			internal bool IsNotBzj(CostItem3 h)
			{
				return !h.IsBzj;
			}

			internal bool HasNoDeParent(CostItem h)
			{
				return h.DeParent == null;
			}

			internal bool IsZeroCodeDezc(CostItem3 h)
			{
				return h.Fbcch == 0;
			}

			internal int GetYsidOf(CostItem3 h)
			{
				return h.Ysid;
			}

			internal bool IsBlankBh(CostItem3 h)
			{
				// Zhmc is compared only with "", so a null Zhmc still passes while an empty one
				// fails.
				return h.Fbcch == 0 && string.IsNullOrEmpty(h.Bh) && h.Zhmc != "";
			}

			internal bool HasGlYsidNotSix(CostItem3 zhys)
			{
				// Requires a positive Ysid_Gl on a row whose Fbcch is anything but 6.
				return zhys.Ysid_Gl > 0 && zhys.Fbcch != 6;
			}

			internal bool HasPositiveYsidGl(ZaoJia_GC_Mbgj mbgj)
			{
				return mbgj.Ysid_gl > 0;
			}

			internal bool HasAmountOrGl(ZaoJia_GC_Mbgj p)
			{
				// Keeps template rows with a nonzero Gcl or a positive Ysid_gl.
				return p.Gcl != decimal.Zero || p.Ysid_gl > 0;
			}

			internal int GetMbYsid(ZaoJia_GC_Mbgj p)
			{
				return p.Ysid;
			}

			internal IntDecimalPair<int, decimal> GroupSumByYsid(IGrouping<int, ZaoJia_GC_Mbgj> g)
			{
				// Sums Gcl over one Ysid group. Example: key 5 with Gcl 1.5 and 2 gives the pair
				// (5, 3.5).
				return new IntDecimalPair<int, decimal>(g.Key, g.Select(AmountSelector ?? (AmountSelector = Instance.GetGcl)).Sum());
			}

			internal decimal GetGcl(ZaoJia_GC_Mbgj o)
			{
				return o.Gcl;
			}

			internal bool IsCalcBasic(CostItem3 zhys)
			{
				// Qdlb 0 or 1 on a zero-code row.
				return (zhys.Qdlb == 0 || zhys.Qdlb == 1) && zhys.Fbcch == 0;
			}

			internal bool HasPriceOrBzj(CostItem3 zhys)
			{
				// Within Qdlb 0 or 1 and Fbcch 1 to 9, this method and IsNoPriceNoBzj split the
				// rows: this one keeps rows with a nonzero Yssl or IsBzj set.
				return (zhys.Qdlb == 0 || zhys.Qdlb == 1)
					&& zhys.Fbcch > 0 && zhys.Fbcch < 10
					&& (zhys.Yssl != decimal.Zero || zhys.IsBzj);
			}

			internal bool IsNoPriceNoBzj(CostItem3 zhys)
			{
				return (zhys.Qdlb == 0 || zhys.Qdlb == 1)
					&& zhys.Fbcch > 0 && zhys.Fbcch < 10
					&& zhys.Yssl == decimal.Zero && !zhys.IsBzj;
			}

			internal bool IsLittleQdEmpty(CostItem3 zhys)
			{
				// Narrows IsNoPriceNoBzj further to rows that GcDataInitial.IsLittleQd also
				// accepts.
				return (zhys.Qdlb == 0 || zhys.Qdlb == 1)
					&& zhys.Fbcch > 0 && zhys.Fbcch < 10
					&& zhys.Yssl == decimal.Zero && !zhys.IsBzj
					&& GcDataInitial.IsLittleQd(zhys, false);
			}

			internal bool IsNamedDezc(CostItem dezc)
			{
				// The same two looked-up Dw strings appear again in NeedsDezcAdjust, IsRootChaiFen
				// and all six IsSpecRcj checks.
				return dezc.Dw == StringTable.StringLookup.GetString(44336) || dezc.Dw == StringTable.StringLookup.GetString(60182);
			}

			internal CostItem IdentityDezc(CostItem dezc)
			{
				return dezc;
			}

			internal bool IsChaiFenLeaf(CostItem dezc)
			{
				// Leaf split rows of RcjLb 2; IsChaiFenRcj3Leaf makes the same test for RcjLb 3,
				// and IsChaiFenWithChildren takes split rows that do have Children.
				return dezc.RcjLb == 2 && dezc.Children == null && dezc.IsChaiFen;
			}

			internal bool IsChaiFenWithChildren(CostItem dezc)
			{
				return dezc.Children != null && dezc.IsChaiFen;
			}

			internal bool IsChaiFenRcj3Leaf(CostItem dezc)
			{
				return dezc.RcjLb == 3 && dezc.Children == null && dezc.IsChaiFen;
			}

			internal bool HasParentOrChildren(CostItem dezc)
			{
				return dezc.PbParent != null || dezc.Children != null;
			}

			internal int GetDezcYsid(CostItem dezc)
			{
				return dezc.Ysid;
			}

			internal double GetSjxh(CostItem dezc)
			{
				return dezc.Sjxh;
			}

			internal bool NeedsDezcAdjust(CostItem dezc)
			{
				// notNamed is true when Dw matches neither looked-up string.
				bool notNamed = dezc.Dw != StringTable.StringLookup.GetString(44336) && dezc.Dw != StringTable.StringLookup.GetString(60182);
				// Reduces to notNamed, no PbParent, and PbLb other than 3 or IsChaiFen false.
				// Among unnamed root rows it is the exact complement of IsRootChaiFen; for
				// example, PbLb 3 with IsChaiFen set fails here and passes there.
				return (notNamed && dezc.PbParent == null && dezc.PbLb != 3)
					|| (notNamed && dezc.PbParent == null && dezc.PbLb == 3 && !dezc.IsChaiFen);
			}

			internal bool IsRootChaiFen(CostItem dezc)
			{
				return dezc.Dw != StringTable.StringLookup.GetString(44336)
					&& dezc.Dw != StringTable.StringLookup.GetString(60182)
					&& dezc.PbParent == null
					&& dezc.PbLb == 3
					&& dezc.IsChaiFen;
			}

			internal bool IsSpecRcj1Root(CostItem dezc)
			{
				// For each RcjLb, IsSpecRcjNRoot and IsSpecRcjNMatch split the named root rows by
				// SpecLB: RcjLb 1 uses 1 and 2, RcjLb 2 uses 11 and 12, and RcjLb 3 uses 21, 22
				// and 23. Root keeps the codes outside that set and Match keeps those inside it.
				return (dezc.Dw == StringTable.StringLookup.GetString(44336) || dezc.Dw == StringTable.StringLookup.GetString(60182))
					&& dezc.RcjLb == 1 && dezc.PbParent == null && dezc.SpecLB != 1 && dezc.SpecLB != 2;
			}

			internal CostItem3 GetDeParent(CostItem h)
			{
				return h.DeParent;
			}

			internal bool IsSpecRcj2Root(CostItem dezc)
			{
				return (dezc.Dw == StringTable.StringLookup.GetString(44336) || dezc.Dw == StringTable.StringLookup.GetString(60182))
					&& dezc.RcjLb == 2 && dezc.PbParent == null && dezc.SpecLB != 11 && dezc.SpecLB != 12;
			}

			internal CostItem3 ParentOfDezc(CostItem h)
			{
				return h.DeParent;
			}

			internal bool IsSpecRcj3Root(CostItem dezc)
			{
				return (dezc.Dw == StringTable.StringLookup.GetString(44336) || dezc.Dw == StringTable.StringLookup.GetString(60182))
					&& dezc.RcjLb == 3 && dezc.PbParent == null && dezc.SpecLB != 21 && dezc.SpecLB != 22 && dezc.SpecLB != 23;
			}

			internal CostItem3 GetParentForRcj3(CostItem h)
			{
				return h.DeParent;
			}

			internal bool IsSpecRcj1Match(CostItem dezc)
			{
				return dezc.RcjLb == 1
					&& (dezc.Dw == StringTable.StringLookup.GetString(44336) || dezc.Dw == StringTable.StringLookup.GetString(60182))
					&& dezc.PbParent == null
					&& (dezc.SpecLB == 1 || dezc.SpecLB == 2);
			}

			internal bool IsSpecRcj2Match(CostItem dezc)
			{
				return dezc.RcjLb == 2
					&& (dezc.Dw == StringTable.StringLookup.GetString(44336) || dezc.Dw == StringTable.StringLookup.GetString(60182))
					&& dezc.PbParent == null
					&& (dezc.SpecLB == 11 || dezc.SpecLB == 12);
			}

			internal bool IsSpecRcj3Match(CostItem dezc)
			{
				return dezc.RcjLb == 3
					&& (dezc.Dw == StringTable.StringLookup.GetString(44336) || dezc.Dw == StringTable.StringLookup.GetString(60182))
					&& dezc.PbParent == null
					&& (dezc.SpecLB == 21 || dezc.SpecLB == 22 || dezc.SpecLB == 23);
			}

			internal bool IsRcjOtherOrChaiFen(CostItem dezc)
			{
				// RcjLb 1 and 2 pass regardless of IsChaiFen, RcjLb 3 passes only when IsChaiFen
				// is false, and any other RcjLb fails.
				return dezc.RcjLb == 1 || dezc.RcjLb == 2 || (dezc.RcjLb == 3 && !dezc.IsChaiFen);
			}
		}
	}
}
