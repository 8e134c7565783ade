/*
 * Holds a single shared, serializable set of filter and key functions over cost-estimate records:
 * property kinds, cost rows, unit summaries, labour-material-machine summaries and fee tables.
 * Comparison strings come from StringTable.StringLookup by numeric index, so the literal values
 * live outside these methods. The static delegate fields start null, and each has a signature that
 * matches one of the instance methods. Bh codes fall into disjoint families, each detected by a
 * Has… method and paired with a Left(n) prefix and a Mid(n, 3) serial that cut at the same n.
 */
using BeldeDor.Win.ZaoJia.Common.Extensions;
using BeldeDor.Win.ZaoJiaDb.Models;
using System;

namespace BeldeDor.Win.ZaoJia.GcDatas
{
  public partial class GcDataInitial
  {
      [Serializable]
      private sealed partial class DelegateCache
      {
          /// <summary>
          /// Created once when the type initializes; the instance methods need an object to bind
          /// to, and this one has no fields of its own, so one instance serves every caller.
          /// </summary>
          public static readonly GcDataInitial.DelegateCache Instance = new GcDataInitial.DelegateCache();
          /// <summary>
          /// Each field is null until something assigns it, so a caller must not invoke one before
          /// it is set.
          /// </summary>
          public static Func<ZaoJia_Property, bool> PropertyKindOneFilter;
          public static Func<ZaoJia_Property, bool> PropertyKindTwoFilter;
          public static Func<ZaoJia_Property, bool> PropertyKindThreeFilter;
          public static Func<CostRecord, bool> ZhysStatusFilter;
          public static Func<ZaoJia_GC_Dwhz, bool> DwhzCategoryFilter;
          public static Func<ZaoJia_GC_Dwhz, bool> DwhzCode1422Filter;
          public static Func<Jjcx, bool> JjcxKeywordFilter;
          public static Func<JjcxFl, string> JjcxFlLabelSelector;
          public static Func<ZaoJia_GC_JjcxList, bool> JjcxListMarkedFilter;
          public static Func<CostRecord, bool> ZhysZmlbGroupFilter;
          public static Func<CsFl, bool> CsFlTokenAFilter;
          public static Func<CsFl, bool> CsFlTokenBFilter;
          public static Func<CsFl, bool> CsFlTokenCFilter;
          public static Func<ZaoJia_GC_Dwhz, bool> DwhzCategoryAorBFilter;
          public static Func<GfFl, bool> GfMarkupFilter;
          public static Func<ZaoJia_GC_Dwhz, bool> DwhzCodeMatchFilter;
          public static Func<CostRecord, bool> ZhysFbcchSixOrSevenFilter;
          public static Func<Gclxdy, string> GclxdyKeySelector;
          public static Func<ZaoJia_Property, bool> PropertyKindOneFlagFilter;
          public static Func<ZaoJia_Property, bool> PropertyKindTwoFlagFilter;
          public static Func<CostRecord, bool> ZhysFlagFilter1;
          public static Func<CostRecord, bool> ZhysFlagFilter2;
          public static Func<CostRecord, bool> ZhysFlagFilter3;
          public static Func<CostRecord, bool> ZhysFlagFilter4;
          public static Func<CostRecord, string> ZhysTextSelector1;
          public static Func<CostRecord, bool> ZhysFlagFilter5;
          public static Func<CostRecord, bool> ZhysFlagFilter6;
          public static Func<CostRecord, int> ZhysNumberSelector1;
          public static Func<CostRecord, bool> ZhysFlagFilter7;
          public static Func<CostRecord, bool> ZhysFlagFilter8;
          public static Func<CostRecord, string> ZhysTextSelector2;
          public static Func<CostRecord, bool> ZhysFlagFilter9;
          public static Func<CostRecord, bool> ZhysFlagFilter10;
          public static Func<CostRecord, int> ZhysNumberSelector2;
          public static Func<CostRecord, bool> ZhysFlagFilter11;
          public static Func<CostRecord, bool> ZhysFlagFilter12;
          public static Func<CostRecord, string> ZhysTextSelector3;
          public static Func<CostRecord, bool> ZhysFlagFilter13;
          public static Func<CostRecord, bool> ZhysFlagFilter14;
          public static Func<CostRecord, int> ZhysNumberSelector3;
          public static Func<CostRecord, bool> ZhysFlagFilter15;
          public static Func<CostRecord, bool> ZhysFlagFilter16;
          public static Func<CostRecord, string> ZhysTextSelector4;
          public static Func<CostRecord, bool> ZhysFlagFilter17;
          public static Func<CostRecord, bool> ZhysFlagFilter18;
          public static Func<CostRecord, int> ZhysNumberSelector4;
          public static Func<CostRecord, bool> ZhysFlagFilter19;
          public static Func<CostRecord, bool> ZhysFlagFilter20;
          public static Func<CostRecord, bool> ZhysFlagFilter21;
          public static Func<CostRecord, string> ZhysTextSelector5;
          public static Func<CostRecord, bool> ZhysFlagFilter22;
          public static Func<CostRecord, bool> ZhysFlagFilter23;
          public static Func<CostRecord, int> ZhysNumberSelector5;
          public static Func<CostRecord, bool> ZhysFlagFilter24;
          public static Func<CostRecord, bool> ZhysFlagFilter25;
          public static Func<CostRecord, string> ZhysTextSelector6;
          public static Func<CostRecord, bool> ZhysFlagFilter26;
          public static Func<CostRecord, bool> ZhysFlagFilter27;
          public static Func<CostRecord, int> ZhysNumberSelector6;
          public static Func<CostRecord, bool> ZhysFlagFilter28;
          public static Func<CostRecord, bool> ZhysFlagFilter29;
          public static Func<CostRecord, string> ZhysTextSelector7;
          public static Func<CostRecord, bool> ZhysFlagFilter30;
          public static Func<CostRecord, bool> ZhysFlagFilter31;
          public static Func<CostRecord, int> ZhysNumberSelector7;
          public static Func<CostRecord, bool> ZhysFlagFilter32;
          public static Func<CostRecord, bool> ZhysFlagFilter33;
          public static Func<CostRecord, string> ZhysTextSelector8;
          public static Func<CostRecord, bool> ZhysFlagFilter34;
          public static Func<CostRecord, bool> ZhysFlagFilter35;
          public static Func<CostRecord, int> ZhysNumberSelector8;
          public static Func<CostRecord, bool> ZhysFlagFilter36;
          public static Func<CostRecord, bool> ZhysFlagFilter37;
          public static Func<CostRecord, bool> ZhysFlagFilter38;
          public static Func<CostRecord, string> ZhysTextSelector9;
          public static Func<CostRecord, bool> ZhysFlagFilter39;
          public static Func<CostRecord, bool> ZhysFlagFilter40;
          public static Func<CostRecord, int> ZhysNumberSelector9;
          public static Func<CostRecord, bool> ZhysFlagFilter41;
          public static Func<CostRecord, bool> ZhysFlagFilter42;
          public static Func<ZaoJia_GC_JjcxList, bool> JjcxListMarkedFilter2;
          public static Func<CostRecord, bool> ZhysFlagFilter43;
          public static Func<CostRecord, bool> ZhysFlagFilter44;
          public static Func<CostRecord, bool> ZhysFlagFilter45;
          public static Func<ZaoJia_GC_Dwhz, bool> DwhzFlagFilter1;
          public static Func<ZaoJia_GC_Dwhz, bool> DwhzFlagFilter2;
          public static Func<ZaoJia_GC_Dwhz, bool> DwhzFlagFilter3;
          public static Func<ZaoJia_GC_Dwhz, bool> DwhzFlagFilter4;
          public static Func<ZaoJia_GC_RcjHz, string> RcjHzTextSelector;
          public static Func<ZaoJia_GC_RcjHz, int> RcjHzNumberSelector;
          public static Func<ZaoJia_GC_RcjHz, bool> RcjHzFlagFilter1;
          public static Func<ZaoJia_GC_RcjHz, bool> RcjHzFlagFilter2;
          public static Func<ZaoJia_GC_RcjHz, int> RcjHzNumberSelector2;
          public static Func<ZaoJia_GC_RcjHz, string> RcjHzTextSelector2;
          public static Func<ZaoJia_GC_RcjHz, bool> RcjHzFlagFilter3;
          public static Func<ZaoJia_GC_RcjHz, bool> RcjHzFlagFilter4;
          /// <summary>
          /// Both row selectors produce the same seven-type DezcSumRow shape, one from an RcjHz row
          /// and one from a Dezc row.
          /// </summary>
          public static Func<ZaoJia_GC_RcjHz, DezcSumRow<string, string, string, Decimal, bool, int, int>> RcjHzValueRowSelector;
          public static Func<ZaoJia_GC_Dezc, DezcSumRow<string, string, string, Decimal, bool, int, int>> DezcValueRowSelector;
          /// <summary>
          /// Joins an RcjHz row with a Dezc row into a Pair; the next three fields filter, map and
          /// unwrap that pair back to its RcjHz side.
          /// </summary>
          public static Func<ZaoJia_GC_RcjHz, ZaoJia_GC_Dezc, Pair<ZaoJia_GC_RcjHz, ZaoJia_GC_Dezc>> RcjHzDezcPairSelector;
          public static Func<Pair<ZaoJia_GC_RcjHz, ZaoJia_GC_Dezc>, bool> PairFlagFilter;
          public static Func<Pair<ZaoJia_GC_RcjHz, ZaoJia_GC_Dezc>, Pair<ZaoJia_GC_RcjHz, ZaoJia_GC_Dezc>> PairSelector;
          public static Func<Pair<ZaoJia_GC_RcjHz, ZaoJia_GC_Dezc>, ZaoJia_GC_RcjHz> PairRcjHzSelector;
          public static Func<ZaoJia_GC_Dwhz, bool> DwhzFlagFilter5;
          public static Func<ZaoJia_GC_Dwhz, bool> DwhzFlagFilter6;

