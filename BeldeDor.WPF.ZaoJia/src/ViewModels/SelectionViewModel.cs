/*
 * A view model for a selection window that lists CostItem3 rows in a FlexGrid with a check-box
 * column bound to IsSel. The constructor wires the window's buttons and grid events. When the
 * window loads, RefreshData points ZhysItems at the project's shared item collection and clears
 * every IsSel. Ticking a row for which IsLittleQd holds copies its IsSel to the rows that follow
 * it and belong to it. Apply then writes the joined names of each ticked qualifying item's
 * selected children into its Qdtz, records the change for undo and closes the window.
 */
using System;
using System.Linq;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

using C1.WPF.FlexGrid;

using System.Data;
using System.Windows.Threading;


using BeldeDor.WPF.ZaoJia.Views;
using BeldeDor.WPF.ZaoJia.Views.Qdxm;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.Models.UndoRedos;

using BeldeDor.WPF.ZaoJia.Common.Extensions;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public class SelectionViewModel : ModelBase
    {
        /// <summary>
        /// The window this view model drives. Handlers read its grid, its buttons and its path to
        /// the project data through this field.
        /// </summary>
        private SelectionWindow _view;

        /// <summary>
        /// Rebuilt on every Apply so that each Apply becomes one undo step.
        /// </summary>
        private UndoRedoData _undoRedo = null;

        /// <summary>
        /// Row indexes in fg_zhys are used directly as indexes into this collection, so the grid
        /// must show the items in the same order.
        /// </summary>
        private ObservableCollection<CostItem3> _zhysItems;
        public ObservableCollection<CostItem3> ZhysItems
        {
            get { return _zhysItems; }
            set
            {
                if (_zhysItems != value)
                {
                    _zhysItems = value;
                    this.OnPropertyChanged("ZhysItems");
                }
            }
        }


        /// <summary>
        /// The window is passed in and kept. Loading the data waits for the window's Loaded event,
        /// so the grid exists before it is filled.
        /// </summary>
        public SelectionViewModel(SelectionWindow _qdtzmc)
        {
            _view = _qdtzmc;
            ZhysItems = new ObservableCollection<CostItem3>();
            _view.fg_zhys.SetFgDefault(C1.WPF.FlexGrid.SelectionMode.RowRange);
            _view.fg_zhys.CellFactory = new ZhysCellFactory("CheckBox", 1);
            _view.Loaded += this.DealWithLoaded;
            // Cancels editing on every column except IsSel, so only the check boxes can be
            // changed.
            _view.fg_zhys.BeginningEdit += this.fg_BeginningEdit;
            _view.CmdSelectAll.Click += this.RibCmdSelectAll;
            _view.CmdClear.Click += this.RibCmdClear;
            _view.CmdSelectQuYu.Click += this.RibCmdSelectQuYu;
            _view.CmdExit.Click += this.RibCmdExit;
            _view.CmdApply.Click += this.RibCmdApply;
        }

        /// <summary>
        /// 是否选中=是否显示
        /// </summary>
        /// <param name="sender"></param>
        public void ChangeIsShow_Click(object sender)
        {
            // Called from the check box in a cell. The check box's parent Grid carries the row's
            // CostItem3 as its DataContext.
            CheckBox _chk = sender as CheckBox;
            if (_chk == null) return;

            Grid _grid = _chk.Parent as Grid;
            if (_grid != null)
            {
                CostItem3 _zhys = _grid.DataContext as CostItem3;
                if (_zhys == null) return;
                // A null IsChecked, the indeterminate state, counts as not selected.
                _zhys.IsSel = (_chk.IsChecked == true);
            }
            // This runs even when the parent is not a Grid. It works from the grid's current
            // selection, not from the row of the clicked check box.
            this.ShuXingLianDong();  


        }
        #region 属性联动
        /// <summary>
        /// 设置是否显示属性跟随主级变化
        /// </summary>
        private void ShuXingLianDong()
        {

            // Leaves without changes when there is no valid current cell, for example a Row of -1
            // when nothing is selected.
            if (_view.fg_zhys.Selection.Row >= _view.fg_zhys.Rows.Count || _view.fg_zhys.Selection.Row < 0)
            { return; }
            if (_view.fg_zhys.Selection.Column >= _view.fg_zhys.Columns.Count || _view.fg_zhys.Selection.Column < 0) return;

            string _col = _view.fg_zhys.Columns[_view.fg_zhys.Selection.Column].BoundPropertyName;
            CostItem3 zhys = _view.fg_zhys.Rows[_view.fg_zhys.Selection.Row].DataItem as CostItem3;

            if (_col == "IsSel")
            {
                // Only rows that pass IsLittleQd pass their tick on to the rows after them.
                if (GcDataInitial.IsLittleQd(zhys, false))
                {
                    // Walks forward from the next row. For example, if row 3 qualifies and rows 4
                    // and 5 have Fbcch 0 while row 6 does not, only rows 4 and 5 are checked
                    // against row 3's Ysid.
                    for (int i = _view.fg_zhys.Selection.Row + 1; i < ZhysItems.Count; i++)
                    {
                        CostItem3 _temp = ZhysItems[i];
                        if (_temp.Fbcch == 0)//主级
                        {
                            if (_temp.Parent.Ysid == zhys.Ysid)//归属于此主级
                            {
                                _temp.IsSel = zhys.IsSel;
                            }
                        }
                        else
                        {
                            // The first row with a nonzero Fbcch ends the walk, so later rows are
                            // never reached.
                            break;
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Same cascade as ShuXingLianDong, but it has no Fbcch stop. It scans to the end of
        /// ZhysItems and updates every row whose Parent.Ysid matches.
        /// </summary>
        private void fg_CellEditEnding2(object sender, MouseButtonEventArgs e)
        {
            C1FlexGrid _gcmx = sender as C1FlexGrid;
            if (_gcmx.Selection.Row >= _gcmx.Rows.Count || _gcmx.Selection.Row < 0) { return; }
            if (_gcmx.Selection.Column >= _gcmx.Columns.Count || _gcmx.Selection.Column < 0) return;

            string _col = _gcmx.Columns[_gcmx.Selection.Column].BoundPropertyName;
            CostItem3 zhys = _gcmx.Rows[_gcmx.Selection.Row].DataItem as CostItem3;

            if (_col == "IsSel")
            {
                if (GcDataInitial.IsLittleQd(zhys, false))
                {
                    for (int i = _gcmx.Selection.Row + 1; i < ZhysItems.Count; i++)
                    {
                        CostItem3 _temp = ZhysItems[i];
                        if (_temp.Parent.Ysid == zhys.Ysid)//归属于此主级
                        {
                            _temp.IsSel = zhys.IsSel;
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Same end-to-end cascade, driven by the grid's current selection.
        /// </summary>
        private void fg_CellClick(object sender, MouseButtonEventArgs e)
        {
            C1FlexGrid _gcmx = sender as C1FlexGrid;
            if (_gcmx.Selection.Row >= _gcmx.Rows.Count || _gcmx.Selection.Row < 0) { return; }
            if (_gcmx.Selection.Column >= _gcmx.Columns.Count || _gcmx.Selection.Column < 0) return;

            string _col = _gcmx.Columns[_gcmx.Selection.Column].BoundPropertyName;
            CostItem3 zhys = _gcmx.Rows[_gcmx.Selection.Row].DataItem as CostItem3;

            if (_col == "IsSel")
            {
                if (GcDataInitial.IsLittleQd(zhys, false))
                {
                    for (int i = _gcmx.Selection.Row + 1; i < ZhysItems.Count; i++)
                    {
                        CostItem3 _temp = ZhysItems[i];
                        if (_temp.Parent.Ysid == zhys.Ysid)//归属于此主级
                        {
                            _temp.IsSel = zhys.IsSel;
                        }
                    }
                }
            }

        }    
        
        /// <summary>
        /// Same cascade, driven by the row and column in the edit event arguments instead of the
        /// selection.
        /// </summary>
        private void fg_CellEditEnding(object sender, C1.WPF.FlexGrid.CellEditEventArgs e)
        {
            C1FlexGrid _gcmx = sender as C1FlexGrid;

            if (e.Row >= _gcmx.Rows.Count || e.Row < 0) { return; }
            if (e.Column >= _gcmx.Columns.Count || e.Column < 0) return;

            string _col = _gcmx.Columns[e.Column].BoundPropertyName;
            CostItem3 zhys = _gcmx.Rows[e.Row].DataItem as CostItem3;

            if (_col == "IsSel")
            {
                if (GcDataInitial.IsLittleQd(zhys, false))
                {
                    for (int i = e.Row + 1; i < ZhysItems.Count; i++)
                    {
                        CostItem3 _temp = ZhysItems[i];

                        if (_temp.Parent.Ysid == zhys.Ysid)//归属于此主级
                        {
                            _temp.IsSel = zhys.IsSel;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same end-to-end cascade, with the column and IsLittleQd checks turned into early
        /// returns.
        /// </summary>
        private void fg_CellEditEnded(object sender, C1.WPF.FlexGrid.CellEditEventArgs e)
        {
            C1FlexGrid _grid = sender as C1FlexGrid;
            int _row = e.Row;
            int _column = e.Column;
            if (_row < 0 || _row >= _grid.Rows.Count) return;
            if (_column < 0 || _column >= _grid.Columns.Count) return;

            string _name = _grid.Columns[_column].BoundPropertyName;
            CostItem3 _main = _grid.Rows[_row].DataItem as CostItem3;
            if (_name != "IsSel") return;
            if (!GcDataInitial.IsLittleQd(_main, false)) return;

            for (int k = _row + 1; k < ZhysItems.Count; k++)
            {
                CostItem3 _item = ZhysItems[k];
                if (_item.Parent.Ysid == _main.Ysid)//归属于此主级
                {
                    _item.IsSel = _main.IsSel;
                }
            }
        }

        /// <summary>
        /// Out-of-range cells are left alone. Any in-range column other than IsSel has its edit
        /// cancelled.
        /// </summary>
        private void fg_BeginningEdit(object sender, C1.WPF.FlexGrid.CellEditEventArgs e)
        {
            C1FlexGrid _gcmx = sender as C1FlexGrid;
            if (e.Row >= _gcmx.Rows.Count || e.Row < 0) { return; }
            if (e.Column >= _gcmx.Columns.Count || e.Column < 0) return;

            string _col = _gcmx.Columns[e.Column].BoundPropertyName;
          
            if (_col != "IsSel")
            {
                e.Cancel = true;
            }
        }
        #endregion

    
        #region ribbon事件
       private void DealWithLoaded(object sender,RoutedEventArgs e)
        {
            this.RefreshData();
        }

        /// <summary>
        /// 确定按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RibCmdApply(object sender, RoutedEventArgs e)
        {
            try
            {
                // Per item, this builds the names of the selected children joined by semicolons.
                // With children A selected, B unselected and C selected, the result is "A;C". With
                // no child selected it stays empty.
                string _qdbh = "";
                int n = 0;
                _undoRedo = new UndoRedoData();
                // Only items that are ticked and pass IsLittleQd are changed. Their children are
                // read through Children, whatever their own place in the grid.
                foreach (CostItem3 zhys in ZhysItems.Where(h => h.IsSel == true && GcDataInitial.IsLittleQd(h, false)))
                {
                    _qdbh = "";
                    n = 0;
                    foreach (CostItem3 child in zhys.Children)
                    {
                        if (child.IsSel)
                        {

                            // n counts the names already added, so a separator goes only between
                            // names.
                            if (n > 0)
                            {
                                _qdbh = _qdbh + ";" + child.Mc;
                            }
                            else
                            {
                                _qdbh = child.Mc;
                            }
                            n++;
                        }
                    }
                    // Each item is added to the undo record just before its Qdtz is assigned.
                    // Items whose text does not change are still recorded.
                    _undoRedo.AddData(zhys, Operate.value, false, NeedCal.TrueNone); 
                    zhys.Qdtz = _qdbh;
                }
                    // The state is saved once, after all items have changed, and the whole batch
                    // goes into the project's undo history as one entry.
                    _undoRedo.SaveNewState();

                    _view.gongchengView.vm.Dwgc_property.ur.InsertInUnDoRedo(_undoRedo, GcPath.QDXMChange, "", HuanSuan.NoNeed);
                System.Windows.Forms.MessageBox.Show("自动分类完成", "提示", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                // The window closes only on success. On an exception the error message is shown
                // and the window stays open.
                _view.Close();
            }
            catch (Exception err)
            {
                System.Windows.Forms.MessageBox.Show(string.Format("自动分类:{0}", err.Message), "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
            }
        }
        /// <summary>
        /// 退出按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RibCmdExit(object sender, RoutedEventArgs e)
        {
            // Closes without writing anything. IsSel values already ticked stay on the shared
            // items.
            _view.Close();
        }

        /// <summary>
        /// 全选区域
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RibCmdSelectQuYu(object sender,RoutedEventArgs e)
        {
            try
            {
                // Does nothing unless the grid has a current row.
                if (_view.fg_zhys.Selection.Row < 0) return;
                // Only ticks the rows in the grid's selected range. Ticks outside the range stay
                // as they are, and no cascade runs.
                foreach (CostItem3 _temp in _view.fg_zhys.SelectedItems)
                {
                    _temp.IsSel = true;
                }
            }
            catch (Exception e1)
            {
            }
        }

        /// <summary>
        /// 全部清除
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RibCmdClear(object sender, RoutedEventArgs e)
        {
            try
            {
                // Needs a current grid row, then unticks every item.
                if (_view.fg_zhys.Selection.Row < 0) return;
                foreach (CostItem3 _temp in ZhysItems)
                {
                    _temp.IsSel = false;
                }
            }
            catch (Exception e1)
            {
            }
        }

        /// <summary>
        /// 全选
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RibCmdSelectAll(object sender, RoutedEventArgs e)
        {
            try
            {
                if (_view.fg_zhys.Selection.Row < 0) return;
                foreach (CostItem3 _temp in ZhysItems)
                {
                    // Ticks every row with Fbcch 0 and unticks all others, so rows with a nonzero
                    // Fbcch always end up cleared.
                    if (_temp.Fbcch == 0)
                    {
                        _temp.IsSel = true;
                    }
                    else
                    {
                        _temp.IsSel = false;
                    }
                }
            }
            catch (Exception e1)
            {
            }
        }
        #endregion

        #region 刷新鱼表
        private void RefreshData()
        {
            try
            {
                // Clear acts on whatever collection ZhysItems points to at that moment. The
                // property is then pointed at the project's own collection, so the grid and the
                // project share the same item objects.
                ZhysItems.Clear();
                ZhysItems = _view.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicFbfx;
                // IsSel is reset on the shared items, so each opening of the window starts with
                // nothing ticked.
                foreach (CostItem3 _temp in ZhysItems)
                {
                    _temp.IsSel = false;
                }
                // An empty list returns before the call below, which would otherwise get an end
                // row of -1.
                if (ZhysItems.Count == 0) return;
                _view.fg_zhys.AutoSizeRows(0, ZhysItems.Count - 1);
            }
            catch (Exception e)
            {
            }
        }

        #endregion
    }

}
