/*
 * Hosts frmZiMuFChQDViewModel as its data context. The view model is given this window, and
 * gongchengView is set beforehand so it can be reached through it.
 */
using ActiproSoftware.Windows.Controls.Ribbon;
using BeldeDor.WPF.ZaoJia.ViewModels;
using System.Windows;


namespace BeldeDor.WPF.ZaoJia.Views
{
    public partial class frmZiMuFChQD : RibbonWindow
    {
        public ucGongChengView gongchengView;
        public frmZiMuFChQDViewModel vm;
        public frmZiMuFChQD(ucGongChengView _gongchengView)
        {
            gongchengView = _gongchengView;
            InitializeComponent();
            vm = new frmZiMuFChQDViewModel(this);
            this.DataContext = vm;
        }
    }
}
