/*
 * Code-behind for a window that stores the calling engineering view in a public field, then builds
 * its view model from this window and binds it as DataContext.
 */
using System.Windows;
using BeldeDor.WPF.ZaoJia.ViewModels;

namespace BeldeDor.WPF.ZaoJia.Views
{
    /// <summary>
    /// 定额编号统换
    /// </summary>
    public partial class frmDingEBHTH  
    {
        public ucGongChengView gongchengView;

        public frmDingEBHTHViewModel vm;

        public frmDingEBHTH(ucGongChengView _gongchengView)
        {
            InitializeComponent();
            gongchengView = _gongchengView;
            vm = new frmDingEBHTHViewModel(this);
            this.DataContext = vm;
           
        }
    }
}
