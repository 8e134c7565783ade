/*
 * Declares a report type that reuses ReportBase<T> with nothing added.
 */
namespace BeldeDor.Win.ZaoJiaSJ.Models.Report
{
    public class ProgressControlFeeSheet<T>:ReportBase<T>
    {
        public ProgressControlFeeSheet():base() { }
    }
}
