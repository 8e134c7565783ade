/*
 * Code-behind for the ImportWindow ribbon window. It keeps the project it is given, builds a
 * ProjectImportViewModel that holds a reference back to the window, and binds that view model as
 * the window's data context.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using BeldeDor.WPF.ZaoJia.ViewModels;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Common;

using C1.WPF.FlexGrid;
using C1.WPF.FlexGrid.Converters;
using C1.WPF;
using ActiproSoftware.Windows.Controls;
using ActiproSoftware.Windows.Controls.Ribbon;

namespace BeldeDor.WPF.ZaoJia.Views
{
    /// <summary>
    /// frmXiangMJShQDTZh.xaml 的交互逻辑
    /// </summary>
    public partial class ImportWindow : RibbonWindow
    {
        public XmProject_Data xmpro;
        ProjectImportViewModel vm;

        public ImportWindow(XmProject_Data _xmpro)
        {
            InitializeComponent();
            xmpro = _xmpro;
            // Created after the project is stored, so the view model can read it through the
            // window.
            vm = new ProjectImportViewModel(this);
            this.DataContext = vm;
        }
    }
}
