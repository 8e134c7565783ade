/*
 * Gathers unit projects from the window's own project and any added project files into ListXmtree.
 * ShuaXinXm then merges the resource lines of the ticked units into ListCl, one row per group of
 * identical attributes. The user fills in new code, name, unit and price on those rows, and saving
 * rewrites the matching entries in every ticked unit. A second action fills empty codes, and a
 * restore action brings units back from the snapshot taken when they were added. Each operation
 * loads a unit's data on demand, edits it, recalculates, refreshes any open view of it, and writes
 * it back and releases it if the unit is not open in an editor. The _isSave and _isConText flags
 * decide what the Closing handler asks.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.GcDatas;
using BeldeDor.WPF.ZaoJia.OperateViews;
using BeldeDor.WPF.ZaoJia.Views;
using BeldeDor.WPF.ZaoJia.Views.Dropdowns;
using BeldeDor.WPF.ZaoJia.Views.ProjectViews;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    /// <summary>
    /// Binds to the window it is built with. Every handler reads and drives that window's controls
    /// directly.
    /// </summary>
    public class frmXiangMuPLHSRCJViewModel : ModelBase
    {
        /// <summary>
        /// The window passed to the constructor. Its xmpro supplies the initial units, and its
        /// buttons and grids are wired to this class.
        /// </summary>
        private frmXiangMuPLHSRCJ _frmXiangMuPlhsrcj;
        private ObservableCollection<ZaoJia_PropertyXz> _listXmtree;
        private ObservableCollection<NewItem> _listCl;
        /// <summary>
        /// Set to true at the start of save, empty-code fill and restore, before any early return,
        /// so closing asks even if nothing changed.
        /// </summary>
        private bool _isSave;
        /// <summary>
        /// Set when a grid edit changes cell text or when values are copied into the new fields.
        /// Closing reads it only while _isSave is false.
        /// </summary>
        private bool _isConText;
        /// <summary>
        /// Cell text captured in BeginningEdit and compared in CellEditEnded.
        /// </summary>
        private string _strCellOldValue = string.Empty;
        /// <summary>
        /// 构造函数
        /// </summary>
        public frmXiangMuPLHSRCJViewModel(frmXiangMuPLHSRCJ _xmrcjth)
        {
            _isSave = false;
            _isConText = false;
            _strCellOldValue = string.Empty;
            _frmXiangMuPlhsrcj = _xmrcjth;
            _frmXiangMuPlhsrcj.Loaded += _frmXiangMuPlhsrcj_Loaded;
            _frmXiangMuPlhsrcj.btnSave.Click += btnSave_Click;

            // Both collections exist before Loaded fires, because the Loaded handler fills them.
            ListXmtree = new ObservableCollection<ZaoJia_PropertyXz>();
            ListCl = new ObservableCollection<NewItem>();
            _frmXiangMuPlhsrcj.btnHuifu.Click += btnHuifu_Click;
            _frmXiangMuPlhsrcj.btnCancel.Click += btnCancel_Click;
            _frmXiangMuPlhsrcj.btnTiHuanEmptyBH.Click += btnTiHuanEmptyBH_Click;
            _frmXiangMuPlhsrcj.PopAddGc.Click += (s, e) => AddFile();
            _frmXiangMuPlhsrcj.PopDelGc.Click += (s, e) => DeleteFile();
            _frmXiangMuPlhsrcj.CmdUpSel.Click += (s, e) => PlSelectGc(1);
            _frmXiangMuPlhsrcj.CmdUpCancel.Click += (s, e) => PlSelectGc(0);
            _frmXiangMuPlhsrcj.Add.Click += (s, e) => CopyRcjToNewValues();
            _frmXiangMuPlhsrcj.dg_xmrcj.MouseRightButtonDown += Dg_xmrcj_MouseRightButtonDown;
            _frmXiangMuPlhsrcj.dg_xmrcj.BeginningEdit += Dg_xmrcj_BeginningEdit;
            _frmXiangMuPlhsrcj.dg_xmrcj.CellEditEnded += Dg_xmrcj_CellEditEnded;
            _frmXiangMuPlhsrcj.Closing += _frmXiangMuPlhsrcj_Closing;
            // Row-range selection lets SelectedItems hold several rows, which CopyRcjToNewValues,
            // DeleteFile and PlSelectGc iterate.
            _frmXiangMuPlhsrcj.dg_xmrcj.SetFgDefault(C1.WPF.FlexGrid.SelectionMode.RowRange);
            _frmXiangMuPlhsrcj.fgXMTree.SetFgDefault(C1.WPF.FlexGrid.SelectionMode.RowRange);
        }

        /// <summary>
        /// Gives every entry with a null or empty code in each ticked unit a code from
        /// HunHeDeZcHelper, then recalculates, saves and rebuilds the material list.
        /// </summary>
        private void btnTiHuanEmptyBH_Click(object sender, RoutedEventArgs e)
        {
            var msgResult = MessageBox.Show("确认使用新编号替换为空编号的定额？", "材价超高重算工具",
                MessageBoxButton.YesNo, MessageBoxImage.Question);
            if (msgResult == MessageBoxResult.No) return;
            _isSave = true;
            try
            {
                // Returns when ListCl is empty or none of its rows has an empty code, so no unit
                // is loaded.
                if (ListCl.Count < 1) return;
                if (ListCl.All(h => h.CostSummary.RcjHz.Bh != "")) return;
                _frmXiangMuPlhsrcj.IsEnabled = false;
                _frmXiangMuPlhsrcj.Cursor = Cursors.Wait;
                WaitingDlg.InitSplasher("正在保存数据,请耐心等待...", 5, false);
                //替换新编号
                double step = 90 / ListXmtree.Where(h => h.IsSelected).ToList().Count;
                double sl = 5;
                foreach (var item in ListXmtree.Where(h => h.IsSelected))
                {
                    // Loads unit data on demand. On failure the UI is restored and the loop stops,
                    // while units already handled stay written.
                    if (item.UnitProject.dwgc_data == null)
                    {
                        if (!GcOpenSave.DeserializeDWGC(item.UnitProject, false, false, true))
                        {
                            _frmXiangMuPlhsrcj.IsEnabled = true;
                            _frmXiangMuPlhsrcj.Cursor = Cursors.Arrow;
                            WaitingDlg.ExitSplasher();
                            return;
                        }
                    }
                    sl = sl + step;
                    var lstCurRcj = item.UnitProject.dwgc_data.gZhys.gDicDezc.Where(h => string.IsNullOrEmpty(h.Bh)).ToList();
                    if (lstCurRcj.Any())
                    {
                        foreach (var rcj in lstCurRcj)
                        {
                            // The code is chosen by RcjLb and RcjLbMx: RcjLb 1 gets clDezcBh,
                            // RcjLb 2 gets zcDezcBh, RcjLb 3 with RcjLbMx 0 gets slDezcBh, and
                            // RcjLb 3 with any other RcjLbMx gets zcDezcBh. Other RcjLb values
                            // keep their empty code.
                            if (rcj.RcjLb == 1)
                            {
                                rcj.Bh = HunHeDeZcHelper.clDezcBh;
                            }
                            if (rcj.RcjLb == 2)
                            {
                                rcj.Bh = HunHeDeZcHelper.zcDezcBh;
                            }
                            if (rcj.RcjLb == 3 && rcj.RcjLbMx == 0)
                            {
                                rcj.Bh = HunHeDeZcHelper.slDezcBh;
                            }
                            if (rcj.RcjLb == 3 && rcj.RcjLbMx != 0)
                            {
                                rcj.Bh = HunHeDeZcHelper.zcDezcBh;
                            }
                        }
                        // Recalculation and the view refresh run only when the unit had entries to
                        // fill.
                        item.Xmpro.cal.CalAll(item.UnitProject.GcGuid, false, false);
                        var basegc = OperateView.GetGongChengView(item.Xmpro, item.UnitProject);
                        if (basegc != null)
                        {
                            basegc.vm.ShuaXinGcData(item.UnitProject);
                        }
                    }
                    // Units not open in an editor are written back to file and their loaded data
                    // is released. Open units keep their data in memory.
                    if (!item.UnitProject.IsDwgcOpen)
                    {
                        GcOpenSave.SerializeDWGC(item.Xmpro, item.UnitProject, false, false, true);
                        if (item.UnitProject.dwgc_data != null)
                            item.UnitProject.dwgc_data.Dispose();
                        item.UnitProject.dwgc_data = null;
                    }
                    WaitingDlg.SetProgress(sl);
                }
                GcFuctionHelper.ReleaseMemory(false);
                WaitingDlg.ExitSplasher();
                // Rebuilds ListCl so the filled codes appear, then enables restore.
                ShuaXinXm();
                _frmXiangMuPlhsrcj.btnHuifu.IsEnabled = true;
                _frmXiangMuPlhsrcj.IsEnabled = true;
                _frmXiangMuPlhsrcj.Cursor = Cursors.Arrow;
                MessageBox.Show(_frmXiangMuPlhsrcj, "保存成功!", "材价超高重算工具", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            catch (Exception ex)
            {
                _frmXiangMuPlhsrcj.IsEnabled = true;
                _frmXiangMuPlhsrcj.Cursor = Cursors.Arrow;
                WaitingDlg.ExitSplasher();
                MessageBox.Show(_frmXiangMuPlhsrcj, "操作出错:" + ex.Message + "\n是否恢复先前数据！", "材价超高重算工具", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
        }

        /// <summary>
        /// Compares the edited cell's text with the text captured when the edit began. Any
        /// difference marks the window as having unsaved text changes.
        /// </summary>
        private void Dg_xmrcj_CellEditEnded(object sender, CellEditEventArgs e)
        {
            // Edits outside data rows (negative row index) are ignored.
            if (e.Row < 0) return;
            var dg = sender as C1FlexGrid;
            if (dg != null && dg.Rows[e.Row][e.Column].ToString() != _strCellOldValue)
            {
                _isConText = true;
            }
        }

        private void Dg_xmrcj_BeginningEdit(object sender, CellEditEventArgs e)
        {
            if (e.Row < 0) return;
            var dg = sender as C1FlexGrid;
            if (dg != null) _strCellOldValue = dg.Rows[e.Row][e.Column].ToString();
        }

        /// <summary>
        /// Neither answer writes data here. Answering No sets Cancel and keeps the window open, and
        /// Yes lets it close. After a save, fill or restore the first question is asked. Otherwise
        /// the second is asked only if grid text was changed.
        /// </summary>
        private void _frmXiangMuPlhsrcj_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (_isSave)
            {
                var msgResult = MessageBox.Show("是否保存修改的数据？", "材价超高重算工具",
                    MessageBoxButton.YesNo, MessageBoxImage.Question);
                if (msgResult == MessageBoxResult.No)
                {
                    e.Cancel = true;
                }
            }
            else
            {
                if (_isConText)
                {
                    var msgResult = MessageBox.Show("是否请修改的名称、规格、单位、单价？", "材价超高重算工具",
                        MessageBoxButton.YesNo, MessageBoxImage.Question);
                    if (msgResult == MessageBoxResult.No)
                    {
                        e.Cancel = true;
                    }
                }
            }
        }

        /// <summary>
        /// Called by the view with the checkbox of a tree row. The checkbox's parent Grid must
        /// carry a ZaoJia_PropertyXz as DataContext. It sets IsSelected from the box and rebuilds
        /// the material list.
        /// </summary>
        public void ChangeIsShow_Click(object sender)
        {
            var item = (((sender as CheckBox).Parent as Grid).DataContext as ZaoJia_PropertyXz);
            item.IsSelected = (sender as CheckBox).IsChecked.Value;
            ShuaXinXm();
        }

        /// <summary>
        /// Commits any pending edit first. The clicked row replaces the selection only when at most
        /// one row is selected, so a multi-row selection survives a right-click.
        /// </summary>
        private void Dg_xmrcj_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            (sender as C1FlexGrid).FinishEditing();
            if (_frmXiangMuPlhsrcj.dg_xmrcj.Selection.Row < 0) return;
            if (_frmXiangMuPlhsrcj.dg_xmrcj.SelectedItems.Count > 1) return;
            FlexGridExtension.MouseRightSelectRow(e, _frmXiangMuPlhsrcj.dg_xmrcj);
        }

        /// <summary>
        /// 关闭窗口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            _frmXiangMuPlhsrcj.Close();
        }

        /// <summary>
        /// For each selected grid row, copies the current code, name and unit into the new-value
        /// fields, and the Xxj price into NewDj. This gives the user a starting point for editing.
        /// </summary>
        public void CopyRcjToNewValues()
        {
            if (ListCl.Count < 1) return;
            if (_frmXiangMuPlhsrcj.dg_xmrcj.Selection.Row < 0) return;
            foreach (NewItem item in _frmXiangMuPlhsrcj.dg_xmrcj.SelectedItems)
            {
                item.NewBh = item.CostSummary.RcjHz.Bh;
                item.NewMc = item.CostSummary.RcjHz.Mc;
                item.NewDw = item.CostSummary.RcjHz.Dw;
                item.NewDj = item.CostSummary.RcjHz.Xxj;
            }
            _isConText = true;
        }

        /// <summary>
        /// Restores each ticked unit that has snapshot bytes in CurrentProperty (taken in
        /// InitialNodes). It copies those bytes back into the unit, reloads, reinitialises and
        /// recalculates, then writes units and project files back.
        /// </summary>
        void btnHuifu_Click(object sender, RoutedEventArgs e)
        {
            _isSave = true;
            try
            {
                _frmXiangMuPlhsrcj.IsEnabled = false;
                _frmXiangMuPlhsrcj.Cursor = Cursors.Wait;
                // Rows whose snapshot has no serialized data are skipped.
                foreach (var item in ListXmtree.Where(h => h.IsSelected && h.CurrentProperty.serbyte_dwgc_data != null))
                {
                    GcDataInitial.GcByteDataCopy(item.CurrentProperty, item.UnitProject, false);
                    //还原得未原本打开的工程文件释放内存
                    if (item.UnitProject.dwgc_data != null)
                    {
                        item.UnitProject.dwgc_data.Dispose();
                        item.UnitProject.dwgc_data = null;
                    }
                    if (item.UnitProject.dwgc_data == null)
                    {
                        if (!GcOpenSave.DeserializeDWGC(item.UnitProject, false, false, true))
                        {
                            _frmXiangMuPlhsrcj.IsEnabled = true;
                            _frmXiangMuPlhsrcj.Cursor = Cursors.Arrow;
                            return;
                        }
                    }
                    // The unit is reinitialised before recalculation, and the open view is
                    // refreshed after it.
                    GcDataInitial.GcDtInitial(item.UnitProject, true);
                    item.Xmpro.cal.CalAll(item.UnitProject.GcGuid, false, false);
                    var basegc = OperateView.GetGongChengView(item.Xmpro, item.UnitProject);
                    if (basegc != null)
                    {
                        basegc.vm.ShuaXinGcData(item.UnitProject);
                    }
                    // Units not open are written to file and released. For open units, zjbf's
                    // bytes are copied back into the unit when present, as InitialNodes does after
                    // taking the snapshot.
                    if (!item.UnitProject.IsDwgcOpen)
                    {
                        //直接序列化
                        GcOpenSave.SerializeDWGC(item.Xmpro, item.UnitProject, false, false, true);
                        if (item.UnitProject.dwgc_data != null)
                            item.UnitProject.dwgc_data.Dispose();
                        item.UnitProject.dwgc_data = null;
                    }
                    else
                    {
                        if (item.UnitProject.zjbf != null && item.UnitProject.zjbf.serbyte_dwgc_data != null)
                        {
                            GcDataInitial.GcByteDataCopy(item.UnitProject.zjbf, item.UnitProject, false);
                        }
                    }
                }
                GcFuctionHelper.ReleaseMemory(false);
                // Project files other than the window's own project are written too, but only
                // those not in GlobalZaoJia.LstXm. Distinct writes each project once even when
                // several of its units are ticked.
                if (ListXmtree.Any(h => h.IsSelected && h.Xmpro.m_path != _frmXiangMuPlhsrcj.xmpro.m_path))
                {
                    //还原并序列化选中各工程所在的项目。排除掉当前项目
                    foreach (
                        var item in
                            ListXmtree.Where(
                                h => h.IsSelected && GlobalZaoJia.LstXm.IndexOf(h.Xmpro) < 0 && h.Xmpro.m_path != _frmXiangMuPlhsrcj.xmpro.m_path)
                                .Select(h => h.Xmpro)
                                .Distinct())
                    {
                        // A failed write shows the path and stops, leaving later projects
                        // unwritten.
                        if (!GcOpenSave.SerializeXmProject(item.m_path, item, false, false, false))
                        {
                            MessageBox.Show("项目序列化失败:" + item.m_path + "\n", "材价超高重算工具",
                                MessageBoxButton.OK, MessageBoxImage.Asterisk);
                            _frmXiangMuPlhsrcj.IsEnabled = true;
                            _frmXiangMuPlhsrcj.Cursor = Cursors.Arrow;
                            return;
                        }
                    }
                }
                ShuaXinXm();
                // Restore is disabled after it runs, whether it succeeds or throws, until the next
                // save enables it.
                _frmXiangMuPlhsrcj.btnHuifu.IsEnabled = false;
                _frmXiangMuPlhsrcj.IsEnabled = true;
                _frmXiangMuPlhsrcj.Cursor = Cursors.Arrow;
                MessageBox.Show("还原数据成功!", "材价超高重算工具", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            catch (Exception ex)
            {
                _frmXiangMuPlhsrcj.btnHuifu.IsEnabled = false;
                _frmXiangMuPlhsrcj.IsEnabled = true;
                _frmXiangMuPlhsrcj.Cursor = Cursors.Arrow;
                MessageBox.Show("操作出错:" + ex.Message + "\n是，联系作者!", "材价超高重算工具", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
        }

        /// <summary>
        /// 保存按钮事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void btnSave_Click(object sender, RoutedEventArgs e)
        {
            _isSave = true;
            try
            {
                if (ListCl.Count < 1) return;
                // Returns before loading anything when no row has a new code entered.
                if (ListCl.All(h => h.NewBh == "")) return;
                _frmXiangMuPlhsrcj.IsEnabled = false;
                _frmXiangMuPlhsrcj.Cursor = Cursors.Wait;
                WaitingDlg.InitSplasher("正在保存数据,请耐心等待...", 5, false);
                // Progress uses the same integer step as the empty-code fill, for example 90 / 3 =
                // 30 for three units.
                double step = 90 / ListXmtree.Where(h => h.IsSelected).ToList().Count;
                double sl = 5;
                foreach (var item in ListXmtree.Where(h => h.IsSelected))
                {
                    if (item.UnitProject.dwgc_data == null)
                    {
                        if (!GcOpenSave.DeserializeDWGC(item.UnitProject, false, false, true))
                        {
                            _frmXiangMuPlhsrcj.IsEnabled = true;
                            _frmXiangMuPlhsrcj.Cursor = Cursors.Arrow;
                            WaitingDlg.ExitSplasher();
                            return;
                        }
                    }
                    sl = sl + step;
                    // A row qualifies only when both the new code and the new name are non-empty
                    // and the old code or old name is non-empty. An empty NewDw is still written.
                    foreach (var rcj in ListCl.Where(h => h.NewBh != "" && h.NewMc != "" && ((h.CostSummary.RcjHz.Bh != "") || (h.CostSummary.RcjHz.Mc != ""))))
                    {
                        var lstCurRcj =
                            item.UnitProject.dwgc_data.gZhys.gDicDezc.Where(h => h.Bh == rcj.CostSummary.RcjHz.Bh && h.Mc == rcj.CostSummary.RcjHz.Mc && h.Dw == rcj.CostSummary.RcjHz.Dw && h.Dej == rcj.CostSummary.RcjHz.Dej && h.RcjLb == rcj.CostSummary.RcjHz.RcjLb && !h.IsZg && !h.IsJg).ToList();
                        if (lstCurRcj.Any())
                        {
                            foreach (var dezc in lstCurRcj)
                            {
                                dezc.Bh = rcj.NewBh;
                                dezc.Mc = rcj.NewMc;
                                dezc.Dw = rcj.NewDw;
                                // Both Dej and Xxj take the new price.
                                dezc.Dej = rcj.NewDj;
                                dezc.Xxj = rcj.NewDj;
                                // The factor is scaled by the row's Subtotal and rounded to 4
                                // places. Subtotal starts at 1, so an unedited row leaves XiShu as
                                // it was. With Subtotal 1.5 and XiShu 0.2 the result is 0.3.
                                dezc.XiShu = (rcj.Subtotal * dezc.XiShu).Round(4);
                                GcDataArrange.UpdateOneDezcYgzdj(item.Xmpro, item.UnitProject, dezc, 0);
                            }
                        }
                    }
                    // The summary list is rebuilt from all of the unit's entries before the full
                    // recalculation, so totals reflect the rewritten prices.
                    GcDataArrange.TZRcjHzFromDezc(item.Xmpro, item.UnitProject, item.UnitProject.dwgc_data.gZhys.gDicDezc.ToList(), true);
                    item.Xmpro.cal.CalAll(item.UnitProject.GcGuid, false, false);
                    var basegc = OperateView.GetGongChengView(item.Xmpro, item.UnitProject);
                    if (basegc != null)
                    {
                        basegc.vm.ShuaXinGcData(item.UnitProject);
                    }
                    if (!item.UnitProject.IsDwgcOpen)
                    {
                        //直接序列化
                        GcOpenSave.SerializeDWGC(item.Xmpro, item.UnitProject, false, false, true);
                        if (item.UnitProject.dwgc_data != null)
                            item.UnitProject.dwgc_data.Dispose();
                        item.UnitProject.dwgc_data = null;
                    }
                    WaitingDlg.SetProgress(sl);
                }
                GcFuctionHelper.ReleaseMemory(false);
                WaitingDlg.ExitSplasher();
                ShuaXinXm();
                _frmXiangMuPlhsrcj.btnHuifu.IsEnabled = true;
                _frmXiangMuPlhsrcj.IsEnabled = true;
                _frmXiangMuPlhsrcj.Cursor = Cursors.Arrow;
                MessageBox.Show(_frmXiangMuPlhsrcj, "保存成功!", "材价超高重算工具", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            catch (Exception ex)
            {
                _frmXiangMuPlhsrcj.IsEnabled = true;
                _frmXiangMuPlhsrcj.Cursor = Cursors.Arrow;
                WaitingDlg.ExitSplasher();
                MessageBox.Show(_frmXiangMuPlhsrcj, "操作出错:" + ex.Message + "\n是否恢复先前数据！", "材价超高重算工具", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
        }

        /// <summary>
        /// 删除窗口中选中的项目
        /// </summary>
        public void DeleteFile()
        {
            if (ListXmtree.Count < 1) return;
            if (_frmXiangMuPlhsrcj.fgXMTree.Selection.Row < 0) return;
            if (MessageBox.Show("是否移除选中的工程?", "材价超高重算工具",
                MessageBoxButton.YesNo, MessageBoxImage.Question)
                == MessageBoxResult.No)
            {
                return;
            }
            // Copied to a list first, because removing rows from ListXmtree changes the grid's
            // SelectedItems during iteration.
            var rmFiles =
                _frmXiangMuPlhsrcj.fgXMTree.SelectedItems.Cast<ZaoJia_PropertyXz>()
                    .Select(item => item)
                    .ToList();
            foreach (var item in rmFiles)
            {
                ListXmtree.Remove(item);
            }
            ShuaXinXm();
        }

        /// <summary>
        /// 关联文件
        /// </summary>
        public void AddFile()
        {
            // The filter accepts both the unit file extension and the project file extension from
            // the global settings.
            var dlg = new Microsoft.Win32.OpenFileDialog()
            {
                FileName = "",
                Filter = "已建工程文件(*." + GlobalZaoJia.gSet.SoftInfo.BasicInfo.GcFileExt + "),(*." +
                         GlobalZaoJia.gSet.SoftInfo.BasicInfo.XmFileExt + ")|*." +
                         GlobalZaoJia.gSet.SoftInfo.BasicInfo.GcFileExt + ";*." +
                         GlobalZaoJia.gSet.SoftInfo.BasicInfo.XmFileExt,
                RestoreDirectory = true
            };
            if (dlg.ShowDialog() == true)
            {
                string strpath = dlg.FileName;
                if (strpath == "") return;
                //判断已打开的项目中是否存在引用的文件
                foreach (ZaoJia_PropertyXz item in ListXmtree)
                {
                    if (item.Xmpro.m_path == strpath)
                    {
                        MessageBox.Show("要添加的文件:[" + item.Xmpro.m_path + "]与已打开的文件相同", "材价超高重算工具", MessageBoxButton.OK,
                            MessageBoxImage.Asterisk);
                        return;
                    }
                }

                XmProject_Data xmpro = null;
                // Reuses a project already open in the application. Otherwise it is read from disk
                // with DeserializeXmProject.
                var item2 = GlobalZaoJia.LstXm.FirstOrDefault(h => h.m_path == strpath);
                if (item2 == null)
                {
                    if (!GcOpenSave.DeserializeXmProject(strpath, ref xmpro, false, true, false))
                    {
                        MessageBox.Show("工程文件打开失败!请联系管理员!", "材价超高重算工具", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        return;
                    }
                }
                else
                {
                    xmpro = item2;
                }
                // Once the list has rows, a new project must pass CheckFileSameInfo against the
                // first row's project, or nothing is added.
                if (ListXmtree.Count > 0)
                {
                    if (!GcFuctionHelper.CheckFileSameInfo(ListXmtree[0].Xmpro, xmpro)) return;
                }
                InitialNodes(xmpro);
                _frmXiangMuPlhsrcj.fgXMTree.Invalidate();
                ShuaXinXm();
            }
        }

        /// <summary>
        /// 添加文件的节点
        /// </summary>
        /// <param name="item"></param>
        void InitialNodes(XmProject_Data item)
        {
            if (item == null) return;
            foreach (ZaoJia_Property itemGc in item.gGcList.Where(h => h.Lb == 3))
            {
                // For units open in an editor with data loaded, a zjbf backup is made if missing,
                // ur is cleared when present, and the data is serialized before the clone below is
                // taken.
                if (itemGc.IsDwgcOpen && itemGc.dwgc_data != null)
                {
                    if (itemGc.zjbf == null || itemGc.zjbf.serbyte_dwgc_data == null)
                    {
                        GcDataInitial.GcPropertyBf(itemGc);
                    }
                    if (itemGc.ur != null)
                    {
                        itemGc.ur.Clear();
                    }
                    GcOpenSave.SerializeDWGC(item, itemGc, false, false, true);
                }
                ZaoJia_PropertyXz itemTmp = new ZaoJia_PropertyXz();
                itemTmp.UnitProject = itemGc;
                itemTmp.IsSelected = true;
                itemTmp.Xmpro = item;
                itemTmp.CurrentProperty = itemTmp.UnitProject.Clone(false);
                ListXmtree.Add(itemTmp);
                // After cloning, the zjbf bytes are copied back into the open unit.
                if (itemGc.IsDwgcOpen && itemGc.dwgc_data != null)
                {
                    if (itemGc.zjbf != null && itemGc.zjbf.serbyte_dwgc_data != null)
                    {
                        GcDataInitial.GcByteDataCopy(itemGc.zjbf, itemGc, false);
                    }
                }
            }
        }

        /// <summary>
        /// 窗口加载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void _frmXiangMuPlhsrcj_Loaded(object sender, RoutedEventArgs e)
        {
            if (_frmXiangMuPlhsrcj.xmpro == null) return;
            _frmXiangMuPlhsrcj.btnHuifu.IsEnabled = false;
            initialXmTree();
            ShuaXinXm();
        }

        /// <summary>
        /// 初始化步骤
        /// </summary>
        void initialXmTree()
        {
            ListXmtree.Clear();
            InitialNodes(_frmXiangMuPlhsrcj.xmpro);
        }

        /// <summary>
        /// 刷新项目
        /// </summary>
        void ShuaXinXm()
        {
            //材价超高带到需加载的工程集合
            List<StrcutRcjHz> lstDezc = new List<StrcutRcjHz>();
            ListCl.Clear();
            foreach (ZaoJia_PropertyXz dWgc in ListXmtree.Where(h => h.IsSelected))
            {
                if (dWgc.UnitProject.dwgc_data == null)
                {
                    if (!GcOpenSave.DeserializeDWGC(dWgc.UnitProject, false, false, true))
                    {
                        return;
                    }
                }
                // A unit is recalculated only when gDicIsCal is set. CalAll returning false stops
                // the rebuild with a message.
                if (dWgc.UnitProject.dwgc_data.gDicIsCal && !dWgc.Xmpro.cal.CalAll(dWgc.UnitProject.GcGuid, false, false))
                {
                    MessageBox.Show("计算工程:[" + dWgc.UnitProject.Mc + "]出错", "材价超高重算工具", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }
                // Every row from RcjhzListBySl is tagged with its unit's GcGuid and name before
                // grouping.
                foreach (var rcjhz in GcDataInitial.RcjhzListBySl(dWgc.UnitProject))
                {
                    StrcutRcjHz fillData = new StrcutRcjHz();
                    fillData.RcjHz = rcjhz;
                    fillData.GcGuid = dWgc.UnitProject.GcGuid;
                    fillData.strXm = dWgc.UnitProject.Mc;
                    lstDezc.Add(fillData);
                }
                // Data loaded only for this rebuild is released, while units open in an editor
                // keep theirs.
                if (!dWgc.UnitProject.IsDwgcOpen)
                {
                    dWgc.UnitProject.dwgc_data.Dispose();
                    dWgc.UnitProject.dwgc_data = null;
                }
            }
            GcFuctionHelper.ReleaseMemory(false);
            // Rows with unit 元 or 元/换算元 are excluded. The rest are grouped on 22 attributes, so
            // rows differing in any one of them, such as price or supplier, stay separate. Each
            // group's Sl sums quantities rounded to the PreZCSl precision, for example 1.234 +
            // 2.341 at 2 places gives 1.23 + 2.34 = 3.57.
            var xmDezcInfos = from g in
                                  lstDezc.Where(dezc => dezc.RcjHz.Dw != "元" && dezc.RcjHz.Dw != "元/换算元").GroupBy(
                                      dezc =>
                                          new
                                          {
                                              dezc.RcjHz.Bh,
                                              dezc.RcjHz.Mc,
                                              dezc.RcjHz.Dw,
                                              dezc.RcjHz.Dej,
                                              dezc.RcjHz.Xxj,
                                              dezc.RcjHz.Hsdj,
                                              dezc.RcjHz.Csdj,
                                              dezc.RcjHz.Sjfl,
                                              dezc.RcjHz.Cbffl,
                                              dezc.RcjHz.IsChaiFen,
                                              dezc.RcjHz.RcjLb,
                                              dezc.RcjHz.RcjLbMx,
                                              dezc.RcjHz.IsZg,
                                              dezc.RcjHz.IsJg,
                                              dezc.RcjHz.IsCetz,
                                              dezc.RcjHz.DeliveryMode,
                                              dezc.RcjHz.DeliveryPlace,
                                              dezc.RcjHz.Zldj,
                                              dezc.RcjHz.Bz,
                                              dezc.RcjHz.Pinpai,
                                              dezc.RcjHz.Gys,
                                              dezc.RcjHz.Cd
                                          }) select new { Key = g.Key, sl = g.Sum(h => h.RcjHz.Sl.Round(BeldeDor.WPF.ZaoJia.Models.GlobalZaoJia.gSet.SoftInfo.Precision.PreZCSl)), listmx = g.ToObservableCollection() };
            foreach (var item in xmDezcInfos)
            {
                // Every key field except Bz is copied to the merged row. ListRcjDetail keeps the
                // group's source rows.
                StrcutRcjHz rcjhzEx = new StrcutRcjHz();
                rcjhzEx.RcjHz.Bh = item.Key.Bh;
                rcjhzEx.RcjHz.Mc = item.Key.Mc;
                rcjhzEx.RcjHz.Dw = item.Key.Dw;
                rcjhzEx.RcjHz.Dej = item.Key.Dej;
                rcjhzEx.RcjHz.Xxj = item.Key.Xxj;
                rcjhzEx.RcjHz.Hsdj = item.Key.Hsdj;
                rcjhzEx.RcjHz.Csdj = item.Key.Csdj;
                rcjhzEx.RcjHz.Sjfl = item.Key.Sjfl;
                rcjhzEx.RcjHz.Cbffl = item.Key.Cbffl;
                rcjhzEx.RcjHz.IsChaiFen = item.Key.IsChaiFen;
                rcjhzEx.RcjHz.RcjLb = item.Key.RcjLb;
                rcjhzEx.RcjHz.RcjLbMx = item.Key.RcjLbMx;
                rcjhzEx.RcjHz.IsZg = item.Key.IsZg;
                rcjhzEx.RcjHz.IsJg = item.Key.IsJg;
                rcjhzEx.RcjHz.IsCetz = item.Key.IsCetz;
                rcjhzEx.RcjHz.DeliveryMode = item.Key.DeliveryMode;
                rcjhzEx.RcjHz.DeliveryPlace = item.Key.DeliveryPlace;
                rcjhzEx.RcjHz.Zldj = item.Key.Zldj;
                rcjhzEx.RcjHz.Pinpai = item.Key.Pinpai;
                rcjhzEx.RcjHz.Gys = item.Key.Gys;
                rcjhzEx.RcjHz.Cd = item.Key.Cd;
                rcjhzEx.ListRcjDetail = item.listmx;
                rcjhzEx.RcjHz.Sl = item.sl;
                // New fields start empty and Subtotal starts at 1, so saving a row whose factor
                // the user never edited keeps each XiShu unchanged.
                NewItem xmrcjplhs = new NewItem();
                xmrcjplhs.NewBh = "";
                xmrcjplhs.NewDw = "";
                xmrcjplhs.NewMc = "";
                xmrcjplhs.Subtotal = decimal.One;
                xmrcjplhs.CostSummary = rcjhzEx;
                ListCl.Add(xmrcjplhs);
            }
            // Replaces the collection with a sorted copy, which raises PropertyChanged for the
            // grid. Rows are sorted by RcjLb ascending, then rows with IsJg and IsZg true first,
            // then RcjLbMx descending, then by code length and code. Sorting by length first puts
            // 9 before 10.
            ListCl =
                ListCl.OrderBy(fz => fz.CostSummary.RcjHz.RcjLb)
                    .ThenByDescending(fz => fz.CostSummary.RcjHz.IsJg)
                    .ThenByDescending(fz => fz.CostSummary.RcjHz.IsZg)
                    .ThenByDescending(fz => fz.CostSummary.RcjHz.RcjLbMx)
                    .ThenBy(fz => fz.CostSummary.RcjHz.Bh.Length)
                    .ThenBy(fz => fz.CostSummary.RcjHz.Bh)
                    .ToObservableCollection();
            // Selects and shows the first row when any exist.
            if (ListCl.Count > 0)
            {
                _frmXiangMuPlhsrcj.dg_xmrcj.Select(0, 0);
                _frmXiangMuPlhsrcj.dg_xmrcj.BringIntoView();
            }
            XmZzj();
        }

        /// <summary>
        /// 重新统计总造价
        /// </summary>
        void XmZzj()
        {
            decimal decTxZzj =
                this.ListXmtree.Where(item => item.UnitProject.Lb == 3 && item.IsSelected).Select(item => item.UnitProject.Zzj).Sum();
            decimal decAllZzj = this.ListXmtree.Where(item => item.UnitProject.Lb == 3).Select(item => item.UnitProject.Zzj).Sum();
            _frmXiangMuPlhsrcj.txtSelZzj.Text = "总造价:" + decTxZzj.ToString(CultureInfo.InvariantCulture);
            _frmXiangMuPlhsrcj.txtAllZzj.Text = "总造价:" + decAllZzj.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// 材料list
        /// </summary>
        public ObservableCollection<NewItem> ListCl
        {
            get { return _listCl; }
            // Raises the change only when the reference differs. Clearing or adding items is
            // reported by the collection itself, and ShuaXinXm's replacement at the end reports
            // the new list.
            set
            {
                if (_listCl != value)
                {
                    _listCl = value;
                    base.OnPropertyChanged("ListCl");
                }
            }
        }

        /// <summary>
        /// 树状列表
        /// </summary>
        public ObservableCollection<ZaoJia_PropertyXz> ListXmtree
        {
            get { return _listXmtree; }
            set
            {
                if (_listXmtree != value)
                {
                    _listXmtree = value;
                    base.OnPropertyChanged("ListXmtree");
                }
            }
        }

        /// <summary>
        /// 批量选择已打开得gc
        /// </summary>
        public void PlSelectGc(int intlx)
        {
            var lstGc =
                   _frmXiangMuPlhsrcj.fgXMTree.SelectedItems.Cast<ZaoJia_PropertyXz>().Select(item => item).ToList();
            if (!lstGc.Any()) return;
            foreach (ZaoJia_PropertyXz item in lstGc)
            {
                item.IsSelected = intlx == 1;
            }
            ShuaXinXm();
        }
    }
}
