/*
 * Declares a contract for building report data of type T from a ZaoJia_Property and a ReportModel,
 * through nine methods that share one signature.
 */
using BeldeDor.Win.ZaoJia.Reports;
using BeldeDor.Win.ZaoJiaSJ.Models;

namespace BeldeDor.Win.ZaoJia.Reports
{
    /// <summary>
    /// Because T is declared out, a builder returning a derived type can stand in for one returning
    /// its base type.
    /// </summary>
    internal interface IReportDataBuilder<out T>
    {
        T ReportZbData(ZaoJia_Property property, ReportModel report);
        T ReportZbkzData(ZaoJia_Property property, ReportModel report);
        T ReportTbData(ZaoJia_Property property, ReportModel report);
        T ReportJsData(ZaoJia_Property property, ReportModel report);
        T ReportJdData(ZaoJia_Property property, ReportModel report);
        T ReportQdfzData(ZaoJia_Property property, ReportModel report);
        T ReportCgData(ZaoJia_Property property, ReportModel report);
        T ReportQfyData(ZaoJia_Property property, ReportModel report);
        T ReportZdyData(ZaoJia_Property property, ReportModel report);
    }
}
