/*
 * Code-behind for a disposable ribbon window that keeps its ucGongChengView, builds a
 * frmTongYiJSMBGJViewModel from itself, binds it as DataContext and forwards Dispose to it.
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
    /// ModelSettingWindow.xaml 的交互逻辑
    /// </summary>
    public partial class ModelSettingWindow : RibbonWindow, IDisposable
    {
        public BeldeDor.WPF.ZaoJia.ViewModels.frmTongYiJSMBGJViewModel ViewModel;
        public ucGongChengView gongchengView;
        public ModelSettingWindow(ucGongChengView _gongchengView)
        {
            // Insert code required on object creation below this point.
            gongchengView = _gongchengView;
            InitializeComponent();
            // The view model is created only after gongchengView is set, so it can read that view
            // through the window it receives.
            ViewModel = new frmTongYiJSMBGJViewModel(this);
            this.DataContext = ViewModel;
        }

        /// <summary>
        /// Closing the window does not call this, so whoever creates the window must dispose it to
        /// release the view model.
        /// </summary>
        public void Dispose()
        {
            this.ViewModel.Dispose();
        }

    }
}
