/*
 * Dialog for picking a report data source: the constructor stores the report list, project data,
 * selected report and Excel flag in public fields, then builds frmReportDataSrcViewModel with the
 * window itself so the view model can read them. Confirm hands the choice to GetSelDataSrc and
 * Cancel closes the window. m_bolOk and m_strReturn start as false and empty on each construction.
 */
using ActiproSoftware.Windows.Controls.Ribbon;
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Reports;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Controls;
using System.Windows.Input;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Common;

namespace BeldeDor.WPF.ZaoJia.Views
{
    /// <summary>
    /// Interaction logic for frmReportDataSrc.xaml
    /// </summary>
    public partial class frmReportDataSrc : RibbonWindow
    {
        public bool m_bolOk ;
        public string m_strReturn ;
        public ObservableCollection<ReportModel> listReport;

        public frmReportDataSrcViewModel vm;
        

        public XmProject_Data m_xmpro ;
        public ReportModel m_SelModelSrc ;
        public bool m_IsExcel = false ;

        public frmReportDataSrc(ObservableCollection<ReportModel> _listReport, XmProject_Data _xmpro, ReportModel _selModel, bool _IsExcel = false)
        {
            // Every field is reset before InitializeComponent; m_IsExcel is cleared here and then
            // replaced by the argument below.
            m_bolOk = false;
            m_strReturn = string.Empty;
            vm = null;
            m_xmpro = null;
            m_SelModelSrc = null;
            m_IsExcel = false;
            
            InitializeComponent();
            this.listReport = _listReport;
            
            this.m_xmpro = _xmpro;
            this.m_SelModelSrc = _selModel;
            this.m_IsExcel = _IsExcel;
            // Created only after all inputs are stored, because the view model receives this
            // window and can read its fields at once.
            vm = new frmReportDataSrcViewModel(this);
            this.DataContext = vm;
        }

        /// <summary>
        /// Unlike Cancel, this handler does not close the window itself.
        /// </summary>
        private void btnConfirm_Click(object sender, RoutedEventArgs e)
        {
            vm.GetSelDataSrc();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        
        private void btnShowZfc_Click(object sender, RoutedEventArgs e)
        {
        }
        
        private void Dg_TxtBl_DoubleClick(object sender, MouseButtonEventArgs e)
        {
        }
    }
}
