/*
 * Handles editing of the material price grid for the ucXMGLViewModel. Each begin-edit handler
 * decides whether a cell of a StrcutRcjHz row may be edited, sets the shared allowCellEdit token,
 * and stores the cell's current value as text in cellEditText. Each end-edit handler uses up that
 * token, compares the value to the stored text, and stops if they match. When they differ, it
 * calls SetApplyEnabled(true), passes price columns to GcDataArrange.UpdateRcjXxj for the current
 * project and its first matching property, and redraws the grid. A begin handler must run before
 * its end handler, or the end is cancelled.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows;
using BeldeDor.WPF.ZaoJia.Views;
using Beldedor.CLPrice.Model;
using BeldeDor.WPF.ZaoJia.Models;
using System.Linq;
using BeldeDor.WPF.ZaoJia.Models.GcDatas;
using C1.WPF.FlexGrid;
using System.Globalization;
using BeldeDor.WPF.ZaoJia.OperateViews;
using BeldeDor.WPF.ZaoJia;
using BeldeDor.WPF.ZaoJia;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public partial class ucXMGLViewModel : ModelBase, IDisposable
    {
        /// <summary>
        /// End-edit handler for the full price grid: NewMc and NewDw only call SetApplyEnabled,
        /// while Xxj, Csdj, Hsdj and Sjfl also recalculate through GcDataArrange.UpdateRcjXxj with
        /// a column-specific mode number.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CommitCellEdit(object sender, CellEditEventArgs e)
        {
            // allowCellEdit works as a one-shot token. It is set when an edit begins and cleared
            // when the edit first ends, so a second end-edit for the same edit is cancelled rather than
            // processed twice.
            if (!allowCellEdit)
            {
                e.Cancel = true;
                return;
            }
            allowCellEdit = false;


            // Indices outside the grid return without cancelling, and the token has already been
            // cleared above, so the next end-edit for this edit is cancelled.
            C1FlexGrid G = sender as C1FlexGrid;
            if (e.Row >= G.Rows.Count) return;
            if (e.Row < 0) return;
            if (e.Column >= G.Columns.Count) return;
            if (e.Column < 0) return;
            // A row whose DataItem is not a StrcutRcjHz gives null here, and the member access in
            // the matching case below would then throw.
            StrcutRcjHz RCJHZ = G.Rows[e.Row].DataItem as StrcutRcjHz;
            string bindingPath = G.Columns[e.Column].BoundPropertyName;
            switch (bindingPath)
            {
                case "NewMc":
                    // The check compares text, not numbers: the invariant-culture string of the
                    // current value is matched against the text saved at begin-edit. For a
                    // decimal, 12.50 and 12.5 give different strings, so that change counts as an
                    // edit. If the strings match, the method returns before SetApplyEnabled and
                    // Invalidate.
                    if (RCJHZ.NewMc.ToString(CultureInfo.InvariantCulture) == cellEditText)
                    {
                        return;
                    }
                    else
                    {
                        SetApplyEnabled(true);
                        break;
                    }
                case "NewDw":
                    if (RCJHZ.NewDw.ToString(CultureInfo.InvariantCulture) == cellEditText)
                    {
                        return;
                    }
                    else
                    {
                        SetApplyEnabled(true);
                        break;
                    }
                case "Xxj":
                    if (RCJHZ.RcjHz.Xxj.ToString(CultureInfo.InvariantCulture) == cellEditText)
                    {
                        return;
                    }
                    else
                    {
                        // Xxj passes mode 0 to UpdateRcjXxj, together with the project from
                        // GetCurrentProject and the property from FindFirstProperty, which can be
                        // null.
                        GcDataArrange.UpdateRcjXxj(GetCurrentProject(), FindFirstProperty(), RCJHZ.RcjHz, 0);
                        SetApplyEnabled(true);
                        break;
                    }
                case "Csdj":
                    if (RCJHZ.RcjHz.Csdj.ToString(CultureInfo.InvariantCulture) == cellEditText)
                    {
                        return;
                    }
                    else
                    {
                        // Csdj passes mode 2; Hsdj below passes 1 and Sjfl passes 3.
                        GcDataArrange.UpdateRcjXxj(GetCurrentProject(), FindFirstProperty(), RCJHZ.RcjHz, 2);
                        SetApplyEnabled(true);
                        break;
                    }
                case "Hsdj":
                    if (RCJHZ.RcjHz.Hsdj.ToString(CultureInfo.InvariantCulture) == cellEditText)
                    {
                        return;
                    }
                    else
                    {
                        GcDataArrange.UpdateRcjXxj(GetCurrentProject(), FindFirstProperty(), RCJHZ.RcjHz, 1);
                        SetApplyEnabled(true);
                        break;
                    }
                case "Sjfl":
                    if (RCJHZ.RcjHz.Sjfl.ToString(CultureInfo.InvariantCulture) == cellEditText)
                    {
                        return;
                    }
                    else
                    {
                        SetApplyEnabled(true);
                        // Here SetApplyEnabled runs before the recalculation, the reverse of the
                        // other price columns.
                        GcDataArrange.UpdateRcjXxj(GetCurrentProject(), FindFirstProperty(), RCJHZ.RcjHz, 3);

                        break;
                    }
                // Columns outside the switch return, so Invalidate is skipped and the apply state
                // is left unchanged.
                default:
                    return;
            }
            // Redraws the grid so values changed by UpdateRcjXxj are shown.
            G.Invalidate();

        }
        /// <summary>
        /// Limited end-edit variant: same token and comparison logic, but it only handles NewMc,
        /// NewDw and Xxj, and Xxj is the only column that triggers a recalculation.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CommitLimitedCellEdit(object sender, CellEditEventArgs e)
        {
            if (!allowCellEdit)
            {
                e.Cancel = true;
                return;
            }
            allowCellEdit = false;


            C1FlexGrid G = sender as C1FlexGrid;
            if (e.Row >= G.Rows.Count) return;
            if (e.Row < 0) return;
            if (e.Column >= G.Columns.Count) return;
            if (e.Column < 0) return;
            StrcutRcjHz RCJHZ = G.Rows[e.Row].DataItem as StrcutRcjHz;
            string bindingPath = G.Columns[e.Column].BoundPropertyName;
            switch (bindingPath)
            {
                case "NewMc":
                    if (RCJHZ.NewMc.ToString(CultureInfo.InvariantCulture) == cellEditText)
                    {
                        return;
                    }
                    else
                    {
                        SetApplyEnabled(true);
                        break;
                    }
                case "NewDw":
                    if (RCJHZ.NewDw.ToString(CultureInfo.InvariantCulture) == cellEditText)
                    {
                        return;
                    }
                    else
                    {
                        SetApplyEnabled(true);
                        break;
                    }
                case "Xxj":
                    if (RCJHZ.RcjHz.Xxj.ToString(CultureInfo.InvariantCulture) == cellEditText)
                    {
                        return;
                    }
                    else
                    {
                        GcDataArrange.UpdateRcjXxj(GetCurrentProject(), FindFirstProperty(), RCJHZ.RcjHz, 0);
                        SetApplyEnabled(true);

                        break;
                    }
                // Csdj, Hsdj, Sjfl and every other column end here without a recalculation or a
                // redraw.
                default:
                    return;
            }
            G.Invalidate();

        }
        /// <summary>
        /// Handles the same six columns as CommitCellEdit. After redrawing, it also recolours the
        /// edited row.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Sjfl_prcp_CellEditEnding(object sender, CellEditEventArgs e)
        {
            if (!allowCellEdit)
            {
                e.Cancel = true;
                return;
            }
            allowCellEdit = false;


            C1FlexGrid G = sender as C1FlexGrid;
            if (e.Row >= G.Rows.Count) return;
            if (e.Row < 0) return;
            if (e.Column >= G.Columns.Count) return;
            if (e.Column < 0) return;
            StrcutRcjHz RCJHZ = G.Rows[e.Row].DataItem as StrcutRcjHz;
            string bindingPath = G.Columns[e.Column].BoundPropertyName;
            switch (bindingPath)
            {
                case "NewMc":
                    if (RCJHZ.NewMc.ToString(CultureInfo.InvariantCulture) == cellEditText)
                    {
                        return;
                    }
                    else
                    {
                        SetApplyEnabled(true);

                        break;
                    }
                case "NewDw":
                    if (RCJHZ.NewDw.ToString(CultureInfo.InvariantCulture) == cellEditText)
                    {
                        return;
                    }
                    else
                    {
                        SetApplyEnabled(true);

                        break;
                    }
                case "Xxj":
                    if (RCJHZ.RcjHz.Xxj.ToString(CultureInfo.InvariantCulture) == cellEditText)
                    {
                        return;
                    }
                    else
                    {
                        GcDataArrange.UpdateRcjXxj(GetCurrentProject(), FindFirstProperty(), RCJHZ.RcjHz, 0);
                        SetApplyEnabled(true);

                        break;
                    }
                case "Csdj":
                    if (RCJHZ.RcjHz.Csdj.ToString(CultureInfo.InvariantCulture) == cellEditText)
                    {
                        return;
                    }
                    else
                    {
                        GcDataArrange.UpdateRcjXxj(GetCurrentProject(), FindFirstProperty(), RCJHZ.RcjHz, 2);
                        SetApplyEnabled(true);

                        break;
                    }
                case "Hsdj":
                    if (RCJHZ.RcjHz.Hsdj.ToString(CultureInfo.InvariantCulture) == cellEditText)
                    {
                        return;
                    }
                    else
                    {
                        GcDataArrange.UpdateRcjXxj(GetCurrentProject(), FindFirstProperty(), RCJHZ.RcjHz, 1);
                        SetApplyEnabled(true);

                        break;
                    }
                case "Sjfl":
                    if (RCJHZ.RcjHz.Sjfl.ToString(CultureInfo.InvariantCulture) == cellEditText)
                    {
                        return;
                    }
                    else
                    {
                        GcDataArrange.UpdateRcjXxj(GetCurrentProject(), FindFirstProperty(), RCJHZ.RcjHz, 3);
                        SetApplyEnabled(true);

                        break;
                    }
                default:
                    return;
            }
            G.Invalidate();
            // The row to recolour is taken from projectView.dg_cl at index e.Row, not from the
            // sender grid G, so this only targets the edited row when both grids share the same
            // row order.
            OperateView.SetOneRowColor(RCJHZ, projectView.dg_cl.Rows[e.Row]);

        }
        /// <summary>
        /// Begin-edit handler that pairs with the full column set. It records NewMc, NewDw, Csdj,
        /// Hsdj and Sjfl, and cancels edits on any other column.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void StartCellEdit(object sender, CellEditEventArgs e)
        {
            C1FlexGrid G = sender as C1FlexGrid;
            if (e.Row >= G.Rows.Count) return;
            if (e.Row < 0) return;
            if (e.Column >= G.Columns.Count) return;
            if (e.Column < 0) return;
            StrcutRcjHz RCJHZ = G.Rows[e.Row].DataItem as StrcutRcjHz;
            if (RCJHZ == null) return;
            string bindingPath = G.Columns[e.Column].BoundPropertyName;
            // Rows whose RcjLbMx equals enumRcjMXType.待开口料 cannot be edited in any column.
            if (RCJHZ.RcjHz.RcjLbMx == (int)enumRcjMXType.待开口料)
            {
                e.Cancel = true;
                return;

            }
            // Editing is allowed only while IsToolBarVisible returns true.
            if (!IsToolBarVisible())
            {
                e.Cancel = true;
                return;
            }
            // The double negation means the edit is cancelled if IsJg is true, IsZg is true, or
            // IsLock is true. For example, IsJg false, IsZg true and IsLock false cancels it. Only
            // rows with all three false go on.
            if (!((!RCJHZ.RcjHz.IsJg) && (!RCJHZ.RcjHz.IsZg)) || RCJHZ.RcjHz.IsLock == true)
            {
                e.Cancel = true;
                return;
            }
            // The token is set before the column switch, so it stays set even when the default
            // case cancels.
            allowCellEdit = true;
            // Xxj is not listed here, so an Xxj cell falls to the default case and is cancelled.
            switch (bindingPath)
            {
                case "NewMc":
                    cellEditText = RCJHZ.NewMc.ToString(CultureInfo.InvariantCulture);
                    break;
                case "NewDw":
                    cellEditText = RCJHZ.NewDw.ToString(CultureInfo.InvariantCulture);
                    break;
                case "Csdj":
                    cellEditText = RCJHZ.RcjHz.Csdj.ToString(CultureInfo.InvariantCulture);
                    break;
                case "Hsdj":
                    cellEditText = RCJHZ.RcjHz.Hsdj.ToString(CultureInfo.InvariantCulture);
                    break;
                case "Sjfl":
                    cellEditText = RCJHZ.RcjHz.Sjfl.ToString(CultureInfo.InvariantCulture);
                    break;
                default:
                    e.Cancel = true;
                    break;
            }
        }
        /// <summary>
        /// Begin-edit handler for name, unit and Xxj. Unlike StartCellEdit, it does not check IsJg,
        /// IsZg or RcjLbMx; only IsLock blocks a row.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PrepareCellEdit(object sender, CellEditEventArgs e)
        {
            C1FlexGrid G = sender as C1FlexGrid;
            if (e.Row >= G.Rows.Count) return;
            if (e.Row < 0) return;
            if (e.Column >= G.Columns.Count) return;
            if (e.Column < 0) return;
            // The toolbar check comes before the data item is read, so it cancels even rows that
            // have no StrcutRcjHz. A row without one then returns without cancelling.
            if (!IsToolBarVisible())
            {
                e.Cancel = true;
                return;
            }
            StrcutRcjHz RCJHZ = G.Rows[e.Row].DataItem as StrcutRcjHz;
            if (RCJHZ == null) return;
            if (RCJHZ.RcjHz.IsLock == true)
            {
                e.Cancel = true;
                return;
            }
            // The token is armed after the row and lock checks, so a group row or a locked row
            // never leaves one behind.
            allowCellEdit = true;
            string bindingPath = G.Columns[e.Column].BoundPropertyName;
            switch (bindingPath)
            {
                case "NewMc":
                    cellEditText = RCJHZ.NewMc.ToString(CultureInfo.InvariantCulture);
                    break;
                case "NewDw":
                    cellEditText = RCJHZ.NewDw.ToString(CultureInfo.InvariantCulture);
                    break;
                case "Xxj":
                    cellEditText = RCJHZ.RcjHz.Xxj.ToString(CultureInfo.InvariantCulture);
                    break;
                default:
                    e.Cancel = true;
                    break;
            }
        }
        /// <summary>
        /// The strictest begin-edit handler. It runs its checks in order, and any one of them
        /// cancels the edit before the token is set. It records the same columns as StartCellEdit.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CheckCellEdit(object sender, CellEditEventArgs e)
        {
            C1FlexGrid G = sender as C1FlexGrid;
            if (e.Row >= G.Rows.Count) return;
            if (e.Row < 0) return;
            if (e.Column >= G.Columns.Count) return;
            if (e.Column < 0) return;
            StrcutRcjHz RCJHZ = G.Rows[e.Row].DataItem as StrcutRcjHz;
            if (RCJHZ == null) return;
            string bindingPath = G.Columns[e.Column].BoundPropertyName;
            // Price columns are matched either by the four literal binding paths or by two paths
            // from StringTable.StringLookup, which are compared as stored.
            bool isPriceColumn = bindingPath == "Xxj" || bindingPath == "Hsdj" || bindingPath == "Csdj" || bindingPath == "Sjfl"
                || bindingPath == StringTable.StringLookup.GetString(141488) || bindingPath == StringTable.StringLookup.GetString(29890);
            // This applies the IsJg, IsZg and lock rule to price columns. The same rule is applied
            // again below to every column.
            if (isPriceColumn && (!((!RCJHZ.RcjHz.IsJg) && (!RCJHZ.RcjHz.IsZg)) || RCJHZ.RcjHz.IsLock == true))
            {
                e.Cancel = true;
                return;
            }
            // Sjfl, or the column from lookup 141488, cannot be edited when RcjLbMx is 2.
            if ((bindingPath == "Sjfl" || bindingPath == StringTable.StringLookup.GetString(141488)) && RCJHZ.RcjHz.RcjLbMx == 2)
            {
                e.Cancel = true;
                return;
            }
            // Rows with RcjLbMx 4 are blocked only when Dej and Xxj are both zero. For example,
            // Dej 0 with Xxj 5 gets past this check.
            if (RCJHZ.RcjHz.RcjLbMx == 4 && RCJHZ.RcjHz.Dej == 0m && RCJHZ.RcjHz.Xxj == 0m)
            {
                e.Cancel = true;
                return;
            }
            // This repeats the rule for every column, so NewMc and NewDw are also blocked on IsJg,
            // IsZg or locked rows.
            if (!((!RCJHZ.RcjHz.IsJg) && (!RCJHZ.RcjHz.IsZg)) || RCJHZ.RcjHz.IsLock == true)
            {
                e.Cancel = true;
                return;
            }
            // The toolbar check comes last here, after all the row checks.
            if (!IsToolBarVisible())
            {
                e.Cancel = true;
                return;
            }
            allowCellEdit = true;
            switch (bindingPath)
            {
                case "NewMc":
                    cellEditText = RCJHZ.NewMc.ToString(CultureInfo.InvariantCulture);
                    break;
                case "NewDw":
                    cellEditText = RCJHZ.NewDw.ToString(CultureInfo.InvariantCulture);
                    break;
                case "Csdj":
                    cellEditText = RCJHZ.RcjHz.Csdj.ToString(CultureInfo.InvariantCulture);
                    break;
                case "Hsdj":
                    cellEditText = RCJHZ.RcjHz.Hsdj.ToString(CultureInfo.InvariantCulture);
                    break;
                case "Sjfl":
                    cellEditText = RCJHZ.RcjHz.Sjfl.ToString(CultureInfo.InvariantCulture);
                    break;
                default:
                    e.Cancel = true;
                    break;
            }
        }
        /// <summary>
        /// Gets the project data each time it is called, from projectView.Xmpage.GetXm().
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private XmProject_Data GetCurrentProject()
        {

            return projectView.Xmpage.GetXm();
        }

        /// <summary>
        /// Finds the first property in the project's gGcList whose GguGuid equals the project's
        /// GgudefGuid.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private ZaoJia_Property FindFirstProperty()
        {

            // GetXm is called a second time inside the lambda for each item compared.
            // FirstOrDefault returns null when no item matches, and that null is passed on to
            // UpdateRcjXxj.
            return GetCurrentProject().gGcList.FirstOrDefault(r => r.GguGuid == projectView.Xmpage.GetXm().GgudefGuid);
        }
        /// <summary>
        /// Same as PrepareCellEdit: name, unit and Xxj are editable on unlocked rows, and the old
        /// value is recorded so an unchanged commit is recognised and skipped.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PrepareRcjCellEdit(object sender, CellEditEventArgs e)
        {
            C1FlexGrid G = sender as C1FlexGrid;
            if (e.Row >= G.Rows.Count) return;
            if (e.Row < 0) return;
            if (e.Column >= G.Columns.Count) return;
            if (e.Column < 0) return;
            if (!IsToolBarVisible())
            {
                e.Cancel = true;
                return;
            }
            // Only rows bound to a StrcutRcjHz get past this point. Other rows return without
            // cancelling and without setting the token.
            StrcutRcjHz RCJHZ = G.Rows[e.Row].DataItem as StrcutRcjHz;
            if (RCJHZ == null) return;
            if (RCJHZ.RcjHz.IsLock == true)
            {
                e.Cancel = true;
                return;
            }
            // The token is set after the lock check, so a locked row, which is cancelled above,
            // leaves no token for the end-edit handler to use.
            allowCellEdit = true;
            string bindingPath = G.Columns[e.Column].BoundPropertyName;
            switch (bindingPath)
            {
                case "NewMc":
                    cellEditText = RCJHZ.NewMc.ToString(CultureInfo.InvariantCulture);
                    break;
                case "NewDw":
                    cellEditText = RCJHZ.NewDw.ToString(CultureInfo.InvariantCulture);
                    break;
                case "Xxj":
                    cellEditText = RCJHZ.RcjHz.Xxj.ToString(CultureInfo.InvariantCulture);
                    break;
                default:
                    e.Cancel = true;
                    break;
            }
        }
    }
}
