/*
 * Code-behind for a ribbon window that keeps the project it is given and exposes both that project
 * and its view model as public fields. The view model is built with a reference back to the window
 * and becomes the data context, and checkbox clicks on rows are passed to it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.ViewModels;
using C1.WPF.FlexGrid;
using C1.WPF.FlexGrid.Converters;
using C1.WPF;
using System.Windows.Controls.Primitives;
using C1.WPF.Excel;
using ActiproSoftware.Windows.Controls;
using ActiproSoftware.Windows.Controls.Ribbon;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;

namespace BeldeDor.WPF.ZaoJia.Views
{
    /// <summary>
    /// frmXiangMuPLHSRCJ.xaml 的交互逻辑
    /// </summary>
    public partial class frmXiangMuPLHSRCJ : RibbonWindow
    {
        /// <summary>
        ///界面的视图模型
        /// </summary>
        public frmXiangMuPLHSRCJViewModel vm;
        /// <summary>
        /// Set in the constructor before the view model exists, so the view model can read it right
        /// away.
        /// </summary>
        public XmProject_Data xmpro;
        public frmXiangMuPLHSRCJ(XmProject_Data _xmpro)
        {
            InitializeComponent();
            xmpro = _xmpro;
            vm = new frmXiangMuPLHSRCJViewModel(this);
            this.DataContext = vm;
        }

        private void ChkSelected_Click(object sender, RoutedEventArgs e)
        {
            // The clicked checkbox goes to the view model unchanged, and the view model decides
            // how its show state changes.
            vm.ChangeIsShow_Click(sender);
        }
    }
}
