/*
 * Opens a ribbon window for one ZaoJia_Property: it stores the property, starts an empty CostItem3
 * list, and then builds an frmJssDYXZViewModel from the window as its data context.
 */
using ActiproSoftware.Windows.Controls.Ribbon;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.ViewModels;
using BeldeDor.WPF.ZaoJia.Views.CgGCLJSS;
using Stimulsoft.Report;
using Stimulsoft.Report.Engine;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace BeldeDor.WPF.ZaoJia.Views
{
    /// <summary>
    /// ZoneSelectWindow.xaml 的交互逻辑
    /// </summary>
    public partial class ZoneSelectWindow : RibbonWindow
    {
        private frmJssDYXZViewModel vm;
        public ZaoJia_Property m_Dwgc;
        /// <summary>
        /// Starts as an empty list rather than null, so code reaching it through this window can
        /// add to it right away.
        /// </summary>
        public List<CostItem3> m_listZM;
        public ZoneSelectWindow(ZaoJia_Property dwgc)
        {
            InitializeComponent();
            m_Dwgc = dwgc;
            m_listZM = new List<CostItem3>();
            // Both fields are set before this call, so the view model receives a window with the
            // property and the list already in place.
            vm = new frmJssDYXZViewModel(this);
            DataContext = vm;
        }
    }
}
