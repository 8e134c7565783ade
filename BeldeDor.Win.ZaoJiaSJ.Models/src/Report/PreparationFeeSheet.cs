/*
 * Report type adding no members to ReportBase<T>'s Data, GcInfo and Hj.
 */
namespace BeldeDor.Win.ZaoJiaSJ.Models.Report
{
    public class PreparationFeeSheet<T>:ReportBase<T>
    {
        public PreparationFeeSheet() : base(){ }
    }
}
