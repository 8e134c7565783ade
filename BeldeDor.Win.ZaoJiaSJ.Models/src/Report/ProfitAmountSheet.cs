/*
 * Report type built only from ReportBase<T>, with no extra state.
 */
namespace BeldeDor.Win.ZaoJiaSJ.Models.Report
{
    public class ProfitAmountSheet<T>:ReportBase<T>
    {
        public ProfitAmountSheet() : base(){ }
    }
}
