/*
 * Ribbon window that keeps the project property and an empty listQd in public fields, then builds
 * frmXuanZeQDViewModel from the window alone and binds it as data context. Any data the model
 * needs from the caller comes through these fields.
 */
using ActiproSoftware.Windows.Controls.Ribbon;
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.ViewModels;
using Stimulsoft.Report;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace BeldeDor.WPF.ZaoJia.Views
{
    /// <summary>
    /// frmXuanZeQD.xaml 的交互逻辑
    /// </summary>
    public partial class frmXuanZeQD : RibbonWindow
    {
        private frmXuanZeQDViewModel Vm;
        public ZaoJia_Property gc;
        public List<CostItem3> listQd;
        /// <summary>
        /// Neither intLx nor BolIsRCJMx is set here, so they stay 0 and false unless a caller
        /// assigns them.
        /// </summary>
        public int intLx;
        public bool BolIsRCJMx;
        public string m_strReportName = string.Empty;

        public frmXuanZeQD(ZaoJia_Property _gc)
        {
            InitializeComponent();
            // Assigned before the view model is created, since the model is given only the window.
            gc = _gc;
            listQd = new List<CostItem3>();
            Vm = new frmXuanZeQDViewModel(this);
            this.DataContext = Vm;
        }
    }
}
