/*
 * Code-behind for a ribbon window whose view model is built from the window and a caller-supplied
 * fenbu view model. Selection state for a project and a unit is kept in static fields, so every
 * instance of this window shares it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.ViewModels;
using ActiproSoftware.Windows.Controls;
using ActiproSoftware.Windows.Controls.Ribbon;

namespace BeldeDor.WPF.ZaoJia.Views
{
    /// <summary>
    /// frmWgcfuzhiView.xaml 的交互逻辑
    /// </summary>
    public partial class frmWgcfuzhiView : RibbonWindow
    {
        frmWgcfuzhiViewModel vm;
        /// <summary>
        /// Static fields start as null and are not reset by the constructor.
        /// </summary>
        static public XmProject_Data m_HasSelXm = null;
        static public ZaoJia_Property m_HasSelDwgc = null;
        public frmWgcfuzhiView(ucFenBuFxViewModel _ucFbfxVm)
        {
            InitializeComponent();
            vm = new frmWgcfuzhiViewModel(this, _ucFbfxVm);
            this.DataContext = vm;
        }

        #region 被动事件
        private void WgcfuzhiIsShow_Click(object sender, RoutedEventArgs e)
        { vm.WgcfuzhiIsShow_Click(sender as CheckBox); }
        #endregion 
    }
}
