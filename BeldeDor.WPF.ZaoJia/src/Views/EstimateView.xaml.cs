/*
 * A window built around one XmProject_Data: the constructor keeps the project, creates a
 * CostTreeViewModel with the window itself and binds it as DataContext. Clicks on the lock
 * checkbox go straight to the view model.
 */
namespace BeldeDor.WPF.ZaoJia.Views
{
    using C1.WPF.FlexGrid;
    using ActiproSoftware.Windows.Controls.Ribbon;
    using BeldeDor.WPF.ZaoJia.Models;
    using BeldeDor.WPF.ZaoJia.ViewModels;
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// 单个工程项目修饰界面
    /// </summary>
    public partial class EstimateView : RibbonWindow
    {
        public XmProject_Data xmpro;
        CostTreeViewModel vm;

        public EstimateView(XmProject_Data _xmpro)
        {
            InitializeComponent();
            // xmpro is set before the view model is built, so it already holds the project when
            // the view model gets this window.
            this.xmpro = _xmpro;
            vm = new CostTreeViewModel(this);
            this.DataContext = vm;
        }

        /// <summary>
        /// 执行锁定
        /// </summary>
        private void chkIsLock_Click(object sender, RoutedEventArgs e)
        {
            vm.ToggleRcjLock();
        }

        private void BtnSim_Click(object sender, RoutedEventArgs e)
        {
        }
    }
}
