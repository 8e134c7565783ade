namespace BeldeDor.Win.Estimate.Models.Report
{
    /// <summary>
    /// 项目
    /// </summary>
    public class ProjectSummaryReport<T> : ReportBase<T>
    {
        
    }
}
