/*
 * Opens a ribbon window for designing a report. The constructor keeps the caller's report
 * collection and passes the selected report and the project data to a view model, which becomes
 * the DataContext.
 */
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Reports;
using BeldeDor.WPF.ZaoJia.ViewModels;
using Stimulsoft.Base.Drawing;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;


namespace BeldeDor.WPF.ZaoJia.Views
{
    /// <summary>
    /// ReportDesignView.xaml 的交互逻辑
    /// </summary>
    public partial class ReportDesignView : ActiproSoftware.Windows.Controls.Ribbon.RibbonWindow
    {
        public ReportDesignViewModel vm;
        public ObservableCollection<ReportModel> listReport;
        /// <summary>
        /// These public fields start out empty, false or null, and nothing in this class assigns
        /// them afterwards.
        /// </summary>
        public string m_strReportGuid_Return = string.Empty;
        public bool m_IsExcel = false;
        public string m_strBtName_Excel = string.Empty;
        public string m_strSmallBtName_Excel = string.Empty;
        public string m_strReportGuid_Sys_Excel = string.Empty;
        public string m_strReportDataSource_Sys_Excel = string.Empty;
        public List<string> m_ListColNames_Excel = null;
        /// <summary>
        /// The collection is stored as passed in, so any changes made to it are shared with the
        /// caller.
        /// </summary>
        public ReportDesignView(ObservableCollection<ReportModel> _listReport, ReportModel selReport, XmProject_Data xmpro)
        {
            InitializeComponent();
            listReport = _listReport;

            vm = new ReportDesignViewModel(this, selReport, xmpro);
            this.DataContext = vm;
        }
    }
}
