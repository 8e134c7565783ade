/*
 * Excel import window whose view model gets the import kind and Excel path. The caller can read
 * m_bolOk and m_ListZhysRead afterwards, while dwgc is set from outside.
 */
using ActiproSoftware.Windows.Controls.Ribbon;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.ViewModels;
namespace BeldeDor.WPF.ZaoJia.Views
{
    /// <summary>
    /// Excel解析
    /// </summary>
	public partial class frmJieShouExcelQDHDE : RibbonWindow
	{
		public frmJieShouExcelQDHDEViewModel vm;
		public ZaoJia_Property dwgc;
		public List<CostItem3> m_ListZhysRead;
		public bool m_bolOk;
        public frmJieShouExcelQDHDE(int _intlx = 1, string _strExcelPath = "")
        {
			// Reset before InitializeComponent and the view model, so the flag reads false unless
			// something sets it later.
			this.m_bolOk = false;
			InitializeComponent();	
            vm = new frmJieShouExcelQDHDEViewModel(this, _intlx, _strExcelPath);
            this.DataContext = this.vm;
        }

	}
}
