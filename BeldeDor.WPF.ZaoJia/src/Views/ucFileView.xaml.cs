/*
 * Code-behind for a user control that gives its path, URL and frmSeeWebHelp window to a new
 * ucFileViewModel and binds that model as its data context.
 */
using System.Windows;
using System.Windows.Controls;
using BeldeDor.WPF.ZaoJia.ViewModels;
using BeldeDor.WPF.ZaoJia.Views;

namespace BeldeDor.WPF.ZaoJia.Views
{
    /// <summary>
    /// ucFileView.xaml 的交互逻辑
    /// </summary>
    public partial class ucFileView : UserControl
    {
        public ucFileViewModel vm;

        public ucFileView(string strPath, string strUrl, frmSeeWebHelp webhelp)
        {
            InitializeComponent();
            vm = new ucFileViewModel(this, strPath, strUrl,webhelp);
            DataContext = vm;
        }
    }
}
