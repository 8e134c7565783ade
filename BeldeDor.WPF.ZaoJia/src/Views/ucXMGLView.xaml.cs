/*
 * Code-behind for a user control that builds its view model with a reference to itself, makes it
 * the DataContext, and forwards each click to a view-model method. Most handlers pass an integer
 * code that selects the variant. The view model holds this control, so it can read the public
 * fields below.
 */
using ActiproSoftware.Windows.Controls.Docking;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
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
            // Stored before the view model is created, so it is already set when the view model's
            // constructor receives this control.
            this.Xmpage = _Xmpage;
            vm = new BeldeDor.WPF.ZaoJia.ViewModels.ucXMGLViewModel(this);
            this.DataContext = vm;
        }
        //锁定人材机汇总表
        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            vm.LockRcj();
        }

        private void btnExportGljjb_Click(object sender, RoutedEventArgs e)
        {
            // The two export buttons share one method: this one passes 1 and the next passes 2.
            vm.ExportExcel(1);
        }

        private void btnExportZyclb_Click(object sender, RoutedEventArgs e)
        {
            vm.ExportExcel(2);
        }

        private void btnExpand1_Click(object sender, ExecuteRoutedEventArgs e)
        {
            // The three expand buttons share one method and pass 1, 2 or 3.
            vm.ExpandCLick(1);
        }

        private void btnExpand2_Click(object sender, ExecuteRoutedEventArgs e)
        {
            vm.ExpandCLick(2);
        }

        private void btnExpand3_Click(object sender, ExecuteRoutedEventArgs e)
        {
            vm.ExpandCLick(3);
        }

        // The view model sets this button's ToolTip as the recycle-bin pane opens or closes.
        private void rbtnHsz_Click(object sender, ExecuteRoutedEventArgs e)
        {
            vm.ShowHideHsz(sender);
        }

        private void btnLockSelRcj_Click(object sender, ExecuteRoutedEventArgs e)
        {
            // The lock button passes 1 and the unlock button passes 0 to the same method.
            vm.LockSelRcjs(1);
        }

        private void btnUnlockSelRcj_Click(object sender, ExecuteRoutedEventArgs e)
        {
            vm.LockSelRcjs(0);
        }
    }
}
