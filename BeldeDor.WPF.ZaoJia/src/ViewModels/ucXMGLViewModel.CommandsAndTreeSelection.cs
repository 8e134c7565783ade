/*
 * Handles the project-management screen's commands, grid edits, tree-driven panel switching, total
 * display and closing of open unit-project tabs. The command properties expose backing fields for
 * binding, and the event handlers pass control on to ApplyTreeSelection, UpdateRcjDetail or
 * TabChange. The cell-edit handlers share state: BeginCellEdit records the pre-edit text in
 * cellEditText, which ApplyCellValue falls back on and ValidateCellEdit compares against, while
 * allowCellEdit gates each validation. ApplyTreeSelection shows one panel per category and filters
 * the material grid's rows by RcjLbMx. UpdateRcjTotal then sums the visible selection, and
 * CloseAllGc saves or discards before removing every tab except the project view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using C1.WPF;
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.GcDatas;
using BeldeDor.WPF.ZaoJia.Views;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Globalization;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public partial class ucXMGLViewModel : ModelBase, IDisposable
    {
        #region 命令

        /// <summary>
        /// Can-execute predicate that returns true for every argument, so any command using it is
        /// always enabled.
        /// </summary>
        public bool IsCommand(object obj)
        {
            return true;
        }
        /// <summary>
        /// Each command property only reads or assigns its backing field; the setter raises no
        /// change notification, so replacing a command after binding is not seen by the view.
        /// </summary>
        public ICommand CmdApply
        {
            get { return applyCommand; }
            set { applyCommand = value; }
        }
        public ICommand CmdGetQTGC
        {
            get { return cmdGetQtgc; }
            set { cmdGetQtgc = value; }
        }
        public ICommand CmdQJGWJ
        {
            get { return cmdQjgwj; }
            set { cmdQjgwj = value; }
        }
        public ICommand CmdSeeDe
        {
            get { return cmdSeeDe; }
            set { cmdSeeDe = value; }
        }
        public ICommand CmdXFJG
        {
            get { return cmdXfjg; }
            set { cmdXfjg = value; }
        }
        public ICommand CmdQuRgzdj
        {
            get { return cmdQuRgzdj; }
            set { cmdQuRgzdj = value; }
        }
        #endregion

        #region 主界面响应事件

        /// <summary>
        /// A new tree selection recomputes which adjustment panel is shown and which material rows
        /// are visible.
        /// </summary>
        private void LeftTree_SelectionChanged(object sender, CellRangeEventArgs e)
        {
            ApplyTreeSelection();
        }

        private void OnRowSelectionChanged(object sender, CellRangeEventArgs e)
        {
            UpdateRcjDetail();
        }

        /// <summary>
        /// Opens the data-info dialog modally for the selected tree node, owned by the main window;
        /// nothing happens when the selection is not a ZaoJia_Property.
        /// </summary>
        private void OpenDataInfoDialog(object sender, ExecuteRoutedEventArgs e)
        {
            ZaoJia_Property item = projectView.fgXMTree.SelectedItem as ZaoJia_Property;
            if (item == null) return;

            frmGetDataInfo dlg1 = new frmGetDataInfo(item);
            dlg1.Owner = projectView.Xmpage.mainWindowView;
            dlg1.ShowDialog();

        }

        private void OnTabSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            TabChange();
        }

        #endregion

        #region 自定义方法
        /// <summary>
        /// Commits an edited "Zzj" cell from the text in the grid's active editor,
        /// then cancels the grid's own commit so the bound value is set only here.
        /// </summary>
        private void ApplyCellValue(object sender, CellEditEventArgs e)
        {
            // Row and column are checked against the grid's counts before indexing, so a negative
            // or past-the-end cell is ignored.
            C1FlexGrid src = sender as C1FlexGrid;
            if ( e.Row >= src.Rows.Count || e.Row < 0) return;
            if ( e.Column >= src.Columns.Count || e.Column < 0) return;
            ZaoJia_Property gcms = src.Rows[e.Row].DataItem as ZaoJia_Property;
            string bdstr = src.Columns[e.Column].BoundPropertyName;
            
            switch (bdstr)
            { 
                case "Zzj":
                    // The active editor is taken to be a Border wrapping a TextBox; if either cast
                    // fails, the text captured in BeginCellEdit is used, so Zzj gets its pre-edit
                    // value back. Example: editor text "12.5" sets Zzj to 12.5 through
                    // StringToDecimal.
                    var editor = src.ActiveEditor as Border;
                    var box = editor != null ? editor.Child as TextBox : null;
                    gcms.Zzj = MathExtension.StringToDecimal(box != null ? box.Text : cellEditText);
                    // Cancelling stops the grid from writing its own converted value over the Zzj
                    // just assigned.
                    e.Cancel = true;
                    break;
            }
        }
        private void BeginCellEdit(object sender, CellEditEventArgs e)
        { 
            C1FlexGrid src = sender as C1FlexGrid;
            // Finishing the edit on the previously active grid first keeps just one grid in edit
            // mode; this grid then becomes the one the next edit will close.
            if (GlobalZaoJia.ActiveFlexGrid != null)
            {
                GlobalZaoJia.ActiveFlexGrid.FinishEditing();
            }
            GlobalZaoJia.ActiveFlexGrid = src;

            // The bounds checks follow the ActiveFlexGrid update, so even an out-of-range cell
            // registers this grid as active.
            if (e.Row >= src.Rows.Count || e.Row < 0) return;
            if (e.Column >= src.Columns.Count || e.Column < 0) return;

            ZaoJia_Property gcms = src.Rows[e.Row].DataItem as ZaoJia_Property;
            string bdstr = src.Columns[e.Column].BoundPropertyName;
            
            switch (bdstr)
            { 
                case "Zzj":
                    // Invariant-culture snapshot of Zzj, used as the fallback text when the
                    // editor's TextBox cannot be read.
                    cellEditText = gcms.Zzj.ToString(CultureInfo.InvariantCulture);
                    break;
            }
        }
        private void ValidateCellEdit(object sender, CellEditEventArgs e)
        {
            // allowCellEdit is a one-shot gate: validation proceeds only when it is true and it is
            // reset to false here, so a second validation without re-arming is cancelled.
            if (!allowCellEdit)
            {
                e.Cancel = true;
                return;
            }
            allowCellEdit = false;

            var dg = sender as C1FlexGrid;
            if (e.Row >= dg.Rows.Count || e.Row < 0) return;
            if (e.Column >= dg.Columns.Count || e.Column < 0) return;

            // This grid's rows hold StrcutRcjHz items, unlike the ZaoJia_Property rows handled by
            // the Zzj edit methods.
            var item = dg.Rows[e.Row].DataItem as StrcutRcjHz;
            var bdstr = dg.Columns[e.Column].BoundPropertyName;
            switch (bdstr)
            {
                // Each case compares the new value's invariant text with cellEditText; equal text
                // means no change, so the method returns without enabling Apply or redrawing.
                case "NewMc":
                    //判断材料名称是否更改，没更改将不作处理
                    if (item.NewMc.ToString(CultureInfo.InvariantCulture) == cellEditText)
                    {
                        return;
                    }
                    SetApplyEnabled(true);
                    break;

                case "NewDw":
                    //判断材料单位是否更改，没更改将不作处理
                    if (item.NewDw.ToString(CultureInfo.InvariantCulture) == cellEditText)
                    {
                        return;
                    }
                    SetApplyEnabled(true);
                    break;
                 case "RcjHz.Xxj":
                    //判断主材消耗价是否更改，没更改将不作处理
                    if (item.RcjHz.Xxj.ToString(CultureInfo.InvariantCulture) == cellEditText)
                    {
                        return;
                    }
                    // A changed consumption price is pushed through GcDataArrange.UpdateRcjXxj for
                    // the current project and its first property, with 0 as the last argument,
                    // before Apply is enabled.
                    GcDataArrange.UpdateRcjXxj(GetCurrentProject(), FindFirstProperty(), item.RcjHz, 0);
                    SetApplyEnabled(true);
                    break;
                // Columns other than the three handled ones return without invalidating the grid.
                default:
                    return;
            }
            dg.Invalidate();//刷新控件
        }
        #endregion

        private void ApplyTreeSelection()
        {
            // All four panels are collapsed first, so at most one is visible after the switch, and
            // none for a category not listed.
            RgVisibility = Visibility.Collapsed;
            ClVisibility = Visibility.Collapsed;
            JxVisibility = Visibility.Collapsed;
            JxClVisibility = Visibility.Collapsed;
            switch (RcjTreeSel.Leibie)
            {
                case "人工调整":
                    RgVisibility = Visibility.Visible;
                    break;

                case "材料调整":
                    ClVisibility = Visibility.Visible;
                    // Row visibility persists between selections, so this category re-shows every
                    // row hidden by an earlier filter.
                    foreach (Row row in projectView.dg_cl.Rows) {
                        row.Visible = true;
                    }
                    break;

                // Each filtering category hides every row, then re-shows those whose RcjLbMx
                // matches: 0 or 4 here, then 1, 3 and 2 in the cases below. A row whose item is
                // not a StrcutRcjHz stays hidden. Example: a row with RcjLbMx 4 shows here but not
                // under 租赁调整.
                case "辅材调整":
                    ClVisibility = Visibility.Visible;
                    foreach (Row row in projectView.dg_cl.Rows)
                    {
                        row.Visible = false;
                        var sd1 = row.DataItem as StrcutRcjHz;
                        if (sd1!=null && (sd1.RcjHz.RcjLbMx == 0 || sd1.RcjHz.RcjLbMx == 4))
                        {
                            row.Visible = true;
                        }
                    }
                    break;
                    
                case "设备摊销调整":
                    ClVisibility = Visibility.Visible;
                    foreach (Row row in projectView.dg_cl.Rows)
                    {
                        row.Visible = false;
                        var sd1 = row.DataItem as StrcutRcjHz;
                        if (sd1 != null && (sd1.RcjHz.RcjLbMx == 1))
                        {
                            row.Visible = true;
                        }
                    }
                    break;
                case "租赁调整":
                    ClVisibility = Visibility.Visible;
                    foreach (Row row in projectView.dg_cl.Rows)
                    {
                        row.Visible = false;
                        var sd1 = row.DataItem as StrcutRcjHz;
                        if (sd1 != null && (sd1.RcjHz.RcjLbMx == 3))
                        {
                            row.Visible = true;
                        }
                    }
                    break;
                case "辅材机械租赁":
                    ClVisibility = Visibility.Visible;
                    foreach (Row row in projectView.dg_cl.Rows)
                    {
                        row.Visible = false;
                        var sd1 = row.DataItem as StrcutRcjHz;
                        if (sd1 != null && (sd1.RcjHz.RcjLbMx == 2))
                        {
                            row.Visible = true;
                        }
                    }
                    break;
                case "机械费调整":
                    JxVisibility = Visibility.Visible;
                    break;
                case "机械单独智能计算":
                    JxClVisibility = Visibility.Visible;
                    break;
            }
            // The detail is refreshed after the filters are applied, so it reflects the rows now
            // visible.
            UpdateRcjDetail();

            try
            {
                // Every Lb value requires the project to have a first child that itself has
                // children. Lb 1 picks the first grandchild, 2 the first child and 3 the project
                // itself; any other Lb leaves selXm null.
                if (SelectedProject == null) return;
                ZaoJia_Property selXm = null;
                if (SelectedProject.Items.Count == 0) return;
                if (SelectedProject.Items[0].Items.Count == 0) return;
                if (SelectedProject.Lb == 1)
                {
                    selXm = SelectedProject.Items[0].Items[0];
                }
                else if (SelectedProject.Lb == 2)
                {
                    selXm = SelectedProject.Items[0];
                }
                else if (SelectedProject.Lb == 3)
                {
                    selXm = SelectedProject;
                }

                // The labor price combo is filled only while empty, with the name of the RgjjList
                // entry matching selXm.Rgzdj, so a user's choice is not overwritten.
                if (projectView.ComboRgzdj.Text == "")
                {
                    if (GlobalZaoJia.gSet.DeData.RgjjList.FirstOrDefault(itm => itm.Mc == selXm.Rgzdj) != null)
                    {
                        projectView.ComboRgzdj.Text = GlobalZaoJia.gSet.DeData.RgjjList.FirstOrDefault(itm => itm.Mc == selXm.Rgzdj).Mc;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception in the selection block is logged and shown to the user rather than
                // propagated to the grid event.
                GlobalZaoJia.WriteLog("ucXMGLViewModel 左树选择时: " + ex.Message);
                MessageBox.Show("ucXMGLViewModel 左树选择时: " + ex.Message, "温馨提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
        }
        /// <summary>
        /// 刷新显示人材机合计
        /// </summary>
        private void UpdateRcjTotal()
        {
            C1FlexGrid Grid = null;
            // Maps the current category to the grid whose selection is totalled; a category with
            // no mapped grid leaves Grid null and the total text unchanged.
            switch (RcjTreeSel.Leibie)
            {
                case "人工调整":
                    Grid = projectView.dg_rg;
                    break;

                case "材料调整":
                case "辅材调整":
                case "设备摊销调整":
                case "辅材机械租赁":
                    Grid = projectView.dg_cl;
                    break;

                case "机械费调整":
                    Grid = projectView.dg_jx;
                    break;

                case "机械单独智能计算":
                    Grid = projectView.dg_jxcl;
                    break;
            }
            if (Grid == null) return;

            // Decimal sum of XHj over the selected visible rows of the chosen grid; with no
            // selection the text shows a base of 0.
            var sum = 0m;
            var res = GetSelectedVisibleItems(Grid);
            foreach (var item in res)
            {
                sum += item.RcjHz.XHj;
            }

            projectView.txtRcjHj.Text = "计算基础：" + sum;
            // The share of the total cost is added only when calcResult is nonzero, which avoids
            // dividing by zero. Example: sum 250 and calcResult 1000 give 250 / 1000 * 100 =
            // 25.00%.
            if (calcResult != 0)
            {
                projectView.txtRcjHj.Text = projectView.txtRcjHj.Text + "  占造价比例：" + (sum / calcResult * 100).Round(2) + "%";
            }
        }

        public void CloseAllGc()
        {
            var tmpProject = projectView.Xmpage.GetXm();
            // Returns without prompting when no project in gGcList has zjbf loaded.
            if (tmpProject.gGcList.All(itm => itm.zjbf == null)) return;
            MessageBoxResult res = MessageBoxResult.Yes;
            res = MessageBox.Show("是否保存当前工程", "温馨提示", MessageBoxButton.YesNoCancel,
                MessageBoxImage.Question);
            // Cancel leaves every tab and project untouched.
            if (res == MessageBoxResult.Cancel) return;
            // Tabs to close are gathered here and removed from tabControl after the loops, because
            // removing them while enumerating tabControl.Items would break the enumeration.
            List<C1TabItem> allTabItems = new List<C1TabItem>();
            if (res == MessageBoxResult.Yes)
            {
                // After a successful save, every tab except the project-management view is queued
                // for removal and dropped from AllTabItems. Unit-project tabs are also marked
                // closed and have their dwgc_data disposed and cleared.
                if (projectView.Xmpage.mainWindowView.vm.SaveFile(tmpProject.m_path, tmpProject, false, false, false, true, false, false, true, null))
                {
                    foreach (C1TabItem t in projectView.Xmpage.tabControl.Items)
                    {
                        if (t.Content is ucXMGLView)
                        {
                            continue;
                        }
                        allTabItems.Add(t);
                        AllTabItems.Remove(t);
                        if (t.Content is ucGongChengView)
                        {
                            ZaoJia_Property zjg = t.DataContext as ZaoJia_Property;
                            if (zjg != null)
                            {
                                zjg.IsDwgcOpen = false;
                                if (zjg.dwgc_data != null)
                                { 
                                    zjg.dwgc_data.Dispose();
                                    zjg.dwgc_data = null;
                                }
                            }
                        }
                    }
                }
                else
                {
                    // On a failed save the waiting splash is closed and the method stops before
                    // any tab is queued.
                    WaitingDlg.ExitSplasher();
                    MessageBox.Show("保存数据库失败，请退出软件重试", "温馨提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }
            }
            else
            {
                // Without saving, each unit-project tab is closed through CloseOneDwgc_NoSave,
                // which needs the project to be in gGcList and to have zjbf loaded. If either
                // check fails the method returns before any tab is removed from tabControl.
                foreach (C1TabItem t in projectView.Xmpage.tabControl.Items)
                {//单位工程 不保存 
                    if (t.Content is ucXMGLView)
                    {
                        continue;
                    }
                    if (t.Content is ucGongChengView)
                    {//关闭工程 解除
                        ZaoJia_Property zjg = t.DataContext as ZaoJia_Property;

                        if (zjg != null)
                        {
                            var indx = tmpProject.gGcList.IndexOf(zjg);
                            if (indx < 0)
                            {
                                MessageBox.Show("程序问题，请重试", "温馨提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                                return;
                            }
                            var database = zjg.zjbf;
                            if (database == null)
                            {
                                MessageBox.Show("程序问题，请重试", "温馨提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                                return;
                            }
                            projectView.Xmpage.CloseOneDwgc_NoSave(zjg, database);
                        }
                    }
                    allTabItems.Add(t);
                    AllTabItems.Remove(t);
                }
            }
            // Removes the queued tabs from the tab control, leaving only the project-management
            // view open.
            foreach (var tabItem in allTabItems)
            {
                projectView.Xmpage.tabControl.Items.Remove(tabItem);
            }

            // TabChange runs afterwards so the screen reflects whichever tab is now selected.
            TabChange();
        }
    }
}
