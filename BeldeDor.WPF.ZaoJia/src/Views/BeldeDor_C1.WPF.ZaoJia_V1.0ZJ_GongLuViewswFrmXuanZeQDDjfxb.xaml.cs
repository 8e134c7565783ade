/*
 * Ribbon window that loads its XAML, builds a QdPickerViewModel from itself and the given
 * ZaoJia_Property, and sets that model as its data context.
 */
using ActiproSoftware.Windows.Controls.Ribbon;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.ViewModels;
using System.Windows;

namespace BeldeDor.WPF.ZaoJia.Views
{
    /// <summary>
    /// frmXuanZeQDDjfxb.xaml 的交互逻辑
    /// </summary>
    public partial class frmXuanZeQDDJFXB : RibbonWindow
    {
        /// <summary>
        /// Public field, so code holding the window can reach its view model.
        /// </summary>
        public QdPickerViewModel Vm;
        public frmXuanZeQDDJFXB(ZaoJia_Property gc)
        {
            InitializeComponent();
            Vm = new QdPickerViewModel(this, gc);
            this.DataContext = Vm;
        }
    }
}
