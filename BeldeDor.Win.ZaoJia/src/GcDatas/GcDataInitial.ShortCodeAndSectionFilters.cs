using BeldeDor.Win.ZaoJia.Common.Extensions;
using BeldeDor.Win.ZaoJiaDb.Models;
using System;

namespace BeldeDor.Win.ZaoJia.GcDatas
{
  public partial class GcDataInitial
  {
      // The filters and keys of the renumbering of short codes (three-letter prefix) and of the
      // section checks, beside the ones in GcDataInitial.DelegateCachePredicates.
      private sealed partial class DelegateCache
      {
          /// <summary>
          /// Filters on Fbcch alone. The value 6 is matched exactly, with no range.
          /// </summary>
          internal bool FbcchIs6(CostRecord h) => h.Fbcch == 6;

          internal bool FbcchIs6Or5(CostRecord h) => h.Fbcch == 6 || h.Fbcch == 5;

          internal bool FbcchIsMinus1(CostRecord h) => h.Fbcch == -1;

          internal bool ZybjIs2160I(CostRecord h) => h.Zybj == StringTable.StringLookup.GetString(2160);

          internal bool ZybjIs2160J(CostRecord h) => h.Zybj == StringTable.StringLookup.GetString(2160);

          /// <summary>
          /// Takes the three characters after the three-letter prefix, e.g. "ABC012…" gives 12
          /// through StringToInt.
          /// </summary>
          internal int CodeSegmentAt3AsIntB(CostRecord h) => h.Bh.Mid(3, 3).StringToInt();

          internal bool ZybjNot2160E(CostRecord h) => h.Zybj != StringTable.StringLookup.GetString(2160);

          /// <summary>
          /// True only when Bh is shorter than 9 characters and the marker, compared ordinally
          /// against the upper-cased code, starts exactly at index 2. A match at 0, 1 or later
          /// fails.
          /// </summary>
          internal bool BhShortContainsMarkerAt2B(CostRecord h) => h.Bh.Length < 9 && h.Bh.ToUpper().IndexOf(StringTable.StringLookup.GetString(174056), StringComparison.Ordinal) == 2;

          /// <summary>
          /// Grouping key for the renumbering: the first three characters of Bh.
          /// </summary>
          internal string BhFirst3CharsB(CostRecord h) => h.Bh.Left(3);

          internal bool ZybjIs2160K(CostRecord h) => h.Zybj == StringTable.StringLookup.GetString(2160);

          internal bool ZybjIs2160L(CostRecord h) => h.Zybj == StringTable.StringLookup.GetString(2160);

          internal int CodeSegmentAt3AsIntC(CostRecord h) => h.Bh.Mid(3, 3).StringToInt();

          internal bool ZybjNot2160F(CostRecord h) => h.Zybj != StringTable.StringLookup.GetString(2160);
      }
  }
}
