/*
 * Report type over ReportBase<T>, with no fields or methods added.
 */
namespace BeldeDor.Win.ZaoJiaSJ.Models.Report
{
    public class MaterialEstimateSheet<T>:ReportBase<T>
    {
        public MaterialEstimateSheet():base(){}
    }
}
