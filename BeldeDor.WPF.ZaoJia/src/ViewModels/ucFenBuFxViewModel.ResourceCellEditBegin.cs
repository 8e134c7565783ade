/*
 * Decides whether a cell edit may start in a C1FlexGrid of CostItem rows and, when it may, gets
 * the edit ready. The method first commits any edit in the previously active grid, then records
 * this grid as GlobalZaoJia.ActiveFlexGrid. It cancels the edit based on the selected item, the
 * row's own state, two user settings and the row's lock flag. When the edit is allowed, it saves
 * the cell's original value in blankText. It also stores an undo/redo record for the row in one of
 * the shared fields cmd (UndoRedoData) or cmdRcjHz (UndoRedoRcjHz), chosen by the column's bound
 * property.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.UndoRedos;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    /// <summary>
    ///     分部分项视图模型
    /// </summary>
    public partial class ucFenBuFxViewModel : ModelBase, IDisposable
    {
        /// <summary>
        ///     分部分项信息单击开始编辑
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void dg_djzc_BeginningEdit(object sender, CellEditEventArgs e)
        {
            // The grid raising the event becomes the shared active grid, so other handlers always
            // know which grid owns the current edit.
            var fg = sender as C1FlexGrid;
            // Committing the pending edit of the previously active grid first keeps two grids from
            // holding open edits at once; the previous grid may also be this same grid.
            if (GlobalZaoJia.ActiveFlexGrid != null)
            {
                GlobalZaoJia.ActiveFlexGrid.FinishEditing();
            }
            GlobalZaoJia.ActiveFlexGrid = fg;
            // Out-of-range rows or columns return without setting e.Cancel, so the grid's own
            // default decides what happens.
            if (e.Row >= fg.Rows.Count || e.Row < 0) return;
            if (e.Column >= fg.Columns.Count || e.Column < 0) return;
            if (e.Row == -1)
                return;
            // Cells can be edited only when there is a selected item and its Fbcch is 0; in every
            // other case the edit is cancelled before the row is even read.
            if (SelectedItem == null || SelectedItem.Fbcch != 0)
            {
                e.Cancel = true;
            }
            else
            {
                // Rows whose DataItem is not a CostItem, and cells holding null, return without
                // cancelling and without recording anything.
                var dic = fg.Rows[e.Row].DataItem as CostItem;
                if (dic == null)
                {
                    return;
                }
                if (fg[e.Row, e.Column] == null)
                {
                    //无效数据
                    return;
                }
                // The cell text is kept as the fallback original value; most branches below
                // replace it with the row property itself, formatted with InvariantCulture, so a
                // value of 12.5 is stored as "12.5" whatever the UI culture.
                blankText = fg[e.Row, e.Column].ToString(); //记录原值
                // Rows with RcjID -10 are read-only in every column.
                if (dic.RcjID == -10)
                {
                    e.Cancel = true;
                    return;
                }
                #region 如果不是单价没有锁定取消编辑
                var bdname = fg.Columns[e.Column].BoundPropertyName;
                // These four price columns need the IsXianXingJia setting switched on and an
                // unlocked row; if either fails, the edit is cancelled.
                if (bdname == StringTable.StringLookup.GetString(13506) || bdname == StringTable.StringLookup.GetString(13528) ||
                bdname == StringTable.StringLookup.GetString(13516) || bdname == StringTable.StringLookup.GetString(13540))
                {
                    if (GlobalZaoJia.gSet.UserDef.Basic.IsXianXingJia == false)
                    {
                        e.Cancel = true;
                        return;
                    }
                    if (dic.IsLock)
                    {
                        e.Cancel = true;
                        return;
                    }
                }
                // This column has no setting check, only the lock check.
                if (bdname == StringTable.StringLookup.GetString(108230))
                {
                    if (dic.IsLock)
                    {
                        e.Cancel = true;
                        return;
                    }
                }
                #endregion
                // When IsJiXieZuCheng is off, a row with RcjLb 3 and a nonzero RcjLbMx is
                // read-only in all columns.
                if (GlobalZaoJia.gSet.UserDef.Basic.IsJiXieZuCheng == false)
                {
                    if (dic.RcjLb == 3 && dic.RcjLbMx != 0)
                    {
                        e.Cancel = true;
                        return;
                    }
                }
                // Both flags are set before the column branches run, so they stay true even when a
                // branch below cancels the edit.
                IsNeedCallEdit = true;
                gongChengViewModel.DivisionAuxView.vm.IsNeedCallEdit = true;
                // Each branch snapshots its own property and builds one undo record; a column that
                // matches no branch keeps the cell-text snapshot and creates no record.
                if (bdname == StringTable.StringLookup.GetString(57400))
                {
                    blankText = dic.Bh;
                    // Plain fields use UndoRedoData, which captures the row together with
                    // gongChengViewModel.Dwgc_property.
                    cmd = new UndoRedoData(dic, Operate.Update, gongChengViewModel.Dwgc_property, false);
                }
                else if (bdname == StringTable.StringLookup.GetString(24462))
                {
                    blankText = dic.Mc;
                    cmd = new UndoRedoData(dic, Operate.Update, gongChengViewModel.Dwgc_property, false);
                }
                else if (bdname == StringTable.StringLookup.GetString(16070))
                {
                    blankText = dic.Dw;
                    cmd = new UndoRedoData(dic, Operate.Update, gongChengViewModel.Dwgc_property, false);
                }
                else if (bdname == StringTable.StringLookup.GetString(108230))
                {
                    blankText = dic.Dej.ToString(CultureInfo.InvariantCulture);
                    cmd = new UndoRedoData(dic, Operate.Update, gongChengViewModel.Dwgc_property, false);
                }
                else if (bdname == StringTable.StringLookup.GetString(13506))
                {
                    blankText = dic.Xxj.ToString(CultureInfo.InvariantCulture);
                    var xxprop2 = new List<string>();
                    xxprop2.Add(StringTable.StringLookup.GetString(13506));
                    // Editing Xxj records only the 13506 property, whereas the other three price
                    // columns below each record all four price properties.
                    cmdRcjHz = new UndoRedoRcjHz(ObjType.Dezc, dic, false, xxprop2, Operate.Update, dic);
                }
                else if (bdname == StringTable.StringLookup.GetString(13528))
                {
                    #region 单独的换算带费

                    blankText = dic.Hsdj.ToString(CultureInfo.InvariantCulture);
                    var xxprop = new List<string>();
                    xxprop.Add(StringTable.StringLookup.GetString(13506));
                    xxprop.Add(StringTable.StringLookup.GetString(13528));
                    xxprop.Add(StringTable.StringLookup.GetString(13516));
                    xxprop.Add(StringTable.StringLookup.GetString(13540));
                    cmdRcjHz = new UndoRedoRcjHz(ObjType.Dezc, dic, false, xxprop, Operate.Update, dic);
                    #endregion
                }
                else if (bdname == StringTable.StringLookup.GetString(13516))
                {
                    // Rows with RcjLbMx 2 show a message and refuse the edit.
                    if (dic.RcjLbMx == 2)//主材的调差不支持修改
                    {
                        MessageBox.Show(StringTable.StringLookup.GetString(130360), StringTable.StringLookup.GetString(13110), MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        e.Cancel = true;
                        return;
                    }
                    // Ordinal IndexOf == 0 checks whether Bh starts with the looked-up prefix;
                    // such rows show a message and are blocked.
                    if (dic.Bh.IndexOf(StringTable.StringLookup.GetString(48404), StringComparison.Ordinal) == 0)
                    {
                        MessageBox.Show(StringTable.StringLookup.GetString(130386), StringTable.StringLookup.GetString(13110), MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        //已经换算了不能编辑除税单价和价差
                        e.Cancel = true;
                        return;
                    }
                    #region 单独的换算带费
                    blankText = dic.Csdj.ToString(CultureInfo.InvariantCulture);
                    var xxprop3 = new List<string>();
                    xxprop3.Add(StringTable.StringLookup.GetString(13506));
                    xxprop3.Add(StringTable.StringLookup.GetString(13528));
                    xxprop3.Add(StringTable.StringLookup.GetString(13516));
                    xxprop3.Add(StringTable.StringLookup.GetString(13540));
                    cmdRcjHz = new UndoRedoRcjHz(ObjType.Dezc, dic, false, xxprop3, Operate.Update, dic);
                    #endregion
                }
                else if (bdname == StringTable.StringLookup.GetString(13540))
                {
                    // editWarningShown alternates on each begin-edit of this column: a prefixed Bh
                    // shows the message and sets the flag, and the next call only clears it.
                    // Either way the edit goes on rather than being cancelled.
                    if (!editWarningShown)
                    {
                        if (dic.Bh.IndexOf(StringTable.StringLookup.GetString(48404), StringComparison.Ordinal) == 0)
                        {
                            MessageBox.Show(StringTable.StringLookup.GetString(130414), StringTable.StringLookup.GetString(13110), MessageBoxButton.OK, MessageBoxImage.Asterisk);
                            editWarningShown = true;
                            // Editing is restarted on the grid right after the message box closes.
                            fg.StartEditing(false);
                        }
                    }
                    else
                    {
                        editWarningShown = false;
                    }
                    // Sjfl is snapshotted whether or not the warning was shown.
                    blankText = dic.Sjfl.ToString(CultureInfo.InvariantCulture);
                    var xxprop4 = new List<string>();
                    xxprop4.Add(StringTable.StringLookup.GetString(13506));
                    xxprop4.Add(StringTable.StringLookup.GetString(13528));
                    xxprop4.Add(StringTable.StringLookup.GetString(13516));
                    xxprop4.Add(StringTable.StringLookup.GetString(13540));
                    cmdRcjHz = new UndoRedoRcjHz(ObjType.Dezc, dic, false, xxprop4, Operate.Update, dic);
                }
                else if (bdname == StringTable.StringLookup.GetString(108240))
                {
                    blankText = dic.XiShu.ToString(CultureInfo.InvariantCulture);
                    cmd = new UndoRedoData(dic, Operate.Update, gongChengViewModel.Dwgc_property, false);
                }
                else if (bdname == StringTable.StringLookup.GetString(52372))
                {
                    blankText = dic.Sl.ToString(CultureInfo.InvariantCulture);
                    cmd = new UndoRedoData(dic, Operate.Update, gongChengViewModel.Dwgc_property, false);
                }
                else if (bdname == StringTable.StringLookup.GetString(108254))
                {
                    // RcjLbMx can be changed only when RcjLb is neither 1 nor 3 and, for RcjLb 2,
                    // the row is neither IsChaiFen nor IsFu. For example, RcjLb 2 with both flags
                    // false passes, and RcjLb 0 passes as well.
                    if (dic.RcjLb == 1 || dic.RcjLb == 3 || (dic.RcjLb == 2 && dic.IsChaiFen) || (dic.RcjLb == 2 && dic.IsFu))
                    {
                        e.Cancel = true;
                        return;
                    }
                    blankText = dic.RcjLbMx.ToString(CultureInfo.InvariantCulture);
                    cmd = new UndoRedoData(dic, Operate.Update, gongChengViewModel.Dwgc_property, false);
                }
            }
        }
    }
}
