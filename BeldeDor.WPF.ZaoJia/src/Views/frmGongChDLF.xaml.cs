/*
 * A ribbon dialog that keeps the engineering view it was opened from and binds its XAML to a
 * frmGongChDLFViewModel built with the window itself.
 */
using ActiproSoftware.Windows.Controls.Ribbon;
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.ViewModels;
using FennoRia.ViewModels;
using System.Windows;
using System.Windows.Controls;
using BeldeDor.WPF.ZaoJia.Models;
using ActiproSoftware.Windows.Controls.Docking;
using System.ComponentModel.Composition.Hosting;
using C1.WPF.FlexGrid.CellMargins;

namespace BeldeDor.WPF.ZaoJia.Views
{
    /// <summary>
    /// frmGongChDLF.xaml 的交互逻辑
    /// </summary>
    public partial class frmGongChDLF : RibbonWindow
    {
        public ucGongChengView gongchengView = null;
        private frmGongChDLFViewModel vm;
        public frmGongChDLF(ucGongChengView _gongchengView)
        {
            InitializeComponent();
            // The view is stored before the view model is constructed, so the view model can reach
            // it through the window it receives.
            gongchengView = _gongchengView;
            vm = new frmGongChDLFViewModel(this);
            this.DataContext = vm;
        }
    }
}