          /// <summary>
          /// The Kind and HasKind methods test only the integer Lb, and each accepts exactly one
          /// value.
          /// </summary>
          internal bool IsPropertyKindOne(ZaoJia_Property h) => h.Lb == 1;

          internal bool IsPropertyKindTwo(ZaoJia_Property h) => h.Lb == 2;

          internal bool IsPropertyKindThree(ZaoJia_Property h) => h.Lb == 3;

          /// <summary>
          /// &amp;&amp; binds tighter than ||, so this reads (Fbcch 6 and Zmlb not equal to entry
          /// 1398) or Fbcch 7. For example, Fbcch 7 passes whatever Zmlb holds, Fbcch 6 fails when
          /// Zmlb equals that entry, and Fbcch 5 always fails.
          /// </summary>
          internal bool MatchesZhysStatusFilter(CostRecord h) => h.Fbcch == 6 && h.Zmlb != StringTable.StringLookup.GetString(1398) || h.Fbcch == 7;

          /// <summary>
          /// Accepts any of three Xmlb values; IsDwhzCategoryAOrB below accepts only the first two
          /// of these same entries.
          /// </summary>
          internal bool IsDwhzCategoryExcluded(ZaoJia_GC_Dwhz h) => h.Xmlb == StringTable.StringLookup.GetString(4364) || h.Xmlb == StringTable.StringLookup.GetString(4374) || h.Xmlb == StringTable.StringLookup.GetString(4384);

