/*
 * Runs the enlarged editing window for one item's calculation rows. The window's grid dg_Jss is
 * bound to SelZhys.ListGclJss, and most commands are handed to ucfuzhuvm, which works with the
 * smaller grid in ucfuzhuview.GongchengliangView. The code matches the two grids' rows by position
 * and keeps their selections in step. Before cut, delete and colour commands, SetSelectedRow
 * copies this grid's row selection to the small grid, and after most delegated commands the small
 * grid's current cell is selected here again. Find and replace, formula snippets, brackets and
 * collapse or expand are done here directly, and undo entries are recorded only when
 * ucfuzhuview.intLx is 1.
 */
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.UndoRedos;
using BeldeDor.WPF.ZaoJia.OperateViews;
using BeldeDor.WPF.ZaoJia.Views;
using BeldeDor.WPF.ZaoJia.Views.Fzxs;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using System.Xml;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using C1.WPF.FlexGrid;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    //工程量计算表详细视图模型
    public class frmGongchengliangBigViewModel : ModelBase
    {
        #region 字段和属性
        /// <summary>
        /// The view this model drives. It is set once in the constructor, and every handler uses it
        /// to reach the grid, the buttons, the search fields, SelZhys, gcvm and ucfuzhuvm.
        /// </summary>
        private frmGongchengliangBigView _frmgongchengliangbigview;
        /// <summary>
        /// Backing field of GetAllJDMc, filled in the constructor with the entries that have an
        /// Sjbh.
        /// </summary>
        private ObservableCollection<ZaoJia_GC_McTable> _getAllJDMc;

        private UserDef_FontStyle jssFont;
        /// <summary>
        /// Font for the calculation rows, taken from the user's font settings at the end of the
        /// constructor. The setter raises PropertyChanged on every assignment, even when the value
        /// is the same.
        /// </summary>
        public UserDef_FontStyle JssFont
        {
            get { return jssFont; }
            set { jssFont = value; OnPropertyChanged("JssFont"); }
        }
        #endregion

        /// <summary>
        /// Setup runs in a fixed order: grid behaviour first, then every event handler, then the
        /// name list, then ShowRec to bind and seed the rows, and last the saved column layout and
        /// font. The handlers are attached for the view's lifetime and are not removed here.
        /// </summary>
        public frmGongchengliangBigViewModel(frmGongchengliangBigView _frmgongchengliangbigview)
        {
            this._frmgongchengliangbigview = _frmgongchengliangbigview;
            // Row-range selection makes whole rows the unit of selection. FuZhi relies on this
            // through SelectedItems, and SetSelectedRow relies on it through the per-row Selected
            // flags it copies.
            this._frmgongchengliangbigview.dg_Jss.SetFgDefaultShowNum(C1.WPF.FlexGrid.SelectionMode.RowRange);
            // ShowNumCellFactory takes over creating the grid's cells.
            this._frmgongchengliangbigview.dg_Jss.CellFactory = new ShowNumCellFactory();
            // By default Enter moves across and then out to the next row. For the bound columns it
            // knows, dg_Jss_PreviewKeyDown selects its own target cell.
            this._frmgongchengliangbigview.dg_Jss.KeyActionEnter = C1.WPF.FlexGrid.KeyAction.MoveAcrossOut;
            // Toolbar buttons come first. Several share a handler with the context-menu items
            // wired further down, so a command does the same work from either place.
            this._frmgongchengliangbigview.btnxz2.Click += btnxz2_Click;
            this._frmgongchengliangbigview.btncr2.Click += btncr2_Click;
            this._frmgongchengliangbigview.dg_Jss.MouseRightButtonDown += dg_Jss_MouseRightButtonDown;
            this._frmgongchengliangbigview.dg_Jss.BeginningEdit += dg_Jss_BeginningEdit;
            this._frmgongchengliangbigview.dg_Jss.CellEditEnded += dg_Jss_CellEditEnded;
            this._frmgongchengliangbigview.dg_Jss.PreviewKeyDown += dg_Jss_PreviewKeyDown;
            this._frmgongchengliangbigview.dg_Jss.SelectionChanged += dg_Jss_SelectionChanged;
            this._frmgongchengliangbigview.dg_Jss.ResizedColumn += dg_Jss_ResizedColumn;
            this._frmgongchengliangbigview.dg_Jss.DraggedColumn += dg_Jss_DraggedColumn;
            this._frmgongchengliangbigview.btnxzbt.Click += btnxzbt_Click;
            this._frmgongchengliangbigview.btncrbt.Click += btncrbt_Click;
            this._frmgongchengliangbigview.btnsc2.Click += btnsc2_Click;
            this._frmgongchengliangbigview.btncut.Click += btncut_Click;
            this._frmgongchengliangbigview.btncopy.Click += btncopy_Click;
            this._frmgongchengliangbigview.btnpaste.Click += btnpaste_Click;
            this._frmgongchengliangbigview.moveup.Click += moveup_Click;
            this._frmgongchengliangbigview.movedown.Click += movedown_Click;
            this._frmgongchengliangbigview.btnsum.Click += btnsum_Click;
            this._frmgongchengliangbigview.btnLock.Click += btnLock_Click;
            // This paste button goes to ucfuzhuvm.tsbPaste_Click, btnpaste goes to
            // ucfuzhuvm.btnpaste_Click, and the context-menu Paste and Ctrl+V go through PasteJss.
            // Each path ends by selecting the small grid's current cell here.
            this._frmgongchengliangbigview.tsbpaste.Click += ToolBarPaste_Click;
            this._frmgongchengliangbigview.findnext.Click += findnext_Click;
            this._frmgongchengliangbigview.btnTiHuan.Click += btnTiHuan_Click;
            this._frmgongchengliangbigview.btnTiHuanAll.Click += btnTiHuanAll_Click;
            this._frmgongchengliangbigview.btnmcb.Click += btnmcb_Click;
            // The bracket buttons use the same codes as the keys: btnkh acts like F8 (kind 1) and
            // btnzs like F7 (kind 2), both through InsertKuoHao.
            this._frmgongchengliangbigview.btnkh.Click += (s, e) => InsertKuoHao("F8");
            this._frmgongchengliangbigview.btnzs.Click += (s, e) => InsertKuoHao("F7");
            // The function menu: one item for each function name that InsertGongShi knows.
            foreach (int id in new[] { 76082, 76092, 76100, 76108, 76116, 76128, 76140, 76148, 76156, 76164, 76174, 76184 })
            {
                // InsertGongShi compares against the same ids, so a label coming from this menu
                // matches one of its branches.
                string name = StringTable.StringLookup.GetString(id);
                var item = new ActiproSoftware.Windows.Controls.Ribbon.Controls.Button { Label = name };
                // name is declared inside the loop, so each lambda keeps its own label rather than
                // the last one read.
                item.Click += (s, e) => InsertGongShi(name);
                ((ItemsControl)this._frmgongchengliangbigview.btnhs.PopupContent).Items.Add(item);
            }
            // Context-menu items reuse the toolbar handlers with a real sender and event args. The
            // keyboard handling and JssMenuClick call the same handlers with null for both.
            this._frmgongchengliangbigview.Add.Click += btnxz2_Click;
            this._frmgongchengliangbigview.Insert.Click += btncr2_Click;
            this._frmgongchengliangbigview.Delete.Click += btnsc2_Click;
            this._frmgongchengliangbigview.Cut.Click += btncut_Click;
            this._frmgongchengliangbigview.Copy.Click += btncopy_Click;
            this._frmgongchengliangbigview.Paste.Click += (s, e) => PasteJss();
            this._frmgongchengliangbigview.MoveUp.Click += (s, e) => MoveUpRow();
            this._frmgongchengliangbigview.MoveDown.Click += (s, e) => MoveDownRow();
            this._frmgongchengliangbigview.AddBT.Click += btnxzbt_Click;
            this._frmgongchengliangbigview.InsertBT.Click += btncrbt_Click;
            this._frmgongchengliangbigview.ZheDie.Click += (s, e) => CollapseAll();
            this._frmgongchengliangbigview.Expand.Click += (s, e) => ExpandAll();
            this._frmgongchengliangbigview.InsertXj.Click += (s, e) => InsertSubtotal();
            this._frmgongchengliangbigview.RepeatCal.Click += (s, e) => RepeatCal();
            // The colour items follow the order of JssMenuClick: presets 1 to 3, then the picker (0).
            this._frmgongchengliangbigview.SetRed.Click += (s, e) => SetKeywordColor(1);
            this._frmgongchengliangbigview.SetYellow.Click += (s, e) => SetKeywordColor(2);
            this._frmgongchengliangbigview.SetGreen.Click += (s, e) => SetKeywordColor(3);
            this._frmgongchengliangbigview.SetOther.Click += (s, e) => SetKeywordColor(0);
            this._frmgongchengliangbigview.ClearColor.Click += (s, e) => ClearKeywordColor();
            // The name-table pane starts closed, and btnmcb_Click opens and closes it.
            this._frmgongchengliangbigview.jdmcb.IsOpen = false;
            // Double-clicking a name appends it to the selected row's formula, as done in
            // mcb_MouseDoubleClick.
            this._frmgongchengliangbigview.mcb.MouseDoubleClick += mcb_MouseDoubleClick;

            // Unloaded stores the window's position and size and Loaded restores them. Both go
            // through RegEditHelper under the version title.
            this._frmgongchengliangbigview.Unloaded += Window_Unloaded;
            this._frmgongchengliangbigview.Loaded += Window_Loaded;

            //找出所有的节点工程量名称
            var frist = new ObservableCollection<ZaoJia_GC_McTable>();
            // Only entries with a non-empty Sjbh are kept, and mcb_MouseDoubleClick builds the
            // inserted text from "[" + Sjbh + "]". The kept entries go into a new collection, so
            // items added to gDicMcTable later do not appear in it.
            ObservableCollection<ZaoJia_GC_McTable> mcTables =
                this._frmgongchengliangbigview.gcvm.Dwgc_property.dwgc_data.gZhys.gDicMcTable;
            foreach (var tb in mcTables)
            {
                if (!string.IsNullOrEmpty(tb.Sjbh))
                {
                    frist.Add(tb);
                }
            }

            // Assigned through the property so that PropertyChanged is raised for bindings.
            GetAllJDMc = frist;
            // Binds the grid and, if the item has no rows, seeds them before the saved column
            // layout is applied.
            ShowRec();
            XianShiZhysColoum();
            JssFont = GlobalZaoJia.gSet.UserDef.Fonts.JssFont;
        }

        /// <summary>
        /// 窗口加载，获取窗体大小位置
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Restores the placement stored by Window_Unloaded. Each value is read with
            // GetRegistData and converted with StringToDouble.
            try
            {
                RegEditHelper regEdit = new RegEditHelper(GlobalZaoJia.gSet.Version.Title);
                GcFuctionHelper.SetWindowPos(_frmgongchengliangbigview,
                    regEdit.GetRegistData("Left").StringToDouble(),
                    regEdit.GetRegistData("Top").StringToDouble(),
                    regEdit.GetRegistData("Width").StringToDouble(),
                    regEdit.GetRegistData("Height").StringToDouble());
            }
            catch (Exception)
            {
                // A failure is only logged, and the window keeps the size and place it already
                // had.
                GlobalZaoJia.WriteLog("构件尺寸设置窗体获取大小位置错误");
            }
        }

        /// <summary>
        /// 窗口卸载，保存窗体大小位置
        /// </summary>
        private void Window_Unloaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // The bounds of a minimized window are not written, so the values from the last
                // normal close are kept. Values are written with the invariant culture, so the
                // decimal separator does not depend on the user's locale.
                if (_frmgongchengliangbigview.WindowState != WindowState.Minimized)
                {
                    RegEditHelper regEdit = new RegEditHelper(GlobalZaoJia.gSet.Version.Title);
                    regEdit.WTRegedit("Left", _frmgongchengliangbigview.Left.ToString(CultureInfo.InvariantCulture));
                    regEdit.WTRegedit("Top", _frmgongchengliangbigview.Top.ToString(CultureInfo.InvariantCulture));
                    regEdit.WTRegedit("Width", _frmgongchengliangbigview.Width.ToString(CultureInfo.InvariantCulture));
                    regEdit.WTRegedit("Height", _frmgongchengliangbigview.Height.ToString(CultureInfo.InvariantCulture));
                }
                // Whether or not the bounds were saved, closing this window maximizes the main
                // window. If one of the writes throws, this step is skipped and only the log entry
                // remains.
                _frmgongchengliangbigview.gcvm.main.WindowState = WindowState.Maximized;
            }
            catch (Exception)
            {
                GlobalZaoJia.WriteLog("构件尺寸设置表格获取大小位置错误");
            }
        }

        /// <summary>
        /// 找出所有的节点工程量名称
        /// </summary>
        public ObservableCollection<ZaoJia_GC_McTable> GetAllJDMc
        {
            get { return _getAllJDMc; }
            set
            {
                // PropertyChanged fires only when a different collection is assigned. Adding to or
                // removing from the current collection is reported by the ObservableCollection
                // itself.
                if (_getAllJDMc != value)
                {
                    _getAllJDMc = value;
                    OnPropertyChanged("GetAllJDMc");
                }
            }
        }

        private void dg_Jss_SelectionChanged(object sender, C1.WPF.FlexGrid.CellRangeEventArgs e)
        {
            // Mirrors the new cell into the small grid so that ucfuzhuvm commands and
            // mcb_MouseDoubleClick, which reads that grid's selection, act on the row chosen here.
            // The newly selected row is then auto-sized so its contents fit.
            _frmgongchengliangbigview.ucfuzhuvm.ucfuzhuview.GongchengliangView.dg_Jss.Select(e.Row, e.Column);
            var dg_Jss = sender as C1.WPF.FlexGrid.C1FlexGrid;
            dg_Jss.AutoSizeRow(dg_Jss.Selection.Row);
        }

        //显示当前工程量计算式
        private void ShowRec()
        {
            // With no selected item there is nothing to show, and the grid keeps its previous
            // source.
            if (_frmgongchengliangbigview.SelZhys == null) return;
            // The grid is bound to the item's own list, so cell edits change the model objects
            // themselves.
            _frmgongchengliangbigview.dg_Jss.ItemsSource = _frmgongchengliangbigview.SelZhys.ListGclJss;
            //当没有数据，默认有十行
            if (_frmgongchengliangbigview.SelZhys.ListGclJss.Count == 0)
            {
                // An item with no rows gets ten blank ones. Each has Cch 2, Xtsl 1, empty Jss, Wz
                // and Mc, every flag false, and the item's Ysid. They are added to ListGclJss as
                // real rows.
                for (int i = 0; i < 10; i++)
                {
                    var zgc = new ProjectQuantityItem()
                    {
                        Ysid = _frmgongchengliangbigview.SelZhys.Ysid,
                        IsJiSuan = false,
                        Cch = 2,
                        Jss = "",
                        Wz = "",
                        Mc = "",
                        Xtsl = 1,
                        IsCaogao = false,
                        IsBt = false,
                        Isxj = false
                    };
                    _frmgongchengliangbigview.SelZhys.ListGclJss.Add(zgc);
                }
            }
            // The lock button shows the first row's IsLock. It is reset to false first so the
            // previous item's state does not carry over.
            _frmgongchengliangbigview.btnLock.IsChecked = false;
            if (_frmgongchengliangbigview.SelZhys.ListGclJss.Count > 0)
            {
                _frmgongchengliangbigview.btnLock.IsChecked =
                    _frmgongchengliangbigview.SelZhys.ListGclJss[0].IsLock;
            }
            // Colouring and auto-sizing are queued on the dispatcher at Render priority, so they
            // run later, once the grid has had a chance to build rows for the new source.
            _frmgongchengliangbigview.dg_Jss.Dispatcher.BeginInvoke(new Action(RefreshRowStyles), DispatcherPriority.Render);
            // The starting cell is copied from the small grid, so both grids open on the same row
            // and column.
            int selrow = _frmgongchengliangbigview.ucfuzhuvm.ucfuzhuview.GongchengliangView.dg_Jss.Selection.Row;
            int selcol = _frmgongchengliangbigview.ucfuzhuvm.ucfuzhuview.GongchengliangView.dg_Jss.Selection.Column;
            _frmgongchengliangbigview.dg_Jss.Select(selrow, selcol);
        }

        private void ToolBarPaste_Click(object sender, EventArgs e)
        {
            // After the delegated paste, the cell selected in the small grid is selected here too.
            // The same three lines end most of the delegating handlers below, keeping both grids
            // on one cell after ucfuzhuvm changes the rows.
            _frmgongchengliangbigview.ucfuzhuvm.tsbPaste_Click(sender, e);
            int selrow = _frmgongchengliangbigview.ucfuzhuvm.ucfuzhuview.GongchengliangView.dg_Jss.Selection.Row;
            int selcol = _frmgongchengliangbigview.ucfuzhuvm.ucfuzhuview.GongchengliangView.dg_Jss.Selection.Column;
            _frmgongchengliangbigview.dg_Jss.Select(selrow, selcol);
        }

        /// <summary>
        /// 插入行
        /// </summary>
        private void btnxz2_Click(object sender, ExecuteRoutedEventArgs e)
        {
            // This is also called with a null sender and null args from the Enter and Down key
            // handling and from JssMenuClick, so the delegated method receives nulls on those
            // paths.
            _frmgongchengliangbigview.ucfuzhuvm.btnxz2_Click(sender, e);
            int selrow = _frmgongchengliangbigview.ucfuzhuvm.ucfuzhuview.GongchengliangView.dg_Jss.Selection.Row;
            int selcol = _frmgongchengliangbigview.ucfuzhuvm.ucfuzhuview.GongchengliangView.dg_Jss.Selection.Column;
            _frmgongchengliangbigview.dg_Jss.Select(selrow, selcol);
        }

        /// <summary>
        /// Any open editor is committed first, so the command chosen from the menu sees the typed
        /// value. With more than one row selected, the selection is left as it is so the command
        /// covers all of them. Otherwise the row under the mouse becomes the selection.
        /// </summary>
        private void dg_Jss_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            (sender as C1FlexGrid).FinishEditing();
            if (_frmgongchengliangbigview.dg_Jss.SelectedItems.Count > 1)
            {
            }
            else
                FlexGridExtension.MouseRightSelectRow(e, _frmgongchengliangbigview.dg_Jss);
        }

        //代码框显示提示
        private void dg_Jss_BeginningEdit(object sender, CellEditEventArgs e)
        {
            // Handed to ucfuzhuvm unchanged, so starting an edit here behaves as it does in the
            // small grid.
            _frmgongchengliangbigview.ucfuzhuvm.dg_Jss_BeginningEdit(sender, e);
        }

        private void dg_Jss_CellEditEnded(object sender, C1.WPF.FlexGrid.CellEditEventArgs e)
        {
            // The end of an edit is handed over the same way, so whatever ucfuzhuvm does with the
            // new value also happens for edits made here.
            _frmgongchengliangbigview.ucfuzhuvm.dg_Jss_CellEditEnded(sender, e);
        }

        /// <summary>
        /// 键盘热键
        /// </summary>
        public void dg_Jss_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Enter navigation depends on the bound column. Take the last of five rows (index 4)
            // in Jss with IsInputByEnter false: Enter commits, btnxz2_Click appends a row, and Jss
            // on row 5 is selected. With IsInputByEnter true, Jss goes to Wz on the same row, and
            // Wz goes to Jss on the next row. Sl goes to Fz, and Fz goes back to Jss.
            if (sender is C1.WPF.FlexGrid.C1FlexGrid)
            {
                var fg = sender as C1.WPF.FlexGrid.C1FlexGrid;

                switch (e.Key)
                {
                    case Key.Return: //Enter
                        int selrow = fg.Selection.Row;
                        ColumnCollection cols = fg.Columns;
                        CellRange sel = fg.Selection;
                        string col = fg.Columns[fg.Selection.Column].BoundPropertyName;
                        switch (col)
                        {
                            // Enter in an unbound column ends the handler at once, so neither
                            // Ctrl+C/V nor the F-keys are looked at.
                            case null:
                                return;
                            case "Jss":
                            case "Wz":
                            {
                                // FinishEditing(false) commits the edit rather than cancelling it,
                                // so the typed value is kept before the selection moves.
                                fg.FinishEditing(false);
                                if (col == "Wz" || !GlobalZaoJia.gSet.UserDef.Basic.IsInputByEnter)
                                {
                                    // Moving past the last row first appends a row through
                                    // btnxz2_Click, so Enter does not run off the end.
                                    if (fg.Selection.Row == fg.Rows.Count - 1)
                                    {
                                        btnxz2_Click(null, null);
                                    }
                                    // The true argument scrolls the target cell into view.
                                    fg.Select(selrow + 1, fg.Columns["Jss"].Index, true);
                                }
                                else
                                {
                                    fg.Select(selrow, fg.Columns["Wz"].Index, true);
                                }
                                return;
                            }
                            case "Sl":
                                fg.FinishEditing(false);
                                fg.Select(selrow, fg.Columns["Fz"].Index, true);
                                return;
                            case "Fz":
                                fg.FinishEditing(false);
                                fg.Select(selrow, fg.Columns["Jss"].Index, true);
                                return;
                            // Any other column moves on to Sl of the next row only from the last
                            // column. From any other column this handler selects nothing.
                            default:
                                fg.FinishEditing(false);
                                if (fg.Selection.Column == fg.Columns.Count - 1)
                                {
                                    if (fg.Selection.Row == fg.Rows.Count - 1)
                                    {
                                        btnxz2_Click(null, null);
                                    }
                                    fg.Select(selrow + 1, fg.Columns["Sl"].Index, true);
                                    break;
                                }
                                break;
                        }
                        break;
                    // Down on the last row appends a new row first, so the arrow has a row to move
                    // to.
                    case Key.Down: //Down Arrow
                        if (fg.Selection.Row == fg.Rows.Count - 1)
                        {
                            btnxz2_Click(null, null);
                        }
                        break;
                    default:
                        break;
                }
                fg.FindName("myCommandTextBox");
                //Ctrl组合键
                if (e.KeyboardDevice.IsKeyDown(System.Windows.Input.Key.LeftCtrl) ||
                    e.KeyboardDevice.IsKeyDown(System.Windows.Input.Key.RightCtrl))
                {
                    // Ctrl+C and Ctrl+V are taken over only when ucfuzhuvm.IsNeedCallEdit is false
                    // and the lock is off. Setting Handled keeps the grid from acting on the keys
                    // itself. In any other state the keys reach the grid unchanged.
                    switch (e.Key)
                    {
                        case Key.C:
                            if (!_frmgongchengliangbigview.ucfuzhuvm.IsNeedCallEdit && _frmgongchengliangbigview.btnLock.IsChecked == false)
                            {
                                FuZhi();
                                e.Handled = true;
                            }
                            break;
                        case Key.V:
                            if (!_frmgongchengliangbigview.ucfuzhuvm.IsNeedCallEdit && _frmgongchengliangbigview.btnLock.IsChecked == false)
                            {
                                PasteJss();
                                e.Handled = true;
                            }
                            break;
                    }
                }
                // The F-keys below act only when the key is neither Down nor Enter, the grid has
                // rows, a row is selected and the current column is Jss.
                if (e.Key != Key.Down)
                {
                    if (fg.Rows.Count != 0)
                    {
                        if (fg.Selection.Row == -1)
                        {
                            return;
                        }
                        if (e.Key != Key.Return)
                        {
                            if (fg.Selection.Column == fg.Columns["Jss"].Index)
                            {
                                // F7, F8 and F9 insert brackets of kind 2, 1 and 3 into the editor
                                // text. If no editor is open, one is started, because the text box
                                // exists only while editing. InsertBrackets receives the text, the
                                // caret and the selected text, and moves the caret through ref.
                                // The caret is then set where it points.
                                if (e.Key == Key.F7)
                                {
                                    if (fg.ActiveEditor == null)
                                    {
                                        fg.StartEditing(true);
                                    }

                                    // The editor is expected to be a Border that holds a
                                    // C1FlexComboBox. With any other editor the key does nothing.
                                    var tb = fg.ActiveEditor as Border;
                                    if (tb != null)
                                    {
                                        var tbox = tb.Child as C1FlexComboBox;
                                        if (tbox == null) return;
                                        var index = tbox.SelectionStart;
                                        tbox.Text = GcFuctionHelper.InsertBrackets(tbox.Text, 2, ref index,
                                            tbox.SelectedText);
                                        tbox.SelectionStart = index;
                                    }
                                    return;
                                }
                                // Same steps as F7, with bracket kind 1.
                                if (e.Key == Key.F8)
                                {
                                    if (fg.ActiveEditor == null)
                                    {
                                        fg.StartEditing(true);
                                    }

                                    var tb = fg.ActiveEditor as Border;
                                    if (tb != null)
                                    {
                                        var tbox = tb.Child as C1FlexComboBox;
                                        if (tbox == null) return;
                                        var index = tbox.SelectionStart;
                                        tbox.Text = GcFuctionHelper.InsertBrackets(tbox.Text, 1, ref index,
                                            tbox.SelectedText);
                                        tbox.SelectionStart = index;
                                    }
                                    return;
                                }
                                // Same steps again, with bracket kind 3.
                                if (e.Key == Key.F9)
                                {
                                    if (fg.ActiveEditor == null)
                                    {
                                        fg.StartEditing(true);
                                    }
                                    var tb = fg.ActiveEditor as Border;
                                    if (tb != null)
                                    {
                                        var tbox = tb.Child as C1FlexComboBox;
                                        if (tbox == null) return;
                                        var index = tbox.SelectionStart;
                                        tbox.Text = GcFuctionHelper.InsertBrackets(tbox.Text, 3, ref index,
                                            tbox.SelectedText);
                                        tbox.SelectionStart = index;
                                    }
                                    return;
                                }
                                // F4 inserts a formula row through the same handler as the toolbar
                                // button.
                                if (e.Key == Key.F4) //插入公式条目
                                {
                                    btncr2_Click(null, null);
                                }
                            }
                        }
                    }
                }
            }
        }

        //计算
        private void btnsum_Click(object sender, ExecuteRoutedEventArgs e)
        {
            // The calculation is done by ucfuzhuvm, and afterwards the small grid's current cell
            // is selected here again.
            _frmgongchengliangbigview.ucfuzhuvm.btnsum_Click(sender, e);
            int selrow = _frmgongchengliangbigview.ucfuzhuvm.ucfuzhuview.GongchengliangView.dg_Jss.Selection.Row;
            int selcol = _frmgongchengliangbigview.ucfuzhuvm.ucfuzhuview.GongchengliangView.dg_Jss.Selection.Column;
            _frmgongchengliangbigview.dg_Jss.Select(selrow, selcol);
        }

        /// <summary>
        /// 下移
        /// </summary>
        private void movedown_Click(object sender, ExecuteRoutedEventArgs e)
        {
            // The move is done by ucfuzhuvm, and then the resulting cell is copied back.
            _frmgongchengliangbigview.ucfuzhuvm.movedown_Click(sender, e);
            int selrow = _frmgongchengliangbigview.ucfuzhuvm.ucfuzhuview.GongchengliangView.dg_Jss.Selection.Row;
            int selcol = _frmgongchengliangbigview.ucfuzhuvm.ucfuzhuview.GongchengliangView.dg_Jss.Selection.Column;
            _frmgongchengliangbigview.dg_Jss.Select(selrow, selcol);
        }

        /// <summary>
        /// 上移
        /// </summary>
        private void moveup_Click(object sender, ExecuteRoutedEventArgs e)
        {
            _frmgongchengliangbigview.ucfuzhuvm.moveup_Click(sender, e);
            int selrow = _frmgongchengliangbigview.ucfuzhuvm.ucfuzhuview.GongchengliangView.dg_Jss.Selection.Row;
            int selcol = _frmgongchengliangbigview.ucfuzhuvm.ucfuzhuview.GongchengliangView.dg_Jss.Selection.Column;
            _frmgongchengliangbigview.dg_Jss.Select(selrow, selcol);
        }

        /// <summary>
        /// 粘贴
        /// </summary>
        private void btnpaste_Click(object sender, ExecuteRoutedEventArgs e)
        {
            // The toolbar paste goes to ucfuzhuvm.btnpaste_Click, unlike the Ctrl+V and menu path
            // through PasteJss.
            _frmgongchengliangbigview.ucfuzhuvm.btnpaste_Click(sender, e);
            int selrow = _frmgongchengliangbigview.ucfuzhuvm.ucfuzhuview.GongchengliangView.dg_Jss.Selection.Row;
            int selcol = _frmgongchengliangbigview.ucfuzhuvm.ucfuzhuview.GongchengliangView.dg_Jss.Selection.Column;
            _frmgongchengliangbigview.dg_Jss.Select(selrow, selcol);
        }

        /// <summary>
        /// 复制
        /// </summary>
        private void btncopy_Click(object sender, ExecuteRoutedEventArgs e)
        {
            // Copies from this grid's own selection. Unlike Ctrl+C, this path does not check the
            // lock or IsNeedCallEdit.
            this.FuZhi();
        }

        /// <summary>
        /// 剪切
        /// </summary>
        private void btncut_Click(object sender, ExecuteRoutedEventArgs e)
        {
            // Cutting is refused while the table is locked, and the message box is the only
            // result.
            if (_frmgongchengliangbigview.btnLock.IsChecked == true)
            {
                MessageBox.Show("构件工程量计算表已被锁定，不能执行剪切命令。", "提示", MessageBoxButton.OK,
                    MessageBoxImage.Asterisk);
            }
            else
                this.CutJss();
        }

        /// <summary>
        /// 计算式右键菜单命令
        /// </summary>
        public void JssMenuClick(object sender)
        {
            // The sender's Name is upper-cased and compared case-sensitively with string-table
            // entries, so an entry containing lower-case letters never matches. Branches are tried
            // in order and the first match wins. A name that matches none does nothing. The sender
            // must be a ribbon Button, or the cast throws.
            string scripttext = ((ActiproSoftware.Windows.Controls.Ribbon.Controls.Button) sender).Name.ToUpper();

            if (scripttext == StringTable.StringLookup.GetString(75656)) //插入行
            {
                btnxz2_Click(null, null);
            }
            else if (scripttext == StringTable.StringLookup.GetString(75666)) //插入公式条目
            {
                btncr2_Click(null, null);
            }
            else if (scripttext == StringTable.StringLookup.GetString(75682)) //删除行
            {
                btnsc2_Click(null, null);
            }
            else if (scripttext == StringTable.StringLookup.GetString(75698)) //剪切
            {
                // The same lock check as btncut_Click, run before CutJss, which does not check the
                // lock itself.
                if (_frmgongchengliangbigview.btnLock.IsChecked == true)
                {
                    MessageBox.Show("构件工程量计算表已被锁定，不能执行剪切命令。", "提示", MessageBoxButton.OK,
                        MessageBoxImage.Asterisk);
                    return;
                }
                CutJss();
            }
            else if (scripttext == StringTable.StringLookup.GetString(75708)) //复制
            {
                FuZhi();
            }
            else if (scripttext == StringTable.StringLookup.GetString(75720)) //粘贴
            {
                PasteJss();
            }
            else if (scripttext == StringTable.StringLookup.GetString(75752)) //整行上移
            {
                MoveUpRow();
            }
            else if (scripttext == StringTable.StringLookup.GetString(75768)) //整行下移
            {
                MoveDownRow();
            }
            else if (scripttext == StringTable.StringLookup.GetString(75788)) //插入标题
            {
                // There are two separate title commands: this one calls btnxzbt_Click and the next
                // calls btncrbt_Click.
                btnxzbt_Click(null, null);
            }
            else if (scripttext == StringTable.StringLookup.GetString(75802)) //插入标题
            {
                btncrbt_Click(null, null);
            }
            else if (scripttext == StringTable.StringLookup.GetString(75822)) //合并
            {
                CollapseAll();
            }
            else if (scripttext == StringTable.StringLookup.GetString(75838)) //展开
            {
                ExpandAll();
            }
            else if (scripttext == StringTable.StringLookup.GetString(75854)) //插入小计
            {
                InsertSubtotal();
            }
            else if (scripttext == StringTable.StringLookup.GetString(75874)) //设置关键字颜色
            {
                // The colour codes 1, 2, 3 and 0 here match the SetRed, SetYellow, SetGreen and
                // SetOther wiring in the constructor.
                SetKeywordColor(1);
            }
            else if (scripttext == StringTable.StringLookup.GetString(75890))
            {
                SetKeywordColor(2);
            }
            else if (scripttext == StringTable.StringLookup.GetString(75912))
            {
                SetKeywordColor(3);
            }
            else if (scripttext == StringTable.StringLookup.GetString(75932))
            {
                SetKeywordColor(0);
            }
            else if (scripttext == StringTable.StringLookup.GetString(75952)) //清除关键字颜色
            {
                ClearKeywordColor();
            }
            else if (scripttext == StringTable.StringLookup.GetString(75976)) //重复计算
            {
                RepeatCal();
            }
        }

        /// <summary>
        /// 重复计算
        /// </summary>
        private void RepeatCal()
        {
            // true is passed here, while replace-all passes false.
            _frmgongchengliangbigview.ucfuzhuvm.RepeatCalJss(true);
        }

        /// <summary>
        /// 锁定与解锁
        /// </summary>
        private void btnLock_Click(object sender, ExecuteRoutedEventArgs e)
        {
            // ucfuzhuvm handles the lock first. This window then flips its own button, makes the
            // grid read-only to match, and repaints every row from its item. A null IsChecked
            // stays null when negated, and in that case IsReadOnly is left unchanged.
            _frmgongchengliangbigview.ucfuzhuvm.btnLock_Click(sender, e);
            int selrow = _frmgongchengliangbigview.ucfuzhuvm.ucfuzhuview.GongchengliangView.dg_Jss.Selection.Row;
            int selcol = _frmgongchengliangbigview.ucfuzhuvm.ucfuzhuview.GongchengliangView.dg_Jss.Selection.Column;
            _frmgongchengliangbigview.dg_Jss.Select(selrow, selcol);
            _frmgongchengliangbigview.btnLock.IsChecked = !_frmgongchengliangbigview.btnLock.IsChecked;
            if (_frmgongchengliangbigview.btnLock.IsChecked == true)
            {
                _frmgongchengliangbigview.dg_Jss.IsReadOnly = true;
            }
            else if (_frmgongchengliangbigview.btnLock.IsChecked == false)
            {
                _frmgongchengliangbigview.dg_Jss.IsReadOnly = false;
            }
            foreach (Row row in _frmgongchengliangbigview.dg_Jss.Rows)
            {
                var item = row.DataItem as ProjectQuantityItem;
                OperateView.SetOneJssRowColor(item, row);
            }
        }

        /// <summary>
        /// 打开关闭名称表窗口
        /// </summary>
        private void btnmcb_Click(object sender, ExecuteRoutedEventArgs e)
        {
            // Toggles the pane: a closed pane opens and an open one closes. The docking step runs
            // either way. A docked pane stays docked, an auto-hidden pane is docked, and a pane in
            // any other state is switched to auto-hide.
            if (!_frmgongchengliangbigview.jdmcb.IsOpen)
            {
                _frmgongchengliangbigview.jdmcb.Open();
            }
            else if (_frmgongchengliangbigview.jdmcb.IsOpen)
            {
                _frmgongchengliangbigview.jdmcb.Close();
            }
            if (_frmgongchengliangbigview.jdmcb.State == ActiproSoftware.Windows.Controls.Docking.DockingWindowState.Docked)
            {
                return;
            }
            else if (_frmgongchengliangbigview.jdmcb.State ==
                     ActiproSoftware.Windows.Controls.Docking.DockingWindowState.AutoHide)
            {
                _frmgongchengliangbigview.jdmcb.Dock();
            }
            else
            {
                _frmgongchengliangbigview.jdmcb.AutoHide();
            }
        }

        /// <summary>
        /// 插入函数
        /// </summary>
        /// <param name="StrHanShu"></param>
        public void InsertGongShi(string StrHanShu)
        {
            // Inserts a function snippet into the Jss editor. This is refused while the table is
            // locked or when the current column is not Jss.
            if (_frmgongchengliangbigview.btnLock.IsChecked == true)
            {
                MessageBox.Show("构件工程量计算表已被锁定，不能执行剪切命令。", "提示", MessageBoxButton.OK,
                    MessageBoxImage.Asterisk);
                return;
            }
            int lngrowindex = _frmgongchengliangbigview.dg_Jss.Selection.Row;
            string strfieldname =
                _frmgongchengliangbigview.dg_Jss.Columns[_frmgongchengliangbigview.dg_Jss.Selection.Column].
                    BoundPropertyName; //当前选择的单元格属性名
            if (strfieldname != "Jss")
            {
                MessageBox.Show("请选择计算式栏插入", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }
            // The row's item is read only to check whether its formula is empty.
            var SelJss = _frmgongchengliangbigview.dg_Jss.Rows[lngrowindex].DataItem as ProjectQuantityItem;
            //如果当前单元格没有处于编辑
            if (_frmgongchengliangbigview.dg_Jss.ActiveEditor == null)
            {
                // With no editor open, an editor is started only for an empty formula. A non-empty
                // formula must already be in edit mode, or a message asks for a double-click
                // first.
                if (string.IsNullOrWhiteSpace(SelJss.Jss))
                {
                    _frmgongchengliangbigview.dg_Jss.StartEditing(true);
                }
                else
                {
                    MessageBox.Show("计算式不为空，请双击计算式单元格再执行工路名称插入。", "提示", MessageBoxButton.OK,
                        MessageBoxImage.Asterisk);
                    return;
                }
            }

            var tb = _frmgongchengliangbigview.dg_Jss.ActiveEditor as Border;
            if (tb != null)
            {
                var tbox = tb.Child as C1FlexComboBox;
                if (tbox == null) return;
                // Each known function name maps to a string-table snippet and a caret offset. A
                // name outside the list inserts nothing, but the editor still gets focus.
                string strInsert = null; //插入的函数文本
                int caretOffset = 0; //插入后光标相对插入位置的偏移
                if (StrHanShu == StringTable.StringLookup.GetString(76082))
                {
                    strInsert = StringTable.StringLookup.GetString(76194);
                    caretOffset = 4;
                }
                else if (StrHanShu == StringTable.StringLookup.GetString(76092))
                {
                    strInsert = StringTable.StringLookup.GetString(76208);
                    caretOffset = 1;
                }
                else if (StrHanShu == StringTable.StringLookup.GetString(76100))
                {
                    strInsert = StringTable.StringLookup.GetString(76220);
                    caretOffset = 1;
                }
                else if (StrHanShu == StringTable.StringLookup.GetString(76108))
                {
                    strInsert = StringTable.StringLookup.GetString(76232);
                    caretOffset = 1;
                }
                else if (StrHanShu == StringTable.StringLookup.GetString(76116))
                {
                    strInsert = StringTable.StringLookup.GetString(76252);
                    caretOffset = 1;
                }
                else if (StrHanShu == StringTable.StringLookup.GetString(76128))
                {
                    strInsert = StringTable.StringLookup.GetString(76272);
                    caretOffset = 4;
                }
                else if (StrHanShu == StringTable.StringLookup.GetString(76140))
                {
                    strInsert = StringTable.StringLookup.GetString(76286);
                    caretOffset = 4;
                }
                else if (StrHanShu == StringTable.StringLookup.GetString(76148))
                {
                    strInsert = StringTable.StringLookup.GetString(76300);
                    caretOffset = 4;
                }
                else if (StrHanShu == StringTable.StringLookup.GetString(76156))
                {
                    strInsert = StringTable.StringLookup.GetString(76314);
                    caretOffset = 4;
                }
                else if (StrHanShu == StringTable.StringLookup.GetString(76164))
                {
                    strInsert = StringTable.StringLookup.GetString(76328);
                    caretOffset = 5;
                }
                else if (StrHanShu == StringTable.StringLookup.GetString(76174))
                {
                    strInsert = StringTable.StringLookup.GetString(76344);
                    caretOffset = 5;
                }
                else if (StrHanShu == StringTable.StringLookup.GetString(76184))
                {
                    strInsert = StringTable.StringLookup.GetString(76360);
                    caretOffset = 4;
                }
                if (strInsert != null)
                {
                    // The snippet goes in at the caret: first the text before it, then the
                    // snippet, then the remaining Length - index characters. Any selected text
                    // stays and is not replaced. The caret then moves offset characters past the
                    // insertion point. For example, caret 3 with offset 4 ends at 7.
                    var index = tbox.SelectionStart;
                    tbox.Text = tbox.Text.Left(index) + strInsert + tbox.Text.Right(tbox.Text.Length - index);
                    tbox.SelectionStart = index + caretOffset;
                }
                // Focus returns to the editor so typing continues in the formula.
                tbox.Focus();
            }
        }


        /// <summary>
        /// 插入括号[] ]
        /// </summary>
        public void InsertKuoHao(string strMc)
        {
            // Uses the same precondition checks as InsertGongShi. After them, only "F8" (kind 1)
            // and "F7" (kind 2) insert anything; any other code just focuses the editor.
            var cmd = new UndoRedoData();
            if (_frmgongchengliangbigview.btnLock.IsChecked == true)
            {
                MessageBox.Show("构件工程量计算表已被锁定，不能执行剪切命令。", "提示", MessageBoxButton.OK,
                    MessageBoxImage.Asterisk);
                return;
            }
            int lngrowindex = _frmgongchengliangbigview.dg_Jss.Selection.Row;
            string strfieldname =
                _frmgongchengliangbigview.dg_Jss.Columns[_frmgongchengliangbigview.dg_Jss.Selection.Column].
                    BoundPropertyName; //当前选择的单元格属性名
            if (strfieldname != "Jss")
            {
                MessageBox.Show("请选择计算式栏插入", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }
            var SelJss = _frmgongchengliangbigview.dg_Jss.Rows[lngrowindex].DataItem as ProjectQuantityItem;
            //如果当前单元格没有处于编辑
            if (_frmgongchengliangbigview.dg_Jss.ActiveEditor == null)
            {
                if (string.IsNullOrWhiteSpace(SelJss.Jss))
                {
                    _frmgongchengliangbigview.dg_Jss.StartEditing(true);
                }
                else
                {
                    MessageBox.Show("计算式不为空，请双击计算式单元格再执行工路名称插入。", "提示", MessageBoxButton.OK,
                        MessageBoxImage.Asterisk);
                    return;
                }
            }

            var tb = _frmgongchengliangbigview.dg_Jss.ActiveEditor as Border;
            if (tb != null)
            {
                var tbox = tb.Child as C1FlexComboBox;
                if (tbox == null) return;
                switch (strMc)
                {
                    case ("F8"): //星号F8
                    {

                        var index = tbox.SelectionStart;
                        tbox.Text = GcFuctionHelper.InsertBrackets(tbox.Text, 1, ref index, tbox.SelectedText);
                        tbox.SelectionStart = index;
                        break;
                    }
                    case ("F7"): //星号F7
                    {

                        var index = tbox.SelectionStart;
                        tbox.Text = GcFuctionHelper.InsertBrackets(tbox.Text, 2, ref index, tbox.SelectedText);
                        tbox.SelectionStart = index;
                        break;
                    }
                }
                tbox.Focus();
            }
        }

        //双击名称表，将节点工程量名称追加到当前计算式
        private void mcb_MouseDoubleClick(object sender, EventArgs e)
        {
            // Appends the double-clicked name to the formula of the row selected in the small
            // grid. The text added is "*[" + Sjbh + "]" + Jsgs + a string-table suffix. For
            // example, Jss "10", Sjbh "A1" and Jsgs "L" give "10*[A1]L" followed by the suffix.
            // Nothing happens when no row is selected in either grid or when intLx is not 1.
            int SelRow = _frmgongchengliangbigview.mcb.Selection.Row;
            if (SelRow < 0) return;
            var selItem = _frmgongchengliangbigview.mcb.Rows[SelRow].DataItem as ZaoJia_GC_McTable;

            string Jss = "[" + selItem.Sjbh + "]" + selItem.Jsgs + StringTable.StringLookup.GetString(24420);
            //获取选择的行  
            int lngrowindex = _frmgongchengliangbigview.ucfuzhuvm.ucfuzhuview.GongchengliangView.dg_Jss.Selection.Row;

            if (lngrowindex < 0) return;
            if (_frmgongchengliangbigview.ucfuzhuvm.ucfuzhuview.intLx == 1)
            {
                // Undo is recorded in steps. A fresh UndoRedoData is stored in fbfxvm.cmd and
                // records the item and every selected row before the change. The formula is then
                // edited and recalculated. SaveNewState runs after the recalculation, so the saved
                // after-state includes the recomputed values. Finally the command goes onto the
                // undo list.
                _frmgongchengliangbigview.ucfuzhuvm.fbfxvm.cmd = new UndoRedoData();
                var cmd = _frmgongchengliangbigview.ucfuzhuvm.fbfxvm.cmd;
                cmd.AddData(_frmgongchengliangbigview.ucfuzhuvm.fbfxvm.SelZhys, Operate.Change);
                var selectedRows =
                    from o in
                        _frmgongchengliangbigview.ucfuzhuvm.ucfuzhuview.GongchengliangView.dg_Jss.SelectedItems.Cast<
                            ProjectQuantityItem>()
                    select o;
                cmd.AddData(selectedRows.ToArray(), Operate.Change, true, NeedCal.Yes);

                var Item =
                    _frmgongchengliangbigview.ucfuzhuvm.ucfuzhuview.GongchengliangView.dg_Jss.Rows[lngrowindex].
                        DataItem as ProjectQuantityItem;
                Item.Jss += "*" + Jss;
                _frmgongchengliangbigview.gcvm.fbfx.vm.JiSuanDQH_GCL(true);

                cmd.SaveNewState();
                _frmgongchengliangbigview.gcvm.Dwgc_property.ur.InsertInUnDoRedo(cmd,
                    StringTable.StringLookup.GetString(76444), "", default(HuanSuan));
            }
        }

        /// <summary>
        /// 整行上移
        /// </summary>
        private void MoveUpRow()
        {
            // ucfuzhuvm moves the rows, and then the resulting selection is copied back here.
            _frmgongchengliangbigview.ucfuzhuvm.MoveUp_Jss();
            int selrow = _frmgongchengliangbigview.ucfuzhuvm.ucfuzhuview.GongchengliangView.dg_Jss.Selection.Row;
            int selcol = _frmgongchengliangbigview.ucfuzhuvm.ucfuzhuview.GongchengliangView.dg_Jss.Selection.Column;
            _frmgongchengliangbigview.dg_Jss.Select(selrow, selcol);
        }


        /// <summary>
        /// 整行下移
        /// </summary>
        private void MoveDownRow()
        {
            _frmgongchengliangbigview.ucfuzhuvm.MoveDown_Jss();
            int selrow = _frmgongchengliangbigview.ucfuzhuvm.ucfuzhuview.GongchengliangView.dg_Jss.Selection.Row;
            int selcol = _frmgongchengliangbigview.ucfuzhuvm.ucfuzhuview.GongchengliangView.dg_Jss.Selection.Column;
            _frmgongchengliangbigview.dg_Jss.Select(selrow, selcol);
        }

        //合并
        private void CollapseAll()
        {
            // Collapses every Cch 1 row by clearing IsExpand, and leaves other rows alone. Each
            // DataItem must be a ProjectQuantityItem.
            if (this._frmgongchengliangbigview.dg_Jss.Rows.Count < 1) return;
            for (int i = 0; i < this._frmgongchengliangbigview.dg_Jss.Rows.Count; i++)
            {
                var data = this._frmgongchengliangbigview.dg_Jss.Rows[i].DataItem as ProjectQuantityItem;
                if (data.Cch == 1)
                {
                    data.IsExpand = false;
                }
            }
        }

        //展开
        private void ExpandAll()
        {
            // The reverse of CollapseAll: sets IsExpand on every Cch 1 row.
            if (this._frmgongchengliangbigview.dg_Jss.Rows.Count < 1) return;
            for (int i = 0; i < this._frmgongchengliangbigview.dg_Jss.Rows.Count; i++)
            {
                var data = this._frmgongchengliangbigview.dg_Jss.Rows[i].DataItem as ProjectQuantityItem;
                if (data.Cch == 1)
                {
                    data.IsExpand = true;
                }
            }
        }

        /// <summary>
        /// 递归算法将所有子节点添加到集合
        /// </summary>
        /// <param name="selZhys">当前数据对象</param>
        /// <param name="listGcljss">工程量计算式表集合</param>
        private void GetAllRec(ProjectQuantityItem selZhys, List<ProjectQuantityItem> listGcljss)
        {
            // Adds the item and then, depth first, every descendant, so a title comes before its
            // rows and each row before its formulas. An item whose Children is null is added as a
            // leaf.
            listGcljss.Add(selZhys);
            if (selZhys.Children != null)
                selZhys.Children.ForEach(o => GetAllRec(o, listGcljss));
        }

        /// <summary>
        /// 剪贴移动到哪行
        /// </summary>
        /// <param name="IsUp">竖向移动，默认移动到上一行</param>
        /// <param name="listMoveGcljss">移动的集合</param>
        /// <param name="selGcljss">移动的行</param>
        /// <param name="listGcljss">集合</param>
        private bool MoveRec(bool IsUp, List<ProjectQuantityItem> listMoveGcljss, ProjectQuantityItem selGcljss, ObservableCollection<ProjectQuantityItem> listGcljss)
        {
            // Moves a block of rows one step while keeping title groups whole. Going down, the
            // target is the row just after the block. If that row is a Cch 1 title, the target
            // becomes its last descendant. The block is then reinserted after the target. Example:
            // [A, B, T, T1, T2], where T owns T1 and T2, moving [B]: index 2 is T, plus 2 gives
            // T2, and the result is [A, T, T1, T2, B]. The method returns true even when nothing
            // moved.
            int insertRow = -1;
            int row = -1;
            if (!IsUp) //下移
            {
                row = listGcljss.IndexOf(selGcljss);
                row += listMoveGcljss.Count; //到当前数据的索引

                // A block already at the bottom stays where it is.
                if (row >= listGcljss.Count) return true;

                if (listGcljss[row].Cch == 1)
                {
                    row += CountChildren(listGcljss[row]);
                }
                // The target is held by reference because removing the block shifts indexes. Its
                // new index plus one is the insert point.
                var Cell = listGcljss[row];
                //移除操作
                listMoveGcljss.ForEach(o => listGcljss.Remove(o));
                insertRow = listGcljss.IndexOf(Cell) + 1;
            }
            else //上移
            {
                row = listGcljss.IndexOf(selGcljss);
                // Going up, the target is the row just above the block. A block at the top stays
                // where it is.
                if (row == 0) return true;
                row = row - 1;
                // If the row above is a Cch 2 row under a title, the block goes above that title.
                // If it is a Cch 2 row with no parent, nothing moves. For any other row the block
                // goes directly above it. Example: [T, R, B] with R under T, moving [B]: R's
                // parent T is at 0, giving [B, T, R].
                if (listGcljss[row].Cch == 2)
                {
                    if (listGcljss[row].Parent == null)
                    {
                        return true;
                    }
                    row = listGcljss.IndexOf(listGcljss[row].Parent);
                }
                // The insert index is taken before removal, and block items below the target do
                // not shift it.
                insertRow = row;
                //移除操作
                listMoveGcljss.ForEach(o => listGcljss.Remove(o));
            }
            //插入
            listMoveGcljss.ForEach(o =>
            {
                // Items go back in list order at consecutive positions, so the block keeps its
                // internal order.
                listGcljss.Insert(insertRow, o);
                insertRow++;
            });

            return true;
        }


        /// <summary>
        /// 递归查找数据对象的子级数
        /// </summary>
        /// <param name="selZhys">数据对象</param>
        /// <returns></returns>
        public int CountChildren(ProjectQuantityItem selZhys)
        {
            // Counts all descendants, not only direct children. A title with two rows that each
            // own one formula gives 2 + 1 + 1 = 4. Children must not be null here.
            int num = selZhys.Children.Count;
            foreach (var item in selZhys.Children)
            {
                num += CountChildren(item);
            }
            return num;
        }

        //剪切
        private void CutJss()
        {
            // This grid's row selection is copied to the small grid first, so the same rows are
            // marked there when CutItems runs. The lock is not checked here; the callers check it
            // first.
            SetSelectedRow(_frmgongchengliangbigview.ucfuzhuvm.ucfuzhuview.GongchengliangView.dg_Jss, _frmgongchengliangbigview.dg_Jss);
            _frmgongchengliangbigview.ucfuzhuvm.CutItems();
        }

        //复制
        private void FuZhi()
        {
            // The copy goes into the shared GlobalZaoJia.g_CopyDataGcljss. All three of its
            // collections are cleared, then the selected rows are stored under a key made of the
            // project path, "-", and GcGuid. The stored list holds the row objects themselves, not
            // copies.
            if (this._frmgongchengliangbigview.dg_Jss == null) return;
            List<ProjectQuantityItem> sel = this._frmgongchengliangbigview.dg_Jss.SelectedItems.Cast<ProjectQuantityItem>().Select(item => item).ToList();
            GlobalZaoJia.g_CopyDataGcljss.CopyZhys.Clear();
            GlobalZaoJia.g_CopyDataGcljss.CopyDezc.Clear();
            GlobalZaoJia.g_CopyDataGcljss.CopyGcljss.Clear();
            GlobalZaoJia.g_CopyDataGcljss.CopyGcljss.Add(
                this._frmgongchengliangbigview.gcvm.xmProject_Data.m_path + "-" +
                this._frmgongchengliangbigview.gcvm.Dwgc_property.GcGuid, sel);
        }

        //粘贴
        private void PasteJss()
        {
            // Paste from the menu or Ctrl+V goes through MenuPaste_GCL, and then the small grid's
            // cell is selected here.
            _frmgongchengliangbigview.ucfuzhuvm.MenuPaste_GCL();
            int selrow = _frmgongchengliangbigview.ucfuzhuvm.ucfuzhuview.GongchengliangView.dg_Jss.Selection.Row;
            int selcol = _frmgongchengliangbigview.ucfuzhuvm.ucfuzhuview.GongchengliangView.dg_Jss.Selection.Column;
            _frmgongchengliangbigview.dg_Jss.Select(selrow, selcol);
        }

        //清除关键字颜色
        private void ClearKeywordColor()
        {
            // The selection is copied to the small grid first so ucfuzhuvm clears colour on the
            // same rows. Afterwards every row here is repainted from its item.
            SetSelectedRow(_frmgongchengliangbigview.ucfuzhuvm.ucfuzhuview.GongchengliangView.dg_Jss, _frmgongchengliangbigview.dg_Jss);
            _frmgongchengliangbigview.ucfuzhuvm.ClearZmColor();
            foreach (Row row in _frmgongchengliangbigview.dg_Jss.Rows)
            {
                var item = row.DataItem as ProjectQuantityItem;
                OperateView.SetOneJssRowColor(item, row);
            }
        }

        //设置关键字颜色
        private void SetKeywordColor(int scolor)
        {
            // scolor is passed unchanged to SetZmColor. Afterwards every row is repainted, not
            // only the selected ones.
            SetSelectedRow(_frmgongchengliangbigview.ucfuzhuvm.ucfuzhuview.GongchengliangView.dg_Jss, _frmgongchengliangbigview.dg_Jss);
            _frmgongchengliangbigview.ucfuzhuvm.SetZmColor(scolor);
            foreach (Row row in _frmgongchengliangbigview.dg_Jss.Rows)
            {
                var item = row.DataItem as ProjectQuantityItem;
                OperateView.SetOneJssRowColor(item, row);
            }
        }

        /// <summary>
        /// 计算式中变量名称替换
        /// </summary>
        /// <param name="StrOldBLMC"></param>
        /// <param name="StrNewBLMC"></param>
        public void ReplaceJiSuanBL(string StrOldBLMC, string StrNewBLMC)
        {
            // Renames a variable in every row's formula: each "[old]" becomes "[new]" through
            // fbfxvm.RegStrReplaceEx. The brackets are escaped in the pattern and written
            // literally in the replacement. Any exception stops the loop without a message, and
            // rows already processed stay changed.
            try
            {
                for (int i = 0; i < _frmgongchengliangbigview.dg_Jss.Rows.Count; i++)
                {
                    var zgc = _frmgongchengliangbigview.dg_Jss.Rows[i].DataItem as ProjectQuantityItem;
                    zgc.Jss = _frmgongchengliangbigview.fbfxvm.RegStrReplaceEx(zgc.Jss, @"\[" + StrOldBLMC + @"\]",
                        @"[" + StrNewBLMC + @"]");
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 插入公式条目
        /// </summary>
        private void btncr2_Click(object sender, ExecuteRoutedEventArgs e)
        {
            // Inserting a formula row is done by ucfuzhuvm, and the resulting cell is selected
            // here.
            _frmgongchengliangbigview.ucfuzhuvm.btncr2_Click(sender, e);
            int selrow = _frmgongchengliangbigview.ucfuzhuvm.ucfuzhuview.GongchengliangView.dg_Jss.Selection.Row;
            int selcol = _frmgongchengliangbigview.ucfuzhuvm.ucfuzhuview.GongchengliangView.dg_Jss.Selection.Column;
            _frmgongchengliangbigview.dg_Jss.Select(selrow, selcol);
        }

        //插入小计
        private void InsertSubtotal()
        {
            // This is delegated only, and the selection here is not brought back in step
            // afterwards.
            _frmgongchengliangbigview.ucfuzhuvm.ChaRuXiaoJiGCL();
        }


        //删除2
        private void btnsc2_Click(object sender, ExecuteRoutedEventArgs e)
        {
            // Delete keeps the selection in step both ways. This grid's row flags go to the small
            // grid before ucfuzhuvm deletes, and the resulting cell comes back afterwards.
            SetSelectedRow(_frmgongchengliangbigview.ucfuzhuvm.ucfuzhuview.GongchengliangView.dg_Jss, _frmgongchengliangbigview.dg_Jss);
            _frmgongchengliangbigview.ucfuzhuvm.btnsc2_Click(sender, e);
            int selrow = _frmgongchengliangbigview.ucfuzhuvm.ucfuzhuview.GongchengliangView.dg_Jss.Selection.Row;
            int selcol = _frmgongchengliangbigview.ucfuzhuvm.ucfuzhuview.GongchengliangView.dg_Jss.Selection.Column;
            _frmgongchengliangbigview.dg_Jss.Select(selrow, selcol);
        }

        //删除1
        public void ShanChuJss(bool BolTishi)
        {
            // BolTishi is passed through unchanged to ucfuzhuvm.ShanChuJss.
            _frmgongchengliangbigview.ucfuzhuvm.ShanChuJss(BolTishi);
        }


        /// <summary>
        /// 插入标题
        /// </summary>
        private void btncrbt_Click(object sender, ExecuteRoutedEventArgs e)
        {
            // One of the two title commands; ucfuzhuvm.btncrbt_Click does the work.
            _frmgongchengliangbigview.ucfuzhuvm.btncrbt_Click(sender, e);
            int selrow = _frmgongchengliangbigview.ucfuzhuvm.ucfuzhuview.GongchengliangView.dg_Jss.Selection.Row;
            int selcol = _frmgongchengliangbigview.ucfuzhuvm.ucfuzhuview.GongchengliangView.dg_Jss.Selection.Column;
            _frmgongchengliangbigview.dg_Jss.Select(selrow, selcol);
        }

        /// <summary>
        /// 插入标题
        /// </summary>
        private void btnxzbt_Click(object sender, ExecuteRoutedEventArgs e)
        {
            // The other title command, handled by ucfuzhuvm.btnxzbt_Click.
            _frmgongchengliangbigview.ucfuzhuvm.btnxzbt_Click(sender, e);
            int selrow = _frmgongchengliangbigview.ucfuzhuvm.ucfuzhuview.GongchengliangView.dg_Jss.Selection.Row;
            int selcol = _frmgongchengliangbigview.ucfuzhuvm.ucfuzhuview.GongchengliangView.dg_Jss.Selection.Column;
            _frmgongchengliangbigview.dg_Jss.Select(selrow, selcol);
        }

        /// <summary>
        /// 重建集合中各行的父子关系
        /// </summary>
        /// <param name="_ListGcljss">对象集合</param>
        public void ResetChildAndParent(ObservableCollection<ProjectQuantityItem> _ListGcljss)
        {
            // Rebuilds parent links in one pass over list order, after clearing all existing
            // links. A Cch 1 row starts a new group. A Cch 2 row becomes a child of the latest
            // title, if any. A Cch 3 row becomes a child of the latest row, otherwise of the
            // title, otherwise it has no parent. Example: [T, R1, F1, R2, T2, F2] gives T: R1, R2;
            // R1: F1; T2: F2. Rows with other Cch values are skipped.
            ProjectQuantityItem Bt = null; //标题
            ProjectQuantityItem hang = null; //行
            ProjectQuantityItem gongshi = null; //多行公式
            foreach (var item in _ListGcljss)
            {
                item.Parent = null;
                item.Children.Clear();
            }
            foreach (ProjectQuantityItem item in _ListGcljss)
            {
                //标题
                if (item.Cch == 1)
                {
                    // A new title also ends the current row, so a formula after it attaches to the
                    // title.
                    Bt = item;
                    hang = null;
                    gongshi = null;
                }
                //行
                if (item.Cch == 2)
                {
                    hang = item;
                    gongshi = null;
                    if (Bt != null)
                    {
                        item.Parent = Bt;
                        Bt.Children.Add(item);
                    }
                }
                //公式
                if (item.Cch == 3)
                {
                    gongshi = item;
                    if (hang != null)
                    {
                        item.Parent = hang;
                        hang.Children.Add(item);
                    }
                    else
                    {
                        if (Bt != null)
                        {
                            item.Parent = Bt;
                            Bt.Children.Add(item);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 因组合数据，提供所有模型的组合行号更换
        /// </summary>
        /// <param name="StrJSS">计算式</param>
        /// <param name="lngStartRow">比较行号</param>
        /// <param name="BolInsertOrDel">插入或删除TRUE False</param>
        public string RegReplaceJSS(string StrJSS, int lngStartRow, bool BolInsertOrDel)
        {
            // Passes straight through to GcFuctionHelper.RegReplaceJSS.
            return GcFuctionHelper.RegReplaceJSS(StrJSS, lngStartRow, BolInsertOrDel);
        }

        /// <summary>
        /// Passes straight through to ucfuzhuvm.
        /// </summary>
        public void IsCaogao_Click(object sender)
        {
            _frmgongchengliangbigview.ucfuzhuvm.IsCaogao_Click(sender);
        }

        //查找下一个
        private void findnext_Click(object sender, EventArgs e)
        {
            // Searches downward from the row after the selection, in the field chosen by the radio
            // buttons: Wz, Mc, Jss, or Sl as text. The first match is selected in the current
            // column. At the last row without a match, the user is asked whether to wrap, and Yes
            // only selects row 0, so the next search begins at row 1. With the last row selected
            // or no radio checked, nothing happens. An empty keyword matches the next row, because
            // every string contains "".
            int sel = this._frmgongchengliangbigview.dg_Jss.Selection.Row;
            string str = this._frmgongchengliangbigview.keyword.Text;
            for (int i = sel + 1; i < this._frmgongchengliangbigview.dg_Jss.Rows.Count; i++)
            {
                var item = this._frmgongchengliangbigview.dg_Jss.Rows[i].DataItem as ProjectQuantityItem;
                if (this._frmgongchengliangbigview.radioWZ.IsChecked != null && (bool) this._frmgongchengliangbigview.radioWZ.IsChecked)
                {
                    if (item.Wz.Contains(str))
                    {
                        this._frmgongchengliangbigview.dg_Jss.Select(i, this._frmgongchengliangbigview.dg_Jss.Selection.Column);
                        return;
                    }
                    if (i == this._frmgongchengliangbigview.dg_Jss.Rows.Count - 1)
                    {
                        MessageBoxResult mr = MessageBox.Show("到底了，是否从头开始查找!", "提示", MessageBoxButton.YesNo,
                            MessageBoxImage.Question);
                        if (mr == MessageBoxResult.No)
                        {
                            return;
                        }
                        if (mr == MessageBoxResult.Yes)
                        {
                            this._frmgongchengliangbigview.dg_Jss.Select(0, this._frmgongchengliangbigview.dg_Jss.Selection.Column);
                        }
                        return;
                    }
                }
                else if (this._frmgongchengliangbigview.radioMC.IsChecked != null && (bool) this._frmgongchengliangbigview.radioMC.IsChecked)
                {
                    if (item.Mc.Contains(str))
                    {
                        this._frmgongchengliangbigview.dg_Jss.Select(i, this._frmgongchengliangbigview.dg_Jss.Selection.Column);
                        return;
                    }
                    if (i == this._frmgongchengliangbigview.dg_Jss.Rows.Count - 1)
                    {
                        MessageBoxResult mr = MessageBox.Show("到底了，是否从头开始查找!", "提示", MessageBoxButton.YesNo,
                            MessageBoxImage.Question);
                        if (mr == MessageBoxResult.No)
                        {
                            return;
                        }
                        if (mr == MessageBoxResult.Yes)
                        {
                            this._frmgongchengliangbigview.dg_Jss.Select(0, this._frmgongchengliangbigview.dg_Jss.Selection.Column);
                        }
                        return;
                    }
                }
                else if (this._frmgongchengliangbigview.radioJss.IsChecked != null && (bool) this._frmgongchengliangbigview.radioJss.IsChecked)
                {
                    if (item.Jss.Contains(str))
                    {
                        this._frmgongchengliangbigview.dg_Jss.Select(i, this._frmgongchengliangbigview.dg_Jss.Selection.Column);
                        return;
                    }
                    if (i == this._frmgongchengliangbigview.dg_Jss.Rows.Count - 1)
                    {
                        MessageBoxResult mr = MessageBox.Show("到底了，是否从头开始查找!", "提示", MessageBoxButton.YesNo,
                            MessageBoxImage.Question);
                        if (mr == MessageBoxResult.No)
                        {
                            return;
                        }
                        if (mr == MessageBoxResult.Yes)
                        {
                            this._frmgongchengliangbigview.dg_Jss.Select(0, this._frmgongchengliangbigview.dg_Jss.Selection.Column);
                        }
                        return;
                    }
                }
                else if (this._frmgongchengliangbigview.radioSl.IsChecked != null && (bool) this._frmgongchengliangbigview.radioSl.IsChecked)
                {
                    // Sl is matched on its ToString text.
                    if (item.Sl.ToString().Contains(str))
                    {
                        this._frmgongchengliangbigview.dg_Jss.Select(i, this._frmgongchengliangbigview.dg_Jss.Selection.Column);
                        return;
                    }
                    if (i == this._frmgongchengliangbigview.dg_Jss.Rows.Count - 1)
                    {
                        MessageBoxResult mr = MessageBox.Show("到底了，是否从头开始查找!", "提示", MessageBoxButton.YesNo,
                            MessageBoxImage.Question);
                        if (mr == MessageBoxResult.No)
                        {
                            return;
                        }
                        if (mr == MessageBoxResult.Yes)
                        {
                            this._frmgongchengliangbigview.dg_Jss.Select(0, this._frmgongchengliangbigview.dg_Jss.Selection.Column);
                        }
                        return;
                    }
                }
            }
        }

        //替换一个
        private void btnTiHuan_Click(object sender, EventArgs e)
        {
            // Replaces in the selected row only, in the chosen field. String.Replace changes every
            // occurrence there: Wz "A-A" with "A" → "B" becomes "B-B". An empty keyword stops at
            // once. Afterwards the next matching row below is selected, or a message says the end
            // was reached.
            string str = this._frmgongchengliangbigview.keyword.Text;
            if (string.IsNullOrEmpty(str)) return;
            string strReplace = this._frmgongchengliangbigview.tihuannr.Text;
            int sel = this._frmgongchengliangbigview.dg_Jss.Selection.Row;
            UndoRedoData cmd = null;
            // An undo command for SelZhys is opened only when intLx is 1. Otherwise the change is
            // made without an undo entry.
            if (this._frmgongchengliangbigview.ucfuzhuvm.ucfuzhuview.intLx == 1)
            {
                this._frmgongchengliangbigview.ucfuzhuvm.fbfxvm.cmd = new UndoRedoData(this._frmgongchengliangbigview.SelZhys,
                    Operate.Change);
                cmd = this._frmgongchengliangbigview.ucfuzhuvm.fbfxvm.cmd;
            }
            bool IsModified = false;
            var selItem = this._frmgongchengliangbigview.dg_Jss.Rows[sel].DataItem as ProjectQuantityItem;
            if (this._frmgongchengliangbigview.radioWZ.IsChecked != null && (bool) this._frmgongchengliangbigview.radioWZ.IsChecked)
            {
                // An ordinal search before the replacement decides whether anything changed, so an
                // undo entry is recorded only for a real change.
                IsModified = selItem.Wz.IndexOf(str, StringComparison.Ordinal) >= 0 ? true : false;
                selItem.Wz = selItem.Wz.Replace(str, strReplace);
            }
            else if (this._frmgongchengliangbigview.radioMC.IsChecked != null && (bool) this._frmgongchengliangbigview.radioMC.IsChecked)
            {
                IsModified = selItem.Mc.IndexOf(str, StringComparison.Ordinal) >= 0 ? true : false;
                selItem.Mc = selItem.Mc.Replace(str, strReplace);
            }
            else if (this._frmgongchengliangbigview.radioJss.IsChecked != null && (bool) this._frmgongchengliangbigview.radioJss.IsChecked)
            {
                IsModified = selItem.Jss.IndexOf(str, StringComparison.Ordinal) >= 0 ? true : false;
                selItem.Jss = selItem.Jss.Replace(str, strReplace);

                // A changed formula is recalculated, but only when intLx is 1.
                if (this._frmgongchengliangbigview.ucfuzhuvm.ucfuzhuview.intLx == 1)
                {
                    this._frmgongchengliangbigview.ucfuzhuvm.fbfxvm.JiSuanDQH_GCL(true);
                }
            }
            else if (this._frmgongchengliangbigview.radioSl.IsChecked != null && (bool) this._frmgongchengliangbigview.radioSl.IsChecked)
            {
                // Sl cannot be replaced. After the message, the search loop below has no branch
                // for Sl and selects nothing.
                MessageBox.Show("无法替换数量", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            if (IsModified && cmd != null)
            {
                cmd.SaveNewState();
                this._frmgongchengliangbigview.gcvm.Dwgc_property.ur.InsertInUnDoRedo(cmd,
                    StringTable.StringLookup.GetString(76582), "", default(HuanSuan));
            }

            // The search then continues after the selected row, for Wz, Mc or Jss.
            for (int i = sel + 1; i < this._frmgongchengliangbigview.dg_Jss.Rows.Count; i++)
            {
                var item = this._frmgongchengliangbigview.dg_Jss.Rows[i].DataItem as ProjectQuantityItem;
                if (this._frmgongchengliangbigview.radioWZ.IsChecked != null && (bool) this._frmgongchengliangbigview.radioWZ.IsChecked)
                {
                    if (item.Wz.Contains(str))
                    {
                        this._frmgongchengliangbigview.dg_Jss.Select(i, this._frmgongchengliangbigview.dg_Jss.Selection.Column);
                        break;
                    }
                    if (i == this._frmgongchengliangbigview.dg_Jss.Rows.Count - 1)
                    {
                        MessageBoxResult mr = MessageBox.Show("查找到工作表末尾,已经没有内容与查找内容相符合!", "提示",
                            MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        // With an OK-only box the method ends here once the user answers OK.
                        if (mr == MessageBoxResult.OK)
                        {
                            return;
                        }
                        break;
                    }
                }
                else if (this._frmgongchengliangbigview.radioMC.IsChecked != null && (bool) this._frmgongchengliangbigview.radioMC.IsChecked)
                {
                    if (item.Mc.Contains(str))
                    {
                        this._frmgongchengliangbigview.dg_Jss.Select(i, this._frmgongchengliangbigview.dg_Jss.Selection.Column);
                        break;
                    }
                    if (i == this._frmgongchengliangbigview.dg_Jss.Rows.Count - 1)
                    {
                        MessageBoxResult mr = MessageBox.Show("查找到工作表末尾,已经没有内容与查找内容相符合!", "提示",
                            MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        if (mr == MessageBoxResult.OK)
                        {
                            return;
                        }
                        break;
                    }
                }
                else if (this._frmgongchengliangbigview.radioJss.IsChecked != null && (bool) this._frmgongchengliangbigview.radioJss.IsChecked)
                {
                    if (item.Jss.Contains(str))
                    {
                        this._frmgongchengliangbigview.dg_Jss.Select(i, this._frmgongchengliangbigview.dg_Jss.Selection.Column);
                        break;
                    }
                    if (i == this._frmgongchengliangbigview.dg_Jss.Rows.Count - 1)
                    {
                        MessageBoxResult mr = MessageBox.Show("查找到工作表末尾,已经没有内容与查找内容相符合!", "提示",
                            MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        if (mr == MessageBoxResult.OK)
                        {
                            return;
                        }
                        break;
                    }
                }
            }
        }

        //替换全部
        private void btnTiHuanAll_Click(object sender, EventArgs e)
        {
            // After a Yes confirmation, replace-all works on every item in SelZhys.ListGclJss, the
            // model list rather than the grid rows.
            string str = this._frmgongchengliangbigview.keyword.Text;
            if (string.IsNullOrEmpty(str)) return;
            string strReplace = this._frmgongchengliangbigview.tihuannr.Text;
            int sel = this._frmgongchengliangbigview.dg_Jss.Selection.Row;
            MessageBoxResult msR = MessageBox.Show("确认替换工作表中所有满足的条件,进行更改?", "提示", MessageBoxButton.YesNo,
                MessageBoxImage.Question);
            if (msR == MessageBoxResult.No)
            {
                return;
            }
            UndoRedoData cmd = null;
            if (this._frmgongchengliangbigview.ucfuzhuvm.ucfuzhuview.intLx == 1)
            {
                this._frmgongchengliangbigview.ucfuzhuvm.fbfxvm.cmd = new UndoRedoData(this._frmgongchengliangbigview.SelZhys,
                    Operate.Change);
                cmd = this._frmgongchengliangbigview.ucfuzhuvm.fbfxvm.cmd;
            }

            bool IsModified = false;
            var selItem = this._frmgongchengliangbigview.dg_Jss.Rows[sel].DataItem as ProjectQuantityItem;
            if (this._frmgongchengliangbigview.radioWZ.IsChecked != null && (bool) this._frmgongchengliangbigview.radioWZ.IsChecked)
            {
                // IsModified is decided before replacing, by whether any row contains the keyword.
                IsModified = this._frmgongchengliangbigview.SelZhys.ListGclJss.Any(h => h.Wz.Contains(str));
                foreach (var item in this._frmgongchengliangbigview.SelZhys.ListGclJss)
                {
                    item.Wz = item.Wz.Replace(str, strReplace);
                }
            }
            else if (this._frmgongchengliangbigview.radioMC.IsChecked != null && (bool) this._frmgongchengliangbigview.radioMC.IsChecked)
            {
                IsModified = this._frmgongchengliangbigview.SelZhys.ListGclJss.Any(h => h.Mc.Contains(str));
                foreach (var item in this._frmgongchengliangbigview.SelZhys.ListGclJss)
                {
                    item.Mc = item.Mc.Replace(str, strReplace);
                }
            }
            else if (this._frmgongchengliangbigview.radioJss.IsChecked != null && (bool) this._frmgongchengliangbigview.radioJss.IsChecked)
            {
                IsModified = this._frmgongchengliangbigview.SelZhys.ListGclJss.Any(h => h.Jss.Contains(str));
                foreach (var item in this._frmgongchengliangbigview.SelZhys.ListGclJss)
                {
                    item.Jss = item.Jss.Replace(str, strReplace);
                }
            }
            else if (this._frmgongchengliangbigview.radioSl.IsChecked != null && (bool) this._frmgongchengliangbigview.radioSl.IsChecked)
            {
                // For Sl the method returns before the recalculation, and no undo entry is
                // recorded.
                MessageBox.Show("无法替换数量", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }
            // Every formula is recalculated with false, whether or not anything matched. The undo
            // entry is recorded only after this, so it holds the recalculated state.
            this._frmgongchengliangbigview.ucfuzhuvm.RepeatCalJss(false);
            if (IsModified)
            {
                if (cmd != null)
                {
                    cmd.SaveNewState();
                    this._frmgongchengliangbigview.gcvm.Dwgc_property.ur.InsertInUnDoRedo(cmd,
                        StringTable.StringLookup.GetString(76658), "", default(HuanSuan));
                }
            }
            else
            {
                // When nothing matched, a failure message is shown and no undo entry is recorded.
                MessageBox.Show("替换失败！未找到相匹配的数据！", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }
            MessageBox.Show("全部替换完成！", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
        }

        #region 工路记录列宽设置

        /// <summary>
        /// 列宽拖动记录
        /// </summary>
        private void dg_Jss_ResizedColumn(object sender, C1.WPF.FlexGrid.CellRangeEventArgs e)
        {
            // Resizing or dragging a column saves the layout at once.
            SaveZhysColumns(sender as C1.WPF.FlexGrid.C1FlexGrid);
        }

        /// <summary>
        /// 列拖动位置记录
        /// </summary>
        private void dg_Jss_DraggedColumn(object sender, C1.WPF.FlexGrid.CellRangeEventArgs e)
        {
            SaveZhysColumns(sender as C1.WPF.FlexGrid.C1FlexGrid);
        }


        /// <summary>
        /// 保存工路记录展示
        /// </summary>
        private void SaveZhysColumns(C1.WPF.FlexGrid.C1FlexGrid listView)
        {
            try
            {
                // The layout file is rewritten each time. The existing InfoColumns node is
                // removed, and a new one is created under configuration with one InfoColum per
                // column in the current order, holding the bound property name, index and width
                // text. Because columns are saved in order, the Index attributes run 0, 1, 2, and
                // so on.
                string xmlPath = Path.Combine(DirHelper.DataDir, "ZhysColum.xml"); //配置文件名称
                XmlHelper xmlHp = new XmlHelper(xmlPath, false);
                XmlElement root = xmlHp.GetNode("configuration") as XmlElement;
                XmlElement ColumnsNode = xmlHp.GetNode("InfoColumns") as XmlElement;
                if (ColumnsNode != null)
                {
                    xmlHp.Delete("InfoColumns", "");
                }
                XmlElement node = xmlHp.CreateElement(root, "InfoColumns");
                XmlElement headnode = node;
                foreach (var item in listView.Columns)
                {
                    XmlElement newnode = xmlHp.CreateElement(headnode, "InfoColum");
                    newnode.SetAttribute("Header", item.BoundPropertyName);
                    newnode.SetAttribute("Index", item.Index.ToString());
                    newnode.SetAttribute("Width", item.Width.ToString());
                }

                xmlHp.save(false);

                xmlHp = null;
            }
            catch (Exception)
            {
                // The error is only logged, and the grid keeps its current layout.
                GlobalZaoJia.WriteLog("工路记录视图列保存错误！请重新设置工路记录视图列。");
            }
        }

        /// <summary>
        /// 显示工路记录列宽
        /// </summary>
        public void XianShiZhysColoum()
        {
            try
            {
                // The saved layout is restored only when the saved count equals the current column
                // count, so a layout from a different column set is ignored. Each entry finds its
                // column by Header and moves it to the saved Index, in file order. Since the
                // indexes ascend, each move settles one more position. Example: saved [Jss, Wz,
                // Sl], current [Sl, Jss, Wz]: Jss 1→0 gives [Jss, Sl, Wz], then Wz 2→1 gives [Jss,
                // Wz, Sl].
                C1.WPF.FlexGrid.C1FlexGrid listView = _frmgongchengliangbigview.dg_Jss;
                string xmlPath = Path.Combine(DirHelper.DataDir, "ZhysColum.xml"); //配置文件名称
                XmlHelper xmlHp = new XmlHelper(xmlPath, false);
                XmlElement ColumnsNode = xmlHp.GetNode("InfoColumns") as XmlElement;
                if (ColumnsNode != null)
                {
                    var nodelist = ColumnsNode.SelectNodes("InfoColum");
                    if (nodelist.Count == listView.Columns.Count)
                    {
                        foreach (XmlNode nodeitem in nodelist)
                        {
                            //根据字段名查询到需要替换操作的列
                            var col = listView.Columns.FirstOrDefault(h => nodeitem.Attributes != null && h.BoundPropertyName == nodeitem.Attributes.GetNamedItem("Header").Value);
                            // A saved header with no matching column is skipped. A missing
                            // attribute throws, which ends the restore with a log entry.
                            if(col != null)
                            {
                                //对应字段下标
                                listView.Columns.Move(col.Index, nodeitem.Attributes.GetNamedItem("Index").Value.StringToInt());
                                // A width whose text contains "Star" keeps the column's current
                                // width, but the move above still applies.
                                if (nodeitem.Attributes.GetNamedItem("Width").Value.IndexOf("Star", StringComparison.Ordinal) >= 0)
                                {
                                    continue;
                                }
                                col.Width = new GridLength(nodeitem.Attributes.GetNamedItem("Width").Value.StringToDouble());
                            }
                        }
                    }
                }
                xmlHp = null;
            }
            catch
            {
                // On failure, the moves already made stay in place and the error is logged.
                GlobalZaoJia.WriteLog("工路记录视图列显示错误！请重新设置工路记录视图列。");
            }
        }

        #endregion

        //使列表中的行同选择的行
        private void SetSelectedRow(C1.WPF.FlexGrid.C1FlexGrid target, C1.WPF.FlexGrid.C1FlexGrid source)
        {
            // Rows are matched by index, so both grids must list the same rows in the same order.
            // Only the Selected flag is copied. A target with fewer rows than the source throws.
            for (int i = 0; i < source.Rows.Count; i++)
            {
                ((RowCol) target.Rows[i]).Selected = ((RowCol) source.Rows[i]).Selected;
            }
        }

        //刷新各行颜色并自动调整行高
        private void RefreshRowStyles()
        {
            // Recomputes each row's colour from its item and fits its height. ShowRec queues this
            // after binding a new source.
            foreach (Row item in _frmgongchengliangbigview.dg_Jss.Rows)
            {
                var qd = item.DataItem as ProjectQuantityItem;
                OperateView.SetOneJssRowColor(qd, item);
                //自动调整行高
                _frmgongchengliangbigview.dg_Jss.AutoSizeRow(item);
            }
        }
    }
}
