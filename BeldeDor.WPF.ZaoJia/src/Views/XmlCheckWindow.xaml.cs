/*
 * Opens a ribbon window that checks a file path: the path is stored before an
 * frmCheckZBWJViewModel is built from the window and set as its data context.
 */
using ActiproSoftware.Windows.Controls.Ribbon;
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.ViewModels;
using BeldeDor.WPF.ZaoJia.Views.Xmxx;
using System.Windows;
using System.Windows.Controls;

namespace BeldeDor.WPF.ZaoJia.Views
{
    /// <summary>
    /// XmlCheckWindow.xaml 的交互逻辑
    /// </summary>
    public partial class XmlCheckWindow : RibbonWindow
    {
        public frmCheckZBWJViewModel vm;
        public string m_strXmlPath;
        public XmlCheckWindow(string _strPath)
        {
            // Reset to empty before InitializeComponent, then replaced with the argument before
            // the view model is created, so the view model receives the caller's path.
            m_strXmlPath = string.Empty;
            InitializeComponent();
            m_strXmlPath = _strPath;
            vm = new frmCheckZBWJViewModel(this);
            DataContext = vm;
        }
    }
}
