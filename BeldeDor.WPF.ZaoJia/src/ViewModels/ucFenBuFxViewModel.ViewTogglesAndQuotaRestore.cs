/*
 * Handles the ucFenBuFxViewModel's commands on the dg_zhys grid of CostItem3 rows and on the
 * docking panes around it. These commands start cell edits, open the standard-query window, toggle
 * auto row height and pane visibility, and run batch edits that recalculate values. The editing
 * commands share the cmd field. ShowBatchApplyDialog, DingEHuiFu and ToggleBzj each put a new
 * UndoRedoData there, register the rows before changing them, call SaveNewState after every edit,
 * set gDicIsCal and push cmd through InsertInUnDoRedo. SetChildrenGzlx and ShanChuGLDE instead add
 * to whatever cmd already holds, and record nothing when it is null.
 */
namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    using BeldeDor.WPF.ZaoJia;
    using BeldeDor.WPF.ZaoJia.Common;
    using BeldeDor.WPF.ZaoJia.Common.Extensions;
    using BeldeDor.WPF.ZaoJia.GcDatas;
    using BeldeDor.WPF.ZaoJia.Models;
    using BeldeDor.WPF.ZaoJia.Models.GcDatas;
    using BeldeDor.WPF.ZaoJia.Models.UndoRedos;
    using BeldeDor.WPF.ZaoJia.Views;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;

    public partial class ucFenBuFxViewModel : ModelBase, IDisposable
    {
        /// <summary>
        /// Sets Gzlx on every descendant of the given node, depth first, but not on the node
        /// itself. Each child is added to cmd (when one exists) before its value changes, so an
        /// undo restores the whole subtree.
        /// </summary>
        private void SetChildrenGzlx(CostItem3 ZaoJia_GC_ZhysChild, string strGzlx)
        {
            foreach (CostItem3 zaoJia_GC_Zhys in ZaoJia_GC_ZhysChild.Children)
            {
                if (this.cmd != null)
                {
                    this.cmd.AddData(zaoJia_GC_Zhys, BeldeDor.WPF.ZaoJia.Models.UndoRedos.Operate.Modify, false, BeldeDor.WPF.ZaoJia.Models.UndoRedos.NeedCal.Default);
                }
                zaoJia_GC_Zhys.Gzlx = strGzlx;
                // Recurses into the child only after the child's own Gzlx is set, so the whole
                // tree below ends up with the same value.
                SetChildrenGzlx(zaoJia_GC_Zhys, strGzlx);
            }
        }

        private void OnStateChanged(object obj)
        {
        }

        /// <summary>
        /// Starts in-place editing when the user clicks a Yssl or Zhxs cell. Clicks on other
        /// columns only update the tab through SelectTabForColumn.
        /// </summary>
        public void ZhysClick(C1.WPF.FlexGrid.C1FlexGrid fg)
        {
            C1.WPF.FlexGrid.C1FlexGrid dg_zhys = fg;
            // Row 0 and negative rows are ignored, so a click outside the data rows does nothing.
            if ((dg_zhys.Selection.Row <= 0))
            {
                return;
            }
            if ((dg_zhys.SelectedItems.Count > 1))
            {
                // With several items selected the grid is redrawn so that every highlighted row
                // repaints.
                dg_zhys.Invalidate();
            }
            SelectTabForColumn();
            int rowindex = dg_zhys.Selection.Row;
            int colindex = dg_zhys.Selection.Column;
            if ((rowindex != -1))
            {
                if ((colindex != -1))
                {
                    var rv = (dg_zhys.Rows[rowindex].DataItem as CostItem3);
                    string colname = dg_zhys.Columns[colindex].BoundPropertyName;
                    switch (colname)
                    {
                        case "Yssl":
                        case "Zhxs":
                            // Rows whose Fbcch is above zero are kept read-only for these two
                            // columns. A row whose DataItem is not a CostItem3 (rv null) still
                            // goes into edit mode.
                            if ((rv != null))
                            {
                                if ((rv.Fbcch > 0))
                                {
                                    return;
                                }
                            }
                            dg_zhys.StartEditing(true, rowindex, colindex);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Runs the modal frmDeGlQdl dialog and, on OK, rewrites Gcljss for the chosen top-level
        /// rows. The rows are either every ListZhys item or only the grid selection, and in both
        /// cases only those with Fbcch 0.
        /// </summary>
        private void ShowBatchApplyDialog()
        {
            frmDeGlQdl objform = new frmDeGlQdl();
            objform.Owner = gongChengViewModel.main;
            objform.ShowDialog();
            if ((objform.m_BolOK == true))
            {
                List<CostItem3> listZhys = new List<CostItem3>();
                if (objform.m_IsAllFw)
                {
                    listZhys = ListZhys.Where(o => o.Fbcch == 0).ToList();
                }
                else
                {
                    listZhys = DistributionView.dg_zhys.SelectedItems.Cast<CostItem3>().Where(o => o.Fbcch == 0).ToList();
                }
                if ((listZhys.Count == 0))
                {
                    return;
                }
                // All chosen rows are registered as one Modify batch before any of them change, so
                // a single undo step covers the whole run.
                this.cmd = new UndoRedoData();
                this.cmd.AddData(listZhys.ToArray(), BeldeDor.WPF.ZaoJia.Models.UndoRedos.Operate.Modify, true, BeldeDor.WPF.ZaoJia.Models.UndoRedos.NeedCal.No);
                bool blGl = false;
                decimal decGlxs = 1M;
                foreach (CostItem3 objZhys in listZhys)
                {
                    // Rows whose Dw equals either of these two fixed strings are left untouched.
                    if (((objZhys.Dw != "椿") 
                        && (objZhys.Dw != "榫")))
                    {
                        blGl = false;
                        // When m_IsSameDw is set, a row qualifies only if IsSameCgdw reports a
                        // match between its Cgdw and its Parent's Cgdw. Otherwise every remaining
                        // row qualifies.
                        if (objform.m_IsSameDw)
                        {
                            if (GcFuctionHelper.IsSameCgdw(objZhys.Cgdw, objZhys.Parent.Cgdw))
                                blGl = true;
                        }
                        else
                        {
                            blGl = true;
                        }
                        if (blGl == true)
                        {
                            // A zero parent Cysl skips the row, which keeps the division below
                            // from failing.
                            if (objZhys.Parent.Cysl != 0)
                            {
                                // The ratio is child Cysl over parent Cysl, passed through
                                // Round(3). For example, 6 over 4 gives 1.5, so Gcljss becomes the
                                // "$$$" prefix followed by 1.500.
                                decGlxs = (objZhys.Cysl / objZhys.Parent.Cysl).Round(3);
                                // A ratio that rounds to zero leaves the row as it was, and
                                // ListGclJss is not cleared either. A ratio of exactly 1 gets the
                                // fixed label instead of the prefixed number.
                                if (decGlxs == 0)
                                {
                                    continue;
                                }
                                else if (decGlxs == 1)
                                {
                                    objZhys.Gcljss = "工程量";
                                }
                                else
                                {
                                    objZhys.Gcljss = ("$$" + "$" + string.Format("{0:F3}", decGlxs));
                                }
                                // Clearing ListGclJss happens only for rows that actually received
                                // a new Gcljss.
                                if ((objform.m_IsClearJss == true))
                                {
                                    objZhys.ListGclJss.Clear();
                                }
                            }
                        }
                    }
                }
                // gDicIsCal is set and the new state saved only after the loop, so the undo entry
                // holds the final values of every row.
                this.gongChengViewModel.Dwgc_property.dwgc_data.gDicIsCal = true;
                this.cmd.SaveNewState();
                this.gongChengViewModel.Dwgc_property.ur.InsertInUnDoRedo(this.cmd, CommonDescs.SetNewProperty, "", BeldeDor.WPF.ZaoJia.Models.UndoRedos.HuanSuan.No);
            }
        }

        /// <summary>
        /// Flips the ChkZdhh box, saves the choice under AppSet/AutoRowHeight as "1" or "0", and
        /// then reads that setting back to decide how to size the rows.
        /// </summary>
        public void ToggleAutoRowHeight()
        {
            DistributionView.ChkZdhh.IsChecked = !DistributionView.ChkZdhh.IsChecked;
            // IsChecked is a nullable bool. If it was null, negating it keeps it null, and "0" is
            // stored.
            this.gongChengViewModel.Dwgc_property.SetValue("AppSet", "AutoRowHeight", ((DistributionView.ChkZdhh.IsChecked == true)
                            ? "1"
                            : "0"));
            if (this.gongChengViewModel.Dwgc_property.GetValue("AppSet", "AutoRowHeight") == "1")
            {
                // Only visible rows are measured, so collapsed rows keep their height.
                foreach (C1.WPF.FlexGrid.Row row in DistributionView.dg_zhys.Rows.Where(o => o.Visibility == Visibility.Visible))
                {
                    DistributionView.dg_zhys.AutoSizeRow(row);
                }
            }
            else
            {
                foreach (C1.WPF.FlexGrid.Row row in DistributionView.dg_zhys.Rows.Where(o => o.Visibility == Visibility.Visible))
                {
                    // Each visible row height goes back to -1. Afterwards only the selected row is
                    // auto-sized, so it alone keeps a fitted height.
                    row.Height=-1;
                }
                DistributionView.dg_zhys.AutoSizeRow(DistributionView.dg_zhys.Selection.Row);
            }
        }

        /// <summary>
        /// Deletes every CostItem3 whose Ysid equals intYsid from the combined gDicFbfx, gDicZjCsxm
        /// and gDicDjCsxm collections. A zero id shows a warning and stops.
        /// </summary>
        public void ShanChuGLDE(int intYsid)
        {
            if (intYsid == 0)
            {
                System.Windows.MessageBox.Show("请首先选择。", "清单", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
                return;
            }
            // Union joins the three collections and drops duplicates, so an item found in more
            // than one collection is handled once.
            IEnumerable<CostItem3> listZhys = gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicFbfx.Union(gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicZjCsxm).Union(gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicDjCsxm);
            List<CostItem3> listXiangMu = listZhys.Where(objZhys => (objZhys.Ysid == intYsid)).ToList();
            if (listXiangMu.Any())
            {
                if ((cmd != null))
                {
                    // The matches are recorded as a Delete batch in the existing cmd before
                    // removal, so the caller's undo step can restore them.
                    cmd.AddData(listXiangMu.ToArray(), BeldeDor.WPF.ZaoJia.Models.UndoRedos.Operate.Delete, true, BeldeDor.WPF.ZaoJia.Models.UndoRedos.NeedCal.No);
                }
                foreach (CostItem3 objZhys in listXiangMu)
                {
                    // ShanChuDYJL runs for each match with the same cmd before the items leave the
                    // collections.
                    gongChengViewModel.gcdataoperrate.ShanChuDYJL(gongChengViewModel.Dwgc_property, objZhys, cmd);
                }
                listXiangMu.ForEach(o => gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicFbfx.Remove(o));
                listXiangMu.ForEach(o => gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicDjCsxm.Remove(o));
            }
        }

        /// <summary>
        /// Shows or docks a pane depending on intLx. Values 1, 2 and 3 select the tabDe, tabQd or
        /// tabJg tab inside tlQDDE, 4 acts on tlFZ, and any other value does nothing.
        /// </summary>
        public void XianShiLb_Click(int intLx)
        {
            switch (intLx)
            {
                case 1:
                    // A closed pane is opened with its tab selected. An open pane gets the tab
                    // selected first, then switches between docked and auto-hidden, and is left
                    // alone when it is in Document state.
                    if ((!DistributionView.tlQDDE.IsOpen))
                    {
                        DistributionView.tlQDDE.Open();
                        DistributionView.tabDe.IsSelected = true;
                    }
                    else
                    {
                        DistributionView.tabDe.IsSelected = true;
                        // In Document state the call ends after selecting the tab. Otherwise
                        // repeated calls move the pane between AutoHide and docked.
                        if ((DistributionView.tlQDDE.State == ActiproSoftware.Windows.Controls.Docking.DockingWindowState.Document))
                        {
                            return;
                        }
                        else if ((DistributionView.tlQDDE.State == ActiproSoftware.Windows.Controls.Docking.DockingWindowState.AutoHide))
                        {
                            DistributionView.tlQDDE.Dock();
                        }
                        else
                        {
                            DistributionView.tlQDDE.AutoHide();
                        }
                    }
                    break;
                case 2:
                    if ((!DistributionView.tlQDDE.IsOpen))
                    {
                        DistributionView.tlQDDE.Open();
                        DistributionView.tabQd.IsSelected = true;
                    }
                    else
                    {
                        DistributionView.tabQd.IsSelected = true;
                        if ((DistributionView.tlQDDE.State == ActiproSoftware.Windows.Controls.Docking.DockingWindowState.Document))
                        {
                            return;
                        }
                        else if ((DistributionView.tlQDDE.State == ActiproSoftware.Windows.Controls.Docking.DockingWindowState.AutoHide))
                        {
                            DistributionView.tlQDDE.Dock();
                        }
                        else
                        {
                            DistributionView.tlQDDE.AutoHide();
                        }
                    }
                    break;
                case 3:
                    if ((!DistributionView.tlQDDE.IsOpen))
                    {
                        DistributionView.tlQDDE.Open();
                        DistributionView.tabJg.IsSelected = true;
                    }
                    else
                    {
                        DistributionView.tabJg.IsSelected = true;
                        if ((DistributionView.tlQDDE.State == ActiproSoftware.Windows.Controls.Docking.DockingWindowState.Document))
                        {
                            return;
                        }
                        else if ((DistributionView.tlQDDE.State == ActiproSoftware.Windows.Controls.Docking.DockingWindowState.AutoHide))
                        {
                            DistributionView.tlQDDE.Dock();
                        }
                        else
                        {
                            DistributionView.tlQDDE.AutoHide();
                        }
                    }
                    break;
                case 4:
                    // Same open, dock and auto-hide cycle as above, but for tlFZ, which has no tab
                    // to select.
                    if (!this.DistributionView.tlFZ.IsOpen)
                    {
                        this.DistributionView.tlFZ.Open();
                    }
                    else
                    {
                        if (this.DistributionView.tlFZ.State == ActiproSoftware.Windows.Controls.Docking.DockingWindowState.Document)
                        {
                            return;
                        }
                        else if (this.DistributionView.tlFZ.State == ActiproSoftware.Windows.Controls.Docking.DockingWindowState.AutoHide)
                        {
                            this.DistributionView.tlFZ.Dock();
                        }
                        else
                        {
                            this.DistributionView.tlFZ.AutoHide();
                        }
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Opens StandardQueryWindow, not modally, for the selected row, filtered by its processed
        /// Bh. Any exception is written to the log rather than shown to the user.
        /// </summary>
        public void ViewStandard()
        {
            try
            {
                if (this.SelectedItem == null) return;
                if ((DistributionView.dg_zhys.Selection.Row < 0))
                {
                    return;
                }
                string strDekID = string.Empty;
                // The DEK id is taken from the row's Zybj first. If that gives an empty string,
                // the name selected in the QuotaView's CmbDEK box is looked up instead.
                if (strDekID == "") strDekID = GetDekID(SelectedItem.Zybj);
                if ((strDekID == ""))
                {
                    if (gongChengViewModel.QuotaView.CmbDEK.SelectedItem != null) strDekID = FindDekIdByName(gongChengViewModel.QuotaView.CmbDEK.SelectedItem.ToString());
                }
                if ((strDekID == ""))
                {
                    System.Windows.MessageBox.Show("请首先选择定额库。", "清单", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
                    return;
                }
                // When the file for the DEK id is not present, the method returns without a
                // message.
                if ((GcDataArrange.IsDeFileExist(strDekID) == false))
                {
                    return;
                }
                // Any pending grid edit is committed before the window reads the selected row.
                DistributionView.dg_zhys.FinishEditing(true);
                StandardQueryWindow bzkchaxun = new StandardQueryWindow(DistributionView.gongchengView);
                bzkchaxun.Owner = gongChengViewModel.main;
                bzkchaxun.m_IntQdLX = 1;
                bzkchaxun.m_IntYSS = 1;
                bzkchaxun.m_StrMCFilter = HardwareInfo.MingChengChuLi(SelectedItem.Bh);
                bzkchaxun.m_StrDEKID = strDekID;
                // An empty row, or one that IsLittleQd accepts, always gets m_ChaXunLX 0.
                // Otherwise the value comes from Zmlb through the fixed string cases below, and
                // unknown values also give 0.
                if ((IsEmptyRowOfYss(DistributionView.dg_zhys.Selection.Row) == true || GcDataInitial.IsLittleQd(SelectedItem, false)))
                {
                    bzkchaxun.m_ChaXunLX = 0;
                }
                else
                {
                    switch (SelectedItem.Zmlb)
                    {
                        case "定额子目":
                            bzkchaxun.m_ChaXunLX = 2;
                            break;
                        case "椿":
                        case "榫":
                            bzkchaxun.m_ChaXunLX = 3;
                            break;
                        case "补充子目":
                            bzkchaxun.m_ChaXunLX = 4;
                            break;
                        case "混凝土试块":
                            bzkchaxun.m_ChaXunLX = 5;
                            break;
                        default:
                            bzkchaxun.m_ChaXunLX = 0;
                            break;
                    }
                }
                bzkchaxun.Show();
            }
            catch (System.Exception ex)
            {
                BeldeDor.WPF.ZaoJia.Models.GlobalZaoJia.WriteLog("查库错误:" + ex.Message);
            }
        }

        /// <summary>
        /// Refreshes each selected row that has a Bh and Fbcch 0 through ShuaXinYSS, using the DEK
        /// id from its own Zybj, and then recalculates the refreshed rows.
        /// </summary>
        public void DingEHuiFu()
        {
            if (this.SelectedItem == null) return;
            var listZhysAll = DistributionView.dg_zhys.SelectedItems.Cast<CostItem3>().Where(o => o.Bh != "" && o.Fbcch == 0).ToList();

            System.Collections.Generic.List<CostItem3> listZhys = new System.Collections.Generic.List<CostItem3>();
            // cmd is replaced with a Replace batch of every candidate row, including rows skipped
            // later, before any refresh runs.
            cmd = new UndoRedoData(listZhysAll.ToArray(), BeldeDor.WPF.ZaoJia.Models.UndoRedos.Operate.Replace, true, BeldeDor.WPF.ZaoJia.Models.UndoRedos.NeedCal.No);
            string strDEKID = string.Empty;
            foreach (CostItem3 zys in listZhysAll)
            {
                // Rows that IsEmptyRowOfYss reports as empty, or whose DEK id is empty or has no
                // file, are skipped without a message.
                if ((IsEmptyRowOfYss(zys) == false))
                {
                    strDEKID = GetDekID(zys.Zybj);
                    if (strDEKID == "" || GcDataArrange.IsDeFileExist(strDEKID) == false)
                    {
                        continue;
                    }
                    listZhys.Add(zys);
                    // ShuaXinYSS gets the row's position in ListZhys, so the row must still be in
                    // that list at this point.
                    ShuaXinYSS(HardwareInfo.MingChengChuLi(zys.Bh), this.ListZhys.IndexOf(zys), true, strDEKID);
                }
            }
            // Recalculation, the undo entry and the tab refresh happen only when at least one row
            // was refreshed. Otherwise cmd is left replaced but never pushed.
            if (listZhys.Count > 0)
            {
                gongChengViewModel.xmProject_Data.cal.CalDingEValue(this.gongChengViewModel.Dwgc_property.GcGuid, listZhys);
                this.gongChengViewModel.Dwgc_property.dwgc_data.gDicIsCal = true;
                this.cmd.SaveNewState();
                gongChengViewModel.Dwgc_property.ur.InsertInUnDoRedo(this.cmd, CommonDescs.LiangFa, "", BeldeDor.WPF.ZaoJia.Models.UndoRedos.HuanSuan.No);
                StrHasShow = "";
                RefreshActiveTab();
            }
        }

        /// <summary>
        /// Toggles IsBzj on the selected rows that have IsFbfx set, rescales their children's Yssl
        /// and Cysl, and recalculates the affected items. Only rows accepted by IsLittleQd are
        /// changed.
        /// </summary>
        public void ToggleBzj()
        {
            if (this.SelectedItem == null)
            {
                return;
            }
            cmd = new UndoRedoData();
            var listZhys = DistributionView.dg_zhys.SelectedItems.Cast<CostItem3>().Where(o => o.IsFbfx).ToList();

            cmd.AddData(listZhys.ToArray(), BeldeDor.WPF.ZaoJia.Models.UndoRedos.Operate.Modify, true, BeldeDor.WPF.ZaoJia.Models.UndoRedos.NeedCal.No);
            List<int> listYsid;
            // Both branches do the same per-row work, one for a multi-row selection and one for a
            // single row.
            if (listZhys.Count > 1)
            {
                foreach (CostItem3 zhys1 in listZhys)
                {
                    if (GcDataInitial.IsLittleQd(zhys1, false))
                    {
                        // Children are added to cmd before their quantities change, so undo
                        // restores them together with the parent.
                        cmd.AddData(zhys1.Children.ToArray(), BeldeDor.WPF.ZaoJia.Models.UndoRedos.Operate.Modify, true, BeldeDor.WPF.ZaoJia.Models.UndoRedos.NeedCal.No);
                        // When IsBzj is true, each child's Yssl is multiplied by its Parent's
                        // Yssl; otherwise it is divided by it. Cysl is then recomputed as Yssl
                        // times Zhxs. Example: parent Yssl 4, child Yssl 2, Zhxs 1.5. Multiplying
                        // gives 8 and 12, dividing gives 0.5 and 0.75.
                        if (zhys1.IsBzj)
                        {
                            foreach (CostItem3 zhys2 in zhys1.Children)
                            {
                                zhys2.Yssl *= zhys2.Parent.Yssl;
                                zhys2.Cysl = zhys2.Yssl * zhys2.Zhxs;
                            }
                        }
                        else if (zhys1.Yssl != 0M)
                        {
                            foreach (CostItem3 zhys2 in zhys1.Children)
                            {
                                zhys2.Yssl /= zhys2.Parent.Yssl;
                                zhys2.Cysl = zhys2.Yssl * zhys2.Zhxs;
                            }
                        }
                        zhys1.IsBzj = !zhys1.IsBzj;
                    }
                }
            }
            else
            {
                foreach (CostItem3 _zhys in listZhys)
                {
                    if (GcDataInitial.IsLittleQd(_zhys, false))
                    {
                        cmd.AddData(_zhys.Children.ToArray(), BeldeDor.WPF.ZaoJia.Models.UndoRedos.Operate.Modify, true, BeldeDor.WPF.ZaoJia.Models.UndoRedos.NeedCal.No);
                        if (_zhys.IsBzj)
                        {
                            foreach (CostItem3 zhys2 in _zhys.Children)
                            {
                                zhys2.Yssl *= zhys2.Parent.Yssl;
                                zhys2.Cysl = zhys2.Yssl * zhys2.Zhxs;
                            }
                        }
                        else if (_zhys.Yssl != 0M)
                        {
                            foreach (CostItem3 zhys2 in _zhys.Children)
                            {
                                zhys2.Yssl /= zhys2.Parent.Yssl;
                                zhys2.Cysl = zhys2.Yssl * zhys2.Zhxs;
                            }
                        }
                        _zhys.IsBzj = !_zhys.IsBzj;
                    }
                }
            }
            // Ids come from CalDingE for each row, plus the children's Ysid for rows that
            // IsLittleQd accepts. All of them are then recalculated in a single CalDingEValue
            // call.
            listYsid = new List<int>();
            foreach (CostItem3 zhys in listZhys)
            {
                listYsid.AddRange(this.gongChengViewModel.xmProject_Data.cal.CalDingE(this.gongChengViewModel.Dwgc_property.GcGuid, zhys));
                if (GcDataInitial.IsLittleQd(zhys, false))
                {
                    listYsid.AddRange(zhys.Children.Select(o => o.Ysid).ToList());
                }
            }

            this.gongChengViewModel.xmProject_Data.cal.CalDingEValue(this.gongChengViewModel.Dwgc_property.GcGuid, listYsid);
            this.gongChengViewModel.Dwgc_property.dwgc_data.gDicIsCal = true;
            // The state is saved only after recalculation, so the undo entry captures the
            // recomputed values.
            cmd.SaveNewState();
            this.gongChengViewModel.Dwgc_property.ur.InsertInUnDoRedo(cmd, CommonDescs.BZJHSwitch, "", BeldeDor.WPF.ZaoJia.Models.UndoRedos.HuanSuan.No);
        }

    }
}
