/*
 * Backs a window that edits a unit's list of CostJpclbItem rows in ProcessGrid, with a filtered,
 * sorted list of RcjRecord summaries beside it in MaterialGrid. The constructor wires every grid,
 * button and key event to this class, and the Loaded event runs LoadForm the first time the window
 * is shown. Each change to the list goes through the same steps: change gDicJpcl, build an undo
 * record, call SaveNewState, push it onto the unit's shared undo manager, then set gDicIsCal.
 * Editing a name, unit or price can also rewrite matching summary and quota rows. The lock button
 * blocks every edit path, and closing the window recalculates the project.
 */
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.DbDatas;
using BeldeDor.WPF.ZaoJia.Models.GcDatas;
using BeldeDor.WPF.ZaoJia.Models.UndoRedos;
using BeldeDor.WPF.ZaoJia.Views;
using BeldeDor.WPF.ZaoJia.Views.Func;
using BeldeDor.WPF.ZaoJia.Views.Qtxm;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using BeldeDor.WPF.ZaoJia.Views.Rcjhz;
using BeldeDor.WPF.ZaoJia.GcZtb;
using System.Xml;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    /// <summary>
    /// Every list shown here belongs to the unit data reached through
    /// _window.gongchengView.vm.Dwgc_property, so edits made here change that data directly and are
    /// not held as a draft.
    /// </summary>
    public class frmXuanzeJpclViewModel : ModelBase, IDisposable
    {
        /// <summary>
        /// 窗体对象引用
        /// </summary>
        ProcessItemSelectWindow _window;

        /// <summary>
        /// 该窗体是否已显示
        /// </summary>
        public bool BolXianShi;

        #region 撤销类

        /// <summary>
        /// 撤销栈
        /// </summary>
        public UndoRedo UndoManager;

        #endregion

        #region 属性

        /// <summary>
        /// 人材机汇总列表
        /// </summary>
        ObservableCollection<RcjRecord> _listRcj;
        /// <summary>
        /// 人材机汇总列表
        /// </summary>
        public ObservableCollection<RcjRecord> ListRcj
        {
            get { return _listRcj; }
            set
            {
                // The reference check skips PropertyChanged when the same collection is assigned
                // again, so rebinding happens only for a new instance.
                if (_listRcj != value)
                {
                    _listRcj = value;

                    OnPropertyChanged("ListRcj");
                }
            }
        }

        /// <summary>
        /// 询价材料列表
        /// </summary>
        ObservableCollection<CostJpclbItem> _listJpcl;
        /// <summary>
        /// 询价材料列表
        /// </summary>
        public ObservableCollection<CostJpclbItem> ListJpcl
        {
            get { return _listJpcl; }
            set
            {
                if (_listJpcl != value)
                {
                    _listJpcl = value;

                    OnPropertyChanged("ListJpcl");
                }
            }
        }

        /// <summary>
        /// Row currently selected in ProcessGrid. A SelectionChanged lambda in the constructor and
        /// SelectZeroSl keep it current, and OnProcessSelectionChanged and ChaCaiLiao read it.
        /// </summary>
        CostJpclbItem _selJpcl;
        public CostJpclbItem SelJpcl
        {
            get { return _selJpcl; }
            set
            {
                if (_selJpcl != value)
                {
                    _selJpcl = value;

                    OnPropertyChanged("SelJpcl");
                }
            }
        }
        #endregion

        /// <summary>
        /// Scratch undo record for operations that touch only the list (add, insert, delete,
        /// re-receive, query replace). It is rebuilt at the start of each operation, so only its
        /// latest value matters.
        /// </summary>
        UndoRedoData _undoData;
        /// <summary>
        /// Composite undo record for changes that can span the list, summary rows and quota
        /// materials. OnBeginningEdit creates it and OnCellEditEnded finishes it, so an edit end
        /// depends on the begin that came before it.
        /// </summary>
        UndoRedoRcjHz _undoRcj;

        /// <summary>
        /// Cell text captured when an edit begins. At edit end it is used to skip unchanged edits,
        /// to restore a rejected duplicate code and to rebuild the key the row had before the edit.
        /// </summary>
        string _oldCellValue;

        QtxmFunctions _qtxmFunctions = new QtxmFunctions();

        /// <summary>
        /// Set when an edit begins and cleared when it ends. An end event with no matching begin is
        /// cancelled.
        /// </summary>
        bool _isEditing;

        /// <summary>
        /// 打开窗口时撤销栈顶的命令
        /// </summary>
        Models.UndoRedos.CmdNamaChange _firstUndoCommand = null;

        /// <summary>
        /// 当前项目
        /// </summary>
        XmProject_Data _activeProject = null;

        /// <summary>
        /// The window must already hold its grids, buttons and gongchengView, because every member
        /// is read here with no null checks.
        /// </summary>
        public frmXuanzeJpclViewModel(ProcessItemSelectWindow _ucjgcl)
        {
            //建立关系
            _window = _ucjgcl;
            //事件绑定
            _window.Loaded += OnLoaded;
            // Closing asks for confirmation, and confirming triggers the full recalculation in
            // OnClosing.
            _window.Closing += OnClosing;
            //设置表格默认样式
            _window.ProcessGrid.SetFgDefault(C1.WPF.FlexGrid.SelectionMode.RowRange);
            _window.MaterialGrid.SetFgDefaultShowNum(C1.WPF.FlexGrid.SelectionMode.RowRange);
            _window.MaterialGrid.SelectionChanged += OnMaterialSelectionChanged;
            _window.MaterialGrid.DoubleClick += OnMaterialDoubleClick;
            // Two handlers are added to the same event, and they run in subscription order.
            // SelJpcl is therefore updated before OnProcessSelectionChanged reads it, so the two
            // lines must stay in this order.
            _window.ProcessGrid.SelectionChanged += (s, e) => SelJpcl = _window.ProcessGrid.SelectedItem as CostJpclbItem;
            _window.ProcessGrid.SelectionChanged += OnProcessSelectionChanged;

            _window.ProcessGrid.BeginningEdit += OnBeginningEdit;
            _window.ProcessGrid.CellEditEnded += OnCellEditEnded;

            _window.PreviewKeyDown += OnPreviewKeyDown;
            _window.Activated += OnActivated;

            _window.SelectButton.Click += OnSelectClick;
            _window.CreateButton.Click += OnCreateClick;
            _window.DeleteButton.Click += OnDeleteClick;
            _window.LockButton.Click += ToggleLock;
            _window.btnToZGCL.Click += OnAddToJpclClick;

            _window.btnQZDY.Click += OnReplaceClick;
            _window.MaterialButton.Click += (s, e) => ChaCaiLiao();
            _window.PopUpAdd.Click += (s, e) => XinZeng();
            _window.PopUpInsert.Click += (s, e) => InsertJpcl();
            _window.PopUpDelete.Click += (s, e) => ShanChu();
            _window.PopUpRecept.Click += (s, e) => RepeatJieShouFBRCL_Zb();
            _window.PopUpExcel.Click += (s, e) => DaoRufromExcel();
            _window.PopUpSelectZeroSl.Click += (s, e) => SelectZeroSl();

            _window.MaterialSearchBox.BtnChaXun.Click += OnSearchClick;
            _window.MaterialSearchBox.TxtSearch.KeyUp += OnSearchKeyUp;

            // Custom cell factories handle drawing for both grids. The argument 2 is passed to
            // ZgjCellFactory unchanged.
            _window.MaterialGrid.CellFactory = new Views.Rcjhz.ClCellFactory();

            //设置单元格工厂
            _window.ProcessGrid.CellFactory = new Views.Qtxm.ZgjCellFactory(2);

            _window.MaterialGrid.AllowSorting = true;//设置可以排序
            //各个窗体的初始值
            ListRcj = new ObservableCollection<RcjRecord>();
            ListJpcl = new ObservableCollection<CostJpclbItem>();
            //绑定撤销栈
            UndoManager = _window.gongchengView.vm.Dwgc_property.ur;

            // Keeps the undo entry found at index 0 when the window opens. That is the same index
            // btnUndo and btnRestore inspect.
            if (UndoManager._UndoStack.Count > 0)
            {
                _firstUndoCommand = UndoManager._UndoStack[0];
            }

            // Keeps the project that was active at construction. OnActivated puts it back into the
            // global each time this window gains focus, so code that reads GlobalZaoJia.gActiveXm
            // (such as SyncDezc) works on this window's project.
            _activeProject = Models.GlobalZaoJia.gActiveXm;
        }

        private void OnActivated(object sender, EventArgs e)
        {
            try
            {
                // The global is shared with other windows, so reasserting it on each activation
                // keeps it from pointing at whichever project was touched last.
                Models.GlobalZaoJia.gActiveXm = _activeProject;
            }
            catch (Exception ex)
            {
                Models.GlobalZaoJia.WriteLog("设置当前工程时出现异常：" + ex.Message);
                MessageBox.Show("设置当前工程时出现异常：" + ex.Message);
            }
        }

        /// <summary>
        /// Answering No cancels the close. Any other answer recalculates the project for this
        /// unit's GcGuid with the flags passed as given, so BtnOk_Click, which calls Close, also
        /// goes through this prompt.
        /// </summary>
        void OnClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (MessageBox.Show("是否确定退出询价材料设置窗口？", "提示", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
            {
                e.Cancel = true;
            }
            else
                _activeProject.cal.CalAll(_window.gongchengView.vm.Dwgc_property.GcGuid, false, true);
        }

        /// <summary>
        /// BolXianShi is set true by LoadForm, so only the first Loaded event loads data. Later
        /// Loaded events, for example after the window is shown again, keep the current lists.
        /// </summary>
        void OnLoaded(object sender, RoutedEventArgs e)
        {
            //触发一次
            if (BolXianShi) return;
            LoadForm();
        }

        /// <summary>
        /// Calling with bolShowZg false leaves ListJpcl as it is and refreshes only the material
        /// side and the cross-grid marks, as OnReplaceClick does. The lists are bound before
        /// BiaoJiZGJCL runs, and both grids are invalidated after it so the marks are repainted.
        /// </summary>
        public void LoadForm(bool bolShowZg= true)
        {
            //显示询价材料信息
            if (bolShowZg)
            {
                XianShijgcl();
            }
            //显示材料信息
            LoadRcj();
            //标记选中项
            _window.ProcessGrid.BiaoJiZGJCL(_window.MaterialGrid, false);

            _window.ProcessGrid.Invalidate();
            _window.MaterialGrid.Invalidate();

            BolXianShi = true;
        }
        #region 方法

        /// <summary>
        /// 读取询价材料信息
        /// </summary>
        public void XianShijgcl()
        {
            // Assigns the unit's own collection rather than a copy. Add, Insert and Remove calls
            // on gDicJpcl elsewhere in this class therefore appear in the grid without reloading.
            ListJpcl = _window.gongchengView.vm.Dwgc_property.dwgc_data.gGchz.gDicJpcl;
        }


        //加载人材机
        private void LoadRcj()
        {
            //排列材料费
            if (_window.IncludeZeroCheckBox.IsChecked == true)
            {
                // When the checkbox is checked, only RcjLb 2 records with RcjLbMx 1 or 2 and a
                // nonzero Sl are kept. RcjLbMx 2 rows come before 1, and each group is sorted by
                // Xxj ascending.
                ListRcj = _window.gongchengView.vm.Dwgc_property.dwgc_data.gGchz.gDicRcjHz
              .Where(fz => fz.RcjLb == 2 && fz.Sl != 0 && (fz.RcjLbMx == 1 || fz.RcjLbMx == 2)).OrderByDescending(fz => fz.RcjLbMx).ThenBy(fz => fz.Xxj).ToObservableCollection();
            }
            else
            {
                // Otherwise RcjLb 1 and 2 records with a nonzero Sl are kept, ordered by RcjLb,
                // then RcjLbMx descending, then Xxj ascending. Both branches build a fresh
                // collection, so later changes to gDicRcjHz only appear after LoadRcj runs again.
                ListRcj = _window.gongchengView.vm.Dwgc_property.dwgc_data.gGchz.gDicRcjHz
                .Where(fz => (fz.RcjLb == 1 || fz.RcjLb == 2) && fz.Sl != 0).OrderBy(fz => fz.RcjLb).ThenByDescending(fz => fz.RcjLbMx).ThenBy(fz => fz.Xxj).ToObservableCollection();
            }
        }

        /// <summary>资源释放接口
        /// 
        /// </summary>
        public void Dispose()
        {

        }

        //新增
        void OnSelectClick(object sender, RoutedEventArgs e)
        {
            XinZeng();
        }
        //新增
        public void XinZeng()
        {
            // Every mutating entry point checks the lock itself, because the popup menu and
            // double-click can reach it even when the toolbar buttons are disabled.
            if (_window.LockButton.IsChecked == true) return;
            CostJpclbItem newClb = CreateJpcl();

            _window.gongchengView.vm.Dwgc_property.dwgc_data.gGchz.gDicJpcl.Add(newClb);
            // Xh is read from the grid's row count after the Add call, so it takes whatever row
            // count the grid reports at that moment.
            newClb.Xh = _window.ProcessGrid.Rows.Count.ToString();
            // In the add paths the undo record is built after the row already exists, then
            // SaveNewState captures it before the record is pushed. Pushing before SaveNewState
            // would store an incomplete entry.
            _undoData = new UndoRedoData(newClb, Operate.Add, false);
            _undoData.SaveNewState();
            _window.gongchengView.vm.Dwgc_property.ur.InsertInUnDoRedo(_undoData, "新增询价材料");
            _window.ProcessGrid.SelectedItem = newClb;
            // gDicIsCal marks the unit data as needing recalculation. Every path here that changes
            // the list sets it.
            _window.gongchengView.vm.Dwgc_property.dwgc_data.gDicIsCal = true;
        }

        //插入
        void OnCreateClick(object sender, RoutedEventArgs e)
        {
            InsertJpcl();
        }

        //插入
        public void InsertJpcl()
        {
            if (_window.LockButton.IsChecked == true) return;
            //必须选中行
            if (_window.ProcessGrid.Selection.Row < 0) return;
            CostJpclbItem newClb = CreateJpcl();

            // The grid row index is used directly as a list index, which relies on grid rows being
            // in the same order as gDicJpcl.
            _window.gongchengView.vm.Dwgc_property.dwgc_data.gGchz.gDicJpcl.Insert(_window.ProcessGrid.Selection.Row, newClb);
            _window.gongchengView.vm.Dwgc_property.dwgc_data.gDicIsCal = true;

            // SortJpcl may move the new row away from the insert position, so the row is selected
            // by item afterwards, not by index.
            SortJpcl();


            _undoData = new UndoRedoData(newClb, Operate.Add, false);

            _undoData.SaveNewState();
            _window.gongchengView.vm.Dwgc_property.ur.InsertInUnDoRedo(_undoData, "插入询价材料");
            _window.ProcessGrid.SelectedItem = newClb;

            _window.gongchengView.vm.Dwgc_property.dwgc_data.gDicIsCal = true;
        }

        //生成一类新的材料
        private CostJpclbItem CreateJpcl()
        {
            // Builds a blank row: empty strings, zero price, quantity and total. XinZeng sets Xh
            // afterwards, while InsertJpcl leaves it empty.
            CostJpclbItem newclc = new CostJpclbItem();
            newclc.Xh = "";
            newclc.Bh = "";
            newclc.Mc = "";
            newclc.Gg = "";
            newclc.Dw = "";
            newclc.Dj = 0;
            newclc.Sl = 0;
            newclc.Hj = 0;
            newclc.Bz = "";
            return newclc;
        }

        //删除
        void OnDeleteClick(object sender, RoutedEventArgs e)
        {
            ShanChu();
        }

        /// <summary>
        /// 删除
        /// </summary>
        public void ShanChu()
        {
            //删除前有判断 必须选择数据行才能区别当前区域为数据区域
            List<CostJpclbItem> selItems;
            if (_window.LockButton.IsChecked == true) return;
            if (_window.ProcessGrid.Selection.Row < 0) return;
            // The selection is copied into a list first, so the loop below never enumerates the
            // grid's selection while the rows behind it are being removed.
            selItems = _window.ProcessGrid.SelectedItems.Cast<CostJpclbItem>().Select(c => c).ToList();

            // For deletion the undo record is built before anything is removed, so it holds the
            // rows in their state before the delete.
            _undoData = new UndoRedoData(selItems.ToArray(), Operate.Delete, true);

            foreach (CostJpclbItem c in selItems)
            {
                _window.gongchengView.vm.Dwgc_property.dwgc_data.gGchz.gDicJpcl.Remove(c);
            }
            SortJpcl();

            // The cross-grid marking is refreshed after removal, as in LoadForm, so the material
            // grid matches the shortened list.
            _window.ProcessGrid.BiaoJiZGJCL(_window.MaterialGrid, false);

            _undoData.SaveNewState();
            _window.gongchengView.vm.Dwgc_property.ur.InsertInUnDoRedo(_undoData, "批量删除询价材料");

            _window.gongchengView.vm.Dwgc_property.dwgc_data.gDicIsCal = true;
        }

        /// <summary>
        /// 接收附表工程量
        /// </summary>
        public void RepeatJieShouFBRCL_Zb()
        {
            if (_window.LockButton.IsChecked == true) return;

            // SelZbFileGetData returning false ends the operation before any dialog is shown.
            if (!_window.gongchengView.vm.SelZbFileGetData())
                return;

            ucGongChengViewModel ucGongChengViewModel = _window.gongchengView.vm;
            frmXuanZeZhBWJ p_frmxz2 = new frmXuanZeZhBWJ(frmXuanZeZhBWJ.m_ZbPath, frmXuanZeZhBWJ.m_ZbTempPath, ucGongChengViewModel.Dwgc_property);
            p_frmxz2.Owner = ucGongChengViewModel.main.mainWindow;
            p_frmxz2.ShowDialog();

            //重复接收
            if (p_frmxz2.strDwgcbh != "")
            {
                MessageBoxResult dr = MessageBox.Show("中标文件："
                    + frmXuanZeZhBWJ.m_ZbPath + "中"
                    + "单项工程编号：\"" + p_frmxz2.strDwgcbh
                    + "\"的人材机信息已被接收过了，是否要重复接收？", "提示"
                        , MessageBoxButton.YesNo, MessageBoxImage.Question);
                if (dr == MessageBoxResult.No) return;
                XmlDocument xmlDocument = new XmlDocument();
                // With no resolver, Load does not fetch external resources referenced by the
                // document.
                xmlDocument.XmlResolver = null;
                xmlDocument.Load(frmXuanZeZhBWJ.m_ZbTempPath);
                // The whole current list is snapshotted into a Delete-type undo record before
                // JieShouFBRCLfromZB runs against the unit, so the entry pushed afterwards pairs
                // the old list with the new state.
                List<CostJpclbItem> list_store = ucGongChengViewModel.Dwgc_property.dwgc_data.gGchz.gDicJpcl.ToList();
                _undoData = new UndoRedoData(list_store.ToArray(), Operate.Delete, true, NeedCal.Cl);
                ClsZhaoTouBiaoXML.JieShouFBRCLfromZB(xmlDocument, p_frmxz2.strDwgcbh, false, ucGongChengViewModel.Dwgc_property);

                _undoData.SaveNewState();
                ucGongChengViewModel.Dwgc_property.ur.InsertInUnDoRedo(_undoData, "重复接收人材机汇总信息");
                ucGongChengViewModel.Dwgc_property.dwgc_data.gDicIsCal = true;
            }
        }
        /// <summary>
        /// 从Excel导入附表材料
        /// </summary>
        public void DaoRufromExcel()
        {
            if (_window.LockButton.IsChecked == true) return;
            frmJieShouExcelTSCL p_frm = new frmJieShouExcelTSCL(_window.gongchengView);
            p_frm.dwgc = _window.gongchengView.vm.Dwgc_property;
            // intLX 3 is passed to the import window as given. The window works on the same unit
            // object through dwgc.
            p_frm.intLX = 3;
            p_frm.Owner = _window.gongchengView.vm.main;
            p_frm.ShowDialog();
        }

        /// <summary>
        /// 锁住暂估价表
        /// </summary>
        public void ToggleLock(object sender, ActiproSoftware.Windows.Controls.Ribbon.Controls.ExecuteRoutedEventArgs e)
        {
            //切换锁定状态
            _window.LockButton.IsChecked = !_window.LockButton.IsChecked;
            //判断是否为锁定
            if (_window.LockButton.IsChecked == true)
            {
                // Locking disables the toolbar and popup edit commands and shows the replace
                // button (btnQZDY) in place of the add-to-list button (btnToZGCL). btnZDDY stays
                // collapsed in both states. OnBeginningEdit and the lock checks in each method
                // enforce the lock even where a control stays reachable.
                _window.SelectButton.IsEnabled = false;
                _window.CreateButton.IsEnabled = false;
                _window.DeleteButton.IsEnabled = false;
                _window.MaterialButton.IsEnabled = false;

                _window.btnZDDY.Visibility = Visibility.Collapsed;
                _window.btnQZDY.Visibility = Visibility.Visible;
                _window.btnToZGCL.Visibility = Visibility.Collapsed;
                _window.PopUpAdd.IsEnabled = false;
                _window.PopUpInsert.IsEnabled = false;
                _window.PopUpDelete.IsEnabled = false;
                _window.PopUpRecept.IsEnabled = false;
                _window.PopUpExcel.IsEnabled = false;

            }
            else
            {
                //判断是否为锁定
                if (_window.LockButton.IsChecked == false)
                {
                    // Unlocking restores the edit commands and swaps the two buttons back.
                    _window.SelectButton.IsEnabled = true;
                    _window.CreateButton.IsEnabled = true;
                    _window.DeleteButton.IsEnabled = true;
                    _window.MaterialButton.IsEnabled = true;
                    _window.btnZDDY.Visibility = Visibility.Collapsed;

                    _window.btnQZDY.Visibility = Visibility.Collapsed;
                    _window.btnToZGCL.Visibility = Visibility.Visible;

                    _window.PopUpAdd.IsEnabled = true;
                    _window.PopUpInsert.IsEnabled = true;
                    _window.PopUpDelete.IsEnabled = true;
                    _window.PopUpRecept.IsEnabled = true;
                    _window.PopUpExcel.IsEnabled = true;
                }

            }
        }

        private void OnMaterialSelectionChanged(object sender, CellRangeEventArgs e)
        {
            // The row is resized to its content before the detail window is refreshed. intLx 1
            // tells ShowDyde to reload it for the selected material.
            _window.MaterialGrid.AutoSizeRow(e.Row);
            ShowDyde(1);
        }

        private void OnProcessSelectionChanged(object sender, CellRangeEventArgs e)
        {
            // The guards need both grids populated and a current SelJpcl, since the matching below
            // reads from both.
            if (_window.ProcessGrid.Rows.Count < 1) return;
            if (_window.MaterialGrid.Rows.Count == 0) return;
            if (SelJpcl == null) return;

            _window.ProcessGrid.AutoSizeRow(e.Row);
            // ShowDyde acts only for intLx 1, so this call returns after its window check.
            ShowDyde(2);

            // First looks for an exact counterpart: a RcjLb 2 record whose Mc equals the row's Mc
            // plus a space and Gg (when Gg is not empty), with the same unit and Xxj equal to Dj.
            // For example, Mc "Steel" and Gg "D12" match a record named "Steel D12".
            RcjRecord selcl = ListRcj.FirstOrDefault(rcj =>
               SelJpcl != null &&
            SelJpcl.Mc + (string.IsNullOrEmpty(SelJpcl.Gg) ? "" : " " + SelJpcl.Gg) == rcj.Mc
             && rcj.Dw == SelJpcl.Dw
             && rcj.Xxj == SelJpcl.Dj && rcj.RcjLb == 2);
            if (selcl != null)
            {
                // Rows.First maps the data item back to its grid row, because sorting in
                // MaterialGrid can make the grid order differ from ListRcj.
                _window.MaterialGrid.Select(_window.MaterialGrid.Rows.First(r => r.DataItem == selcl).Index, _window.MaterialGrid.Selection.Column);
                return;
            }

            // With no exact match, the closest price is chosen. The loop uses 1-based i and stops
            // at the first record whose Xxj is at least Dj and whose RcjLbMx is not 2, then keeps
            // whichever of it and the previous record is closer, with ties going to the current
            // one. For Dj 10: prices 8 then 11 pick 11 (1 is not greater than 2), and prices 8
            // then 13 pick 8. This depends on the Xxj ordering LoadRcj applies.
            int objindex = 0;
            for (int i = 1; i <= ListRcj.Count; i++)
            {
                if (ListRcj[i - 1].Xxj >= SelJpcl.Dj
                    && ListRcj[i - 1].RcjLbMx != 2)
                {
                    if (i > 1)
                    {
                        if (Math.Abs((ListRcj[i - 1].Xxj - SelJpcl.Dj)) >
                        Math.Abs((ListRcj[i - 2].Xxj - SelJpcl.Dj))) objindex = i - 1; else objindex = i;
                    }
                    else
                        objindex = i;
                    break;
                }
            }

            if (objindex > ListRcj.Count) return;
            // When nothing qualifies, objindex stays 0 and row -1 is passed, which leaves no
            // material row selected.
            _window.MaterialGrid.Select(objindex > 0 ? _window.MaterialGrid.Rows.First(r => r.DataItem == ListRcj[objindex - 1]).Index : -1, _window.MaterialGrid.Selection.Column);
            return;
        }

        void FilterMaterials()
        {
            // Every row is made visible first, so an empty search or the placeholder text
            // (BlankText) shows all rows again.
            foreach (var row in _window.MaterialGrid.Rows)
            {
                row.Visible = true;
                if (_window.MaterialSearchBox.SearchText != _window.MaterialSearchBox.BlankText && _window.MaterialSearchBox.SearchText.Length != 0)
                {
                    RcjRecord item = row.DataItem as RcjRecord;

                    //按名称过滤
                    if (item.Mc.IndexOf(_window.MaterialSearchBox.SearchText, StringComparison.Ordinal) < 0)
                    {
                        row.Visible = false;
                    }
                }
            }
        }

        void OnSearchKeyUp(object sender, KeyEventArgs e)
        {
            // Only the Return key filters, so typing alone does not hide rows.
            if (e.Key == Key.Return)
            {
                FilterMaterials();
            }
        }

        void OnSearchClick(object sender, RoutedEventArgs e)
        {
            FilterMaterials();
        }

        #region 查看定额
        /// <summary>
        /// A single detail window is reused while its m_IsShow is true. ShowDetail creates a new
        /// one otherwise.
        /// </summary>
        Views.frmChaKanRCJFB _detailWindow = null;

        public void ShowDetail(int intLx)
        {
            // A material row must be selected, and an already open detail window is left as it is,
            // not reopened.
            if (_window.MaterialGrid.Selection.Row < 0) return;
            //打开查看工料机
            if (_detailWindow != null && _detailWindow.m_IsShow)
            {
            }
            else
            {
                // The detail window is owned by this window and receives data through ShowDyde
                // before Show.
                _detailWindow = new frmChaKanRCJFB(_window.gongchengView);
                _detailWindow.Owner = _window;
                ShowDyde(intLx);
                _detailWindow.Show();
            }
        }

        public void ShowDyde(int intLx)
        {
            // Nothing happens unless the detail window exists and reports itself as shown, so
            // selection changes are cheap while it is closed.
            if (_detailWindow == null || !_detailWindow.m_IsShow) return;
            if (intLx == 1)
            {//更改选中的人材机
                if (_window.MaterialGrid.Selection.Row < 0) return;
                RcjRecord rcjhz = (_window.MaterialGrid.Rows[_window.MaterialGrid.Selection.Row].DataItem as RcjRecord);

                // Collects the distinct Ysid values of quota materials in gDicDezc whose Mc, Dw,
                // Gg, Dej, RcjLb and RcjLbMx all equal the selected summary record, so the detail
                // window can list where it is used.
                List<int> ysids = _window.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicDezc
                    .Where(h => rcjhz != null && h.Mc == rcjhz.Mc && h.Dw == rcjhz.Dw
                     && h.Gg == rcjhz.Gg && h.Dej == rcjhz.Dej
                     && h.RcjLb == rcjhz.RcjLb && h.RcjLbMx == rcjhz.RcjLbMx
                  ).Select(h => h.Ysid).Distinct().ToList();

                _detailWindow.m_strbh = rcjhz.Bh;
                _detailWindow.m_strmc = rcjhz.Mc;
                _detailWindow.m_strdw = rcjhz.Dw;
                _detailWindow.m_decdj = rcjhz.Dej;
                _detailWindow.m_Rcjlb = rcjhz.RcjLb;
                _detailWindow.m_rcjlbmx = rcjhz.RcjLbMx;
                _detailWindow.listYsid = ysids;

                // The fields are set before XianshiData, which refreshes the detail window from
                // them.
                _detailWindow.XianshiData();
            }
        }

        #endregion

        #region 查找定额
        void OnAddToJpclClick(object sender, RoutedEventArgs e)
        {
            // Requires a material selection. All selected rows are processed in selection order.
            if (_window.MaterialGrid.Selection.Row < 0) return;
            // Starts true so the duplicate-code question is asked at most once per click.
            // GetJJpclbmbh sets it false after a Yes, and later duplicates get a suffix without
            // asking.
            bool jixubtjbc = true;
            string bh = "";
            List<RcjRecord> items = _window.MaterialGrid.SelectedItems.Cast<RcjRecord>().Select(c => c).ToList();
            _undoRcj = new UndoRedoRcjHz();
            foreach (RcjRecord item in items)
            {
                //判断该材料是否已经存在于询价材料里
                if (_window.gongchengView.vm.Dwgc_property.dwgc_data.gGchz.gDicJpcl.Where(h => h.Mc + (string.IsNullOrEmpty(h.Gg) ? "" : " " + h.Gg) == item.Mc && h.Dw == item.Dw && h.Dj == item.Xxj).ToList().Count > 0)
                {
                    MessageBox.Show("材料表已经存在该编号材料“" + item.Bh + "”,不需要添加！", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    break;
                }

                bh = GetJJpclbmbh(item.Bh, ref jixubtjbc);
                // An empty code means the duplicate-code question was answered No, which also ends
                // the loop.
                if (bh == "")
                {
                    break;
                }



                // When the code gained a suffix, the summary record is renamed to it. newrcz keeps
                // the old values as the key for SyncDezc, and TZRcjHzFromRcj then applies the
                // renamed record to the unit, adding its steps to the same undo record.
                if (bh != item.Bh)
                {
                    RcjRecord newrcz = new RcjRecord();
                    newrcz.Bh = item.Bh;
                    newrcz.Mc = item.Mc;
                    newrcz.Dw = item.Dw;
                    newrcz.Dej = item.Dej;
                    newrcz.Xxj = item.Xxj;
                    newrcz.Sl = item.Sl;
                    newrcz.XHj = item.XHj;
                    newrcz.RcjLb = 2;
                    item.Bh = bh;
                    SyncDezc(newrcz, item);
                    Models.GcDatas.GcDataArrange.TZRcjHzFromRcj(
                        _window.gongchengView.vm.xmProject_Data,
                         _window.gongchengView.vm.Dwgc_property, item, true, _undoRcj);
                }

                CostJpclbItem jcxj = new CostJpclbItem();
                jcxj.Xh = _window.ProcessGrid.Rows.Count.ToString();
                jcxj.Bh = bh;
                // The name is split at its first space: the part before becomes Mc, and the rest
                // becomes Gg. For "Steel bar D12" (13 characters), Mc is "Steel" and 13-5-1 = 7 is
                // passed for Gg, the length of "bar D12". Joining Mc, a space and Gg gives the
                // original name back, which the matching elsewhere depends on.
                jcxj.Mc = item.Mc.Split(' ')[0];
                jcxj.Gg = item.Mc.Split(' ').Count() > 1 ? item.Mc.Right(
                    item.Mc.Length - jcxj.Mc.Length - 1) : "";
                jcxj.Dw = item.Dw;
                jcxj.Dj = item.Xxj;
                jcxj.Sl = item.Sl;
                jcxj.Hj = item.XHj;
                jcxj.Bz = "";
                _window.gongchengView.vm.Dwgc_property.dwgc_data.gGchz.gDicJpcl.Add(jcxj);
                // Each added row is registered on the shared record, so one undo step reverses the
                // whole batch.
                _undoRcj.AddData(ObjType.JpclCailiaofb, jcxj, false, null, Operate.Add);
            }

            //排序
            SortJpcl();

            // The entry is saved and pushed even when the loop broke early or added nothing.
            _undoRcj.SaveNewState();
            _window.gongchengView.vm.Dwgc_property.ur.InsertInUnDoRedo(_undoRcj, "新增询价材料");

            _window.ProcessGrid.BiaoJiZGJCL(_window.MaterialGrid, false);
            _window.gongchengView.vm.Dwgc_property.dwgc_data.gDicIsCal = true;
        }

        void OnReplaceClick(object sender, RoutedEventArgs e)
        {
            // Both grids need a selection. The same prompt is shown whichever is missing.
            if (_window.MaterialGrid.Selection.Row < 0)
            {
                MessageBox.Show("请选择一类材料", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }
            if (_window.ProcessGrid.Selection.Row < 0)
            {
                MessageBox.Show("请选择一类材料", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }
            RcjRecord newrcz = _window.MaterialGrid.SelectedItem as RcjRecord;
            CostJpclbItem selCl = _window.ProcessGrid.SelectedItem as CostJpclbItem;
            //判断两边是否一致
            if (newrcz.Bh != selCl.Bh || newrcz.Mc != (selCl.Mc + (string.IsNullOrEmpty(selCl.Gg) ? "" : " " + selCl.Gg))
                || newrcz.Xxj != selCl.Dj || newrcz.Dw != selCl.Dw)
            {
                Views.frmXuanZeZGJHSFW frm = new frmXuanZeZGJHSFW(newrcz, selCl);
                frm.Owner = _window.gongchengView.vm.main;
                frm.ShowDialog();
                // After the dialog, the material side and marks are reloaded while ListJpcl is
                // kept.
                LoadForm(false);
            }
            else
                MessageBox.Show("单位、单价一致不需要替换", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
        }


        void OnMaterialDoubleClick(object sender, MouseButtonEventArgs e)
        {
            //加锁不允许修改
            if (_window.LockButton.IsChecked == true) return;

            // A double-click does the same as the add button. The lock check is repeated here
            // because hiding the button does not stop double-clicks.
            OnAddToJpclClick(null, null);
        }


        #region 辅助方法

        /// <summary>
        /// 同步定额中对应材料的名称、单位和单价
        /// </summary>
        /// <param name="oldCl">原材料</param>
        /// <param name="newrc">新材料</param>
        /// <returns></returns>
        private bool SyncDezc(RcjRecord oldCl, RcjRecord newrc)
        {
            //更改定额
            try
            {
                // Finds quota materials in the globally active unit whose Mc, Dw, Dej and RcjLb
                // equal oldCl (Gg is not compared). OnActivated keeps that global pointed at this
                // window's project.
                List<CostItem> lzb = Models.GlobalZaoJia.gActiveXm.gActiveDwgc.dwgc_data.gZhys.gDicDezc
                    .Where(h => h.Mc == oldCl.Mc && h.Dw == oldCl.Dw
                     && h.Dej == oldCl.Dej && h.RcjLb == oldCl.RcjLb
                  ).ToList();
                // The matches are registered as changes before they are modified, so the undo
                // record holds their earlier values. _undoRcj must already exist, and both callers
                // create it first.
                _undoRcj.AddData(ObjType.Dezc, lzb.ToArray(), true, null, Operate.Change);
                foreach (CostItem item in lzb)
                {
                    item.Mc = newrc.Mc;
                    item.Dw = newrc.Dw;
                    item.Dej = newrc.Dej;
                }
            }
            catch
            {
                // Any exception turns into a false result. The callers do not check it.
                return false;
            }

            return true;
        }
        #endregion
        #endregion
        #endregion

        #region 编辑数据

        //单击单元格响应
        void OnBeginningEdit(object sender, CellEditEventArgs e)
        {
            //点击单元格结束编辑响应
            C1FlexGrid g2IntFGrid = sender as C1FlexGrid;
            // Any grid still editing anywhere in the application is finished first, because
            // ActiveFlexGrid is shared across windows.
            if (GlobalZaoJia.ActiveFlexGrid != null)
            {
                GlobalZaoJia.ActiveFlexGrid.FinishEditing();
            }

            //加锁不允许修改
            if (_window.LockButton.IsChecked == true) e.Cancel = true;

            _isEditing = true;

            GlobalZaoJia.ActiveFlexGrid = g2IntFGrid;

            if (e.Row < g2IntFGrid.Rows.Count
            && e.Row >= 0)
            {
                if (e.Column < g2IntFGrid.Columns.Count
                && e.Column >= 0)
                {
                    //记录单元格原数据  避免退出编辑状态时重复撤销
                    _oldCellValue = g2IntFGrid.Cells[e.Row, e.Column]?.ToString();

                    CostJpclbItem CurCellItem = _window.ProcessGrid.Rows[e.Row].DataItem as CostJpclbItem;

                    // The undo record is started with the row as it is before the edit.
                    // OnCellEditEnded saves its new state only for edits that are kept.
                    _undoRcj = new UndoRedoRcjHz(ObjType.JpclCailiaofb,
                                CurCellItem,//修改之前的行
                                false,
                            null,
                            Operate.Change, CurCellItem);
                }
            }
            else
            {
                // A row outside the grid's range is cancelled without starting an undo record.
                e.Cancel = true;
            }
        }

        //结束单元格编辑响应
        void OnCellEditEnded(object sender, CellEditEventArgs e)
        {
            //取消编辑或者第一次双击单元格就退出编辑状态 点击单元格直接退出
            if (!_isEditing)
            {
                // An end with no matching begin, such as leaving a cell straight after the first
                // double-click, is cancelled here.
                e.Cancel = true;
                return;
            }

            _isEditing = false;

            // Unchanged text ends the edit without an undo entry, and the record started at begin
            // edit is dropped.
            if (_window.ProcessGrid.Cells[e.Row, e.Column]?.ToString() == _oldCellValue)
            {
                return;
            }//避免退出编辑状态重复撤销

            //编辑的那一行
            CostJpclbItem dataItem
                = _window.ProcessGrid.Rows[e.Row].DataItem as CostJpclbItem;

            //判断是否存在询价编码是否重复
            string curcolname = _window.ProcessGrid.Columns[e.Column].BoundPropertyName;

            if (curcolname == "Bh")
            {
                // A code that another row already uses is rejected. The message gives that row's
                // 1-based position, so index 4 shows as 5, and the old code is written back
                // without adding an undo entry.
                var lclbhs = _window.gongchengView.vm.Dwgc_property.dwgc_data.gGchz.gDicJpcl.Where(c => c.Bh == dataItem.Bh);
                foreach (var cl in lclbhs)
                {
                    if (cl != _window.ProcessGrid.Rows[e.Row].DataItem)
                    {
                        var index = _window.gongchengView.vm.Dwgc_property.dwgc_data.gGchz.gDicJpcl.IndexOf(cl);
                        MessageBox.Show("更改的编号"
                            + (index + 1).ToString() + "等于"
                            + dataItem.Bh + "已经存在，请修改原编号", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        dataItem.Bh = _oldCellValue;
                        return;
                    }
                }
            }

            string czmsg = string.Empty;

            //执行替换和撤销
            switch (curcolname)
            {
                //询价编号 人材机编号
                case "Bh":
                    {
                        czmsg = "更改询价材料编号";

                        break;
                    }

                //材料名称
                case "Mc":
                    {
                        czmsg = "更改询价材料名称";
                        break;
                    }
                //材料规格
                case "Gg":
                    {
                        czmsg = "更改询价材料规格";
                        break;
                    }
                //单位
                case "Dw":
                    {
                        czmsg = "更改询价材料单位";
                        break;
                    }
                //单价
                case "Dj":
                    {
                        czmsg = "更改询价材料单价";
                        break;
                    }

                //材料消耗量
                case "Sl":
                    {
                        czmsg = "更改询价材料消耗量";
                        break;
                    }

                default:
                    {
                        return;
                    }
            }

            // A quantity edit does not change any identity fields, so it is recorded without
            // touching summary or quota rows.
            if (curcolname == "Sl")
            {
                //如果单位 单价 和 名称没有发生替换，就return;因为界面通过绑定在之前就修改了属性的值，
                //所以里面的值代表了修改之后的值，如果没有发生替换那么不需要修改定额中对应的值

                //记录新数据到撤销栈
                _window.gongchengView.vm.Dwgc_property.dwgc_data.gDicIsCal = true;
                _undoRcj.SaveNewState();
                _window.gongchengView.vm.Dwgc_property.ur.InsertInUnDoRedo(
                    _undoRcj, czmsg);
                return;

            }

            //查询工程中其他地方所有匹配原费用行的费用行(不管是否修改过)
            RcjRecord OldCl = new RcjRecord();
            OldCl.Bh = dataItem.Bh;
            OldCl.Mc = dataItem.Mc + (string.IsNullOrEmpty(dataItem.Gg) ? "" : " " + dataItem.Gg);
            OldCl.Dw = dataItem.Dw;
            OldCl.Dej = dataItem.Dj;
            OldCl.Xxj = dataItem.Dj;
            OldCl.Sl = 0;
            OldCl.XHj = 0;
            OldCl.RcjLb = 2;
            switch (curcolname)
            {
                case "Bh":
                    {
                        // The search below does not compare Bh, so for a code edit it uses the
                        // current name, unit and price.
                        OldCl.Bh = _oldCellValue; break;
                    }
                case "Mc":
                    {
                        OldCl.Mc = _oldCellValue + (string.IsNullOrEmpty(dataItem.Gg) ? "" : " " + dataItem.Gg); break;
                    }
                case "Gg":
                    {
                        OldCl.Mc = dataItem.Mc + (string.IsNullOrEmpty(_oldCellValue) ? "" : " " + _oldCellValue); break;
                    }
                case "Dw":
                    {
                        OldCl.Dw = _oldCellValue; break;
                    }
                case "Dj":
                    {
                        // decimal.Parse throws if the old cell text is not a decimal.
                        OldCl.Xxj = decimal.Parse(_oldCellValue); break;
                    }
            }

            // Searches the loaded ListRcj snapshot, not gDicRcjHz, for nonzero-quantity RcjLb 2
            // records with the old composed name, unit and price.
            List<RcjRecord> lrcjz = ListRcj
                .Where(c => c.Mc == OldCl.Mc && c.Dw == OldCl.Dw &&
                c.Xxj == OldCl.Xxj && c.RcjLb == 2 && c.Sl != 0).ToList();

            // With no matching record, only the list edit is recorded.
            if (lrcjz.Count == 0)
            {//费用行不存在
                _window.gongchengView.vm.Dwgc_property.dwgc_data.gDicIsCal = true;

                _undoRcj.SaveNewState();
                _window.gongchengView.vm.Dwgc_property.ur.InsertInUnDoRedo(
                    _undoRcj, czmsg);

                return;
            }

            // The prompt defaults to Yes. Answering No still records the list edit without
            // touching other rows.
            if (MessageBoxResult.Yes ==
            MessageBox.Show("是否将其他地方相同的费用修改成一样的？", "提示", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.Yes))
            {
                foreach (RcjRecord fyzb in lrcjz)
                {
                    // newrcz carries the new identity (composed name, unit and price from the
                    // edited row) with the record's own code, Dej, Sjfl and Cbffl, for use by
                    // TZRcjHzFromRcj.
                    RcjRecord newrcz = new RcjRecord();
                    newrcz.Bh = fyzb.Bh;
                    newrcz.Mc = dataItem.Mc + (string.IsNullOrEmpty(dataItem.Gg) ? "" : " " + dataItem.Gg);
                    newrcz.Dw = dataItem.Dw;
                    newrcz.Dej = fyzb.Dej;
                    newrcz.Xxj = dataItem.Dj;
                    newrcz.Sjfl = fyzb.Sjfl;
                    newrcz.Cbffl = fyzb.Cbffl;

                    newrcz.Sl = 0;
                    newrcz.XHj = 0;
                    newrcz.RcjLb = 2;
                    List<string> ney = new List<string>();
                    ney.Add("Bh");
                    ney.Add("Mc");
                    ney.Add("Dw");
                    ney.Add("Xxj");
                    // Registers the record's Bh, Mc, Dw and Xxj as changed before they are
                    // overwritten, so undo can restore them.
                    _undoRcj.AddData(ObjType.Rcj, fyzb, false, ney, Operate.Change, NeedCal.Cl);

                    fyzb.Mc = dataItem.Mc + (string.IsNullOrEmpty(dataItem.Gg) ? "" : " " + dataItem.Gg);
                    fyzb.Dw = dataItem.Dw;
                    fyzb.Dej = fyzb.Dej;
                    fyzb.Xxj = dataItem.Dj;
                    // OldCl takes each record's Dej before SyncDezc, because quota materials are
                    // matched on Dej and it can differ between records.
                    OldCl.Dej = fyzb.Dej;
                    SyncDezc(OldCl, newrcz);
                    Models.GcDatas.GcDataArrange.TZRcjHzFromRcj(
                    _window.gongchengView.vm.xmProject_Data,
                     _window.gongchengView.vm.Dwgc_property, newrcz, true, _undoRcj);
                }
            }

            _window.gongchengView.vm.Dwgc_property.dwgc_data.gDicIsCal = true;

            _undoRcj.SaveNewState();
            _window.gongchengView.vm.Dwgc_property.ur.InsertInUnDoRedo(
                _undoRcj, czmsg);
        }
        #endregion

        #region 查材料
        /// <summary>
        /// 查材料
        /// </summary>
        public void ChaCaiLiao()
        {
            // A list row must be selected, since the chosen result replaces SelJpcl.
            if (_window.ProcessGrid.Selection.Row < 0) return;

            #region 先把当前行的材料定额选上
            //先把当前行的材料定额选上
            string dekID = "";
            if (dekID == "")
            {
                // The library is looked up from the unit's "De_ID" property. A message is shown
                // when no library or no usable library file is found.
                dekID = Models.GcDatas.GcDataArrange.GetDekIDbyMc(_window.gongchengView.vm.Dwgc_property.GetValue("De_ID", "定额库"));
            }
            if (dekID == "")
            {
                MessageBox.Show("没有找到相应的定额库，不能查询材料", "提示", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
            else if (!Models.GcDatas.GcDataArrange.IsDeFileExist(dekID))
            {
                MessageBox.Show("没有找到定额D文件，或者该定额D文件不是定额编辑器制作的，不能查询材料", "提示", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
            else
            {
                StandardQueryWindow p_frmzbk = new StandardQueryWindow(_window.gongchengView);
                p_frmzbk.m_ChaXunLX = 3;
                p_frmzbk.m_StrDEKID = dekID;
                p_frmzbk.m_IntYSS = 0;
                if (p_frmzbk.m_StrDEKID == "") return;
                p_frmzbk.m_StrMCFilter = "";
                p_frmzbk.TextMC.Text = "";
                p_frmzbk.Owner = _window.gongchengView.vm.main;
                // The search runs before the dialog opens, so results are already listed when it
                // appears.
                p_frmzbk.vm.BtnSearch();
                p_frmzbk.ShowDialog();

                if (p_frmzbk.m_StrReturn.Length > 0)
                {
                    //人材机的名称 和父定额的名称可能不是一样的，但是数据库里的匹配是根据定额的名字，有可能大小写不一致，所以这里需要匹配
                    DeRcjDetail rcjmx = DbEntrance.getInstance().GetRcjZm(p_frmzbk.m_StrDEKID, p_frmzbk.m_StrReturn).FirstOrDefault(h => h.PbLb == 1);
                    if (rcjmx == null)
                    {
                        rcjmx = DbEntrance.getInstance().GetRcjZm(p_frmzbk.m_StrDEKID, p_frmzbk.m_StrReturn).FirstOrDefault();
                    }
                    if (rcjmx != null)
                    {
                        Models.GcDatas.GcDataArrange.SetYgzDej(
                            _window.gongchengView.vm.xmProject_Data,
                            _window.gongchengView.vm.Dwgc_property, rcjmx);

                        CostJpclbItem curfzcxz = SelJpcl;
                        // bolShow starts false, so GetJJpclbmbh asks nothing and adds a suffix
                        // without asking when the code already exists.
                        bool bolShow = false;
                        string strBh = GetJJpclbmbh(rcjmx.Bm, ref bolShow);
                        // An empty code means the user declined the duplicate, and the row is left
                        // unchanged.
                        if (strBh.Length > 0)
                        {
                            // The undo record is taken before the overwrite. Gg is cleared and Hj
                            // recomputed as Dj times Sl, so Dj 12.5 with Sl 4 gives Hj 50.
                            _undoData = new UndoRedoData(curfzcxz, Operate.Change, false);
                            curfzcxz.Bh = strBh;
                            curfzcxz.Mc = rcjmx.Mc;
                            curfzcxz.Gg = "";
                            curfzcxz.Dw = rcjmx.Dw;
                            curfzcxz.Dj = rcjmx.Dj;
                            curfzcxz.Hj = curfzcxz.Dj * curfzcxz.Sl;

                            _undoData.SaveNewState();

                            _window.gongchengView.vm.Dwgc_property.ur.InsertInUnDoRedo(
                                _undoData, "更改询价材料");
                            _window.gongchengView.vm.Dwgc_property.dwgc_data.gDicIsCal = true;
                        }

                        return;
                    }
                }
            }

            #endregion
        }
        #endregion

        /// <summary>
        /// 询价材料排序
        /// </summary>
        void SortJpcl()
        {
            // Sorting is delegated to QtxmFunctions, which reorders gDicJpcl itself. Callers then
            // reselect rows by item, not by index.
            _qtxmFunctions.SortJpclb(_window.gongchengView.vm.Dwgc_property.dwgc_data.gGchz.gDicJpcl);
        }
        /// <summary>
        /// 自动生成询价材料编号
        /// </summary>
        /// <param name="strCLBH">材料编号</param>
        /// <param name="bolShow">是否提示重复编号</param>
        /// <returns></returns>
        string GetJJpclbmbh(string strCLBH, ref bool bolShow)
        {
            try
            {
                bool hasdekct = false;//是否存在相同编号，用于判断是否需要编号后缀
                int cxbhhz = -1;//询价材料编号后缀
                string curcxbh;

                // An empty code falls back to UniqueDefines.cxcl, and the code is trimmed before
                // any comparison.
                if (strCLBH == "") strCLBH = UniqueDefines.cxcl;
                strCLBH = strCLBH.Trim();
                var dekdjcl = _window.gongchengView.vm.Dwgc_property.dwgc_data.gGchz.gDicJpcl
                    .Where(h => h.Bh == strCLBH);
                // Only gDicJpcl is checked for an exact match. Without one, the code is returned
                // unchanged.
                if (dekdjcl.ToList().Count > 0)
                {
                    hasdekct = true;
                    if (cxbhhz == -1) cxbhhz = 0;
                    // When asking is allowed, No returns "" and Yes clears bolShow through ref, so
                    // the caller's later calls do not ask again.
                    if (bolShow)
                    {
                        MessageBoxResult dr = MessageBox.Show("材料表中已存在该编码"
                            + strCLBH + "，是否需要另外添加一条相同的编码材料？", "提示"
                               , MessageBoxButton.YesNo, MessageBoxImage.Question);
                        if (dr == MessageBoxResult.No)
                        {
                            return "";
                        }
                        bolShow = false;
                    }
                }

                // The suffix search covers gDicZgjcl, gDicJpcl and gCetzb. Each code that starts
                // with the base has the base and every '@' stripped, the remainder is parsed (a
                // failed parse counts as 0), and the largest value is kept, starting from 0.
                if (hasdekct)
                {
                    //循环暂估材料
                    foreach (var tpslsl in _window.gongchengView.vm.Dwgc_property.dwgc_data.gGchz.gDicZgjcl.Where
                        (h => h.Bh.IndexOf(strCLBH) == 0))
                    {
                        curcxbh = tpslsl.Bh.Trim();
                        // For base "C001", the codes "C001", "C001@2" and "C001@5" give 0, 2 and
                        // 5. A code such as "C0012" also starts with the base and counts as 2.
                        curcxbh = curcxbh.Substring(strCLBH.Length, curcxbh.Length - strCLBH.Length);
                        curcxbh = curcxbh.Replace("@", "");
                        int wkxg = 0;
                        int.TryParse(curcxbh, out wkxg);

                        if (cxbhhz < wkxg)
                        {
                            cxbhhz = wkxg;
                        }
                    }

                    //循环询价材料
                    foreach (var tpslsl in _window.gongchengView.vm.Dwgc_property.dwgc_data.gGchz.gDicJpcl.Where
                        (h => h.Bh.IndexOf(strCLBH) == 0))
                    {
                        curcxbh = tpslsl.Bh.Trim();
                        curcxbh = curcxbh.Substring(strCLBH.Length, curcxbh.Length - strCLBH.Length);
                        curcxbh = curcxbh.Replace("@", "");
                        int wkxg = 0;
                        int.TryParse(curcxbh, out wkxg);

                        if (cxbhhz < wkxg)
                        {
                            cxbhhz = wkxg;
                        }
                    }
                    //循环承包人材料
                    foreach (var tpslsl in _window.gongchengView.vm.Dwgc_property.dwgc_data.gGchz.gCetzb.Where(h => h.Bh.IndexOf(strCLBH) == 0))
                    {
                        curcxbh = tpslsl.Bh.Trim();
                        curcxbh = curcxbh.Substring(strCLBH.Length, curcxbh.Length - strCLBH.Length);
                        curcxbh = curcxbh.Replace("@", "");
                        int wkxg = 0;
                        int.TryParse(curcxbh, out wkxg);

                        if (cxbhhz < wkxg)
                        {
                            cxbhhz = wkxg;
                        }
                    }
                }

                if (hasdekct)
                {
                    //已经存在相同编号,则按照编号+@序号格式生成
                    return strCLBH + "@" + (cxbhhz + 1).ToString();
                }

                return strCLBH;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// 选择第一条数量为0的询价材料
        /// </summary>
        public void SelectZeroSl()
        {
            // Selects the first row in list order whose Sl is 0, setting both SelJpcl and the
            // grid. With no such row, the selection is left as it is.
            for (int i = 0; i < ListJpcl.Count; i++)
            {
                if (ListJpcl[i].Sl == 0)
                {
                    SelJpcl = ListJpcl[i];
                    _window.ProcessGrid.SelectedItem = ListJpcl[i];
                    return;
                }
            }
        }

        #region 撤销/回退 
        /// <summary>
        /// 撤销
        /// </summary>
        public void btnUndo()
        {
            bool flag = false;
            // Only the entry at index 0 of the shared undo stack is examined. It is undone only if
            // its records include an ObjType.JpclCailiaofb item, so Ctrl+Z here never reverses
            // edits made by other parts of the unit.
            if (UndoManager._UndoStack.Count > 0)
            {
                UndoRedoData data = UndoManager._UndoStack[0].ur as UndoRedoData;
                //判断处理
                if (data == null)
                {
                    // Entries built with UndoRedoRcjHz carry a data list of their own, so both
                    // record types are checked.
                    UndoRedoRcjHz frhz = UndoManager._UndoStack[0].ur as UndoRedoRcjHz;
                    if (frhz != null && frhz.m_DataList.Any(h => h.Lx == ObjType.JpclCailiaofb))
                    {
                        flag = true;
                    }
                }
                else
                {
                    if (data.m_DataList.Any(h => h.Lx == ObjType.JpclCailiaofb))
                    {
                        flag = true;
                    }
                }
            }

            if (!flag) return;
            UndoManager.Undo(1);
        }
        /// <summary>
        /// 恢复
        /// </summary>
        public void btnRestore()
        {
            bool flag = false;
            // Mirrors btnUndo on the redo stack, with the same rule for entries that belong to
            // this list.
            if (UndoManager._RedoStack.Count > 0)
            {
                UndoRedoData data = UndoManager._RedoStack[0].ur as UndoRedoData;
                //判断处理
                if (data == null)
                {
                    UndoRedoRcjHz frhz = UndoManager._RedoStack[0].ur as UndoRedoRcjHz;
                    if (frhz != null && frhz.m_DataList.Any(h => h.Lx == ObjType.JpclCailiaofb))
                    {
                        flag = true;
                    }
                }
                else
                {
                    if (data.m_DataList.Any(h => h.Lx == ObjType.JpclCailiaofb))
                    {
                        flag = true;
                    }
                }
            }
            if (!flag) return;
            UndoManager.Redo(1);
        }

        void OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Only Ctrl combinations are handled. Other keys pass through to the grids unchanged.
            if ((!e.KeyboardDevice.IsKeyDown(Key.LeftCtrl)) && (!e.KeyboardDevice.IsKeyDown(Key.RightCtrl))) return;

            switch (e.Key)
            {
                //恢复
                case Key.Y:
                    {
                        // A pending grid edit is finished and focus is taken off a property grid
                        // in edit before redo, so that edit is ended first.
                        if (GlobalZaoJia.ActiveFlexGrid != null)
                        {
                            GlobalZaoJia.ActiveFlexGrid.FinishEditing();
                        }
                        if (GlobalZaoJia.ActivePropertyGrid != null && GlobalZaoJia.PropertyGridEditing)
                        {
                            GlobalZaoJia.ActivePropertyGrid.Focus();
                            GlobalZaoJia.PropertyGridEditing = false;
                        }
                        // Marking the key handled keeps Ctrl+Y from also reaching the focused
                        // grid.
                        btnRestore(); e.Handled = true; break;
                    }
                //撤销
                case Key.Z:
                    {
                        // The same steps as redo run before undo, so an open edit does not remain
                        // in place while the stack changes beneath it.
                        if (GlobalZaoJia.ActiveFlexGrid != null)
                        {
                            GlobalZaoJia.ActiveFlexGrid.FinishEditing();
                        }
                        if (GlobalZaoJia.ActivePropertyGrid != null && GlobalZaoJia.PropertyGridEditing)
                        {
                            GlobalZaoJia.ActivePropertyGrid.Focus();
                            GlobalZaoJia.PropertyGridEditing = false;
                        }
                        btnUndo(); e.Handled = true; break;
                    }
            }
        }
        #endregion

        /// <summary>
        /// 确定按钮绑定的事件
        /// </summary>
        public void BtnOk_Click()
        {
            // Close goes through OnClosing, so the OK button also asks for confirmation and
            // recalculates.
            _window.Close();
        }
    }
}
