/*
 * A window that lists project items in the upper grid (dg_fb) and shows one detail row for the
 * selected item in the lower grid (dg_qd). Window_Loaded calls XianshiData, which binds ListXmtree
 * and selects the first row. Each selection change then calls ZQdData, which rebuilds ListQd from
 * that item's MainInfo. When constructed with a mode other than 1, double-click and the go-to
 * button call DbClickDe. DbClickDe finds the item's entry in m_xmpro by GcGuid and hands it to
 * frmCheckGcViewModel.DbDingWei.
 */
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.ViewModels;
using BeldeDor.WPF.ZaoJia.Models;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace BeldeDor.WPF.ZaoJia.Views
{
    /// <summary>
    /// frmXmChaKanRCJFB.xaml 的交互逻辑
    /// </summary>
    public partial class frmXmChaKanRCJFB
    {
        /// <summary>
        /// Set true in the constructor and back to false on Closed, so outside code can tell
        /// whether this window is still open.
        /// </summary>
        public bool m_IsShow = false;
        public string ProjectName = string.Empty;
        ////1 查看 2 选择
        int m_intlx = 1;
        /// <summary>
        /// Becomes true once Window_Loaded has run XianshiData.
        /// </summary>
        bool bln = false;
        #region 属性
        ObservableCollection<ProjectViews.GcItem> _ListXmtree;

        /// <summary>
        /// ZQdData indexes this list by dg_fb's selected row, so it must hold the rows in the same
        /// order the grid shows them.
        /// </summary>
        public ObservableCollection<ProjectViews.GcItem> ListXmtree
        {
            get { return _ListXmtree; }
            set
            {
                if (_ListXmtree != value)
                {
                    _ListXmtree = value;
                }
            }
        }

        ObservableCollection<CostItem3> _ListQd;

        /// <summary>
        /// Holds at most one row, cleared and refilled on every ZQdData call.
        /// </summary>
        public ObservableCollection<CostItem3> ListQd
        {
            get { return _ListQd; }
            set
            {
                if (_ListQd != value)
                {
                    _ListQd = value;
                }
            }
        }
        /// <summary>
        /// DbClickDe searches this project's gGcList, so it must be set before the locate actions
        /// are used.
        /// </summary>
        public XmProject_Data m_xmpro = null;
        #endregion
        public frmXmChaKanRCJFB(int intlx = 1)
        {
            InitializeComponent();
            m_intlx = intlx;
            m_IsShow = true;
            // Closed only clears the open flag; the shared Unloaded handler runs separately when
            // the window's content unloads.
            this.Unloaded += BeldeDor.WPF.ZaoJia.GcDatas.GcFuctionHelper.Window_Unloaded;
            this.Closed += (a, b) => m_IsShow = false;
            // BindableCollection derives from ObservableCollection, so the grids bound to these
            // lists see adds and clears.
            ListXmtree = new Caliburn.Micro.BindableCollection<ProjectViews.GcItem>();
            ListQd = new Caliburn.Micro.BindableCollection<CostItem3>();
            dg_fb.SetFgDefault(C1.WPF.FlexGrid.SelectionMode.CellRange);
            dg_qd.SetFgDefault(C1.WPF.FlexGrid.SelectionMode.CellRange);
            // The button stays hidden in mode 1; only other modes show it and wire both it and
            // dg_fb double-click to DbClickDe.
            btnGoTo.Visibility = Visibility.Collapsed;
            if (intlx != 1)
            {
                dg_fb.DoubleClick += (a, b) =>
                {
                    DbClickDe();
                };
                btnGoTo.Click += (a, b) =>
                {
                    DbClickDe();
                };
                btnGoTo.Visibility = Visibility.Visible;
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            XianshiData();
            bln = true;
        }

        private void btn_Exit_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void dg_fb_SelectionChanged(object sender, C1.WPF.FlexGrid.CellRangeEventArgs e)
        {
            ZQdData();
        }

        public void XianshiData()
        {
            if (m_intlx != 1)
                this.ApplicationName = "当前显示清单【" + ProjectName + "】[单击选中，双击定位(工程,表格,定位到清单单元格)]";
            dg_fb.ItemsSource = ListXmtree;
            // The first cell is selected only when rows exist; with an empty list nothing is
            // selected.
            if (dg_fb.Rows.Count > 0)
            {
                dg_fb.Select(0, 0);
            }
            ZQdData();
        }

        private void ZQdData()
        {
            // Without a selected row there is nothing to copy, so the lower grid keeps its
            // previous content.
            if (dg_fb.Selection.Row < 0) return;
            ListQd.Clear();
            // Only these five fields are copied from the selected item; every other CostItem3
            // field keeps its default.
            CostItem3 tempZhys = new CostItem3();
            tempZhys.Xh = ListXmtree[dg_fb.Selection.Row].MainInfo.Xh;
            tempZhys.Bh = ListXmtree[dg_fb.Selection.Row].MainInfo.Bh;
            tempZhys.Zhmc = ListXmtree[dg_fb.Selection.Row].MainInfo.Zhmc;
            tempZhys.Dw = ListXmtree[dg_fb.Selection.Row].MainInfo.Dw;
            tempZhys.Yssl = ListXmtree[dg_fb.Selection.Row].MainInfo.Yssl;
            ListQd.Add(tempZhys);
            dg_qd.ItemsSource = ListQd;
            // The single row is selected, then its height is fitted to its content.
            dg_qd.Select(0, 0);
            dg_qd.AutoSizeRow(dg_qd.Selection.Row, 2);
        }

        private void Window_ContentRendered(object sender, EventArgs e)
        {
            // Runs ZQdData again after the content is first rendered, so the detail row follows
            // whatever row is selected at that point.
            ZQdData();
        }

        public void DbClickDe()
        {
            // Returns silently if no row is selected, the selection is not a GcItem, or no gGcList
            // entry has a matching GcGuid.
            if (dg_fb.Selection.Row < 0) return;
            ProjectViews.GcItem tempObj = dg_fb.SelectedItem as ProjectViews.GcItem;
            if (tempObj == null) return;
            // If several entries share the GUID, the first one wins.
            ZaoJia_Property tempPro = m_xmpro.gGcList.FirstOrDefault(h => h.GcGuid == tempObj.GcGuid);
            if (tempPro == null)
                return;

           
            // The passed item carries only the selected row's Ysid with Fbcch 0, and the last
            // argument is an empty string.
            frmCheckGcViewModel.DbDingWei(m_xmpro, tempPro, new CostItem3()
            {
                Ysid = tempObj.Ysid,
                Fbcch = 0
            }, "");

        }


    }
}
