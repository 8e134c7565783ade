using ActiproSoftware.Windows.Controls.Docking;
using BeldeDor.WPF.ZaoJia.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace BeldeDor.WPF.ZaoJia.Views
{
    /// <summary>
    /// ucXMGLView.xaml 的交互逻辑
    /// </summary>
    public partial class ucXMGLView : UserControl
    {
        public BeldeDor.WPF.ZaoJia.ViewModels.ucXMGLViewModel vm;
        public XMPageView Xmpage;
        public ucGongChengXXView Xmxxview;
        public ucGongChengXXView Dxxxview;
        public ucGongChengXXView Dwxxview;
        public ucXMGLView(XMPageView _Xmpage)
        {
            InitializeComponent();
            this.Xmpage = _Xmpage;
            // The view model receives this view, so Xmpage must be set first in case the view
            // model reads it while being built.
            vm = new BeldeDor.WPF.ZaoJia.ViewModels.ucXMGLViewModel(this);
            this.DataContext = vm;
        }
        //锁定人材机汇总表
        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            // Delegates to the view model's LockRcj for every click, whether the box becomes
            // checked or unchecked.
            vm.LockRcj();
        }

        private void btnExportGljjb_Click(object sender, RoutedEventArgs e)
        {
            vm.ExportExcel(1);
        }

        private void btnExportZyclb_Click(object sender, RoutedEventArgs e)
        {
            vm.ExportExcel(2);
        }
    }
}
