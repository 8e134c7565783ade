/*
 * Report type whose rows, header and totals all live in ReportBase<T>.
 */
namespace BeldeDor.Win.ZaoJiaSJ.Models.Report
{
   public class ProjectSummary<T>:ReportBase<T>
    {
       public ProjectSummary():base(){}
    }
}
