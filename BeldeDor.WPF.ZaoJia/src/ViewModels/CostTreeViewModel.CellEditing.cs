/*
 * Handles cell editing and right-click selection for the C1FlexGrid price grids of the cost tree
 * view. ValidateCellEdit runs when an edit begins: it rejects locked rows and unsupported columns,
 * sets isEditing and stores the cell's current value as invariant text in lastCellText. Each
 * commit handler runs only while isEditing is set and clears it. It then compares the committed
 * value's text with lastCellText, so an unchanged value skips recalculation. A changed value goes
 * to GcDataArrange.UpdateRcjXxj for the first project in ListXmtree, sets hasChanges and repaints
 * the grid; the right-click handlers finish any open edit before the selection moves.
 */
using C1.WPF;
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.GcDatas;
using BeldeDor.WPF.ZaoJia.OperateViews;
using BeldeDor.WPF.ZaoJia.Views;
using BeldeDor.WPF.ZaoJia.Views.Dropdowns;
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public partial class CostTreeViewModel : ModelBase
    {
        /// <summary>
        /// Begin-edit handler. The sender must be a C1FlexGrid, and an out-of-range row or column
        /// index returns without cancelling the edit.
        /// </summary>
        private void ValidateCellEdit(object sender, CellEditEventArgs e)
        {
            var dg = sender as C1FlexGrid;
            if ((e.Row < 0) || e.Row >= dg.Rows.Count || e.Column < 0 || e.Column >= dg.Columns.Count) return;
            // Set before the row checks, so the commit that follows is treated as coming after a
            // validated begin even when the row has no StrcutRcjHz item.
            isEditing = true;
            var data = dg.Rows[e.Row].DataItem as StrcutRcjHz;
            if (data == null) return;
            // A locked record cannot be edited in any column.
            if (data.RcjHz.IsLock)
            {
                e.Cancel = true;
                return;
            }
            // The bound property name, not the column index, decides which value is saved; for
            // example, a cell showing Xxj 12.5 stores "12.5" in lastCellText.
            var boundName = dg.Columns[e.Column].BoundPropertyName;
            switch (boundName)
            {
                // No column of the labour grid is bound to fyslbh, fyslmc or fyslje; its commit
                // handler takes xxj alone.
                case "fyslbh": lastCellText = data.NewBh.ToString(CultureInfo.InvariantCulture);
                    break;
                case "fyslmc": lastCellText = data.NewMc.ToString(CultureInfo.InvariantCulture);
                    break;
                case "fyslje": lastCellText = data.NewDw.ToString(CultureInfo.InvariantCulture);
                    break;
                case "xxj": lastCellText = data.RcjHz.Xxj.ToString(CultureInfo.InvariantCulture);
                    break;
                // Every other column is read-only here, so its edit is cancelled before anything
                // is stored.
                default:
                    e.Cancel = true;
                    return;
            }

        }

        /// <summary>
        /// Commit handler for the main price grid. It recalculates the record through UpdateRcjXxj,
        /// marks the project as changed, repaints the grid and recolours the row.
        /// </summary>
        private void CommitCellEdit(object sender, CellEditEventArgs e)
        {
            // A commit with no validated begin is cancelled. Clearing the flag here means each
            // begin allows one commit only.
            if (!isEditing)
            {
                e.Cancel = true; return;
            }
            else isEditing = false;
            var dg = sender as C1FlexGrid;
            if ((e.Row < 0) || e.Row >= dg.Rows.Count || e.Column < 0 || e.Column >= dg.Columns.Count) return;
            var data = dg.Rows[e.Row].DataItem as StrcutRcjHz;
            var boundName = dg.Columns[e.Column].BoundPropertyName;
            switch (boundName)
            {
                case "xxj":
                    // Both sides use invariant formatting, so re-entering 12.5 over 12.5 compares
                    // "12.5" with "12.5" and returns with no recalculation and no repaint.
                    if (data.RcjHz.Xxj.ToString(CultureInfo.InvariantCulture) == lastCellText) return;
                    // The ProjectDataType argument tells UpdateRcjXxj which price field changed.
                    // The first tree node supplies both the project and the unit project.
                    GcDataArrange.UpdateRcjXxj(ListXmtree[0].Xmpro, ListXmtree[0].UnitProject, data.RcjHz,
                        GcDataArrange.ProjectDataType.Xxz);
                    hasChanges = true;
                    break;
                case "RcjHz.Csdj":
                    if (data.RcjHz.Csdj.ToString(CultureInfo.InvariantCulture) == lastCellText) return;
                    GcDataArrange.UpdateRcjXxj(ListXmtree[0].Xmpro, ListXmtree[0].UnitProject, data.RcjHz,
                        GcDataArrange.ProjectDataType.Csdj);
                    hasChanges = true;
                    break;
                case "RcjHz.Hsdj":
                    if (data.RcjHz.Hsdj.ToString(CultureInfo.InvariantCulture) == lastCellText) return;
                    GcDataArrange.UpdateRcjXxj(ListXmtree[0].Xmpro, ListXmtree[0].UnitProject, data.RcjHz,
                        GcDataArrange.ProjectDataType.Hsdj);
                    hasChanges = true;
                    break;
                case "RcjHz.Sjfl":
                    if (data.RcjHz.Sjfl.ToString(CultureInfo.InvariantCulture) == lastCellText) return;
                    // The prompt asks whether the market-price change should also carry into the
                    // daily material price. Yes recalculates the row as Csdj, and No recalculates
                    // it as Hsdj.
                    if (MessageBox.Show("调整后市场价的变化是否统一到日材价中，选择“是”将日材价将按此次市场价的调整值变化 ；选择“否”将日材价保持不变仅调整市场价？","询问", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                    {
                        GcDataArrange.UpdateRcjXxj(ListXmtree[0].Xmpro,ListXmtree[0].UnitProject, data.RcjHz, GcDataArrange.ProjectDataType.Csdj);
                    }
                    else
                    {
                        GcDataArrange.UpdateRcjXxj(ListXmtree[0].Xmpro, ListXmtree[0].UnitProject, data.RcjHz, GcDataArrange.ProjectDataType.Hsdj);
                    }
                    hasChanges = true;
                    break;
                default:
                    return;
            }
            // Repaints the grid so the values recalculated by UpdateRcjXxj show without rebinding
            // the rows.
            dg.Invalidate();
            // The row colour comes from the view.dg_cl row at the same index, whichever grid
            // raised the event.
            OperateView.SetOneRowColor(data, view.dg_cl.Rows[e.Row]);
        }
        /// <summary>
        /// Same as CommitCellEdit, except RcjHz.Sjfl is written as Wz without asking, and the row
        /// colour is not refreshed.
        /// </summary>
        private void CommitCellEditSilently(object sender, CellEditEventArgs e)
        {
            if (!isEditing)
            {
                e.Cancel = true; return;
            }
            else isEditing = false;
            var dg = sender as C1FlexGrid;
            if ((e.Row < 0) || e.Row >= dg.Rows.Count || e.Column < 0 || e.Column >= dg.Columns.Count) return;
            var data = dg.Rows[e.Row].DataItem as StrcutRcjHz;
            var boundName = dg.Columns[e.Column].BoundPropertyName;
            switch (boundName)
            {
                case "xxj":
                    if (data.RcjHz.Xxj.ToString(CultureInfo.InvariantCulture) == lastCellText) return;
                    GcDataArrange.UpdateRcjXxj(ListXmtree[0].Xmpro, ListXmtree[0].UnitProject, data.RcjHz,
                        GcDataArrange.ProjectDataType.Xxz);
                    hasChanges = true;
                    break;
                case "RcjHz.Csdj":
                    if (data.RcjHz.Csdj.ToString(CultureInfo.InvariantCulture) == lastCellText) return;
                    GcDataArrange.UpdateRcjXxj(ListXmtree[0].Xmpro, ListXmtree[0].UnitProject, data.RcjHz,
                        GcDataArrange.ProjectDataType.Csdj);
                    hasChanges = true;
                    break;
                case "RcjHz.Hsdj":
                    if (data.RcjHz.Hsdj.ToString(CultureInfo.InvariantCulture) == lastCellText) return;
                    GcDataArrange.UpdateRcjXxj(ListXmtree[0].Xmpro, ListXmtree[0].UnitProject, data.RcjHz,
                        GcDataArrange.ProjectDataType.Hsdj);
                    hasChanges = true;
                    break;
                case "RcjHz.Sjfl":
                    // Unlike CommitCellEdit, there is no prompt here: the change is always passed
                    // as Wz.
                    if (data.RcjHz.Sjfl.ToString(CultureInfo.InvariantCulture) == lastCellText) return;
                    hasChanges = true;
                    GcDataArrange.UpdateRcjXxj(ListXmtree[0].Xmpro, ListXmtree[0].UnitProject, data.RcjHz,
                        GcDataArrange.ProjectDataType.Wz);
                    break;
                default:
                    return;
            }
            dg.Invalidate();
        }

        /// <summary>
        /// Commit handler for grids whose only editable price is xxj. Any other column returns
        /// without setting hasChanges or repainting.
        /// </summary>
        private void CommitBasePriceEdit(object sender, CellEditEventArgs e)
        {
            if (!isEditing)
            {
                e.Cancel = true; return;
            }
            else isEditing = false;
            var dg = sender as C1FlexGrid;
            if ((e.Row < 0) || e.Row >= dg.Rows.Count || e.Column < 0 || e.Column >= dg.Columns.Count) return;
            var data = dg.Rows[e.Row].DataItem as StrcutRcjHz;
            var boundName = dg.Columns[e.Column].BoundPropertyName;
            switch (boundName)
            {
                case "xxj":
                    if (data.RcjHz.Xxj.ToString(CultureInfo.InvariantCulture) == lastCellText) return;
                    GcDataArrange.UpdateRcjXxj(ListXmtree[0].Xmpro, ListXmtree[0].UnitProject, data.RcjHz,
                        GcDataArrange.ProjectDataType.Xxz);
                    hasChanges = true;
                    break;
                default:
                    return;
            }
            dg.Invalidate();
        }
        /// <summary>
        /// Has the same body as CommitBasePriceEdit, so either one can serve as a grid's commit
        /// handler.
        /// </summary>
        private void CommitBasePriceEditCopy(object sender, CellEditEventArgs e)
        {
            if (!isEditing)
            {
                e.Cancel = true; return;
            }
            else isEditing = false;
            var dg = sender as C1FlexGrid;
            if ((e.Row < 0) || e.Row >= dg.Rows.Count || e.Column < 0 || e.Column >= dg.Columns.Count) return;
            var data = dg.Rows[e.Row].DataItem as StrcutRcjHz;
            var boundName = dg.Columns[e.Column].BoundPropertyName;
            switch (boundName)
            {
                case "xxj":
                    if (data.RcjHz.Xxj.ToString(CultureInfo.InvariantCulture) == lastCellText) return;
                    GcDataArrange.UpdateRcjXxj(ListXmtree[0].Xmpro, ListXmtree[0].UnitProject, data.RcjHz,
                        GcDataArrange.ProjectDataType.Xxz);
                    hasChanges = true;
                    break;
                default:
                    return;
            }
            dg.Invalidate();
        }

        /// <summary>
        /// Right-click handler. FinishEditing runs first so that a pending edit is committed
        /// through the handlers above before the selection can change.
        /// </summary>
        private void RightClickSelectRow(object sender, MouseButtonEventArgs e)
        {
            var dg = sender as C1FlexGrid;
            dg.FinishEditing();
            // Does nothing when there is no current selection, and a multi-row selection is kept
            // rather than collapsed by the right-click.
            if (dg.Selection.Row < 0) return;
            if (dg.SelectedItems.Count > 1) return;
            e.MouseRightSelectRow(dg); 
        }

        private void RightClickSelectRowCopy(object sender, MouseButtonEventArgs e)
        {
            var dg = sender as C1FlexGrid;
            dg.FinishEditing();
            if (dg.Selection.Row < 0) return;
            if (dg.SelectedItems.Count > 1) return;
            e.MouseRightSelectRow(dg); 
        }

        private void RightClickSelectRowAlt(object sender, MouseButtonEventArgs e)
        {
            var dg = sender as C1FlexGrid;
            dg.FinishEditing();
            if (dg.Selection.Row < 0) return;
            if (dg.SelectedItems.Count > 1) return;
            e.MouseRightSelectRow(dg); 
        }

        /// <summary>
        /// Finishes editing on the sender, but checks and selects rows on view.dg_rg whichever grid
        /// raised the event.
        /// </summary>
        private void RightClickSelectRowRoutes(object sender, MouseButtonEventArgs e)
        {
            var dg = sender as C1FlexGrid;
            dg.FinishEditing();
            if (view.dg_rg.Selection.Row < 0) return;
            if (view.dg_rg.SelectedItems.Count > 1) return;
            e.MouseRightSelectRow(view.dg_rg); 
        }


        private void OnCloseClicked(object sender, RoutedEventArgs e)
        {
            view.Close();
        }
        /// <summary>
        /// Sets every row of view.dg_jxcl visible; this method only shows rows and never hides any.
        /// </summary>
        public void XianShiJxylf()
        {
            foreach (var t in view.dg_jxcl.Rows)
            {
                t.Visible = true;
            }
        }

        /// <summary>
        /// Reloads the data by calling the OnScaleItemsClick handler directly, passing null for
        /// both its sender and its event arguments.
        /// </summary>
        public void ReloadData()
        {
            OnScaleItemsClick(null, null);
        }
    }
}
