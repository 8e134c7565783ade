/*
 * Shows a ribbon dialog in which the user picks reports from a grid that displays row numbers. The
 * view model is built from the report list it receives. Pressing the submit button may first ask
 * whether to open a report settings dialog, then sets m_bolOk and closes. Cancelling or closing
 * the window any other way leaves m_bolOk false, so the caller can tell the two outcomes apart.
 */
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Reports;
using BeldeDor.WPF.ZaoJia.ViewModels;
using BeldeDor.WPF.ZaoJia.Views.Fzxs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace BeldeDor.WPF.ZaoJia.Views
{
    /// <summary>
    /// ReportXmSelView.xaml 的交互逻辑
    /// </summary>
    public partial class ReportXmSelView : ActiproSoftware.Windows.Controls.Ribbon.RibbonWindow
    {
        public ReportXmSelViewModel vm;
        private ReportModel selReport;
        private ReportView view;
        /// <summary>
        /// False from construction; only Btn_提交 sets it to true.
        /// </summary>
        public bool m_bolOk;
        public ReportXmSelView(ReportView _view, List<ReportModel> reportlist)
        {
            InitializeComponent();
            view = _view;
            // The row-number default and the ShowNumCellFactory are both set on the grid before
            // the DataContext is assigned.
            reportGrid.SetFgDefaultShowNum();
            reportGrid.CellFactory = new ShowNumCellFactory();
            vm = new ReportXmSelViewModel(this, reportlist);
            this.DataContext = vm;
            m_bolOk = false;

        }

        private void Btn_提交(object sender, RoutedEventArgs e)
        {

            // Asks about the settings popup only when the entry with key "tishi" exists and IsSet is
            // true. The item choice is accepted either way, even if the user answers No.
            var report = GlobalZaoJia.gSet.UserDef.ReportSetTips.FirstOrDefault(h => h.Key == "tishi");
            if (report != null && report.IsSet == true)
            {
                var appletsMessageSetQueryPop = MessageBox.Show("是否弹出报表设置窗口?", "设置提示", MessageBoxButton.YesNo, MessageBoxImage.Question);
                if (appletsMessageSetQueryPop == MessageBoxResult.Yes)
                {
                    // The settings dialog is modal and owned by this window, so the selection
                    // window stays open until it is dismissed.
                    var set = new ReportTiShiSZ();
                    set.Owner = this;
                    set.ShowDialog();
                }
            }
            m_bolOk = true;
            this.Close();
        }

        /// <summary>
        /// Commits any cell that is still being edited so that its value reaches the bound data.
        /// </summary>
        private void FinishGridEditing(object sender, EventArgs e)
        {
            reportGrid.FinishEditing();
        }

        private void Btn_取消(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