          internal bool IsDwhzXmlbEquals1422(ZaoJia_GC_Dwhz h) => h.Xmlb == StringTable.StringLookup.GetString(1422);

          /// <summary>
          /// Gclx must not be null, or IndexOf throws. The ordinal search is case-sensitive and
          /// culture-independent, and a match at position 0 counts because the test is &gt;= 0.
          /// </summary>
          internal bool GclxContainsKeyword(Jjcx h) => h.Gclx.IndexOf(StringTable.StringLookup.GetString(60506), StringComparison.Ordinal) >= 0;

          internal string GetJjcxFlLabel(JjcxFl h) => h.Lb;

          internal bool IsJjcxListMarked(ZaoJia_GC_JjcxList h) => h.Mrqf;

          /// <summary>
          /// Accepts a row whose Zmlb equals one of three looked-up entries; the match is exact and
          /// case-sensitive.
          /// </summary>
          internal bool IsZmlbInGroup(CostRecord h) => h.Zmlb == StringTable.StringLookup.GetString(2470) || h.Zmlb == StringTable.StringLookup.GetString(2480) || h.Zmlb == StringTable.StringLookup.GetString(2490);

          /// <summary>
          /// The three token tests each search Mc with an ordinal comparison, so a row can pass
          /// more than one of them if its Mc holds several tokens.
          /// </summary>
          internal bool CsFlCodeContainsTokenA(CsFl h) => h.Mc.IndexOf(StringTable.StringLookup.GetString(174018), StringComparison.Ordinal) >= 0;

