/*
 * Excel import window that stores the caller's project view, import kind and optional material
 * list, unit project and project data in public fields. Then it creates its view model with this
 * window and binds it, so the view model reaches these values through the window.
 */
using ActiproSoftware.Windows.Controls.Ribbon;
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.ViewModels;
using System.Collections.Generic;
namespace BeldeDor.WPF.ZaoJia.Views
{
    /// <summary>
    /// Excel解析
    /// </summary>
    public partial class frmJieShExcelXXJ : RibbonWindow
    {
        public ucGongChengView gongchengView;
        private frmJieShExcelXXJViewModel vm;
        public int m_intLx;
        public List<StrcutRcjHz> ListCl;
        public ZaoJia_Property m_dwgc;
        public XmProject_Data m_xmpro;
        public frmJieShExcelXXJ(ucGongChengView _gongchengView,int intlx = 1, List<StrcutRcjHz> _ListCl = null, ZaoJia_Property dwgc = null,XmProject_Data xmpro=null)
        {
            InitializeComponent();
            this.gongchengView = _gongchengView;
            this.m_intLx = intlx;
            this.ListCl = _ListCl;
            this.m_dwgc = dwgc;
            this.m_xmpro = xmpro;
            // The fields are assigned before this call, so they already hold the arguments when
            // the view model receives this window.
            vm = new frmJieShExcelXXJViewModel(this);
            this.DataContext = vm;
        }
    }
}
