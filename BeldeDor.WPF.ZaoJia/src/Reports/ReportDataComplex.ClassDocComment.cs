using DataAccess;
using BeldeDor.WPF.ConvertData;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.Report;

namespace BeldeDor.WPF.ZaoJia.Reports
{
    /// <summary>
    /// 报表数据生成
    /// </summary>
    public partial class ReportDataComplex : IReportBuilder<PrintData>
    {
    }
}
