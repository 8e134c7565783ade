/*
 * Keeps the passed property in a public field and then hands the window to a new view model, which
 * becomes the data context. The view model can therefore reach the property through the window.
 */
using ActiproSoftware.Windows.Controls.Ribbon;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace BeldeDor.WPF.ZaoJia.Views
{
    /// <summary>
    /// frmGetDataInfo.xaml 的交互逻辑
    /// </summary>
    public partial class frmGetDataInfo : RibbonWindow
    {
        public ZaoJia_Property SelectedProperty;
        public frmGetDataInfo(ZaoJia_Property property)
        {
            InitializeComponent();
            SelectedProperty = property;
            this.DataContext = new frmGetDataInfoViewModel(this);
            
        }

    }
}
