/*
 * Backs a window with two grids: dg_cl lists StrcutRcjHz entries and dg_xmrcj lists NewItem rows
 * that wrap a CostSummary. The constructor sorts both input lists by Mc and then Dw, then hooks
 * the grid events. Begin-edit handlers cancel edits on every column except a few price columns.
 * End-edit handlers for dg_cl push the changed value through GcDataArrange.UpdateRcjXxj and
 * recolour the row. IsChanged_Dzfy and _oldDzfyValue carry state from each begin-edit call to the
 * matching end-edit call, so the two must run in that order. The sync button copies Xxj between
 * entries that share Mc and Dw.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Input;
using Caliburn.Micro;
using BeldeDor.WPF.ConvertData;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Models.GcDatas;
using System.Windows;
using BeldeDor.WPF.ZaoJia.OperateViews;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Views.Dropdowns;
using BeldeDor.WPF.ZaoJia.Views.ProjectViews;
using System.Collections.ObjectModel;
using C1.WPF.FlexGrid;
namespace BeldeDor.WPF.ZaoJia.Views
{
    /// <summary>
    /// Every handler reaches the grids, flags and project data through the frmSameCl window held in
    /// _dgcz.
    /// </summary>
    public class frmSameClViewModel : ModelBase
    {
        private frmSameCl _dgcz;
        /// <summary>
        /// A null list leaves an empty collection, so ListCl and ListZC are never null after
        /// construction.
        /// </summary>
        public frmSameClViewModel(frmSameCl _dgczc, List<StrcutRcjHz> listcl, List<NewItem> Listzc)
        {
            _dgcz = _dgczc;
            ListCl = new ObservableCollection<StrcutRcjHz>();
            ListZC = new ObservableCollection<NewItem>();

            if (listcl != null)
            {
                // Sorting by name and then unit puts same-named entries next to each other, for
                // example every "Cement/t" row before any "Cement/kg" row.
                ListCl = listcl.OrderBy(h => h.RcjHz.Mc).ThenBy(h => h.RcjHz.Dw).ToObservableCollection();
            }

            if (Listzc != null)
            {
                ListZC = Listzc.OrderBy(h => h.CostSummary.RcjHz.Mc).ThenBy(h => h.CostSummary.RcjHz.Dw).ToObservableCollection();
            }

            _dgcz.btnExit.Click += BtnExit_Click;
            _dgcz.btnSamclXxj.Click += (s, e) => btnXtclXxj_Click();
            _dgcz.Loaded += _dgcz_Loaded;

            _dgcz.dg_xmrcj.BeginningEdit += Dg_BeginningEdit;
            _dgcz.dg_xmrcj.CellEditEnded += Dg_CellEditEnded_zc;
            _dgcz.dg_xmrcj.PreviewKeyDown += dg_xmrcj_KeyDown;
            _dgcz.dg_cl.BeginningEdit += Dg_BeginningEdit_cl;
            _dgcz.dg_cl.CellEditEnded += Dg_CellEditEnded_cl;
            _dgcz.dg_cl.PreviewKeyDown += Dg_cl_KeyDown;
            _dgcz.dg_cl.SetFgDefault(SelectionMode.RowRange);
            _dgcz.dg_xmrcj.SetFgDefault(SelectionMode.RowRange);
            // With Enter set to Custom, the grid does not move on Enter by itself; the
            // PreviewKeyDown handlers decide where the selection goes.
            _dgcz.dg_cl.KeyActionEnter = KeyAction.Custom;
            _dgcz.dg_xmrcj.KeyActionEnter = KeyAction.Custom;
            _dgcz.dg_xmrcj.AllowSorting = true;
            _dgcz.dg_cl.AllowSorting = true;
        }

        /// <summary>
        /// Runs once the window is loaded. It colours each row with OperateView.SetOneRowColor from
        /// its data item and selects the first cell of every grid that has rows.
        /// </summary>
        private void _dgcz_Loaded(object sender, RoutedEventArgs e)
        {
            if(_dgcz.dg_cl.Rows.Count>0)
            {
                foreach (var item in _dgcz.dg_cl.Rows)
                {
                    var bgh = item.DataItem as StrcutRcjHz;
                    OperateView.SetOneRowColor(bgh,item);
                }
                _dgcz.dg_cl.Select(0, 0);
            }
            if (_dgcz.dg_xmrcj.Rows.Count > 0)
            {
                foreach (var item in _dgcz.dg_xmrcj.Rows)
                {
                    var gh = item.DataItem as NewItem;
                    var bgh = gh.CostSummary;
                    OperateView.SetOneRowColor(bgh, item);
                }
                _dgcz.dg_xmrcj.Select(0, 0);
            }
        }

        #region 控制输入
        /// <summary>
        /// Set to true whenever an edit in either grid ends with a changed value.
        /// </summary>
        private bool IsChanged;
        /// <summary>
        /// Text compared with a dg_xmrcj cell's text when its edit ends.
        /// </summary>
        private string _oldText=string.Empty;
        /// <summary>
        /// In dg_xmrcj only the Fxzj column can be edited. Indices outside the grid return without
        /// cancelling.
        /// </summary>
        private void Dg_BeginningEdit(object sender, C1.WPF.FlexGrid.CellEditEventArgs e)// 开始编辑
        {
            var fg = sender as C1.WPF.FlexGrid.C1FlexGrid;
            if (e.Row >= fg.Rows.Count || e.Row < 0 || e.Column >= fg.Columns.Count || e.Column < 0) return;
            var bgh = fg.Rows[e.Row].DataItem as NewItem;
            var Rch = bgh.CostSummary;
            if (Rch == null) return;
            var col = fg.Columns[e.Column].BoundPropertyName;
            // Rows whose RcjHz has IsJg or IsZg set keep Fxzj locked.
            if (col == "Fxzj" && (Rch.RcjHz.IsJg||Rch.RcjHz.IsZg))
            {
                e.Cancel = true;
                return;
            }
            // Any column other than Fxzj falls to default and is cancelled.
            switch (col)
            {
                case "Fxzj":
                    break;
                default:
                    e.Cancel = true;
                    break;
            }
        }

        /// <summary>
        /// A negative row returns at once. Otherwise any cell text that differs from _oldText marks
        /// IsChanged.
        /// </summary>
        private void Dg_CellEditEnded_zc(object sender, C1.WPF.FlexGrid.CellEditEventArgs e)// 编辑结束
        {
            if (e.Row < 0) return;

            var flexGrid = sender as C1.WPF.FlexGrid.C1FlexGrid;
            if (flexGrid != null && flexGrid.Rows[e.Row][e.Column].ToString() != _oldText)
            {
                IsChanged = true;
            }
        }

        /// <summary>
        /// On Enter in the Fxzj column, it ends the current edit and selects the same column one
        /// row down. From row 4 of 10 it goes to row 5; on the last row it only ends the edit.
        /// </summary>
        private void dg_xmrcj_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            var fgrid = sender as C1.WPF.FlexGrid.C1FlexGrid;
            switch (e.Key)
            {
                case Key.Return:
                    if (fgrid.Rows.Count == 0) return;
                    if (fgrid.Selection.Row == -1) return;
                    var col = fgrid.Columns[fgrid.Selection.Column].BoundPropertyName;
                    switch (col)
                    {
                        case "Fxzj":
                            // The edit is ended before the selection moves, so the open editor is
                            // closed on the row being left.
                            fgrid.FinishEditing(false);
                            if (fgrid.Selection.Row == fgrid.Rows.Count - 1)
                            {
                                return;
                            }

                            var runn = fgrid.Selection.Row;
                            fgrid.Select(runn + 1, fgrid.Columns["Fxzj"].Index, true);

                            break;
                    }
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Enter works as in dg_xmrcj, but for Fxzj, QyHsdj and QySjdj each keeps its own column
        /// when moving down. Any other column ends the edit and refocuses the grid without moving.
        /// </summary>
        private void Dg_cl_KeyDown(object sender, KeyEventArgs e)
        {
            var fgrid = sender as C1FlexGrid;
            switch (e.Key)
            {
                case Key.Return:
                    if (fgrid.Rows.Count == 0) return;
                    if (fgrid.Selection.Row == -1) return;
                    var rch = fgrid.Rows[fgrid.Selection.Row].DataItem as StrcutRcjHz;
                    var col = fgrid.Columns[fgrid.Selection.Column].BoundPropertyName;
                    switch (col)
                    {
                        case "Fxzj":
                            fgrid.FinishEditing(false);
                            if (fgrid.Selection.Row == fgrid.Rows.Count - 1)
                            {
                                return;
                            }

                            var runn = fgrid.Selection.Row;
                            fgrid.Select(runn + 1, fgrid.Columns["Fxzj"].Index, true);

                            break;
                        case "QyHsdj":
                            fgrid.FinishEditing(false);
                            if (fgrid.Selection.Row == fgrid.Rows.Count - 1)
                            {
                                return;
                            }

                            var runn1 = fgrid.Selection.Row;
                            fgrid.Select(runn1 + 1, fgrid.Columns["QyHsdj"].Index, true);

                            break;
                        case "QySjdj":
                            fgrid.FinishEditing(false);
                            if (fgrid.Selection.Row == fgrid.Rows.Count - 1)
                            {
                                return;
                            }

                            var runn2 = fgrid.Selection.Row;
                            fgrid.Select(runn2 + 1, fgrid.Columns["QySjdj"].Index, true);

                            break;
                        // For other columns the handler returns after refocusing, so it skips the
                        // outer break.
                        default:
                            fgrid.FinishEditing(false);
                            fgrid.Focus();
                            return;
                    }
                    break;
                default:
                    break;
            }
        }
        #endregion
        /// <summary>
        /// IsChanged_Dzfy is raised when a dg_cl edit is allowed to begin. _oldDzfyValue holds that
        /// cell's value as invariant-culture text so the end-edit handler can tell whether it
        /// changed.
        /// </summary>
        private bool IsChanged_Dzfy;
        private string _oldDzfyValue = string.Empty;

        /// <summary>
        /// Saves the source field's value for the column that is about to be edited. Fxzj reads
        /// Csdj, QyHsdj reads Hsdj and QySjdj reads Sjfl, because these are the fields the end-edit
        /// handler compares.
        /// </summary>
        private void Dg_BeginningEdit_cl(object sender, C1.WPF.FlexGrid.CellEditEventArgs e)// 开始编辑
        {
            if (e.Row >= _dgcz.dg_cl.Rows.Count || e.Row < 0 || e.Column >= _dgcz.dg_cl.Columns.Count || e.Column < 0) return;
            var rch = _dgcz.dg_cl.Rows[e.Row].DataItem as StrcutRcjHz;
            if (rch == null) return;
            var col = _dgcz.dg_cl.Columns[e.Column].BoundPropertyName;
            // When m_intlx is 3 the check uses ColumnName rather than BoundPropertyName and allows
            // only the Qy price columns, skipping the lock check below.
            if (_dgcz.m_intlx == 3)
            {
                col = _dgcz.dg_cl.Columns[e.Column].ColumnName;
                if (col != "QyHsdj" && col != "QyCsdj" && col != "QySjdj")
                {
                    e.Cancel = true;
                    return;
                }
            }
            else
            {
                // Outside mode 3, a row with IsJg or IsZg set locks QyHsdj and QySjdj, while Fxzj
                // stays editable.
                if ((col == "QyHsdj" || col == "QySjdj") && (rch.RcjHz.IsJg||rch.RcjHz.IsZg))
                {
                    e.Cancel = true;
                    return;
                }
            }
            // The flag is raised before the switch, so it stays true even when the default case
            // cancels the edit.
            IsChanged_Dzfy = true;
            switch (col)
            {
                case "Fxzj":
                    // Invariant culture keeps the text stable across locales: 12.5 is saved as
                    // "12.5", never "12,5". The same format is used for the comparison when the
                    // edit ends.
                    _oldDzfyValue = rch.RcjHz.Csdj.ToString(CultureInfo.InvariantCulture);
                    break;
                case "QyHsdj":
                    _oldDzfyValue = rch.RcjHz.Hsdj.ToString(CultureInfo.InvariantCulture);
                    break;
                case "QySjdj":
                    _oldDzfyValue = rch.RcjHz.Sjfl.ToString(CultureInfo.InvariantCulture);
                    break;
                default:
                    e.Cancel = true;
                    break;
            }
        }

        /// <summary>
        /// An end without a pending begin is cancelled. Otherwise the flag is cleared first, so a
        /// later end with no new begin is cancelled too.
        /// </summary>
        private void Dg_CellEditEnded_cl(object sender, C1.WPF.FlexGrid.CellEditEventArgs e)// 编辑结束
        {
            if (!IsChanged_Dzfy)
            {
                e.Cancel = true;
            }
            else
            {
                IsChanged_Dzfy = false;
                var flexGrid = sender as C1.WPF.FlexGrid.C1FlexGrid;
                if (e.Row >= flexGrid.Rows.Count || e.Row < 0 || e.Column >= flexGrid.Columns.Count || e.Column < 0) return;
                var row = flexGrid.Rows[e.Row].DataItem as StrcutRcjHz;
                var col = flexGrid.Columns[e.Column].BoundPropertyName;
                // Each column is sent to UpdateRcjXxj with its own TypeOption, together with the
                // project m_xmpro and the unit m_dwgc. A column with no case here returns without
                // repainting.
                switch (col)
                {
                    case "Fxzj":
                        // Each case compares the field saved at begin, then returns early when the
                        // text is the same, skipping the update and the repaint.
                        if (row.RcjHz.Csdj.ToString(CultureInfo.InvariantCulture) == _oldDzfyValue) return;
                        GcDataArrange.UpdateRcjXxj(_dgcz.m_xmpro, _dgcz.m_dwgc, row.RcjHz, TypeOption.除税单价);
                        IsChanged = true;
                        break;
                    case "QyHsdj":
                        if (row.RcjHz.Hsdj.ToString(CultureInfo.InvariantCulture) == _oldDzfyValue) return;
                        GcDataArrange.UpdateRcjXxj(_dgcz.m_xmpro, _dgcz.m_dwgc, row.RcjHz, TypeOption.含税单价);
                        IsChanged = true;
                        break;
                    case "QySjdj":
                        if (row.RcjHz.Sjfl.ToString(CultureInfo.InvariantCulture) == _oldDzfyValue) return;
                        GcDataArrange.UpdateRcjXxj(_dgcz.m_xmpro, _dgcz.m_dwgc, row.RcjHz, TypeOption.锁定单价);
                        IsChanged = true;
                        break;
                    case "Sjfl":
                        if (row.RcjHz.Sjfl.ToString(CultureInfo.InvariantCulture) == _oldDzfyValue) return;
                        GcDataArrange.UpdateRcjXxj(_dgcz.m_xmpro, _dgcz.m_dwgc, row.RcjHz, TypeOption.专业指定);
                        IsChanged = true;
                        break;
                    default:
                        return;
                }
                // The repaint and recolour run only after an update; every path without a change
                // has already returned. The handler is attached only to dg_cl, so
                // _dgcz.dg_cl.Rows[e.Row] is the row that was just edited.
                flexGrid.Invalidate();
                OperateView.SetOneRowColor(row, _dgcz.dg_cl.Rows[e.Row]);
            }
        }

        private void BtnExit_Click(object sender, RoutedEventArgs e)
        {
            _dgcz.Close();
        }

        /// <summary>
        /// The setter raises the change notification only when a different collection instance is
        /// assigned.
        /// </summary>
        public ObservableCollection<StrcutRcjHz> ListCl
        {
            get { return _listcl; }
            set
            {
                if (_listcl == value) return;
                _listcl = value;
                OnPropertyChanged("ListCl");
            }
        }

        public ObservableCollection<NewItem> ListZC
        {
            get { return _listzc; }
            set
            {
                if (_listzc == value) return;
                _listzc = value;
                OnPropertyChanged("ListZC");
            }
        }
        private ObservableCollection<StrcutRcjHz> _listcl;
        private ObservableCollection<NewItem> _listzc;

        /// <summary>
        /// When ChkZc is checked, entries with RcjLbMx 1 or 2 are left out. The user is asked for
        /// confirmation after filtering; answering No changes nothing.
        /// </summary>
        public void btnXtclXxj_Click()
        {
            var ary = new List<StrcutRcjHz>();
            if (_dgcz.ChkZc.IsChecked == true)
            {
                ary = ListCl.Where(h => h.RcjHz.RcjLbMx != 1 && h.RcjHz.RcjLbMx != 2).ToList();
            }
            else
            {
                ary = ListCl.ToList();
            }

            var b = MessageBox.Show("确定要同步人材机单价吗?", "询问", MessageBoxButton.YesNo,
                    MessageBoxImage.Asterisk) == MessageBoxResult.Yes;
            if (!b) return;
            // Each entry copies its Xxj to every other entry with the same Mc and Dw, in list
            // order. Take A(10), B(12) and C(15) with the same name and unit. A's pass sets B and
            // C to 10, and the later passes copy 10 back, so the first entry in sorted order wins.
            // A group of n entries makes n×(n−1) update calls.
            foreach (var item in ary)
            {
                var matches = ary.Where(h => h != item && h.RcjHz.Mc == item.RcjHz.Mc
                                                       && h.RcjHz.Dw == item.RcjHz.Dw);
                foreach (var item1 in matches)
                {
                    item1.RcjHz.Xxj = item.RcjHz.Xxj;
                    // Each copied price is written back through UpdateRcjXxj as a tax-exclusive
                    // unit price.
                    GcDataArrange.UpdateRcjXxj(_dgcz.m_xmpro, _dgcz.m_dwgc, item1.RcjHz, TypeOption.除税单价);
                }
            }
        }
    }

}
