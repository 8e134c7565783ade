using System.Xml.Serialization;
namespace BeldeDor.WPF.ZaoJia.Models.Report
{
    /// <summary>
    /// 项目汇总
    /// </summary>
    public class ProjectSummaryReport<T> : ReportBase<T>
    {
    }
}
