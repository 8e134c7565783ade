/*
 * Opens a ribbon window that takes no arguments, creates an XmlFileViewModel from itself and binds
 * to it.
 */
using ActiproSoftware.Windows.Controls.Ribbon;
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace BeldeDor.WPF.ZaoJia.Views
{
    /// <summary>
    /// XmlImportWindow.xaml 的交互逻辑
    /// </summary>
    public partial class XmlImportWindow : RibbonWindow
    {
        private XmlFileViewModel vm;
        public XmlImportWindow()
        {
            InitializeComponent();
            vm = new XmlFileViewModel(this);
            DataContext = vm;
        }
    }
}
