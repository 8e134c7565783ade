/*
 * Window that keeps the main window reference, then creates its view model with itself and binds
 * it as DataContext.
 */
using ActiproSoftware.Windows.Controls.Ribbon;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.ViewModels;
namespace BeldeDor.WPF.ZaoJia.Views
{
    public partial class frmJieShouTBWJWSh : RibbonWindow
    {
        public MainWindowView main;
        public frmJieShouTBWJWShViewModel vm;
        public frmJieShouTBWJWSh(MainWindowView _main)
        {
            InitializeComponent();
            main = _main;
            vm = new frmJieShouTBWJWShViewModel(this);
            this.DataContext = vm;
        }
    }
}
