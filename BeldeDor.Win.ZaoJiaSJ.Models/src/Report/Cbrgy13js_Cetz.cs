/*
 * Declares a report type that adds nothing to ReportBase<T>'s lists.
 */
namespace BeldeDor.Win.ZaoJiaSJ.Models.Report
{
    public class Cbrgy13js_Cetz<T>:ReportBase<T>
    {
        public Cbrgy13js_Cetz():base(){}
    }
}
