using BeldeDor.WPF.ZaoJia.Models;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public partial class frmTongYiTZZJViewModel : ModelBase
    {
        // The closure classes of the unified price adjustment: the fee rows (gJjcx) of the budget row's fee
        // template (Qfid).

        private sealed class GlfAllocationContext
        {
            public CostItem3 zhystemp;

            internal bool MatchesQfid(CostItem2 h) => h.Qfid == zhystemp.Qfid;
        }

        private sealed class QfidMatcher2
        {
            public CostItem3 zhystemp;

            internal bool IsSameQfid(CostItem2 h) => h.Qfid == zhystemp.Qfid;
        }

        private sealed class QfidMatcherScope
        {
            public CostItem3 zhystemp;

            internal bool IsSameQfid(CostItem2 h) => h.Qfid == zhystemp.Qfid;
        }

        private sealed class DeParentAllocationContext
        {
            public CostItem3 zhystemp;

            // The fee code to compare is a hidden string that stands nowhere, so only Qfid is compared and the
            // first fee row of the template is taken.
            internal bool IsSameQfidAndFyBh(CostItem2 h) => h.Qfid == zhystemp.Qfid;
        }
    }
}
