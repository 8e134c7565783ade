/*
 * A plain window that only loads its XAML and keeps a reference to the engineering view. It builds
 * no view model and sets no DataContext here.
 */
using C1.WPF.FlexGrid;
using C1.WPF.FlexGrid.CellFactories;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Models;
using FennoRia.ViewModels;
using System.ComponentModel.Composition.Hosting;
using System.Windows;
using System.Windows.Controls;
using C1.WPF.FlexGrid.CellMargins;

namespace BeldeDor.WPF.ZaoJia.Views
{
    /// <summary>
    /// frmGongCLJC.xaml 的交互逻辑
    /// </summary>
    public partial class frmGongCLJC : Window
    {
        public ucGongChengView gongchengView = null;
        public frmGongCLJC(ucGongChengView _gongchengView)
        {
            InitializeComponent();
            gongchengView = _gongchengView;
        }
    }
}
