/*
 * Ribbon window that builds frmXuanZeDEModel from itself, the project property and the intlx
 * value, and binds that model as its data context.
 */
using ActiproSoftware.Windows.Controls.Ribbon;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.ViewModels;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace BeldeDor.WPF.ZaoJia.Views
{
    /// <summary>
    /// frmXuanZeDE.xaml 的交互逻辑
    /// </summary>
    public partial class frmXuanZeDE : RibbonWindow
    {
        private frmXuanZeDEModel Vm;
        public List<CostItem3> listSelected;
        public string m_strReportName = string.Empty;
        public frmXuanZeDE(ZaoJia_Property _gc,int intlx)
        {
            InitializeComponent();
            // Created empty before the view model is built, so the list is not null when the model
            // receives the window.
            listSelected = new List<CostItem3>();
            Vm = new frmXuanZeDEModel(this,_gc,intlx);
            this.DataContext = Vm;
        }
    }
}
