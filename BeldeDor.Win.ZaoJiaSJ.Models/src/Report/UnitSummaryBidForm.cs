/*
 * Report type over ReportBase<T>; its empty constructor body leaves the inherited lists as
 * created.
 */
using BeldeDor.Win.ZaoJiaSJ.Models;
namespace BeldeDor.Win.ZaoJiaSJ.Models.Report
{
    /// <summary>
    /// 单位工程总价汇总表 - 13计价规范表格模式
    /// </summary>
    public class UnitSummaryBidForm<T> : ReportBase<T>
    {
        public UnitSummaryBidForm() : base()
        {

        }
    }
}
