/*
 * Declares a contract whose five methods each turn a project and a report model into report data
 * of one type D, chosen by the implementer.
 */
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Reports;
using BeldeDor.WPF.ConvertData;
using Beldedor.CLPrice.Model;

namespace ZaoJia.ReportProviders
{
    /// <summary>
    /// D is covariant, so a provider of a derived data type can stand in where a base-type provider
    /// is expected.
    /// </summary>
    internal interface IReportDataProvider<out D>
    {
         D ReportZbData(ZaoJia_Property project,ReportModel report);
         D ReportTbData(ZaoJia_Property project, ReportModel report);
         D ReportBdbzData(ZaoJia_Property project, ReportModel report);
         D ReportFzbbData(ZaoJia_Property project, ReportModel report);
         D ReportZdyData(ZaoJia_Property project, ReportModel report);

    }
    

}
