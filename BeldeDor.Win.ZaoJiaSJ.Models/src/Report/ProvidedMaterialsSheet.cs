/*
 * Report type over ReportBase<T> that adds no members of its own.
 */
namespace BeldeDor.Win.ZaoJiaSJ.Models.Report
{
    public class ProvidedMaterialsSheet<T>:ReportBase<T>
    {
        public ProvidedMaterialsSheet():base(){}
    }
}
