/*
 * A dialog for choosing entries of an XmProject_Data, with its logic in frmXuanZeDWGCViewModel,
 * which receives this window. The dialog's choices are gathered in SelectedProperties. The
 * constructor mode in nGcOrDx (default 3) decides which of the two name boxes can be edited.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using BeldeDor.WPF.ZaoJia.ViewModels;
using BeldeDor.WPF.ZaoJia.Models;

namespace BeldeDor.WPF.ZaoJia.Views
{
    /// <summary>
    /// frmXuanZeDWGC.xaml 的交互逻辑
    /// </summary>
    public partial class frmXuanZeDWGC
    {
        public XmProject_Data xmpro;
        frmXuanZeDWGCViewModel viewModel;
        /// <summary>
        /// Created with the field, so callers reading the result never find it null.
        /// </summary>
        public List<ZaoJia_Property> SelectedProperties = new List<ZaoJia_Property>();

        public int nGcOrDx;

        public string m_strDXMC;
        public string m_strXmmc;


        public frmXuanZeDWGC(XmProject_Data _xmpro, int intlx = 3)
        {
            InitializeComponent();

            xmpro = _xmpro;


            nGcOrDx = intlx;

            // Mode 1 unlocks only the project name, mode 2 only the second name box, and mode 3
            // locks both. Any other value leaves both boxes as set in XAML.
            if (nGcOrDx == 1)
            {
                txt_XMMC.IsReadOnly = false;
                txt_DXGCMC.IsReadOnly = true;
            }

            if (nGcOrDx == 2)
            {
                txt_XMMC.IsReadOnly = true;
                txt_DXGCMC.IsReadOnly = false;
            }

            if (nGcOrDx == 3)
            {
                txt_XMMC.IsReadOnly = true;
                txt_DXGCMC.IsReadOnly = true;
            }

            viewModel = new frmXuanZeDWGCViewModel(this);
            this.DataContext = viewModel;
        }
    }
}
