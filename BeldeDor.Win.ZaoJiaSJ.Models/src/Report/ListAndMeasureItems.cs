/*
 * Report type that keeps its rows, header and totals in ReportBase<T>.
 */
namespace BeldeDor.Win.ZaoJiaSJ.Models.Report
{
    /// <summary>
    /// 清单信息
    /// </summary>
    public class ListAndMeasureItems<T>:ReportBase<T>
    {
        public ListAndMeasureItems() : base() { }
    }
}
