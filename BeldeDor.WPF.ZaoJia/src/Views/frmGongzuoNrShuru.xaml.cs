/*
 * A ribbon dialog for entering work content. It holds the engineering view model and the auxiliary
 * view model, copies the mode (1 unit project, 2 process) from the auxiliary view, and binds to a
 * view model built with the window itself. Both checkbox clicks are passed to that view model
 * along with their sender.
 */
using ActiproSoftware.Windows.Controls.Ribbon;
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace BeldeDor.WPF.ZaoJia.Views
{
    /// <summary>
    /// frmGongzuoNrShuru.xaml 的交互逻辑
    /// </summary>
    public partial class frmGongzuoNrShuruView : RibbonWindow
    {
        public frmGongzuoNrShuruViewModel vm;
        public ucGongChengViewModel gcvm;
        public ucFuZhuViewModel ucfuzhuvm;
        public int intLx=1;//1单位工程2工序
        public frmGongzuoNrShuruView(ucGongChengViewModel _gcvm, ucFuZhuViewModel _ucfuzhuvm)
        {
            InitializeComponent();
            gcvm = _gcvm;
            ucfuzhuvm = _ucfuzhuvm;
            // _ucfuzhuvm and its AuxiliaryView must be non-null. The mode is copied before the
            // view model is created, so the view model sees the correct mode.
            intLx = _ucfuzhuvm.AuxiliaryView.intLx;
            vm = new frmGongzuoNrShuruViewModel(this);
            this.DataContext = vm;
        }

        private void chbox_GznrIsShow_Click(object sender, RoutedEventArgs e)
        {
            // The sender is passed on so the view model can read the clicked checkbox.
            vm.GznrIsShow_Click(sender);
        }

        private void chbox_GznrIsHuan_Click(object sender, RoutedEventArgs e)
        {
            vm.GznrIsHuan_Click(sender);
        }
    }
}
