/*
 * Code-behind for a ribbon window: it stores the project view, builds frmGDDNShGBTViewModel from
 * the window after that field is set, and binds it as the DataContext.
 */
using ActiproSoftware.Windows.Controls.Ribbon;
using BeldeDor.WPF.ZaoJia.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace BeldeDor.WPF.ZaoJia.Views
{
    /// <summary>
    /// frmGDDNShGBT.xaml 的交互逻辑
    /// </summary>
    public partial class frmGDDNShGBT : RibbonWindow
    {
        private frmGDDNShGBTViewModel vm;
        public ucGongChengView gongchengView;
        public frmGDDNShGBT(ucGongChengView _gongchengView)
        {
            InitializeComponent();
            this.gongchengView = _gongchengView;
            vm = new frmGDDNShGBTViewModel(this);
            this.DataContext = vm;
        }
    }
}
