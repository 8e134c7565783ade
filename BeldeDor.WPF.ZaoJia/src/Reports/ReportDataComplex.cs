/*
 * Holds project data and a view for building reports, and derives a zero-amounts flag from the
 * project's first gGcList entry.
 */
using DataAccess;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.Report;
using BeldeDor.WPF.ZaoJia.Views;
using StringTable;

namespace BeldeDor.WPF.ZaoJia.Reports
{
  public partial class ReportDataComplex : IReportBuilder<BeldeDor.WPF.ZaoJia.Models.Report.PrintData>
  {
    private readonly XmProject_Data projectData;
    private ReportView reportView;
    private bool zeroAmounts;
    private ReportDocument report;

    public ReportDataComplex(XmProject_Data xmProjectData, ReportView _reportView)
    {
      this.zeroAmounts = false;
      this.report = new ReportDocument();
      this.projectData = xmProjectData;
      this.reportView = _reportView;
      // The flag is true only when the first gGcList entry's value, read with two lookup-table
      // keys, equals lookup string 14646.
      this.zeroAmounts = xmProjectData.gGcList[0].GetValue(StringLookup.GetString(13006), StringLookup.GetString(14620)) == StringLookup.GetString(14646);
    }
  }
}
