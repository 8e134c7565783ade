/*
 * Report type that adds no members beyond those inherited from ReportBase<T>.
 */
namespace BeldeDor.Win.ZaoJiaSJ.Models.Report
{
    /// <summary>
    /// 单项工程造价汇总表 - 13规范表格模式
    /// </summary>
    public class SingleProjectSummary<T> : ReportBase<T>
    {
        public SingleProjectSummary() : base(){ }
    }
}
