/*
 * Report type whose only constructor chains to ReportBase<T> and does nothing else.
 */
namespace BeldeDor.Win.ZaoJiaSJ.Models.Report
{
    /// <summary>
    /// 措施项目一览表
    /// </summary>
    public class MeasureItemsSheet<T>:ReportBase<T>
    {
        public MeasureItemsSheet() : base(){ }
    }
}
