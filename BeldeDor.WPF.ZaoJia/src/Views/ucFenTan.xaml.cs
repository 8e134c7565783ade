/*
 * Code-behind for a disposable user control that creates a ucFenTanViewMode with itself as owner
 * and binds it as the data context. Each of three grids copies its selected row into the matching
 * view-model property. The first two grids then call a handler on the view model, while dg_ftmb
 * only stores its selection. Dispose is passed on to the view model.
 */
using ActiproSoftware.Text.Reflection;
using BeldeDor.WPF.ZaoJia.ViewModels;
using BeldeDor.WPF.ZaoJia.Views;
using Stimulsoft.Base.Localization;
using System;
using System.Windows;
using System.Windows.Controls;

namespace BeldeDor.WPF.ZaoJia.Views
{
    /// <summary>
    /// ucFenTan.xaml 的交互逻辑
    /// </summary>
    public partial class ucFenTan : UserControl,IDisposable
    {
        public ucGongChengView gongchengView;

        public ucFenTanViewMode vm;

        public ucFenTan(ucGongChengView _gongchengView)
        {
            InitializeComponent();
            gongchengView = _gongchengView;
            vm = new ucFenTanViewMode(this);
            DataContext = vm;
        }

        private void dg_ftmx_SelectionChanged(object sender, C1.WPF.FlexGrid.CellRangeEventArgs e)
        {
            // The as-cast gives null when no row is selected, so FtmxSel can be null when
            // FenTanMxSelChange runs.
            vm.FtmxSel = dg_ftmx.SelectedItem as BeldeDor.WPF.ZaoJia.Models.ZaoJia_GC_Ftmx;
            vm.FenTanMxSelChange();
        }

        private void dg_fty_SelectionChanged(object sender, C1.WPF.FlexGrid.CellRangeEventArgs e)
        {
            vm.FtYSel = dg_fty.SelectedItem as BeldeDor.WPF.ZaoJia.Models.ZaoJia_GC_FtY;
            vm.FenTanYSelChange();
        }

        private void dg_ftmb_SelectionChanged(object sender, C1.WPF.FlexGrid.CellRangeEventArgs e)
        {
            vm.FtMbSel = dg_ftmb.SelectedItem as BeldeDor.WPF.ZaoJia.Models.ZaoJia_GC_FtMb;
        }

        public void Dispose()
        {
            vm.Dispose();
        }
    }
}
