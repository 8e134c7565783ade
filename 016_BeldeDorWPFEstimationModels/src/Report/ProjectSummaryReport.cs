using System.Xml.Serialization;
namespace BeldeDor.WPF.Estimation.Models.Report
{
    /// <summary>
    /// 项目汇总
    /// </summary>
    public class ProjectSummaryReport<T> : ReportBase<T>
    {
    }
}
