/*
 * Holds the context for a ribbon dialog and hands it on to an Excel-based variant of the same
 * dialog. The constructor stores the mode, the optional list, the unit-project data and the
 * project data, fills in missing project data from the engineering view, and then builds a view
 * model that receives the window itself. The read-Excel button closes this dialog and opens
 * frmJieShExcelXXJ modally with the same five values.
 */
using ActiproSoftware.Windows.Controls.Ribbon;
using C1.WPF.FlexGrid;
using C1.WPF.FlexGrid.CellFactories;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.ViewModels;
using FennoRia.ViewModels;
using System.Collections.Generic;
using System.ComponentModel.Composition.Hosting;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using ActiproSoftware.Windows.Controls.Docking;
using C1.WPF.FlexGrid.CellMargins;
using BeldeDor.WPF.ZaoJia.Views.Rcjhz;
using C1.Silverlight;

namespace BeldeDor.WPF.ZaoJia.Views
{
    /// <summary>
    /// frmGetClxxj.xaml 的交互逻辑
    /// </summary>
    public partial class frmGetClxxj : RibbonWindow
    {
        public ucGongChengView gongchengView = null;
        public frmGetClxxjViewModel vm;
        public int m_intLx = 1;//1:单位工程取 2：工序工料机:3：机械台班(设备仪器)
        public List<StrcutRcjHz> ListCl = null;
        public ZaoJia_Property m_dwgc = null;
        public XmProject_Data m_xmpro = null;
        public frmGetClxxj(ucGongChengView _gongchengView, int intlx = 1,
            List<StrcutRcjHz> _ListCl = null, ZaoJia_Property dwgc = null,
            XmProject_Data xmpro = null)
        {
            InitializeComponent();
            m_intLx = intlx;
            ListCl = _ListCl;
            m_dwgc = dwgc;
            m_xmpro = xmpro;
            gongchengView = _gongchengView;
            // The fallback runs before the view model is built, so the view model, which gets this
            // window, finds m_xmpro already filled in when the engineering view supplies one.
            if (m_xmpro == null && gongchengView != null)
            {
                m_xmpro = gongchengView.vm.xmProject_Data;
            }
            vm = new frmGetClxxjViewModel(this);
            this.DataContext = vm;
        }

        private void btnReadExcel_Click(object sender, RoutedEventArgs e)
        {
            // This dialog closes first, so only the replacement is on screen. Copying the owner
            // keeps the new modal dialog tied to the same parent window.
            this.Close();
            BeldeDor.WPF.ZaoJia.Views.frmJieShExcelXXJ frm = new frmJieShExcelXXJ(gongchengView, m_intLx, ListCl, m_dwgc, m_xmpro);
            if (this.Owner != null)
                frm.Owner = this.Owner;
            frm.ShowDialog();
        }
    }
}
