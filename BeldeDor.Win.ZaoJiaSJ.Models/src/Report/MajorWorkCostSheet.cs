/*
 * Declares a report type that adds nothing to ReportBase<T>'s lists.
 */
namespace BeldeDor.Win.ZaoJiaSJ.Models.Report
{
    /// <summary>
    /// 专业工程暂估价表
    /// </summary>
    public class MajorWorkCostSheet<T> : ReportBase<T>
    {
        public MajorWorkCostSheet() : base() { }
    }
}
