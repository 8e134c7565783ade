/*
 * A window opened from a ucGongChengView: the constructor keeps that parent, then creates
 * frmChaKanMBGJDYZMViewModel with the window and binds it as DataContext.
 */
using ActiproSoftware.Windows.Controls.Ribbon;
using BeldeDor.WPF.ZaoJia.ViewModels;
using System.Windows;
using System.Windows.Controls;
using BeldeDor.WPF.ZaoJia.Models;

namespace BeldeDor.WPF.ZaoJia.Views
{
    /// <summary>
    /// frmChaKanMBGJDYZM.xaml 的交互逻辑
    /// </summary>
    public partial class frmChaKanMBGJDYZM : RibbonWindow
    {
        public ucGongChengView gongchengView;

        /// <summary>
        /// 初始化界面
        /// </summary>
        /// <param name="_gongchengView">父窗体</param>
        public frmChaKanMBGJDYZM(ucGongChengView _gongchengView)
        {
            InitializeComponent();
            this.gongchengView = _gongchengView;
            // The parent is stored first, so it is already set when the view model receives this
            // window.
            vm = new frmChaKanMBGJDYZMViewModel(this);
            this.DataContext = vm;
        }
        public frmChaKanMBGJDYZMViewModel vm;
    }
}
