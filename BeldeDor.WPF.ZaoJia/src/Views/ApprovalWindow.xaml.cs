/*
 * Code-behind for a ribbon window that keeps the ucGongChengView it was opened from, builds a
 * frmTongYiChKMBGJViewModel around itself and sets it as DataContext. Dispose is passed on to that
 * view model.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using ActiproSoftware.Windows.Controls;
using ActiproSoftware.Windows.Controls.Ribbon;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using ActiproSoftware.Windows.Controls.SyntaxEditor;
using ActiproSoftware.Windows;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.ViewModels;
using System.Windows.Forms;


namespace BeldeDor.WPF.ZaoJia.Views
{
    /// <summary>
    /// ApprovalWindow.xaml 的交互逻辑
    /// </summary>
    public partial class ApprovalWindow : RibbonWindow, IDisposable
    {
        public BeldeDor.WPF.ZaoJia.ViewModels.frmTongYiChKMBGJViewModel ViewModel;
        public ucGongChengView gongchengView;
        public ApprovalWindow(ucGongChengView _gongchengView)
        {
            // Insert code required on object creation below this point.
            gongchengView = _gongchengView;
            InitializeComponent();
            // gongchengView is assigned before this line, so the view model can already reach it
            // through the window it receives.
            ViewModel = new frmTongYiChKMBGJViewModel(this);
            this.DataContext = ViewModel;
        }
        /// <summary>
        /// Closing the window does not call this, so the owner must call it or the view model is
        /// never disposed.
        /// </summary>
        public void Dispose()
        {
            this.ViewModel.Dispose();
        }
    }
}
