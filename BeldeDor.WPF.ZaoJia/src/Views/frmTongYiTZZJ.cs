/*
 * Code-behind for a ribbon window that keeps the given project and a public type value that starts
 * at 0. It creates its view model with a reference back to itself, binds it, and hands checkbox
 * clicks to the view model.
 */
using BeldeDor.WPF.ZaoJia.ViewModels;
using BeldeDor.WPF.ZaoJia.Models;
using System.Windows.Markup;
using System.Windows;
using System.Windows.Controls;
using ActiproSoftware.Windows.Controls;
using ActiproSoftware.Windows.Controls.Ribbon;


namespace BeldeDor.WPF.ZaoJia.Views
{
    /// <summary>
    /// frmTongYiTZZJ.xaml 的交互逻辑
    /// </summary>
    public partial class frmTongYiTZZJ : RibbonWindow
    {
        public XmProject_Data xmpro;
        public frmTongYiTZZJViewModel vm;
        public int intLx = 0;
        public frmTongYiTZZJ(XmProject_Data _xmpro)
        {
            InitializeComponent();
            xmpro = _xmpro;
            // Created after the project is assigned, so the view model can read it from the
            // window.
            vm = new frmTongYiTZZJViewModel(this);
            this.DataContext = vm;
        }

        private void ChkSelected_Click(object sender, RoutedEventArgs e)
        {
            vm.ChangeIsShow_Click(sender);
        }
    }
}
