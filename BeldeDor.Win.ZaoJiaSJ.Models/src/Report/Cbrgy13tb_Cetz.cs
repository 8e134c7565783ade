/*
 * Report type over ReportBase<T>, with no members of its own.
 */
namespace BeldeDor.Win.ZaoJiaSJ.Models.Report
{
    public class Cbrgy13tb_Cetz<T>:ReportBase<T>
    {
        public Cbrgy13tb_Cetz():base(){}
    }
}
