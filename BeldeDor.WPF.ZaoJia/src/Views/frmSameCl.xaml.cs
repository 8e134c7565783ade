/*
 * Code-behind for a ribbon window that shows one of two grids, dg_cl or dg_xmrcj, chosen by the
 * intlx argument. Along with the project and the ZaoJia_Property object, the constructor stores
 * the list of StrcutRcjHz items and the list of NewItem entries passed to it. It passes both lists
 * and the window to the view model, which becomes the binding source.
 */
using System.Collections.Generic;
using Caliburn.Micro;
using ActiproSoftware.Windows.Controls.Ribbon;
using System.Windows.Controls;
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using xmg = BeldeDor.WPF.ZaoJia.Models.GlobalZaoJia;
using BeldeDor.WPF.ZaoJia.ViewModels;
using BeldeDor.WPF.ZaoJia.Models;

namespace BeldeDor.WPF.ZaoJia.Views
{
    public partial class frmSameCl : RibbonWindow
    {
        public XmProject_Data m_xmpro;
        public ZaoJia_Property m_dwgc;
        public frmSameClViewModel vm;
        public int m_intlx;

        public frmSameCl(XmProject_Data xmpro, ZaoJia_Property dwgc, int intlx, List<StrcutRcjHz> listcl,List<Views.ProjectViews.NewItem> Listzc)
        {
            // This holds 1 only while InitializeComponent runs, and the intlx argument replaces it
            // right after.
            m_intlx = 1;
            InitializeComponent();
            m_intlx = intlx;
            m_xmpro = xmpro;
            m_dwgc = dwgc;
            // Both grids are hidden first, so at most one becomes visible; a value of intlx other
            // than 1, 2 or 3 leaves both hidden.
            this.dg_xmrcj.Visibility = System.Windows.Visibility.Collapsed;
            this.dg_cl.Visibility = System.Windows.Visibility.Collapsed;
            if (m_intlx == 1)
            {
                this.dg_cl.Visibility = System.Windows.Visibility.Visible;
            }

            if (m_intlx == 2)
            {
                this.dg_xmrcj.Visibility = System.Windows.Visibility.Visible;
            }

            // Case 3 shows the same grid as case 1 but adds the zc, ddf and awlc columns, which
            // are reached by column name. For example, intlx = 3 gives dg_cl with those three
            // extra columns.
            if (m_intlx == 3)
            {
                this.dg_cl.Visibility = System.Windows.Visibility.Visible;
                dg_cl.Columns["zc"].Visible = true;
                dg_cl.Columns["ddf"].Visible = true;
                dg_cl.Columns["awlc"].Visible = true;
            }
            
            // The view model is created only after the grid and column visibility is set.
            vm = new frmSameClViewModel(this,listcl,Listzc);
            this.DataContext = vm;
        }
    }
}
