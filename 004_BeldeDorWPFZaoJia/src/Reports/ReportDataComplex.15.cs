using DataAccess;
using BeldeDor.WPF.ConvertData;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.Report;
using BeldeDor.WPF.ZaoJia.SystemData;

namespace BeldeDor.WPF.ZaoJia.Reports
{
    /// <summary>
    /// 报表数据生成
    /// </summary>
    public class ReportDataComplex : IReportBuilder<PrintData>
    {
    }
}
