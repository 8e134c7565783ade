/*
 * A window over one XmProject_Data. The project is stored before InitializeComponent and before
 * frmDGCClhlxfViewModel is created with this window and bound as DataContext. Clicks on the
 * selection checkbox hand their sender to the view model.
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
    /// 定额材料、人材机修饰
    /// frmDGCClhlxf.xaml 的交互逻辑
    /// </summary>
    public partial class frmDGCClhlxf : RibbonWindow
    {
        public XmProject_Data xmpro;
        frmDGCClhlxfViewModel vm;

        public frmDGCClhlxf(XmProject_Data _xmpro)
        {
            this.xmpro = _xmpro;
            InitializeComponent();
            vm = new frmDGCClhlxfViewModel(this);
            this.DataContext = vm;

        }

        private void ChkSelected_Click(object sender, RoutedEventArgs e)
        {
            // The raw sender is forwarded, so the view model receives the clicked control itself
            // and not a value read from it.
            vm.ChangeIsShow_Click(sender);
        }
    }
}
