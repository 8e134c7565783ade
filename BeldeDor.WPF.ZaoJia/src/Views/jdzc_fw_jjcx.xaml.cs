/*
 * Code-behind for a ribbon window that keeps the unit-project view it was opened for and binds to
 * a frmChangeJJCXViewModel built from the window itself; the field is assigned first so the view
 * model can reach it.
 */
using BeldeDor.WPF.ZaoJia.Models;
using System.Windows;
using C1.WPF;
using C1.WPF.Excel;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.ViewModels;
using ActiproSoftware.Windows.Controls.Ribbon;
using BeldeDor.WPF.ZaoJia.Views.Inquiry;

namespace BeldeDor.WPF.ZaoJia.Views
{
    /// <summary>
    /// jdzc_fw_jjcx.xaml 的交互逻辑
    /// </summary>
    public partial class frmChangeJJCX : RibbonWindow
    {
        public ucGongChengView gongChengView;
        public frmChangeJJCXViewModel vm;
        public frmChangeJJCX(ucGongChengView _gongChengView)
        {
            InitializeComponent();

            gongChengView = _gongChengView;
            vm = new frmChangeJJCXViewModel(this);
            this.DataContext = vm;
        }
    }
}
