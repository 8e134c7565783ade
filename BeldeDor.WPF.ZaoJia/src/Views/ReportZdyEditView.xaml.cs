/*
 * Window for editing a custom report list. It builds a view model over the reports it is given and
 * shows them in the grid fg with row numbers. OK makes the view model write the order back to the
 * report XML and sets m_bolOk so the caller can tell the dialog was confirmed.
 */
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Reports;
using BeldeDor.WPF.ZaoJia.ViewModels;
using ActiproSoftware.Windows.Controls.Ribbon;
using C1.WPF.FlexGrid;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using BeldeDor.WPF.ZaoJia.Views.Fzxs;
using BeldeDor.WPF.ZaoJia.Views.Report;

namespace BeldeDor.WPF.ZaoJia.Views
{
    /// <summary>
    /// ReportZdyEditView.xaml 的交互逻辑
    /// </summary>
    public partial class ReportZdyEditView : RibbonWindow
    {
        public ReportZdyEditViewModel vm;
        ReportModel axmCyy;
        ReportView fathersnew;
        public string m_strQdgf = string.Empty;
        /// <summary>
        /// This stays false unless OK was pressed, because the Close button leaves it unchanged.
        /// </summary>
        public bool m_bolOk = false;

        public ReportZdyEditView(ReportView view, List<ReportModel> reportlist, string strQdgf)
        {
            InitializeComponent();
            this.fathersnew = view;
            m_strQdgf = strQdgf;
            // Row-range selection lets Delete remove several reports in one step.
            fg.SetFgDefaultShowNum(C1.WPF.FlexGrid.SelectionMode.RowRange);
            fg.CellFactory = new ShowNumCellFactory();
            vm = new ReportZdyEditViewModel(this, reportlist);
            this.DataContext = vm;
            m_bolOk = false;
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            vm.SaveZdySet();
            m_bolOk = true;
            this.Close();
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
