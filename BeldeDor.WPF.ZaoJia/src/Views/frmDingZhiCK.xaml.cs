/*
 * Code-behind for a ribbon window whose logic lives in frmDingZhiCKViewModel. The constructor
 * stores the project view first, so that the view model built from this window can reach it, and
 * then binds that view model as the DataContext.
 */
using ActiproSoftware.Windows.Controls.Ribbon;
using BeldeDor.WPF.ZaoJia.ViewModels;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace BeldeDor.WPF.ZaoJia.Views
{
    /// <summary>
    /// frmDingZhiCK.xaml 的交互逻辑
    /// </summary>
    public partial class frmDingZhiCK : RibbonWindow
    {
        private frmDingZhiCKViewModel vm;
        public ucGongChengView gongchengView;
        public frmDingZhiCK(ucGongChengView _gongchengView)
        {
            InitializeComponent();
            this.gongchengView = _gongchengView;
            vm = new frmDingZhiCKViewModel(this);
            this.DataContext = vm;
        }
    }
}
