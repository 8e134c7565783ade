/*
 * Defines a report type that adds no members and passes its type argument T straight to
 * ReportBase<T>.
 */
namespace BeldeDor.Win.ZaoJia.Models.Report
{
    public  class MaterialPriceReport<T>:ReportBase<T>
    {
    }
}
