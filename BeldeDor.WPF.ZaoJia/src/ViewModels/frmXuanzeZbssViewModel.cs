/*
 * Backs a window whose grid edits the unit project's ZaoJia_GC_Zbss rows. ListJgcl is the
 * project's own gDicZbSs collection, so adding, inserting and deleting rows here change project
 * data directly. The constructor wires the window's load, activation and closing events, the
 * grid's edit events and the three buttons, and Load fills both lists once. Every change sets the
 * shared gDicIsCal flag on the unit project's data. Closing the window with that flag set asks the
 * user, then either cancels the close or recalculates the project.
 */
using ActiproSoftware.Windows;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.UndoRedos;
using BeldeDor.WPF.ZaoJia.Views;
using BeldeDor.WPF.ZaoJia.Views.Func;
using BeldeDor.WPF.ZaoJia.Views.Qtxm;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public class frmXuanzeZbssViewModel: ModelBase, IDisposable
    {
        private frmXuanzeZbss _ucjgcl;
        /// <summary>
        /// Set true once LoadForm has run; Load then ignores later Loaded events while it stays
        /// true.
        /// </summary>
        public bool BolXianShi = false;
        public UndoRedo UndoRedoManager;
        private QtxmFunctions m_QtxmFunctions;
        /// <summary>
        /// Project that was active when the window was built; the window puts it back as
        /// GlobalZaoJia.gActiveXm on activation and recalculates it on close.
        /// </summary>
        private XmProject_Data gActiveXm;

        private System.Collections.ObjectModel.ObservableCollection<RcjRecord> _ListRcj;
        public System.Collections.ObjectModel.ObservableCollection<RcjRecord> ListRcj
        {
            get { return _ListRcj; }
            set
            {
                if (_ListRcj != value)
                {
                    _ListRcj = value;
                    OnPropertyChanged("ListRcj");
                }
            }
        }
        #region //所有警告材料
        private System.Collections.ObjectModel.ObservableCollection<ZaoJia_GC_Zbss> _ListJgcl;
        public System.Collections.ObjectModel.ObservableCollection<ZaoJia_GC_Zbss> ListJgcl
        {
            get { return _ListJgcl; }
            set
            {
                if (_ListJgcl == value) return;
                _ListJgcl = value;
                OnPropertyChanged("ListJgcl");
            }
        }
        private ZaoJia_GC_Zbss _SelJgcl;
        public ZaoJia_GC_Zbss SelectedJgcl
        {
            get { return _SelJgcl; }
            set
            {
                if (_SelJgcl == value) return;
                _SelJgcl = value;
                OnPropertyChanged("SelectedJgcl");
            }
        }
        #endregion

        public frmXuanzeZbssViewModel(frmXuanzeZbss _ucjgcl)
        {
            BolXianShi = false;
            m_QtxmFunctions = new QtxmFunctions();
            gActiveXm = null;

            this._ucjgcl = _ucjgcl;
            this._ucjgcl.Loaded += Load;
            this._ucjgcl.Closing += OnForm_Close;
            
            FlexGridExtension.SetFgDefault(this._ucjgcl.dg_jgcl, SelectionMode.RowRange);
            this._ucjgcl.dg_jgcl.SelectionChanged += Fg_FgcList_SelectionChanged;
            this._ucjgcl.dg_jgcl.BeginningEdit += dg_jgcl_BeginningEdit;
            this._ucjgcl.dg_jgcl.CellEditEnded += _fg_FgcList_CellEditEnded;
            this._ucjgcl.Activated += this._ucjgcl_Activated;

            this._ucjgcl.btnxz.Click += m_Xz_Click;
            this._ucjgcl.btncr.Click += m_Cr_Click;
            this._ucjgcl.btnsc.Click += m_Sc_Click;

            this._ucjgcl.dg_jgcl.CellFactory = new ZgjCellFactory(2);

            
            ListRcj = new System.Collections.ObjectModel.ObservableCollection<RcjRecord>();
            ListJgcl = new System.Collections.ObjectModel.ObservableCollection<ZaoJia_GC_Zbss>();
            // Undo/redo manager shared with the owning project view rather than a separate one for
            // this window.
            UndoRedoManager = this._ucjgcl.gongchengView.vm.Dwgc_property.ur;
            gActiveXm = GlobalZaoJia.gActiveXm;
        }
        private void OnForm_Close(object sender, CancelEventArgs e)
        {
            // Only a changed page prompts; an unchanged page closes without recalculation.
            if (!_ucjgcl.gongchengView.vm.Dwgc_property.dwgc_data.gDicIsCal) return;
            MessageBoxResult resultMes = MessageBox.Show("本页计算值已经改变,确认重新计算吗？", "确认", MessageBoxButton.YesNo, MessageBoxImage.Question);
            if (resultMes == MessageBoxResult.No)
            {
                // Answering No keeps the window open with the flag still set, so the next close
                // attempt asks again.
                e.Cancel = true;
                return;
            }
            gActiveXm.cal.CalAll(_ucjgcl.gongchengView.vm.Dwgc_property.GcGuid, false, true);
        }
        private void _ucjgcl_Activated(object sender, EventArgs e)
        {
            try
            {
                // Other windows may have changed the global active project, so activation restores
                // the one captured at construction before any global calls run.
                GlobalZaoJia.gActiveXm = this.gActiveXm;
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("激活程序文件失败：" + ex.Message);
                MessageBox.Show("激活程序文件失败：" + ex.Message);
            }
        }
        #region //加载数据 
        private void Load(object sender, RoutedEventArgs e)
        {
            if (BolXianShi) return;
            LoadForm();
        }
        public void LoadForm(bool bolShowZg = true)
        {
            // Passing false refreshes only the RcjRecord list and leaves the current ListJgcl in
            // place.
            if (bolShowZg)
            {
                XianShijgcl();
            }
            
            XianShiRcj();
            this._ucjgcl.dg_jgcl.Invalidate();
            BolXianShi = true;
        }
        public void XianShijgcl()
        {
            // Assigns the project's collection itself, not a copy, so grid edits write straight
            // into gDicZbSs.
            ListJgcl = _ucjgcl.gongchengView.vm.Dwgc_property.dwgc_data.gGchz.gDicZbSs;
        }

        private void XianShiRcj()
        {
            // Keeps summary records with RcjLb 3, a non-zero Sl and RcjLbMx 0; since every kept
            // row has RcjLbMx 0, the order comes down to Xxj ascending.
            ListRcj = _ucjgcl.gongchengView.vm.Dwgc_property.dwgc_data.gGchz.gDicRcjHz.Where(fz => fz.RcjLb == 3 && fz.Sl != 0 && fz.RcjLbMx == 0).OrderByDescending(fz => fz.RcjLbMx).ThenBy(fz => fz.Xxj).ToObservableCollection();
        }
        public void UnLoadForm()
        {
            if (!_ucjgcl.gongchengView.vm.Dwgc_property.dwgc_data.gDicIsCal) return;
            // Iterates over a copy so that removing rows from ListJgcl inside the loop does not
            // break the enumeration.
            var listJgcl = ListJgcl.ToList();

            bool bolIsCal = false;
            foreach(var item in listJgcl)
            {
                // Rows whose Bh, Mc and Gg are all empty, such as untouched rows from GetZbss, are
                // dropped before the recalculation.
                if (item.Bh == "" && item.Mc == "" && item.Gg == "")
                {
                    ListJgcl.Remove(item);
                    _ucjgcl.gongchengView.vm.Dwgc_property.dwgc_data.gDicIsCal = true;
                    bolIsCal = true;
                }
            }
            GlobalZaoJia.gActiveXm.cal.CalQtxmSwitch(_ucjgcl.gongchengView.vm.Dwgc_property.GcGuid, 5);
        }
        #endregion
        #region//释放
        public void Dispose()
        {
        }
        #endregion

        #region//材料使用清单

        #region //添加或者修改暂估材料清单
        void m_Xz_Click(object sender, RoutedEventArgs e)
        {
            XinZeng();
        }
        public void XinZeng()
        {
            //新增
            var ztj = GetZbss();
            ListJgcl.Add(ztj);
            // The number comes from the grid's row count read after the add, not from ReNumber.
            ztj.Xh = _ucjgcl.dg_jgcl.Rows.Count.ToString();

            _ucjgcl.dg_jgcl.SelectedItem = ztj;
            _ucjgcl.gongchengView.vm.Dwgc_property.dwgc_data.gDicIsCal = true;
        }
        void m_Cr_Click(object sender, RoutedEventArgs e)
        {
            InsertRow();
        }
        public void InsertRow()
        {
            // Needs a selected row; with none, Selection.Row is negative and nothing is inserted.
            if (_ucjgcl.dg_jgcl.Selection.Row < 0) return;
            var ztj = GetZbss();

            // Uses the selected row's index as the list index, pushing that row down; with five
            // rows and row 2 selected, the new row lands at index 2, and ReNumber gives it Xh "3"
            // and the old third row "4".
            ListJgcl.Insert(_ucjgcl.dg_jgcl.Selection.Row, ztj);
            _ucjgcl.gongchengView.vm.Dwgc_property.dwgc_data.gDicIsCal = true;
            ReNumber();

            _ucjgcl.dg_jgcl.SelectedItem = ztj;
            _ucjgcl.gongchengView.vm.Dwgc_property.dwgc_data.gDicIsCal = true;

        }
        

        /// <summary>
        /// Builds a blank row with empty text fields and zero amounts; UnLoadForm removes it later
        /// if Bh, Mc and Gg are still empty.
        /// </summary>
        ZaoJia_GC_Zbss GetZbss()
        {
            var ztj = new ZaoJia_GC_Zbss();
            ztj.Xh = "";
            ztj.Bh = "";
            ztj.Mc = "";
            ztj.Gg = "";
            ztj.Dw = "";
            ztj.Dj = 0;
            ztj.Sl = 0;
            ztj.Hj = 0;
            ztj.Bz = "";
            return ztj;
        }
        void m_Sc_Click(object sender, RoutedEventArgs e)
        {
            ShanChu();
        }
        public void ShanChu()
        {
            if (_ucjgcl.dg_jgcl.Selection.Row < 0) return;
            // Copies the selection first, because removing items from ListJgcl changes the grid's
            // SelectedItems while they would be enumerated.
            var listSel = _ucjgcl.dg_jgcl.SelectedItems.Cast<ZaoJia_GC_Zbss>().Select(c => c).ToList();
            foreach (var item in listSel)
            {
                ListJgcl.Remove(item);
            }
            // Closes the numbering gap; deleting rows 2 and 3 of five leaves Xh 1, 2, 3.
            ReNumber();

            _ucjgcl.gongchengView.vm.Dwgc_property.dwgc_data.gDicIsCal = true;
        }

        #endregion

        void Fg_FgcList_SelectionChanged(object sender, CellRangeEventArgs e)
        {
            if (_ucjgcl.dg_jgcl.Rows.Count < 1) return;
            if (SelectedJgcl == null) return;
            // Fits the height of the newly selected row to its content.
            _ucjgcl.dg_jgcl.AutoSizeRow(e.Row);
        }

        #endregion


        #region//替换定额材料
        /// <summary>
        /// Rewrites every gDicDezc entry of the global active project that matches OldCl on Bh, Mc,
        /// Dw, Dej and RcjLb, copying NewCl's Bh, Mc, Dw and Dej while keeping RcjLb. Returns false
        /// if any step throws, and entries already changed before that stay changed.
        /// </summary>
        bool ReplaceCell(RcjRecord OldCl, RcjRecord NewCl)
        {
            try
            {
                var tzs = GlobalZaoJia.gActiveXm.gActiveDwgc.dwgc_data.gZhys.gDicDezc
                    .Where(h => h.Bh == OldCl.Bh && h.Mc == OldCl.Mc && h.Dw == OldCl.Dw && h.Dej == OldCl.Dej && h.RcjLb == OldCl.RcjLb).ToList();
                foreach (var item in tzs)
                {
                    item.Bh = NewCl.Bh;
                    item.Mc = NewCl.Mc;
                    item.Dw = NewCl.Dw;
                    item.Dej = NewCl.Dej;
                }

            }
            catch { return false; }
            return true;
        }


        #endregion


        #region //文档编辑
        private bool isEditing = false;
        string oldValue;
        void dg_jgcl_BeginningEdit(object sender, CellEditEventArgs e)
        {
            var _fg = sender as C1FlexGrid;
            if (GlobalZaoJia.ActiveFlexGrid != null)
            {
                // Commits an edit still open in any grid, in this window or another, so only one
                // grid edits at a time.
                GlobalZaoJia.ActiveFlexGrid.FinishEditing();
            }
            isEditing = true;
            GlobalZaoJia.ActiveFlexGrid = _fg;

            // Rows outside the grid cancel the edit; out-of-range columns only skip recording
            // oldValue, which then keeps the previous edit's value.
            if (e.Row >= _fg.Rows.Count) { e.Cancel = true; return; }
            if (e.Row < 0) { e.Cancel = true; return; }

            if (e.Column >= _fg.Columns.Count) return;
            if (e.Column < 0) return;
            oldValue = _fg.Cells[e.Row, e.Column]?.ToString();
        }
        void _fg_FgcList_CellEditEnded(object sender, CellEditEventArgs e)
        {
            // An edit end without a matching BeginningEdit is cancelled.
            if (!isEditing)
            {
                e.Cancel = true;
                return;
            }
            isEditing = false;

            // Unchanged text leaves the flag alone; retyping "12" over "12" does not mark the page
            // for recalculation.
            if (_ucjgcl.dg_jgcl.Cells[e.Row, e.Column]?.ToString() == oldValue) return;

            _ucjgcl.gongchengView.vm.Dwgc_property.dwgc_data.gDicIsCal = true;
        }
        #endregion

        #region//重新计算序号
        void ReNumber()
        {
            for (int i = 0; i < ListJgcl.Count; i++)
            {
                // Numbers are 1-based strings in list order, so the first row gets "1".
                ListJgcl[i].Xh = (i + 1).ToString();
            }
        }
        #endregion

        #region//定位到变化行
        /// <summary>
        /// Selects the first row whose Sl is 0 and stops there; if no row has Sl 0, the selection
        /// is left as it was.
        /// </summary>
        public void SelectZeroSl()
        {
            for (int i = 0; i < ListJgcl.Count; i++)
            {
                if (ListJgcl[i].Sl == 0)
                {
                    this.SelectedJgcl= ListJgcl[i];
                    return;
                }
            }
        }
        #endregion

        public void BtnOk_Click()
        {
            // Closing raises OnForm_Close, so the recalculation prompt still applies when the page
            // has changed.
            this._ucjgcl.Close();   
        }
    }
}
