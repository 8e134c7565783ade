using System.Collections.Generic;
using System.Linq;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.Report;

namespace BeldeDor.WPF.ZaoJia.Reports
{
    public partial class ReportDataComplex
    {
        // The closure classes of the compound reports: each holds what its caller sets and the steps it hands on.

        private sealed class TargetLbFilter
        {
            public string TargetLb;

            internal bool MatchesTargetLb(ZaoJia_GC_Zsm h) => h.Lb == TargetLb;
        }

        private sealed class CostItemHolder
        {
            public CostItem3 qdItem;

            internal bool MatchesZhysMcQddgcqdxx2(SummaryRow h) => h.Mc == qdItem.Mc;
        }

        private sealed class QdItemMatcher
        {
            public CostItem3 Qditem;

            internal bool MatchesQdItem(SjdbList h) => h.Bh == Qditem.Bh && h.Mc == Qditem.Mc && h.Dw == Qditem.Dw;
        }

        /// <summary>The unit project being compared, the names of the others, and the one the user picks.</summary>
        private sealed class PriceReportState
        {
            public ZaoJia_Property Property;

            public List<string> dwgcMcList;

            public string selectSwgcMc;

            /// <summary>Asks for the unit project to compare with, offering the first of the others.</summary>
            internal void ShowSelectDialog()
            {
                if (!dwgcMcList.Any()) return;
                string mc = InputBox.ShowInputBox(string.Join("\n", dwgcMcList), Property.Mc, dwgcMcList[0]);
                selectSwgcMc = dwgcMcList.Contains(mc) ? mc : "";
            }

            internal bool MatchesSelectedMc(ZaoJia_Property h) => h.Mc == selectSwgcMc;
        }
    }
}
