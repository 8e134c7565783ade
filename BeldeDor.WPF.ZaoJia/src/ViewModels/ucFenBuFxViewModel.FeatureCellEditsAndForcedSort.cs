/*
 * Handles cell edits in two grids: one of work-content entries and one of item-feature entries. It
 * also appends cost items to ListZhys in a fixed order. Each BeginningEdit handler stores the
 * pre-edit value in blankText, sets IsNeedCallEdit and builds the undo command in cmd. The
 * matching CellEditEnded handler then checks the flag and compares against blankText. When the
 * value changed, it rebuilds the summary text, saves the new state into cmd and pushes it to the
 * undo/redo list. The feature grid also shares IsNeedCallEdit and isedit with the auxiliary
 * division view model, so the two grids' begin and end handlers must run as a pair.
 */
using ActiproSoftware.Windows.Extensions;
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.DbDatas;
using BeldeDor.WPF.ZaoJia.Models.UndoRedos;
using BeldeDor.WPF.ZaoJia.GcDatas;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.RegularExpressions;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public partial class ucFenBuFxViewModel : ModelBase, IDisposable
    {
        /// <summary>
        /// Finishes an edit in the work-content grid. It compares the committed value with
        /// blankText, as captured by dg_gznr_BeginningEdit, and records an undo step labelled by
        /// column only when the value changed.
        /// </summary>
        public void dg_gznr_CellEditEnded(object sender, CellEditEventArgs e)
        {
            var undoText = string.Empty;
            // The flag is set only by dg_gznr_BeginningEdit. An end event without a matching begin
            // is rejected here.
            if (IsNeedCallEdit == false)
            {
                e.Cancel = true;
                return;
            }
            // Clearing the flag before any other check means a repeated end event for the same
            // edit is turned away by the test above.
            IsNeedCallEdit = false;

            var location = sender as C1FlexGrid;
            if (e.Row >= location.Rows.Count || e.Row < 0) return;
            if (e.Column >= location.Columns.Count || e.Column < 0) return;

            // If the cell text still equals the pre-edit text, nothing is recorded and cmd is left
            // unsaved.
            if (location[e.Row, e.Column].ToString().Equals(blankText)) return;
            var m_mode = location.Rows[e.Row].DataItem as WorkContentEntry;
            var col = location.Columns[e.Column].BoundPropertyName;
            // Only Gznr, IsHuan and IsShow produce an undo step. Any other bound column returns
            // without touching cmd.
            switch (col)
            {
                case "Gznr":
                    if (m_mode.Gznr == blankText)
                    {
                        return;
                    }
                    undoText = "设置工作内容";
                    break;
                case "IsHuan":
                    if (m_mode.IsHuan.ToString() == blankText)
                    {
                        return;
                    }
                    undoText = "设置是否换算";
                    break;
                case "IsShow":
                    if (m_mode.IsShow.ToString() == blankText)
                    {
                        return;
                    }
                    undoText = "设置表内序号";
                    break;
                default:
                    return;
            }
            // The work-content text is rebuilt only when Gznr is non-empty. Clearing Gznr still
            // records the undo step below.
            if (m_mode.Gznr != "")
            {
                BuildGznrText();
            }

            // SaveNewState stores the after-edit state in the command that BeginningEdit built
            // from the entry and SelectedItem. Skipping it would push a command without the new
            // values.
            cmd.SaveNewState();
            gongChengViewModel.Dwgc_property.ur.InsertInUnDoRedo(cmd, undoText);
        }

        /// <summary>
        /// Starts an edit in the work-content grid. It refuses the edit when no item is selected in
        /// the auxiliary view, or when the selected item is a little item with features disabled.
        /// Otherwise it captures the old value and opens the undo command.
        /// </summary>
        public void dg_gznr_BeginningEdit(object sender, CellEditEventArgs e)
        {

            if (gongChengViewModel.DivisionAuxView.vm.SelQdZhys == null)
            {
                e.Cancel = true;
                return;
            }

            if (SelectedItem != null && SelectedItem.IsLittleQd(false) && !SelectedItem.QdtzEnable)
            {
                e.Cancel = true;
                return;
            }


            var location = sender as C1FlexGrid;
            if (e.Row >= location.Rows.Count || e.Row < 0) return;
            if (e.Column >= location.Columns.Count || e.Column < 0) return;
            if (e.Row == -1) return;
            var m_oj = location.Rows[e.Row].DataItem as WorkContentEntry;
            if (m_oj == null)
            {
                return;
            }

            if (location[e.Row, e.Column] == null)
            {
                return;
            }

            // This generic cell text is the fallback for unlisted columns. The three known columns
            // overwrite it below with the model's own value.
            blankText = location[e.Row, e.Column].ToString();

            var col = location.Columns[e.Column].BoundPropertyName;

            // The flag is set for every column that gets past the checks above, including ones the
            // switch ignores. The end handler then clears it and returns at its default case.
            IsNeedCallEdit = true;

            switch (col)
            {
                case "Gznr":
                    blankText = m_oj.Gznr;
                    // Each edited column creates a new command for the entry being edited.
                    cmd = new UndoRedoData(m_oj, Operate.edit, gongChengViewModel.Dwgc_property);
                    cmd.AddData(SelectedItem, Operate.edit);
                    break;
                case "IsHuan":
                    blankText = m_oj.IsHuan.ToString();
                    cmd = new UndoRedoData(m_oj, Operate.edit, gongChengViewModel.Dwgc_property);
                    cmd.AddData(SelectedItem, Operate.edit);
                    break;
                case "IsShow":
                    blankText = m_oj.IsShow.ToString();
                    cmd = new UndoRedoData(m_oj, Operate.edit, gongChengViewModel.Dwgc_property);
                    cmd.AddData(SelectedItem, Operate.edit);
                    break;
                default:

                    break;
            }
        }

        /// <summary>
        /// Finishes an edit in the item-feature grid. For XmtzMs it may also store the new
        /// description in the "bzl" database before recording the undo step.
        /// </summary>
        public void dg_qdtz_CellEditEnded(object sender, CellEditEventArgs e)
        {
            // While the auxiliary view reports isedit, the edit is handled there. Only the flag is
            // cleared, and no undo step is recorded.
            if (gongChengViewModel.DivisionAuxView.vm.isedit == true)
            {
                IsNeedCallEdit = false;
                return;
            }

            if (IsNeedCallEdit == false)
            {
                e.Cancel = true;
                return;
            }
            IsNeedCallEdit = false;
            // The auxiliary view's flag is cleared as well, because dg_qdtz_BeginningEdit set both
            // flags together.
            gongChengViewModel.DivisionAuxView.vm.IsNeedCallEdit = false;

            string undoText = string.Empty;
            var location = sender as C1FlexGrid;
            if (e.Row >= location.Rows.Count || e.Row < 0) return;
            if (e.Column >= location.Columns.Count || e.Column < 0) return;
            if (location[e.Row, e.Column].ToString().Equals(blankText)) return;
            var m_mode = location.Rows[e.Row].DataItem as ListItemEntry;
            var col = location.Columns[e.Column].BoundPropertyName;
            switch (col)
            {
                case "Xmtz":
                    if (m_mode.Xmtz == blankText)
                    {
                        return;
                    }
                    undoText = "设置项目特征";
                    break;
                case "XmtzMs":
                    if (m_mode.XmtzMs == blankText)
                    {
                        return;
                    }

                    // A new description is saved only when both feature and description are
                    // non-empty.
                    if (m_mode.Xmtz != "" && m_mode.XmtzMs != "")
                    {
                        // The existing-row lookup uses the first nine characters of the selected
                        // item's Bh.
                        var a = DbEntrance.getInstance().GetOneXmtzms<ZaoJia_Qd_Xmtzms>("bzl", SelectedItem.Bh.Left(9), m_mode.Xmtz, m_mode.XmtzMs);
                        if (!a.Any())
                        {
                            // When no row was found, a row is inserted with bound SQLite
                            // parameters. Its Qdbh comes from TrimToCodeLength, not from the plain
                            // nine-character cut used in the lookup.
                            DbEntrance.getInstance().SetQdSqlExcute("bzl", "insert into Qd(Qdbh,XmTz,XmtzMS) values(@Qdbh,@XmTz,@XmtzMS)",
                                new System.Data.SQLite.SQLiteParameter("@Qdbh", TrimToCodeLength(SelectedItem.Bh)),
                                new System.Data.SQLite.SQLiteParameter("@XmTz", m_mode.Xmtz),
                                new System.Data.SQLite.SQLiteParameter("@XmtzMS", m_mode.XmtzMs));
                        }
                    }
                    
                    
                    undoText = "设置项目特征描述";
                    break;
                case "IsHuan":
                    if (m_mode.IsHuan.ToString() == blankText)
                    {
                        return;
                    }
                    undoText = "设置是否换算";
                    break;
                case "IsShow":
                    if (m_mode.IsShow.ToString() == blankText)
                    {
                        return;
                    }
                    undoText = "设置表内序号";
                    break;
                default:
                    return;
            }

            // The feature text is rebuilt when either field is non-empty, so clearing only one of
            // them still refreshes it.
            if (m_mode.Xmtz != "" || m_mode.XmtzMs != "")
            {
                BuildXmtzText();
            }
            cmd.SaveNewState();
            gongChengViewModel.Dwgc_property.ur.InsertInUnDoRedo(cmd, undoText);
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL literal. Null comes
        /// back as null.
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Drops a single trailing "0" and then cuts the code to nine characters. For example, a
        /// ten-character code ending in "0" becomes nine characters by the first step, and Left(9)
        /// keeps all of them.
        /// </summary>
        private string TrimToCodeLength(string a)
        {
            if (a.Right(1) == "0")
            {
                a = a.Left(a.Length - 1);
            }
            return a.Left(9);
        }

        /// <summary>
        /// Starts an edit in the item-feature grid. It uses the same selection guards as the
        /// work-content grid, then makes this grid the globally active one.
        /// </summary>
        public void dg_qdtz_BeginningEdit(object sender, CellEditEventArgs e)
        {
            if (gongChengViewModel.DivisionAuxView.vm.SelQdZhys == null)
            {
                e.Cancel = true;
                return;
            }

            if (SelectedItem != null && SelectedItem.IsLittleQd(false) && !SelectedItem.QdtzEnable)
            {
                e.Cancel = true;
                return;
            }


            var location = sender as C1FlexGrid;

            // Calling FinishEditing commits any edit still open in the previously active grid.
            // That grid's end handler then runs before this edit's state is captured.
            if (GlobalZaoJia.ActiveFlexGrid != null)
            {
                GlobalZaoJia.ActiveFlexGrid.FinishEditing();
            }

            GlobalZaoJia.ActiveFlexGrid = location;


            if (e.Row >= location.Rows.Count || e.Row < 0) return;
            if (e.Column >= location.Columns.Count || e.Column < 0) return;
            if (e.Row == -1) return;
            var m_qdtz= location.Rows[e.Row].DataItem as ListItemEntry;
            if (m_qdtz == null)
            {
                // A row with no feature entry, or an empty cell, cancels the edit rather than only
                // returning.
                e.Cancel = true;
                return;
            }

            if (location[e.Row, e.Column] == null)
            {
                e.Cancel = true;
                return;
            }

            blankText = location[e.Row, e.Column].ToString();
            var col = location.Columns[e.Column].BoundPropertyName;


            IsNeedCallEdit = true;
            // Both flags are set so that whichever end handler runs will accept the edit.
            gongChengViewModel.DivisionAuxView.vm.IsNeedCallEdit = true;

            switch (col)
            {
                case "Xmtz":
                    blankText = m_qdtz.Xmtz;
                    cmd = new UndoRedoData(m_qdtz, Operate.edit, gongChengViewModel.Dwgc_property);
                    cmd.AddData(SelectedItem, Operate.edit);
                    break;
                case "XmtzMs":
                    blankText = m_qdtz.XmtzMs;
                    // Clearing isedit keeps dg_qdtz_CellEditEnded from taking its early exit for
                    // description edits.
                    gongChengViewModel.DivisionAuxView.vm.isedit = false;
                    cmd = new UndoRedoData(m_qdtz, Operate.edit, gongChengViewModel.Dwgc_property);
                    cmd.AddData(SelectedItem, Operate.edit);
                    break;
                case "IsHuan":
                    // IsHuan and IsShow cannot be edited in this grid. The edit is cancelled here,
                    // after the flags were already set above.
                    e.Cancel = true;
                    break;
                case "IsShow":
                    e.Cancel = true;
                    break;
                default:
                    break;
            }
        }

        public void QiangZhiPaiXu()
        {
        }

        /// <summary>
        /// Returns true when the item or any item up its Parent chain has Fbcch equal to 2. The
        /// recursion stops at the first match or at a null Parent.
        /// </summary>
        private bool HasFlaggedAncestor(CostItem3 a)
        {
            if (a.Fbcch == 2)
                return true;
            else if (a.Parent != null)
            {
                return HasFlaggedAncestor(a.Parent);
            }
            return false;
        }

        /// <summary>
        /// Appends the given items to ListZhys in four passes, with each item followed at once by
        /// its Children. When cmd exists, every appended item and its children are also recorded as
        /// add operations.
        /// </summary>
        private void SortAndAppendItems(List<CostItem3> Listzhystemp)
        {
            // The pattern needs four segments, each starting with "0" and ending in a lowercase
            // letter. For example, "0a0b0c0d" matches and "0a0b0c" does not. Bh must not be null,
            // since Regex.IsMatch throws on null.
            var reg = new Regex(@"^0(.*[a-z])0(.*[a-z])0(.*[a-z])0(.*[a-z])$");

            // This working copy holds what is left for the final pass. Each pass after the first
            // queries this copy, so no item is appended twice.
            var items = Listzhystemp.ToList();

            ObservableCollection<CostItem3> TempListzhys;
            // Pass one: the pattern-matching codes, sorted by Bh. It reads the input list, but
            // that is the same content as items at this point.
            TempListzhys = (from a in Listzhystemp where reg.IsMatch(a.Bh) select a).OrderBy(m => m.Bh).ToObservableCollection();
            foreach (var oi in TempListzhys)
            {
                items.Remove(oi);
                ListZhys.Add(oi);
                ListZhys.AddRange(oi.Children);
                // Without an open command, items are appended with no undo record.
                if (cmd != null)
                {
                    cmd.AddData(oi, Operate.add, false, default(NeedCal));
                    cmd.AddData(oi.Children.ToArray(), Operate.add, true, default(NeedCal));
                }
            }

            // Pass two: among what is left, codes whose last character is "0", sorted by Bh.
            TempListzhys = (from a in items where a.Bh.Right(1) == "0" select a).OrderBy(m => m.Bh).ToObservableCollection();
            foreach (var oi in TempListzhys)
            {
                items.Remove(oi);
                ListZhys.Add(oi);
                ListZhys.AddRange(oi.Children);
                if (cmd != null)
                {
                    cmd.AddData(oi, Operate.add, false, default(NeedCal));
                    cmd.AddData(oi.Children.ToArray(), Operate.add, true, default(NeedCal));
                }
            }


            // Pass three: among what is left, items with Fbcch equal to 2, sorted by Bh.
            TempListzhys = (from a in items where a.Fbcch == 2 select a).OrderBy(m => m.Bh).ToObservableCollection();
            foreach (var oi in TempListzhys)
            {
                items.Remove(oi);
                ListZhys.Add(oi);
                ListZhys.AddRange(oi.Children);
                if (cmd != null)
                {
                    cmd.AddData(oi, Operate.add, false, default(NeedCal));
                    cmd.AddData(oi.Children.ToArray(), Operate.add, true, default(NeedCal));
                }
            }


            // Pass four: whatever remains, in its original input order with no sorting.
            TempListzhys = items.ToObservableCollection();
            foreach (var oi in TempListzhys)
            {
                ListZhys.Add(oi);
                ListZhys.AddRange(oi.Children);
                if (cmd != null)
                {
                    cmd.AddData(oi, Operate.add, false, default(NeedCal));
                    cmd.AddData(oi.Children.ToArray(), Operate.add, true, default(NeedCal));
                }
            }
        }
    }
}
