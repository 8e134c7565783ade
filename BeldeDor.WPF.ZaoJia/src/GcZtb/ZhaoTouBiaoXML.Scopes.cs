using BeldeDor.WPF.ZaoJia.Models;

namespace BeldeDor.WPF.ZaoJia.GcZtb
{
    // The closure classes of the bid file writers: they find the summary row of a main material row, first by
    // equal code and name, then by containment.

    public partial class ClsZhaoTouBiaoXML
    {
        private sealed class BhMcMatcher
        {
            public CostItem3 zhysde;

            internal bool MatchesBhAndMc(RcjRecord h) => h.Bh == zhysde.Bh && h.Mc == zhysde.Mc;

            /// <summary>
            /// Rows with a blank code or name never match, and a null code or name on zhysde counts
            /// as empty. Example: a row with Bh C01 matches a main material with Bh C01-2 if the
            /// material's name also contains the row's name.
            /// </summary>
            internal bool ContainsBhAndMc(RcjRecord h) =>
                !string.IsNullOrEmpty(h.Bh) && !string.IsNullOrEmpty(h.Mc)
                && (zhysde.Bh ?? "").Contains(h.Bh) && (zhysde.Mc ?? "").Contains(h.Mc);
        }
    }

    public partial class ClsBBZhaoTouBiaoXML
    {
        private sealed class ZhysKeyMatcher
        {
            public CostItem3 zhysde;

            /// <summary>
            /// Same exact test, then containment test, as BhMcMatcher.
            /// </summary>
            internal bool MatchesBhAndMc(RcjRecord h) => h.Bh == zhysde.Bh && h.Mc == zhysde.Mc;

            internal bool ContainsBhAndMc(RcjRecord h) =>
                !string.IsNullOrEmpty(h.Bh) && !string.IsNullOrEmpty(h.Mc)
                && (zhysde.Bh ?? "").Contains(h.Bh) && (zhysde.Mc ?? "").Contains(h.Mc);
        }
    }

    public partial class ClsHFZhaoTouBiaoXML
    {
        private sealed class ItemMatchContext
        {
            public CostItem3 zhysde;

            internal bool MatchesKey(RcjRecord h) => h.Bh == zhysde.Bh && h.Mc == zhysde.Mc;

            /// <summary>
            /// Same exact test, then containment test, as BhMcMatcher.
            /// </summary>
            internal bool ContainsKey(RcjRecord h) =>
                !string.IsNullOrEmpty(h.Bh) && !string.IsNullOrEmpty(h.Mc)
                && (zhysde.Bh ?? "").Contains(h.Bh) && (zhysde.Mc ?? "").Contains(h.Mc);
        }
    }
}
