/*
 * Opens a ribbon window tied to a ucGongChengView, with an frmJSDXJXViewModel built from the
 * window itself as its data context.
 */
using ActiproSoftware.Windows.Controls.Ribbon;
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace BeldeDor.WPF.ZaoJia.Views
{
    /// <summary>
    /// MajorItemWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MajorItemWindow : RibbonWindow
    {
        public ucGongChengView gongchengView;
        public frmJSDXJXViewModel vm;
        public MajorItemWindow(ucGongChengView _gongchengView)
        {
            InitializeComponent();
            // Set after InitializeComponent but before the view model is created, so the view
            // model can reach the caller's view through this window.
            gongchengView = _gongchengView;
            vm = new frmJSDXJXViewModel(this);
            DataContext = vm;

        }
    }
}
