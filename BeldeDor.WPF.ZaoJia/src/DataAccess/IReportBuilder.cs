/*
 * Declares report builders that produce a T from a ZaoJia_Property and a ReportModel; `out` lets a
 * builder of a derived T stand in for one of its base type.
 */
namespace DataAccess
{
	internal interface IReportBuilder<out T>
	{
		T ReportZbData(BeldeDor.WPF.ZaoJia.Models.ZaoJia_Property zaoJiaProperty, BeldeDor.WPF.ZaoJia.Reports.ReportModel reportModel);

		T ReportZdyData(BeldeDor.WPF.ZaoJia.Models.ZaoJia_Property zaoJiaProperty, BeldeDor.WPF.ZaoJia.Reports.ReportModel reportModel);
	}
}
