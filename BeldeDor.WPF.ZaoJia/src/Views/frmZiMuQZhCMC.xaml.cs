/*
 * Hosts a CaptionRegionViewModel as its data context. gongchengView and intLx are assigned before
 * the view model is built, so its constructor can read both through the window.
 */
using ActiproSoftware.Windows.Controls.Ribbon;
using BeldeDor.WPF.ZaoJia.ViewModels;

namespace BeldeDor.WPF.ZaoJia.Views
{
    public partial class frmZiMuQZhCMC : RibbonWindow
    {
        public ucGongChengView gongchengView;
        CaptionRegionViewModel vm;
        public int intLx;

        public frmZiMuQZhCMC(ucGongChengView _gongchengView, int _lx)
        {
            InitializeComponent();
            gongchengView = _gongchengView;
            intLx = _lx;
            vm = new CaptionRegionViewModel(this);
            this.DataContext = vm;
        }
    }
}
