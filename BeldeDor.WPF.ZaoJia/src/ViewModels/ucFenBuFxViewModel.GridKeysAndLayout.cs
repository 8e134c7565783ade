/*
 * Handles keyboard and mouse input for this view model's C1FlexGrid and saves that grid's column
 * layout to an XML file. OnGridKeyDown runs three switches in turn: Ctrl combinations, then Alt
 * combinations, then the bare key. A Ctrl or Alt case that ends with break still reaches the later
 * switches, while a case that returns stops there. Most editing shortcuts are skipped while
 * IsNeedCallEdit is true. Enter moves the selection across editable columns and down to the next
 * row, using SelectedItem's position in ListZhys as the grid row. Both committed cell edits and
 * layout changes rewrite the saved column list through SaveGridLayout.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Shapes;
using C1.WPF;
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using BeldeDor.WPF.ZaoJia.Common.Extensions;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public partial class ucFenBuFxViewModel : ModelBase, IDisposable
    {
        #region ====Flexgrid相关==========
        /// <summary>
        /// 按键盘事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnGridKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // The sender is cast to the grid, but only the Return and Down cases below use it.
            var comp = sender as C1FlexGrid;

            //CTRL组合键
            if (e.KeyboardDevice.IsKeyDown(Key.LeftCtrl) || e.KeyboardDevice.IsKeyDown(Key.RightCtrl))
            {
                // Each Ctrl shortcut is skipped while IsNeedCallEdit is true. Only Ctrl+C returns,
                // and the other cases break, so control continues into the Alt and plain-key
                // switches, where C, V, X, Q and F match no case.
                switch (e.Key)
                {
                    case Key.C:
                        // While editing, the handler returns without setting e.Handled, which
                        // leaves Ctrl+C to the grid or its cell editor and also skips the later
                        // switches.
                        if (IsNeedCallEdit) return;
                        this.CopyYss();
                        e.Handled = true;
                        return;
                    case Key.V:
                        // Unlike Ctrl+C, a blocked Ctrl+V breaks instead of returning, so the Alt
                        // and plain-key switches still run.
                        if (IsNeedCallEdit) break;
                        this.PasteCopiedItems();
                        e.Handled = true;
                        break;
                    case Key.X:
                        if (IsNeedCallEdit) break;
                        this.CutYss();
                        e.Handled = true;
                        break;
                    case Key.Q:
                        if (IsNeedCallEdit) break;
                        this.ShowBatchApplyDialog();
                        e.Handled = true;
                        break;
                    case Key.F:
                        if (IsNeedCallEdit) break;
                        this.ShowCustomCheck();
                        e.Handled = true;
                        break;
                    default:

                        break;
                }
            }

            //ALT组合键
            if (e.KeyboardDevice.IsKeyDown(Key.LeftAlt) || e.KeyboardDevice.IsKeyDown(Key.RightAlt))
            {
                // With Alt held, WPF reports the key as Key.System and puts the real key in
                // SystemKey, so the real key is recovered before the digits and arrows are
                // matched.
                var key = e.Key;
                if (key == Key.System)
                    key = e.SystemKey;

                switch (key)
                {
                    // Alt+0 to Alt+5 pass the digit to ExpandToLevel as the level, so Alt+2 calls
                    // ExpandToLevel(2). These shortcuts are not blocked by IsNeedCallEdit.
                    case Key.D0:

                        this.ExpandToLevel(0);
                        e.Handled = true;
                        return;
                    case Key.D1:
                        this.ExpandToLevel(1);
                        e.Handled = true;
                        return;
                    case Key.D2:

                        this.ExpandToLevel(2);
                        e.Handled = true;
                        return;
                    case Key.D3:
                        this.ExpandToLevel(3);
                        e.Handled = true;
                        return;
                    case Key.D4:
                        this.ExpandToLevel(4);
                        e.Handled = true;
                        return;
                    case Key.D5:
                        this.ExpandToLevel(5);
                        e.Handled = true;
                        return;
                    // Alt+Up collapses SelectedItem and Alt+Down expands it. Alt+Down breaks
                    // rather than returning, but e.Key is Key.System at that point, so the plain
                    // Down case below does not match.
                    case Key.Up:
                        SetItemExpanded(SelectedItem, false);
                        e.Handled = true;
                        return;
                    case Key.Down:
                        SetItemExpanded(SelectedItem, true);
                        e.Handled = true;
                        break;
                    default:

                        break;
                }
            }

            //普通键
            switch (e.Key)
            {
                // F4, F5, F6, F7, F12 and Delete check no modifier keys, so they also fire with
                // Ctrl or Alt held. All of them are skipped while IsNeedCallEdit is true, and none
                // of them sets e.Handled. F7 calls RunMenuAction(2).
                case Key.F4://行前插入空行
                    if (IsNeedCallEdit) break;
                    this.InsertForwardEmpty();
                    break;
                case Key.F5://行后插入空行
                    if (IsNeedCallEdit) break;
                    this.InsertBackwardEmpty();
                    break;
                case Key.F6://增加空行
                    if (IsNeedCallEdit) break;
                    this.AddOneEmpty();
                    break;
                case Key.F7:
                    if (IsNeedCallEdit) break;
                    this.RunMenuAction(2);
                    break;
                case Key.F12:
                case Key.Delete://清空
                    if (IsNeedCallEdit) break;
                    this.DeleteYss();
                    break;
                case Key.Return://回车键
                    // Enter moves the selection to the next cell to fill in. Nothing happens on an
                    // empty grid or when no row is selected, and e.Handled is never set in this
                    // case.
                    if (comp.Rows.Count != 0)
                    {


                        if (comp.Selection.Row == -1) return;
                        // The row's data item is cast to CostItem3 and used directly, so rows
                        // reached here are expected to hold CostItem3 items. The bound property
                        // name of the current column chooses where the cursor goes next.
                        var item = comp.Rows[comp.Selection.Row].DataItem as CostItem3;
                        var StrdType = comp.Columns[comp.Selection.Column].BoundPropertyName;
                        // This first branch covers every row except an Fbfx item when IsDuLiFei is
                        // on. That combination takes the else branch, which routes Enter from Mc
                        // through glfjs and then glf before moving to the next row.
                        if (item.Zmlb != LibEnum.XmlbEnum.YSZMXM_Fbfx || !GlobalZaoJia.gSet.UserDef.Basic.IsDuLiFei)
                        {

                            switch (StrdType)
                            {
                                case "Mc":
                                    // From Mc, when IsDuLiFei is on and SelectedItem.Bh starts
                                    // with F (case ignored), the cursor jumps to the glfjs column.
                                    // Otherwise it goes to gl if visible, else to Glfje if
                                    // visible, and falls back to Gl. Columns here are looked up by
                                    // key.
                                    if (SelectedItem.Bh.ToUpper().Left(1) == "F" && GlobalZaoJia.gSet.UserDef.Basic.IsDuLiFei)
                                    {
                                        comp.Select(comp.Selection.Row, comp.Columns["glfjs"].Index, true);
                                        comp.Focus();
                                        break;
                                    }
                                    else if (comp.Columns["gl"].Visible)
                                    {
                                        comp.Select(comp.Selection.Row, comp.Columns["gl"].Index, true);
                                    }
                                    else if (comp.Columns["Glfje"].Visible)
                                    {
                                        comp.Select(comp.Selection.Row, comp.Columns["Glfje"].Index, true);
                                    }
                                    else
                                    {
                                        comp.Select(comp.Selection.Row, comp.Columns["Gl"].Index, true);
                                    }
                                    comp.Focus();
                                    break;
                                case "Gl":
                                case "Glfje":
                                case "Glfjs":
                                    // The edit is committed first, then the IndexNo cell of the
                                    // next row is selected. On the last item of ListZhys the
                                    // selection stays where it is. The item's index in ListZhys is
                                    // used as the grid row index, so list order must match row
                                    // order. For example, SelectedItem at index 3 of 10 moves to
                                    // row 4.
                                    comp.FinishEditing(false);
                                    if (ListZhys.IndexOf(SelectedItem) == ListZhys.Count - 1)
                                    {

                                    }
                                    else
                                    {
                                        var index = ListZhys.IndexOf(SelectedItem);
                                        comp.Select(index + 1, comp.Columns["IndexNo"].Index, true);
                                    }
                                    comp.Focus();
                                    break;
                                // Behaves like the quantity columns above, except that the grid is
                                // not refocused afterwards.
                                case "Rgf":
                                case "Cllbf":
                                    comp.FinishEditing(false);
                                    if (ListZhys.IndexOf(SelectedItem) == ListZhys.Count - 1)
                                    {

                                    }
                                    else
                                    {
                                        var index = ListZhys.IndexOf(SelectedItem);
                                        comp.Select(index + 1, comp.Columns["IndexNo"].Index, true);
                                    }
                                    break;
                                default:
                                    comp.FinishEditing(false);
                                    // For any other column at the last column, the next row's
                                    // IndexNo cell is selected unless this is the last row.
                                    // Otherwise the first visible, editable column to the right is
                                    // chosen. For example, from column 4 with column 5 read-only
                                    // and column 6 hidden, column 7 is selected. If no such column
                                    // exists, the selection wraps to the next row's IndexNo cell.
                                    if (comp.Selection.Column == comp.Columns.Count - 1)
                                    {
                                        if (comp.Selection.Row == comp.Rows.Count - 1)
                                        {

                                        }
                                        else
                                        {
                                            comp.Select(comp.Selection.Row + 1, comp.Columns["IndexNo"].Index, true);
                                        }
                                    }
                                    else
                                    {
                                        bool hasOne = false;
                                        for (int i = comp.Selection.Column + 1; i < comp.Columns.Count; i++)
                                        {
                                            if (comp.Columns[i].Visible && !comp.Columns[i].IsReadOnly)
                                            {
                                                comp.Select(comp.Selection.Row, i, true);
                                                hasOne = true;
                                                break;
                                            }
                                        }
                                        if (!hasOne)
                                        {
                                            if (comp.Selection.Row == comp.Rows.Count - 1)
                                            {

                                            }
                                            else
                                            {
                                                comp.Select(comp.Selection.Row + 1, comp.Columns["IndexNo"].Index, true);
                                            }
                                        }
                                    }
                                    comp.Focus();
                                    break;
                            }
                        }
                        else
                        {
                            switch (StrdType)
                            {
                                case "Mc":
                                    // In this branch Mc goes to glfjs and the quantity columns go
                                    // to glf without committing the edit first. Only the Glf and
                                    // default cases call FinishEditing.
                                    comp.Select(comp.Selection.Row, comp.Columns["glfjs"].Index, true);
                                    break;
                                case "Gl":
                                case "Glfje":
                                case "Glfjs":
                                    comp.Select(comp.Selection.Row, comp.Columns["glf"].Index, true);
                                    break;
                                case "Glf":
                                    // On the last item, Glf only commits the edit. Otherwise it
                                    // moves to the next row's IndexNo cell.
                                    if (ListZhys.IndexOf(SelectedItem) == ListZhys.Count - 1)
                                    {
                                        comp.FinishEditing(false);
                                    }
                                    else
                                    {
                                        var index = ListZhys.IndexOf(SelectedItem);
                                        comp.Select(index + 1, comp.Columns["IndexNo"].Index, true);
                                    }
                                    break;
                                default:
                                    // Uses the same scan for the next visible, editable column as
                                    // the default case of the first branch.
                                    comp.FinishEditing(false);
                                    if (comp.Selection.Column == comp.Columns.Count - 1)
                                    {
                                        if (comp.Selection.Row == comp.Rows.Count - 1)
                                        {

                                        }
                                        else
                                        {
                                            comp.Select(comp.Selection.Row + 1, comp.Columns["IndexNo"].Index, true);
                                        }
                                    }
                                    else
                                    {
                                        bool hasOne = false;
                                        for (int i = comp.Selection.Column + 1; i < comp.Columns.Count; i++)
                                        {
                                            if (comp.Columns[i].Visible && !comp.Columns[i].IsReadOnly)
                                            {
                                                comp.Select(comp.Selection.Row, i, true);
                                                hasOne = true;
                                                break;
                                            }
                                        }
                                        if (!hasOne)
                                        {
                                            if (comp.Selection.Row == comp.Rows.Count - 1)
                                            {

                                            }
                                            else
                                            {
                                                comp.Select(comp.Selection.Row + 1, comp.Columns["IndexNo"].Index, true);
                                            }
                                        }
                                    }
                                    break;
                            }
                            // Focus is restored once, after whichever case of this branch ran.
                            comp.Focus();
                        }
                    }
                    break;
                case Key.Down://下移选中

                    // Outside edit mode, Down on the last item does nothing here. In every other
                    // non-editing case the key is left to the grid's own handling.
                    if (!IsNeedCallEdit && ListZhys.IndexOf(SelectedItem) == ListZhys.Count - 1) break;
                    if (IsNeedCallEdit)
                    {
                        // While editing a Glfjs, Gl or Glfje cell, Down moves to the same column
                        // one row lower and marks the key handled. Other columns, and the last
                        // row, are left to the grid. The bound is ListZhys.Count - 1, so with 10
                        // items this works from rows 0 to 8.
                        if (comp.Selection.Row < ListZhys.Count - 1)
                        {
                            var tempFzm = comp.Columns[comp.Selection.Column].BoundPropertyName;
                            switch (tempFzm)
                            {
                                case "Glfjs":
                                case "Gl":
                                case "Glfje":
                                    comp.Select(comp.Selection.Row + 1, comp.Selection.Column, true);
                                    comp.Focus();
                                    e.Handled = true;
                                    break;
                                default:

                                    break;
                            }
                        }
                        break;
                    }
                    else
                    {

                        break;
                    }


            }
        }

        /// <summary>
        /// 右键选中行  禁止用鼠标选择多行
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnGridRightMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Any pending edit is committed before the selection can change.
            var comp = sender as C1FlexGrid;
            comp.FinishEditing();
            if (comp.Selection.Row < 0) return;
            // With no selection, or with several items already selected, the method returns and
            // the current selection is left unchanged.
            if (comp.SelectedItems.Count > 1) return;
            // Otherwise the grid is passed to the MouseRightSelectRow extension, and
            // UpdatePasteState runs afterwards for the resulting selection.
            e.MouseRightSelectRow(comp);
            UpdatePasteState();
        }

        private void OnGridCellEdited(object sender, C1.WPF.FlexGrid.CellRangeEventArgs e)
        {

            // Every committed cell edit rewrites the whole saved layout, just as a layout change
            // does.
            SaveGridLayout(sender as C1FlexGrid);
        }

        private void OnGridLayoutChanged(object sender, C1.WPF.FlexGrid.CellRangeEventArgs e)
        {

            SaveGridLayout(sender as C1FlexGrid);
        }

        /// <summary>
        /// 保存至xml列信息记录文件里
        /// </summary>
        /// <param name="comp"></param>
        private void SaveGridLayout(C1FlexGrid comp)
        {
            try
            {
                // The file sits in DirHelper.DataDir. xN01 is its /Home/Format node, which
                // receives the new columns element.
                var strFile = System.IO.Path.Combine(DirHelper.DataDir, "FbfxColumn.xml");
                XmlHelper xh = new XmlHelper(strFile, false);
                System.Xml.XmlElement xN01 = xh.GetNode("/Home/Format") as System.Xml.XmlElement;
                //删除原来的
                System.Xml.XmlElement xEle5 = xh.GetNode("/Home/Format/columns") as System.Xml.XmlElement;
                // Any existing columns node is removed first, so each save replaces the list
                // instead of adding a second one beside it.
                if (xEle5 != null)
                {
                    xh.Delete("/Home/Format/columns", "");
                }
                System.Xml.XmlElement xN15 = xh.CreateElement(xN01, "columns");
                System.Xml.XmlElement xN115 = xN15;
                // Writes one col element per grid column, in the grid's current column order,
                // holding the bound property name, the column index and the width as text.
                foreach (var col in comp.Columns)
                {
                    var tempCol = xh.CreateElement(xN115, "col");
                    tempCol.SetAttribute("prop", col.BoundPropertyName);
                    tempCol.SetAttribute("index", col.Index.ToString());
                    tempCol.SetAttribute("width", col.Width.ToString());
                }

                xh.save(false);
                xh = null;
            }
            catch (Exception)
            {
                // Any exception while loading, changing or saving the file is only logged. The
                // layout is then left unsaved, and the exception does not propagate out of the
                // grid event.
                GlobalZaoJia.WriteLog("保存FbfxColumn.xml文件出错！所在方法：SaveColumnToXml of VM;");
            }
        }
        #endregion

    }
}
