/*
 * Declares a report type with no members beyond ReportBase<T>'s lists.
 */
namespace BeldeDor.Win.ZaoJiaSJ.Models.Report
{
    public class FeesAndTaxesSheet<T>:ReportBase<T>
    {
        public FeesAndTaxesSheet():base() { }
    }
}
