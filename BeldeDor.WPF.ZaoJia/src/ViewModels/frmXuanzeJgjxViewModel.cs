/*
 * Backs a WPF window in which the user keeps a list of machine rows (ZaoJia_GC_Jgjxb in dg_jgcl)
 * beside a read-only summary of category-3 resource records (RcjRecord in dg_cl). Both lists are
 * taken from the engineering view's data on first load. The constructor wires grids, buttons and
 * popup items to this view model, and the Loaded handler fills the lists once. Add, insert,
 * delete, transfer and real cell edits all raise the shared gDicIsCal flag, which the Closing
 * handler reads to offer a recalculation. Selecting a row in either grid moves the selection in
 * the other grid and refreshes an optional frmChaKanRCJFB detail window, and the lock button
 * blocks every editing path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Views;
using BeldeDor.WPF.ZaoJia.Views.Func;
using BeldeDor.WPF.ZaoJia.Views.Rcjhz;
using System.ComponentModel;
using Microsoft.Win32;
using C1.WPF.FlexGrid;
using System.Windows.Controls;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using System.Configuration;
using BeldeDor.WPF.ZaoJia.Models.UndoRedos;
using C1.WPF.Excel;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Views.Qtxm;
namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public class frmXuanzeJgjxViewModel : ModelBase, IDisposable
    {
        //视图
        private frmXuanzeJgjx m_UcJgcl;
        //状态函数
        public bool BolXianShi = false;
        /// <summary>
        /// 定额数据
        /// </summary>
        public UndoRedo m_ur = null;
        /// <summary>
        /// Cell text captured in dg_jgcl_BeginningEdit and compared in dg_jgcl_CellEditEnded, so
        /// only a real change raises gDicIsCal.
        /// </summary>
        private string strOldJgcl;
        private QtxmFunctions m_qtxmFunctions;
        /// <summary>
        /// Set by BeginningEdit and cleared by CellEditEnded; an end-edit that arrives without a
        /// matching begin is cancelled.
        /// </summary>
        private bool opUdicTjg;
        /// <summary>
        /// The project active when the form was built; frmSelGc_Activated writes it back to
        /// GlobalZaoJia.gActiveXm and the Closing handler recalculates through it.
        /// </summary>
        private XmProject_Data m_project = null;
        #region 属性
        private ObservableCollection<RcjRecord> m_list_rcj;
        private ObservableCollection<ZaoJia_GC_Jgjxb> m_list_jgcl;
        /// <summary>
        /// Backing field of SelJgcl; the lambda on dg_jgcl.SelectionChanged keeps it equal to the
        /// grid's selected item.
        /// </summary>
        private ZaoJia_GC_Jgjxb SeljgCl;
        /// <summary>
        /// 人材机数据
        /// </summary>
        public ObservableCollection<RcjRecord> ListRcj
        {
            get { return m_list_rcj; }
            set
            {
                if (m_list_rcj != value)
                {
                    m_list_rcj = value;
                    OnPropertyChanged("ListRcj");
                }
            }
        }
        public ObservableCollection<ZaoJia_GC_Jgjxb> ListJgcl
        {
            get { return m_list_jgcl; }
            set
            {
                if (m_list_jgcl != value)
                {
                    m_list_jgcl = value;
                    OnPropertyChanged("ListJgcl");
                }
            }
        }
        public ZaoJia_GC_Jgjxb SelJgcl
        {
            get { return SeljgCl; }
            set
            {
                if (SeljgCl != value)
                {
                    SeljgCl = value;
                    OnPropertyChanged("SelJgcl");
                }
            }
        }
        #endregion
        public frmXuanzeJgjxViewModel(frmXuanzeJgjx _ucjgcl)
        {
            BolXianShi = false;
            // The field m_qtxmFunctions is assigned here; no member of this class calls it.
            m_qtxmFunctions =
                new BeldeDor.WPF.ZaoJia.Views.Func.QtxmFunctions();
            m_UcJgcl = _ucjgcl;
            // Loaded runs LoadForm only on the first load because of BolXianShi, and Closing may
            // veto the close.
            m_UcJgcl.Loaded += m_UcJgcl_Loaded;
            m_UcJgcl.Closing += new CancelEventHandler(m_UcJgCl_Closing);
            #region 窗体设置
            m_project = null;
            // Flexgrid Setting
            FlexGridExtension.SetFgDefault(m_UcJgcl.dg_jgcl, C1.WPF.FlexGrid.SelectionMode.RowRange);
            FlexGridExtension.SetFgDefaultShowNum(m_UcJgcl.dg_cl, C1.WPF.FlexGrid.SelectionMode.RowRange);
            m_UcJgcl.dg_cl.SelectionChanged += Dg_cl_SelectionChanged;
            m_UcJgcl.dg_cl.DoubleClick += Dg_cl_DoubleClick;
            // Subscribed before dg_jgcl_SelectionChanged, and handlers run in subscription order,
            // so SelJgcl already holds the new row when that handler reads it.
            m_UcJgcl.dg_jgcl.SelectionChanged += (s, e) => SelJgcl = m_UcJgcl.dg_jgcl.SelectedItem as ZaoJia_GC_Jgjxb;
            m_UcJgcl.dg_jgcl.SelectionChanged +=dg_jgcl_SelectionChanged;
            m_UcJgcl.dg_jgcl.BeginningEdit += new EventHandler<CellEditEventArgs>(dg_jgcl_BeginningEdit);
            m_UcJgcl.dg_jgcl.CellEditEnded += new EventHandler<CellEditEventArgs>(dg_jgcl_CellEditEnded);
            m_UcJgcl.Activated += new EventHandler(frmSelGc_Activated);
            m_UcJgcl.btnxz.Click += BtnAddNew_Click;
            m_UcJgcl.btncr.Click +=BtnAdd_Click;
            m_UcJgcl.btnsc.Click +=BtnDel_Click;
            m_UcJgcl.btnlock.Click += ToggleLock;
            m_UcJgcl.btnToZGCL.Click += BtnToZGCL_Click;
            m_UcJgcl.btndyqd.Click += (s, e) => ShowDetailWindow(1);
            m_UcJgcl.PopUpAdd.Click += (s, e) => XinZeng();
            m_UcJgcl.PopUpInsert.Click += (s, e) => InsertJgcl();
            m_UcJgcl.PopUpDelete.Click += (s, e) => ShanChu();
            m_UcJgcl.PopUpSelectZeroSl.Click += (s, e) => SelectZeroSl();
            m_UcJgcl.RcjChaXun.BtnChaXun.Click += BtnChaXun_Click;
            m_UcJgcl.RcjChaXun.TxtSearch.KeyUp +=TxtSearch_KeyUp;
            // Custom cell factories draw both grids; ZgjCellFactory is built with the argument 2.
            m_UcJgcl.dg_cl.CellFactory = new ClCellFactory();
            m_UcJgcl.dg_jgcl.CellFactory = new ZgjCellFactory(2);
            m_UcJgcl.dg_cl.AllowSorting = true;
            ListRcj = new ObservableCollection<RcjRecord>();
            ListJgcl = new ObservableCollection<ZaoJia_GC_Jgjxb>();
            //=========================撤销重做设置
            m_ur = m_UcJgcl.gongchengView.vm.Dwgc_property.ur;
            #endregion
            // Captured here so that frmSelGc_Activated can restore this project as the global one
            // when the window regains focus.
            m_project = GlobalZaoJia.gActiveXm;
        }
        #region 窗体相关
        private void m_UcJgCl_Closing(object sender, CancelEventArgs e)
        {
            // With no pending change the window closes with no prompt.
            if (!m_UcJgcl.gongchengView.vm.Dwgc_property.dwgc_data.gDicIsCal) return;

            MessageBoxResult result = MessageBox.Show("人材机价格发生改变是否重新计算？", "询问", MessageBoxButton.YesNo, MessageBoxImage.Question);
            if (result == MessageBoxResult.No)
            {
                // Answering No keeps the window open; Yes recalculates the whole engineering
                // identified by GcGuid and lets it close.
                e.Cancel = true;
            }
            else
                m_project.cal.CalAll(m_UcJgcl.gongchengView.vm.Dwgc_property.GcGuid,false,true);
        }
        void frmSelGc_Activated(object sender, EventArgs e)
        {
            try
            {
                //设置全局的m_prodb
                GlobalZaoJia.gActiveXm = m_project;
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("frmSelGc_Activated:" + ex.Message);
                MessageBox.Show("frmSelGc_Activated:" + ex.Message);
            }
        }
        void m_UcJgcl_Loaded(object sender, RoutedEventArgs e)
        {
            // Only the first Loaded event fills the grids; a reload needs BolXianShi set back to
            // false or a direct LoadForm call.
            if (BolXianShi) return;
            LoadForm(true);
        }
        /// <summary>
        /// 加载窗体
        /// </summary>
        public void LoadForm(bool bolShowZg=true)
        {
            // Passing false keeps the current machine list and refreshes only the summary list and
            // the marks.
            if (bolShowZg)
            {
                XianShijgcl();
            }
                
            ZxRCj();
            
            //显示主工机械
            FlexGridExtension.BiaoJiZGJCL(m_UcJgcl.dg_jgcl, m_UcJgcl.dg_cl, true);
            m_UcJgcl.dg_jgcl.Invalidate();
            m_UcJgcl.dg_cl.Invalidate();
            BolXianShi = true;
        }
        /// <summary>
        /// 显示技械列表数据
        /// </summary>
        public void XianShijgcl()
        {
            // The grid edits whatever collection gGchz.gDicJgjx returns, so rows added or removed
            // here act on that collection.
            ListJgcl = m_UcJgcl.gongchengView.vm.Dwgc_property.dwgc_data.gGchz.gDicJgjx;
        }
        void ZxRCj()
        {
            //为人材机窗口加装资源
            ListRcj = m_UcJgcl.gongchengView.vm.Dwgc_property.dwgc_data.gGchz.gDicRcjHz.Where
                (fz => fz.RcjLb == 3 && fz.Sl != 0 && fz.RcjLbMx == 0).OrderByDescending(fz => fz.RcjLbMx).ThenBy(fz => fz.Xxj).ToObservableCollection();

            foreach (RcjRecord item in ListRcj)
            {
                // Each summary row gets its Zjbl from the cost items; BtnToZGCL_Click later copies
                // it into Zjf.
                item.Zjbl = GetZjhszljbl(item.Bh,item.Mc,item.Xxj);
            }

        }
        public void UnLoadForm()
        {
            // Nothing is cleaned or recalculated when no change is pending.
            if (!m_UcJgcl.gongchengView.vm.Dwgc_property.dwgc_data.gDicIsCal) return;
            // The loop works on a copy because rows are removed from ListJgcl inside it.
            List<ZaoJia_GC_Jgjxb> list = new List<ZaoJia_GC_Jgjxb>(ListJgcl);
            Boolean bolscInfo = false;
            foreach (ZaoJia_GC_Jgjxb jgBhjg in list)
            {
                // Rows whose Bh, Mc and Gg are all empty, as GetCl creates them, are dropped
                // before the other-item totals are recalculated.
                if (jgBhjg.Bh == "" && jgBhjg.Mc == "" && jgBhjg.Gg == "")
                {
                    ListJgcl.Remove(jgBhjg);
                    m_UcJgcl.gongchengView.vm.Dwgc_property.dwgc_data.gDicIsCal = true;

                    bolscInfo = true;
                }
            }

            // Recalculates the other-item section of this engineering with switch value 5.
            GlobalZaoJia.gActiveXm.cal.CalQtxmSwitch(m_UcJgcl.gongchengView.vm.Dwgc_property.GcGuid, 5);
        }
        #endregion
        #region 按钮事件
        public void Dispose()
        {
        }
        /// <summary>
        /// 新增按钮
        /// </summary>
        void BtnAddNew_Click(object sender, RoutedEventArgs e)
        {
            XinZeng();
        }
        /// <summary>
        /// 新增
        /// </summary>
        public void XinZeng()
        {
            // A locked list ignores the button and the popup alike, because both reach this
            // method.
            if (m_UcJgcl.btnlock.IsChecked == true) return;
            ZaoJia_GC_Jgjxb cl;
            cl = GetCl();
            ListJgcl.Add(cl);
            // Xh is set after the add, so it is the grid's row count including the new row: with 3
            // rows before, the new row gets "4".
            cl.Xh = m_UcJgcl.dg_jgcl.Rows.Count.ToString();
            m_UcJgcl.dg_jgcl.SelectedItem = cl;
            m_UcJgcl.gongchengView.vm.Dwgc_property.dwgc_data.gDicIsCal = true;
        }

        /// <summary>
        /// 插入按钮
        /// </summary>
        void BtnAdd_Click(object sender, RoutedEventArgs e)
        {
            InsertJgcl();
        }

        /// <summary>
        /// 插入
        /// </summary>
        public void InsertJgcl()
        {
            if (m_UcJgcl.btnlock.IsChecked == true) return;
            // Insertion needs a selected row; with no selection the button does nothing.
            if (m_UcJgcl.dg_jgcl.Selection.Row < 0) return;
            ZaoJia_GC_Jgjxb cl;
            cl = GetCl();
            // The new row takes the selected row's index and pushes it down. With 5 rows and row 2
            // selected, the new row lands at index 2, and ReSetXh renumbers all rows "1" to "6",
            // giving it "3".
            ListJgcl.Insert(m_UcJgcl.dg_jgcl.Selection.Row, cl);
            m_UcJgcl.gongchengView.vm.Dwgc_property.dwgc_data.gDicIsCal = true;
            ReSetXh();
            m_UcJgcl.dg_jgcl.SelectedItem = cl;
            m_UcJgcl.gongchengView.vm.Dwgc_property.dwgc_data.gDicIsCal = true;
        }

        /// <summary>
        /// 获取新增的材料
        /// </summary>
        /// <returns></returns>
        private ZaoJia_GC_Jgjxb GetCl()
        {
            // Every text field starts empty and every number at 0; UnLoadForm later removes rows
            // whose Bh, Mc and Gg are still empty.
            ZaoJia_GC_Jgjxb cl = new ZaoJia_GC_Jgjxb();
            cl.Xh = "";
            cl.Bh = "";
            cl.Mc = "";
            cl.Gg = "";
            cl.Dw = "";
            cl.Dj = 0;
            cl.Sl = 0;
            cl.Hj = 0;
            cl.DeliveryMode = "";
            cl.DeliveryPlace = "";
            cl.Bz = "";
            return cl;
        }

        /// <summary>
        /// 删除按钮
        /// </summary>
        void BtnDel_Click(object sender, RoutedEventArgs e)
        {
            ShanChu();
        }
        /// <summary>
        /// 直接删除
        /// </summary>
        public void ShanChu()
        {
            if (m_UcJgcl.btnlock.IsChecked == true) return;
            if (m_UcJgcl.dg_jgcl.Selection.Row < 0) return;
            // The selected items are copied to a list first, since removing rows changes the
            // grid's selection during the loop.
            List<ZaoJia_GC_Jgjxb> list = (from ZaoJia_GC_Jgjxb c in m_UcJgcl.dg_jgcl.SelectedItems select c).ToList();
            foreach (ZaoJia_GC_Jgjxb clEntity in list)
            {
                ListJgcl.Remove(clEntity);
            }
            // After deletion the numbers are closed up, and the marks are redrawn because deleted
            // machines may have been marked in the summary grid.
            ReSetXh();
            //显示主工机械
            FlexGridExtension.BiaoJiZGJCL(m_UcJgcl.dg_jgcl,m_UcJgcl.dg_cl, true);
            m_UcJgcl.gongchengView.vm.Dwgc_property.dwgc_data.gDicIsCal = true;
        }
        public void ToggleLock(object sender, ExecuteRoutedEventArgs e)
        {
            // The handler flips the check state itself rather than relying on the button, then
            // sets controls to match the new state.
            m_UcJgcl.btnlock.IsChecked = !m_UcJgcl.btnlock.IsChecked;
            
            // Locked: add, insert, delete, btnccl and the matching popup items are disabled,
            // btnQZDY shows and the transfer button hides. Unlocked reverses this, except btnZDDY
            // stays collapsed in both states.
            if (m_UcJgcl.btnlock.IsChecked==true)
            {
                m_UcJgcl.btnxz.IsEnabled = false;
                m_UcJgcl.btncr.IsEnabled = false;
                m_UcJgcl.btnsc.IsEnabled = false;
                m_UcJgcl.btnccl.IsEnabled = false;
                m_UcJgcl.btnZDDY.Visibility = Visibility.Collapsed;
                m_UcJgcl.btnQZDY.Visibility = Visibility.Visible;
                m_UcJgcl.btnToZGCL.Visibility = Visibility.Collapsed;
                m_UcJgcl.PopUpAdd.IsEnabled = false;
                m_UcJgcl.PopUpInsert.IsEnabled = false;
                m_UcJgcl.PopUpDelete.IsEnabled = false;
                m_UcJgcl.PopUpRecept.IsEnabled = false;
                m_UcJgcl.PopUpExcel.IsEnabled = false;

            }
            else if (m_UcJgcl.btnlock.IsChecked==false)
            {
                m_UcJgcl.btnxz.IsEnabled = true;
                m_UcJgcl.btncr.IsEnabled = true;
                m_UcJgcl.btnsc.IsEnabled = true;
                m_UcJgcl.btnccl.IsEnabled = true;
                m_UcJgcl.btnZDDY.Visibility = Visibility.Collapsed;
                m_UcJgcl.btnQZDY.Visibility = Visibility.Collapsed;
                m_UcJgcl.btnToZGCL.Visibility = Visibility.Visible;
                //下拉列表
                m_UcJgcl.PopUpAdd.IsEnabled = true;
                m_UcJgcl.PopUpInsert.IsEnabled = true;
                m_UcJgcl.PopUpDelete.IsEnabled = true;
                m_UcJgcl.PopUpRecept.IsEnabled = true;
                m_UcJgcl.PopUpExcel.IsEnabled = true;
            }
        }
        #endregion

        #region 资源表操作

        private void Dg_cl_SelectionChanged(object sender, CellRangeEventArgs e)
        {
            // Row height is refit for the new selection, then an open detail window switches to
            // this summary row.
            m_UcJgcl.dg_cl.AutoSizeRow(e.Row);
            ShowDyde(1);
        }
        /// <summary>
        /// 用于统计主工机械
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dg_jgcl_SelectionChanged(object sender, CellRangeEventArgs e)
        {
            // Both grids must hold rows and a machine row must be selected, because the lookups
            // below index ListRcj and the summary grid rows.
            if (m_UcJgcl.dg_jgcl.Rows.Count < 1) return;
            if (m_UcJgcl.dg_cl.Rows.Count == 0) return; //SelJgcl不空是有用的
            if (SelJgcl == null) return;
            m_UcJgcl.dg_jgcl.AutoSizeRow(e.Row);
            ShowDyde(2);
            //选中材料中的相应行
            RcjRecord rcjfind = ListRcj.FirstOrDefault(IsSelJgclMatch);
            if (rcjfind != null)
            {
                // The grid may be sorted by the user, so the grid row is found through its
                // DataItem instead of using the index in ListRcj.
                m_UcJgcl.dg_cl.Select(m_UcJgcl.dg_cl.Rows.First(r => r.DataItem == rcjfind).Index, m_UcJgcl.dg_cl.Selection.Column);

            }
            else
            {
                //3.找一个和JGJX里面最接近的材料
                int rowindex = 0;
                // With no exact match, the code walks ListRcj, sorted by Xxj ascending, with a
                // 1-based i. It stops at the first row whose Xxj is at least Dj and whose RcjLbMx
                // is not 2, then keeps that row or the one before it, whichever is closer to Dj.
                for (int i = 1; i <= ListRcj.Count; i++)
                {

                    if (ListRcj[i - 1].Xxj >= SelJgcl.Dj && ListRcj[i - 1].RcjLbMx != 2)
                    {
                        //如果是第一行不用和上一行比较
                        if (i > 1)
                        {
                            // Example with Xxj 100, 200, 300. For Dj 180 it stops at i=2, and 20
                            // is not greater than 80, so rowindex is 2 (price 200). For Dj 120, 80
                            // > 20 gives rowindex 1 (price 100). Equal distances keep the higher
                            // price.
                            if (Math.Abs(ListRcj[i - 1].Xxj - SelJgcl.Dj) > Math.Abs(ListRcj[i - 2].Xxj - SelJgcl.Dj))
                                rowindex = i - 1;
                            else
                                rowindex = i;
                        }
                        else
                        {
                            rowindex = i;
                        }

                        break;
                    }

                }
                // When no row reaches Dj, rowindex stays 0 and -1 is passed as the row, so no
                // summary row is selected.
                if (rowindex <= ListRcj.Count)
                    m_UcJgcl.dg_cl.Select(rowindex > 0 ? m_UcJgcl.dg_cl.Rows.First(r => r.DataItem == ListRcj[rowindex - 1]).Index : -1, m_UcJgcl.dg_cl.Selection.Column);
            }

        }
        /// <summary>
        /// 查询
        /// </summary>
        private void ShowCx()
        {
            foreach (Row row in m_UcJgcl.dg_cl.Rows)
            {
                // Every row is made visible first, so a new search or an empty one undoes the
                // previous filter.
                row.Visible = true;
                // Filtering applies only when the box holds real text and not its BlankText
                // placeholder. Rows whose Mc does not contain the text are hidden, using an
                // ordinal, case-sensitive match.
                if (m_UcJgcl.RcjChaXun.SearchText != m_UcJgcl.RcjChaXun.BlankText && (m_UcJgcl.RcjChaXun.SearchText.Length != 0))
                {
                    RcjRecord rcjhz = row.DataItem as RcjRecord;
                    if (rcjhz.Mc.IndexOf(m_UcJgcl.RcjChaXun.SearchText, StringComparison.Ordinal) < 0)
                    {
                        row.Visible = false;
                    }
                }
            }
        }
        private void TxtSearch_KeyUp(object sender, KeyEventArgs e)
        {
            // Enter in the search box runs the same search as the query button.
            if (e.Key == Key.Return)
            {
                ShowCx();
            }
        }
        void BtnChaXun_Click(object sender, RoutedEventArgs e)
        {
            ShowCx();
        }
        #endregion

        #region 查看定额

        /// <summary>
        /// The single detail window; while it reports m_IsShow, ShowDetailWindow does not open
        /// another one.
        /// </summary>
        frmChaKanRCJFB listDeZc = null;

        /// <summary>
        /// 查找定额（intLx下面有用到)1.定额明细 2.价格表明细
        /// </summary>
        public void ShowDetailWindow(int intLx)
        {
            if (m_UcJgcl.dg_cl.Selection.Row < 0) return;
            if (listDeZc != null && listDeZc.m_IsShow)
                return;
            // Owner ties the detail window to this form; ShowDyde fills it from the current
            // selection before it is shown.
            listDeZc = new frmChaKanRCJFB(m_UcJgcl.gongchengView)
            {
                Owner = m_UcJgcl
            };
            ShowDyde(intLx);
            listDeZc.Show();
        }
        /// <summary>
        /// 用于显示定额表的
        /// </summary>
        /// <param name="intLx"></param>
        public void ShowDyde(int intLx)
        {
            // Both selection handlers call this on every change, so it returns at once when no
            // detail window is open.
            if (listDeZc == null || !listDeZc.m_IsShow) return;
            if (intLx == 1)
            {
                if (m_UcJgcl.dg_cl.Selection.Row < 0) return;
                RcjRecord rcjhz = m_UcJgcl.dg_cl.Rows[m_UcJgcl.dg_cl.Selection.Row].DataItem as RcjRecord;
                if (rcjhz == null) return;
                // Collects the distinct Ysid of cost items equal to the summary row in number,
                // name, unit, spec, price Dej and both category fields.
                List<int> listYzsb = (from h in m_UcJgcl.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicDezc
                                      where h.Bh == rcjhz.Bh && h.Mc == rcjhz.Mc && h.Dw == rcjhz.Dw && h.Gg == rcjhz.Gg && h.Dej == rcjhz.Dej && h.RcjLb == rcjhz.RcjLb && h.RcjLbMx == rcjhz.RcjLbMx
                                      select h.Ysid).Distinct().ToList();
                listDeZc.m_strbh = rcjhz.Bh;
                listDeZc.m_strmc = rcjhz.Mc;
                listDeZc.m_strdw = rcjhz.Dw;
                listDeZc.m_decdj = rcjhz.Dej;
                listDeZc.m_Rcjlb = rcjhz.RcjLb;
                listDeZc.m_rcjlbmx = rcjhz.RcjLbMx;
                listDeZc.listYsid = listYzsb;
                listDeZc.XianshiData();
            }
            else
            {
                if (m_UcJgcl.dg_jgcl.Selection.Row < 0) return;
                ZaoJia_GC_Jgjxb rcjhz = m_UcJgcl.dg_jgcl.Rows[m_UcJgcl.dg_jgcl.Selection.Row].DataItem as ZaoJia_GC_Jgjxb;
                if (rcjhz == null) return;
                // For a machine row, cost items match on number, the name rebuilt as "Mc@Gg"
                // (plain Mc when Gg is empty), unit, Xxj equal to Dj and category 3.
                List<int> listYzsb = (from h in m_UcJgcl.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicDezc
                                      where rcjhz != null && (h.Bh == rcjhz.Bh && rcjhz.Mc + (String.IsNullOrEmpty(rcjhz.Gg) ? "" : "@" + rcjhz.Gg) == h.Mc && h.Dw == rcjhz.Dw && h.Xxj == rcjhz.Dj && h.RcjLb == 3)
                                      select h.Ysid).Distinct().ToList();
                listDeZc.m_strbh = rcjhz.Bh;
                listDeZc.m_strmc = rcjhz.Mc;
                listDeZc.m_strdw = rcjhz.Dw;
                listDeZc.m_decdj = rcjhz.Dj;
                // The window receives category 2 and detail 0 here, while the query above searches
                // category 3.
                listDeZc.m_Rcjlb = 2;
                listDeZc.m_rcjlbmx = 0;
                listDeZc.listYsid = listYzsb;
                listDeZc.XianshiData();
            }

        }
        #endregion

        #region 转功机械操作
        private void BtnToZGCL_Click(object sender, RoutedEventArgs e)
        {
            // Adds the selected summary rows as machines with unit 台, quantity 1 and price 0.
            // Duplicates are detected by number and by the name rebuilt from Mc and Gg.
            if (m_UcJgcl.dg_cl.Selection.Row < 0) return;
            // bolscl and sBhs are assigned here and not read later.
            Boolean bolscl = true;
            string sBhs = "";
            List<RcjRecord> listrcjhz = (from RcjRecord c in m_UcJgcl.dg_cl.SelectedItems select c).ToList();
            foreach (RcjRecord model in listrcjhz)
            {
                // Duplicates are found by number and by machine name joined with a space, for
                // example Mc "A" with Gg "B" matching summary name "A B".
                if ((from ZaoJia_GC_Jgjxb jg in ListJgcl
                     where jg.Bh == model.Bh && jg.Mc + (String.IsNullOrEmpty(jg.Gg) ? "" : " " + jg.Gg) == model.Mc
                     select jg).ToList().Count > 0)
                {
                    MessageBox.Show("材料[" + model.Bh + "开始不能重复添加，添加到列表中失败", "询问", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    // A duplicate stops the whole loop: rows added earlier in it stay, and later
                    // selected rows are skipped.
                    break;
                }

                ZaoJia_GC_Jgjxb adModel = new ZaoJia_GC_Jgjxb();

                // A provisional Xh; ReSetXh after the loop renumbers every row.
                adModel.Xh = m_UcJgcl.dg_jgcl.Rows.Count.ToString();
                adModel.Bh = model.Bh;
                // Splits the summary name at its first space: for "A B C" (length 5), Mc becomes
                // "A" and Right receives 3, the length of "B C", which becomes Gg.
                adModel.Mc = model.Mc.Split(' ')[0];
                adModel.Gg = model.Mc.Split(' ').Count() > 1 ? model.Mc.Right(model.Mc.Length - adModel.Mc.Length - 1) : "";
                adModel.Dw = "台";
                adModel.Dj = 0;
                adModel.Sl = 1;
                adModel.Hj = 0;
                adModel.Zjf = model.Zjbl;
                adModel.Bz = "";
                adModel.DeliveryMode = "";
                adModel.DeliveryPlace = "";
                ListJgcl.Add(adModel);
            }
            ReSetXh();
            //显示表机
            FlexGridExtension.BiaoJiZGJCL(m_UcJgcl.dg_jgcl, m_UcJgcl.dg_cl, true);
            m_UcJgcl.gongchengView.vm.Dwgc_property.dwgc_data.gDicIsCal = true;
        }
        void Dg_cl_DoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Double-click transfers like the button but is ignored while locked; the handler does
            // not read its arguments, so nulls are passed.
            if (m_UcJgcl.btnlock.IsChecked == true) return;
            BtnToZGCL_Click(null, null);
        }
        /// <summary>
        /// No member of this class calls this method.
        /// </summary>
        private bool UpdtaeQtxm(RcjRecord OldCl, RcjRecord NewCl)
        {
            try
            {
                // Cost items of the globally active engineering whose number, name, unit, price
                // and category equal OldCl are collected first and then renamed to NewCl's values.
                List<CostItem> oldDezc = (from CostItem d in GlobalZaoJia.gActiveXm.gActiveDwgc.dwgc_data.gZhys.gDicDezc
                                          where d.Bh == OldCl.Bh && d.Mc == OldCl.Mc && d.Dw == OldCl.Dw
                                          && d.Dej == OldCl.Dej && d.RcjLb == OldCl.RcjLb
                                          select d).ToList();

                foreach (CostItem dezc in oldDezc)
                {
                    dezc.Bh = NewCl.Bh;
                    dezc.Mc = NewCl.Mc;
                    dezc.Dw = NewCl.Dw;
                    dezc.Dej = NewCl.Dej;
                }
            }
            catch
            {
                // Any exception yields false, and items already changed before it keep their new
                // values.
                return false;
            }
            return true;
        }
        #endregion

        #region Undo
        void dg_jgcl_BeginningEdit(object sender, CellEditEventArgs e)
        {
            C1FlexGrid grid = sender as C1FlexGrid;
            // A cell still being edited in another grid is finished before this grid becomes
            // GlobalZaoJia.ActiveFlexGrid.
            if (GlobalZaoJia.ActiveFlexGrid != null)
            {
                GlobalZaoJia.ActiveFlexGrid.FinishEditing();
            }
            // A locked list refuses edits, and a row index outside the grid also cancels the edit.
            if (m_UcJgcl.btnlock.IsChecked == true) ((CancelEventArgs)e).Cancel = true;
            opUdicTjg = true;
            GlobalZaoJia.ActiveFlexGrid = grid;
            if (e.Row >= grid.Rows.Count || e.Row < 0)
            {
                ((CancelEventArgs)e).Cancel = true;
            }
            else
            {
                if (e.Column < grid.Columns.Count && e.Column >= 0)
                {
                    // The text before editing is saved; it is null when the cell value is null.
                    strOldJgcl = grid.Cells[e.Row, e.Column]?.ToString();
                }
            }
        }
        private void dg_jgcl_CellEditEnded(object sender, CellEditEventArgs e)
        {
            if (!opUdicTjg)
            {
                // An end-edit with no recorded begin is cancelled.
                e.Cancel = true;
            }
            else
            {
                opUdicTjg = false;
                // Retyping the same text leaves gDicIsCal unchanged, so closing will not ask for a
                // recalculation.
                if (m_UcJgcl.dg_jgcl.Cells[e.Row, e.Column]?.ToString() == strOldJgcl)
                {
                    return;
                }
                m_UcJgcl.gongchengView.vm.Dwgc_property.dwgc_data.gDicIsCal = true;
            }
        }
        #endregion

        #region 其他操作
        private void ReSetXh()
        {
            // Numbers follow list order starting at 1, whatever Xh values the rows held before.
            for (int i = 0; i < ListJgcl.Count; i++)
            {
                ListJgcl[i].Xh = (i + 1).ToString();
            }
        }

        public void SelectZeroSl()
        {
            // Selects the first machine with zero quantity, so the user can find rows that still
            // need a quantity; with none, the selection stays as it was.
            for (int i = 0; i < ListJgcl.Count; i++)
            {
                if (ListJgcl[i].Sl == 0)
                {
                    SelJgcl = ListJgcl[i];
                    m_UcJgcl.dg_jgcl.SelectedItem = ListJgcl[i];
                    return;
                }
            }
        }

        public void BtnOk_Click()
        {
            // Closing raises the Closing handler, which may ask about recalculation or cancel the
            // close.
            m_UcJgcl.Close();
            return;
        }
        #endregion

        /// <summary>
        /// 获取单位含税材料单价
        /// </summary>
        private decimal GetZjhszljbl(String strJxbh, String strjxmc, decimal decJxxxj)
        {
            // Uses the first cost item equal in number, name and price Xxj. Within its parent's
            // resource list, it then looks for the child that has this item as PbParent and whose
            // name contains "钢筋损耗费", and returns that child's XHj.
            var first =
                m_UcJgcl.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicDezc.FirstOrDefault
                (h => h.Bh == strJxbh && h.Mc == strjxmc && h.Xxj == decJxxxj);
            if (first != null)
            {
                var xhParent = first.DeParent.ListRcj.FirstOrDefault(
                    h => h.PbParent == first && h.Mc.Contains("钢筋损耗费"));
                if (xhParent != null)
                {
                    return xhParent.XHj;
                }
            }
            // With no matching cost item or child, the ratio is 0.
            return 0;
        }
        private bool IsSelJgclMatch(RcjRecord a)
        {
            Boolean res;
            // The summary name is the machine name plus "@" and the spec, for example Mc "A" with
            // Gg "B" gives "A@B"; an empty Gg leaves Mc alone. Unit, price and category 3 must
            // match as well.
            if (SelJgcl != null)
                res = a.Bh == SelJgcl.Bh && SelJgcl.Mc + (String.IsNullOrEmpty(SelJgcl.Gg) ? "" : "@" + SelJgcl.Gg) == a.Mc && a.Dw == SelJgcl.Dw && a.Xxj == SelJgcl.Dj && a.RcjLb == 3;
            else
                res = false;
            return res;
        }

    }
}