          internal bool CsFlCodeContainsTokenB(CsFl h) => h.Mc.IndexOf(StringTable.StringLookup.GetString(174028), StringComparison.Ordinal) >= 0;

          internal bool CsFlCodeContainsTokenC(CsFl h) => h.Mc.IndexOf(StringTable.StringLookup.GetString(174036), StringComparison.Ordinal) >= 0;

          internal bool IsDwhzCategoryAOrB(ZaoJia_GC_Dwhz h) => h.Xmlb == StringTable.StringLookup.GetString(4364) || h.Xmlb == StringTable.StringLookup.GetString(4374);

          internal bool IsGfMarkup1422(GfFl h) => h.Markup == StringTable.StringLookup.GetString(1422);

          internal bool IsDwhzXmlbMatchesCode(ZaoJia_GC_Dwhz h) => h.Xmlb == StringTable.StringLookup.GetString(1422);

          /// <summary>
          /// Unlike MatchesZhysStatusFilter, this applies no Zmlb condition, so every Fbcch 6 row
          /// passes.
          /// </summary>
          internal bool IsFbcchSixOrSeven(CostRecord h) => h.Fbcch == 6 || h.Fbcch == 7;

          /// <summary>
          /// String concatenation treats a null Zy as empty, so a null Zy gives just the looked-up
          /// suffix as the key.
          /// </summary>
          internal string GetGclxdyZyKey(Gclxdy h) => h.Zy + StringTable.StringLookup.GetString(49092);

          internal bool HasPropertyKindOne(ZaoJia_Property h) => h.Lb == 1;

          internal bool HasPropertyKindTwo(ZaoJia_Property h) => h.Lb == 2;

          internal bool IsFbcchFive(CostRecord h) => h.Fbcch == 5;

          internal bool IsQdlbZero(CostRecord h) => h.Qdlb == 0;

          internal bool IsQdlbOne(CostRecord h) => h.Qdlb == 1;

          /// <summary>
          /// Standard family: at least nine characters and starting with neither of the two
          /// prefixes that HasBhPrefixAlpha and HasBhPrefixBeta look for. The two prefix exclusions
          /// keep a code out of those families. Bh must not be null.
          /// </summary>
          internal bool HasStandardBhCode(CostRecord h) => h.Bh.Length >= 9 && !h.Bh.StartsWith(StringTable.StringLookup.GetString(60870)) && !h.Bh.StartsWith(StringTable.StringLookup.GetString(174048));

