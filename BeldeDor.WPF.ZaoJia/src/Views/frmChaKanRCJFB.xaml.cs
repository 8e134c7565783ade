/*
 * A window that shows two FlexGrids, dg_de and dg_qd, and gets their data from
 * frmChaKanRCJFBViewModel. XianshiData has the view model fill dg_de, selects its first cell if
 * any rows exist, and then has the view model fill dg_qd. The public fields are set here and can
 * be reached through the window reference that the view model is given. m_IsShow is true from the
 * end of construction until the window closes.
 */
namespace BeldeDor.WPF.ZaoJia.Views
{
    using ActiproSoftware.Windows.Controls.Ribbon;
    using BeldeDor.WPF.ZaoJia.Common.Extensions;
    using BeldeDor.WPF.ZaoJia.ViewModels;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;

    /// <summary>
    /// 查看人材机分布
    /// frmChaKanRCJFB.xaml 的交互逻辑
    /// </summary>
    public partial class frmChaKanRCJFB : RibbonWindow
    {
        public frmChaKanRCJFBViewModel vm;
        public ucGongChengView gongChengView;
        /// <summary>
        /// 当前定额Ids
        /// </summary>
        public List<int> listYsid;
        /// <summary>
        /// 当前定额编号
        /// </summary>
        public string m_strbh;
        /// <summary>
        /// 当前定额名称
        /// </summary>
        public string m_strmc;
        /// <summary>
        /// 当前定额单位
        /// </summary>
        public string m_strdw;
        /// <summary>
        /// 当前定额单价
        /// </summary>
        public decimal m_decdj;
        /// <summary>
        /// 人材机类别(zz为1，rcj为2)
        /// </summary>
        public int m_Rcjlb = 2;
        /// <summary>
        /// 人材机类别（人工人齿辊使用）
        /// </summary>
        public int m_rcjlbmx = 0;
        /// <summary>
        /// 是否显示
        /// </summary>
        public bool m_IsShow = false;

        public frmChaKanRCJFB(ucGongChengView _gongChengView)
        {
            this.m_strbh = string.Empty;
            this.m_strmc = string.Empty;
            this.m_strdw = string.Empty;
            this.m_decdj = 0;
            this.m_Rcjlb = 2;
            this.m_rcjlbmx = 0;
            // m_IsShow stays false while the grids and view model are set up. It turns true only
            // after the view model is bound.
            this.m_IsShow = false;
            InitializeComponent();
            gongChengView = _gongChengView;
            vm = new frmChaKanRCJFBViewModel(this);
            this.DataContext = vm;
            this.m_IsShow = true;
            // Each grid gets its own selection mode, whole row ranges for dg_de and cell ranges
            // for dg_qd. Each grid also gets its own ShowNumCellFactory instance.
            dg_de.SetFgDefaultShowNum(C1.WPF.FlexGrid.SelectionMode.RowRange);
            dg_qd.SetFgDefaultShowNum(C1.WPF.FlexGrid.SelectionMode.CellRange);
            dg_de.CellFactory = new BeldeDor.WPF.ZaoJia.Views.Fzxs.ShowNumCellFactory();
            dg_qd.CellFactory = new BeldeDor.WPF.ZaoJia.Views.Fzxs.ShowNumCellFactory();
        }

        /// <summary>
        /// 显示数据
        /// </summary>
        public void XianshiData()
        {
            vm.XianShiDe();
            // With zero rows there is no row 0 to select, so the selection is skipped. The
            // selection is made before XianShiDyQd, so dg_qd is filled after dg_de already has a
            // current cell.
            if (dg_de.Rows.Count > 0)
            {
                dg_de.Select(0, 0);
            }
            vm.XianShiDyQd();
        }

        private void RibbonWindow_Loaded(object sender, RoutedEventArgs e)
        {

        }

        private void RibbonWindow_Closed(object sender, EventArgs e)
        {
            // Clearing the flag on close lets code that holds this window see that it is no longer
            // shown.
            m_IsShow = false;
        }
    }
}
