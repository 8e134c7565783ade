/*
 * Window that takes a project's data and keeps it in the public xmpro field next to its view
 * model. Each IsSelected click is forwarded, with its sender, to the view model's
 * ChangeIsShow_Click.
 */
using BeldeDor.WPF.ZaoJia.Models;
using ActiproSoftware.Windows.Controls.Ribbon;
using System.Windows;
using System.Windows.Controls;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using System.Windows.Forms;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using BeldeDor.WPF.ZaoJia.ViewModels;

namespace BeldeDor.WPF.ZaoJia.Views
{
    /// <summary>
    /// TongYiXGCSFL.xaml 的交互逻辑
    /// </summary>
    public partial class TongYiXGCSFL : RibbonWindow
    {
        public XmProject_Data xmpro;
        public TongYiXGCSFLViewModel vm;
        public TongYiXGCSFL(XmProject_Data _xmpro)
        {
            // This is assigned before InitializeComponent and before the view model is built, so
            // it is already set when the view model receives this window.
            xmpro = _xmpro;
            InitializeComponent();
            vm = new TongYiXGCSFLViewModel(this);
            this.DataContext = vm;
        }

        private void IsSelected_Click(object sender, RoutedEventArgs e)
        {
            vm.ChangeIsShow_Click(sender);
        }
    }
}