          /// <summary>
          /// Left is a Common.Extensions helper; the 9 matches the cut used by GetBhSerial9.
          /// </summary>
          internal string GetBhPrefix9(CostRecord h) => h.Bh.Left(9);

          internal bool IsZybjCode2160A(CostRecord h) => h.Zybj == StringTable.StringLookup.GetString(2160);

          internal bool IsZybjCode2160B(CostRecord h) => h.Zybj == StringTable.StringLookup.GetString(2160);

          /// <summary>
          /// Reads the three characters Mid returns at offset 9 and converts them with StringToInt.
          /// The offset matches GetBhPrefix9, so a standard code splits into its prefix and its
          /// serial.
          /// </summary>
          internal int GetBhSerial9(CostRecord h) => h.Bh.Mid(9, 3).StringToInt();

          /// <summary>
          /// The != tests complement the == tests on the same entry 2160, so each Zybj value passes
          /// exactly one of the two.
          /// </summary>
          internal bool IsZybjNotCode2160A(CostRecord h) => h.Zybj != StringTable.StringLookup.GetString(2160);

          /// <summary>
          /// Alpha family: starts with the entry 60870 prefix. The prefix and serial are cut at 10
          /// instead of 9.
          /// </summary>
          internal bool HasBhPrefixAlpha(CostRecord h) => h.Bh.Length >= 9 && h.Bh.StartsWith(StringTable.StringLookup.GetString(60870));

          internal string GetBhPrefix10(CostRecord h) => h.Bh.Left(10);

          internal bool IsZybjCode2160C(CostRecord h) => h.Zybj == StringTable.StringLookup.GetString(2160);

          internal bool IsZybjCode2160D(CostRecord h) => h.Zybj == StringTable.StringLookup.GetString(2160);

          /// <summary>
          /// Same three-character serial read as GetBhSerial9, but starting at offset 10 to match
          /// GetBhPrefix10.
          /// </summary>
          internal int GetBhSerial10(CostRecord h) => h.Bh.Mid(10, 3).StringToInt();

          internal bool IsZybjOtherThan2160(CostRecord h) => h.Zybj != StringTable.StringLookup.GetString(2160);

          /// <summary>
          /// Beta family: starts with the entry 174048 prefix. The prefix and serial are cut at 11.
          /// </summary>
          internal bool HasBhPrefixBeta(CostRecord h) => h.Bh.Length >= 9 && h.Bh.StartsWith(StringTable.StringLookup.GetString(174048));

          internal string GetBhPrefix11(CostRecord h) => h.Bh.Left(11);

          internal bool IsZybjCode2160E(CostRecord h) => h.Zybj == StringTable.StringLookup.GetString(2160);

          internal bool IsZybjCode2160F(CostRecord h) => h.Zybj == StringTable.StringLookup.GetString(2160);

          /// <summary>
          /// Offset 11 matches GetBhPrefix11.
          /// </summary>
          internal int GetBhSerial11(CostRecord h) => h.Bh.Mid(11, 3).StringToInt();

          internal bool IsZybjNotCode2160B(CostRecord h) => h.Zybj != StringTable.StringLookup.GetString(2160);

          /// <summary>
          /// Short family: fewer than nine characters, so it cannot overlap the families above. Bh
          /// is upper-cased before the ordinal search. IndexOf returns the first occurrence, so the
          /// marker must first appear at index 2. For example, if it appears at both index 0 and
          /// index 2, IndexOf returns 0 and the test fails.
          /// </summary>
          internal bool HasShortBhMarkerAtIndex2(CostRecord h) => h.Bh.Length < 9 && h.Bh.ToUpper().IndexOf(StringTable.StringLookup.GetString(174056), StringComparison.Ordinal) == 2;

          /// <summary>
          /// Three characters cover the two characters before the marker and the first character of
          /// the marker at index 2.
          /// </summary>
          internal string GetBhPrefix3(CostRecord h) => h.Bh.Left(3);
      }
  }
}
