/*
 * Opens a ribbon window owned by the MainWindowView passed in: it keeps that window in a public
 * field and binds to an frmJieShouZhBWJWShViewModel built from this window.
 */
using ActiproSoftware.Windows.Controls.Ribbon;
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.ViewModels;
using BeldeDor.WPF.ZaoJia.Views.Xmxx;
using System.Windows;
using System.Windows.Controls;

namespace BeldeDor.WPF.ZaoJia.Views
{
    /// <summary>
    /// ReceiveDocumentWindow.xaml 的交互逻辑
    /// </summary>
    public partial class ReceiveDocumentWindow : RibbonWindow
    {
        public MainWindowView main;
        public frmJieShouZhBWJWShViewModel vm;
        public ReceiveDocumentWindow(MainWindowView _main)
        {
            InitializeComponent();
            main = _main;
            // Created after main is set, so the view model can reach the main window through this
            // window.
            vm = new frmJieShouZhBWJWShViewModel(this);
            DataContext = vm;
        }
    }
}
