/*
 * Code-behind for a ribbon window that stores the project view passed in, then builds
 * frmPiLiangTHZMViewModel from this window and binds to it.
 */
using System.Windows;
using System.Windows.Controls;


using ActiproSoftware.Windows.Controls.Ribbon;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.ViewModels;
namespace BeldeDor.WPF.ZaoJia.Views
{  
    public partial class frmPiLiangTHZM : RibbonWindow
    {
        public ucGongChengView gongchengView;
        public frmPiLiangTHZMViewModel vm;
        public frmPiLiangTHZM(ucGongChengView _gongchengView)
        {
            InitializeComponent();
            this.gongchengView = _gongchengView;
            // The view is stored first so the view model can reach it through this window.
            this.vm = new frmPiLiangTHZMViewModel(this);
            this.DataContext = this.vm;
        }

    }
}
