/*
 * Lists the unit projects (entries with Lb equal to 3) of one or more project files in a FlexGrid
 * and lets the user read, edit, write back and later restore six rate values per unit.
 * AddProjectUnits builds one row per unit and stores a Clone snapshot in CurrentProperty.
 * RefreshRates loads each selected unit's data on demand and copies six Fl values into the row,
 * then frees data for units that are not open. Apply writes the row values back, recalculates,
 * refreshes any open view, serializes closed units and saves other project files; Restore copies
 * the snapshot bytes back through the same pipeline. IsApply, IsChanged and pStartString carry
 * edit state into the closing prompt.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Views;
using System.Windows;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.OperateViews;
using C1.WPF.FlexGrid;
using Caliburn.Micro;
using Microsoft.Win32;
using System.Windows.Controls;
using System.Windows.Input;
using BeldeDor.WPF.ZaoJia.Views.Fzxs;
using System.Windows.Media;
using BeldeDor.WPF.ZaoJia.Views.Dropdowns;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    /// <summary>
    /// 统一特性分类的ViewModel
    /// </summary>
    public class frmTongYiTXFLViewModel : ModelBase
    {
        /// <summary>
        /// 统一特性分类的窗口控件
        /// </summary>
        private frmTongYiTXFL _tytxfl;

        /// <summary>
        /// 可选工程明细实现的List
        /// </summary>
        private ObservableCollection<ZaoJia_PropertyXz> _ListXmtree;
        /// <summary>
        /// Set to true at the start of both Apply and Restore, even if the work then fails; once
        /// set, closing always asks the backup question and IsChanged is no longer consulted.
        /// </summary>
        private bool IsApply = false;
        /// <summary>
        /// Set only by fgXMTree_CellEditEnded and never reset, so one real edit keeps the
        /// unsaved-changes prompt active until an Apply or Restore sets IsApply.
        /// </summary>
        private bool IsChanged = false;
        /// <summary>
        /// Cell text captured in fgXMTree_BeginningEdit and compared in fgXMTree_CellEditEnded; it
        /// is shared by every cell, so it only holds the cell currently being edited.
        /// </summary>
        private string pStartString;
        /// <summary>
        /// Creates the row list before Loaded fires, because Dl_Loaded clears and refills it
        /// through SetTreeToFzxsTree.
        /// </summary>
        public frmTongYiTXFLViewModel(frmTongYiTXFL _tytxfl)
        {
            IsApply = false;//是否应用过此界面的OK按钮
            IsChanged = false;//是否改变过
            pStartString = string.Empty;
            this._tytxfl = _tytxfl;

            //加载完担心界面层执行的方法
            this._tytxfl.Loaded += this.Dl_Loaded;

            this.ListXmtree = new BindableCollection<ZaoJia_PropertyXz>();

            // RowRange selection lets several rows be selected at once, which CmdDelete_Click
            // reads through SelectedItems.
            SetFlex(_tytxfl.fgXMTree, C1.WPF.FlexGrid.SelectionMode.RowRange);//设置初始化格式属性
            this._tytxfl.fgXMTree.CellFactory = new ShowNumCellFactory();
            // BeginningEdit and CellEditEnded form a pair: the first records the text before
            // editing and the second compares against it to decide whether IsChanged is set.
            this._tytxfl.fgXMTree.BeginningEdit += fgXMTree_BeginningEdit;
            this._tytxfl.fgXMTree.CellEditEnded += fgXMTree_CellEditEnded;

            this._tytxfl.CmdAdd.Click += this.CmdAdd_Click;
            this._tytxfl.CmdDelete.Click += this.CmdDelete_Click;
            this._tytxfl.CmdApply.Click += this.CmdApply_Click;
            this._tytxfl.CmdExit.Click += this.CmdExit_Click;
            this._tytxfl.RestoreButton.Click += this.CmdHuifu_Click;

            this._tytxfl.Closing += this._tytxfl_Closing;
        }

        private void fgXMTree_CellEditEnded(object sender, CellEditEventArgs e)
        {
            // A negative row index means the event is not for a data row, so there is no cell to
            // read.
            if (e.Row < 0) return;

            C1FlexGrid fg = sender as C1FlexGrid;
            // The comparison is on text, not on numbers. For example, editing "0.5" to "0.50"
            // counts as a change, while retyping the same text does not.
            if (fg != null && fg.Rows[e.Row][e.Column].ToString() != pStartString)
            {
                IsChanged = true;
            }
        }

        private void fgXMTree_BeginningEdit(object sender, CellEditEventArgs e)
        {
            // Same guard as in CellEditEnded; pStartString is left unchanged when the row index is
            // negative.
            if (e.Row < 0) return;
            C1FlexGrid fg = sender as C1FlexGrid;
            if (fg != null)
                pStartString = fg.Rows[e.Row][e.Column].ToString();
        }


        /// <summary>
        /// Handles three cases. After Apply or Restore, the window asks about the backup. Otherwise
        /// it asks only if a cell edit changed text. If neither happened, it closes without asking.
        /// Answering No cancels the close.
        /// </summary>
        private void _tytxfl_Closing(object sender, CancelEventArgs e)
        {
            if (this.IsApply)
            {
                MessageBoxResult dialogresult = System.Windows.MessageBox.Show("此方案将手动备份，是否关闭窗口！！", "框提示",
                             MessageBoxButton.YesNo, MessageBoxImage.Question);
                if (dialogresult == MessageBoxResult.No)
                {
                    e.Cancel = true;
                }
            }
            else
            {
                if (this.IsChanged)
                {
                    MessageBoxResult dialogresult = System.Windows.MessageBox.Show("本次修改数据将不被保存，是否关闭窗口！！", "框提示",
                             MessageBoxButton.YesNo, MessageBoxImage.Question);
                    if (dialogresult == MessageBoxResult.No)
                    {
                        e.Cancel = true;
                    }
                }
            }
        }

        /// <summary>
        /// 退出按钮
        /// </summary>
        private void CmdExit_Click(object sender, RoutedEventArgs e)
        {
            this._tytxfl.Close();
        }
        /// <summary>
        /// 回复按钮
        /// </summary>

        private void CmdHuifu_Click(object sender, RoutedEventArgs e)
        {

            // Set before any work so that even a restore that throws is treated as applied when
            // the window closes.
            this.IsApply = true;
            //是否操作过
            try
            {
                // Disables the whole window and shows a wait cursor for the batch; every exit path
                // below re-enables it.
                this._tytxfl.IsEnabled = false;
                this._tytxfl.Cursor = Cursors.Wait;
                this._tytxfl.RestoreButton.IsEnabled = false;

                // Only selected rows that have snapshot bytes are restored; the snapshot is the
                // Clone(false) taken in AddProjectUnits.
                foreach (var item in this.ListXmtree.Where(h => h.IsSelected && h.CurrentProperty.serbyte_dwgc_data != null))
                {
                    // After the snapshot bytes are copied onto the unit, any in-memory dwgc_data
                    // is disposed and set to null so that the branch below deserializes the unit
                    // again instead of keeping the pre-restore object.
                    GcDataInitial.GcByteDataCopy(item.CurrentProperty, item.UnitProject, false);//回复方案备份
                    if (item.UnitProject.dwgc_data != null)
                    {
                        item.UnitProject.dwgc_data.Dispose();
                        item.UnitProject.dwgc_data = null;
                    }
                    
                    if (item.UnitProject.dwgc_data == null)
                    {
                        // If deserializing one project fails, that row is skipped and the later
                        // selected rows are still restored.
                        if (!GcOpenSave.DeserializeDWGC(item.UnitProject, false, false, true))
                        {
                            continue;
                        }
                    }
                    // The order is initialize the data, recalculate, refresh an open view, then
                    // persist. The view is refreshed only after CalAll so it shows recalculated
                    // values.
                    GcDataInitial.GcDtInitial(item.UnitProject, true);
                    //计算一下
                    item.Xmpro.cal.CalAll(item.UnitProject.GcGuid, false, false);//必须计算一下
                    // GetGongChengView returns null when no view is shown for this unit, in which
                    // case there is nothing to refresh.
                    ucGongChengView ucgc = OperateView.GetGongChengView(item.Xmpro, item.UnitProject);
                    if (ucgc!=null)
                    {
                        ucgc.vm.ShuaXinGcData(item.UnitProject);
                    }   
                    // Units that are not open are written back and their data freed. Open units
                    // keep their data for the view, and their zjbf backup bytes, if any, are
                    // copied back onto them instead.
                    if (!item.UnitProject.IsDwgcOpen)
                    {
                        GcOpenSave.SerializeDWGC(item.Xmpro, item.UnitProject, false, false, true);
                        if (item.UnitProject.dwgc_data != null) item.UnitProject.dwgc_data.Dispose();
                        item.UnitProject.dwgc_data = null;
                    }
                    else
                    {
                        //如果对打开的工程进行保存备份
                        if (item.UnitProject.zjbf != null && item.UnitProject.zjbf.serbyte_dwgc_data != null)
                        {
                            GcDataInitial.GcByteDataCopy(item.UnitProject.zjbf, item.UnitProject, false);//回复方案备份
                        }
                    }
                }
                // Called once after the loop rather than per unit, after the closed units' data
                // has been freed.
                GcFuctionHelper.ReleaseMemory(false);
                // Project files other than the window's own are saved here. Only projects absent
                // from GlobalZaoJia.LstXm are saved, and Distinct saves each one once. For
                // example, three selected rows from one such project produce a single
                // SerializeXmProject call.
                if (this.ListXmtree.Any(a => a.IsSelected && a.Xmpro.m_path != _tytxfl.xmpro.m_path))
                {
                    //批量保存
                    foreach (var item in this.ListXmtree.Where(a => a.IsSelected && GlobalZaoJia.LstXm.IndexOf(a.Xmpro) < 0 && a.Xmpro.m_path != _tytxfl.xmpro.m_path).Select(a => a.Xmpro).Distinct())
                    {
                        if (
                            !GcOpenSave.SerializeXmProject(item.m_path, item, false, false, false))
                        {
                            MessageBox.Show("【" + item.m_path + "】" + "保存失败！", "框提示", MessageBoxButton.OK,
                                MessageBoxImage.Asterisk);
                            // A failed save ends the restore without calling RefreshRates.
                            this._tytxfl.IsEnabled = true;
                            this._tytxfl.Cursor = Cursors.Arrow;
                            return;
                        }
                    }

                }
                // Reloads the six displayed values from the restored data before reporting
                // completion.
                RefreshRates();
                this._tytxfl.IsEnabled = true;
                this._tytxfl.Cursor = Cursors.Arrow;
                // Restore leaves its own button disabled; only a successful or failed Apply
                // enables it again.
                this._tytxfl.RestoreButton.IsEnabled = false;
                MessageBox.Show("批量回复操作过程完成！", "框提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            catch (Exception er)
            {
                // On any exception the window is unlocked and the restore button stays disabled;
                // units processed before the failure keep their restored state.
                this._tytxfl.IsEnabled = true;
                this._tytxfl.Cursor = Cursors.Arrow;
                this._tytxfl.RestoreButton.IsEnabled = false;
                MessageBox.Show("批量操作发生错误，该消息框返回：No【" + er.Message + "】，不能成功批量回复！！", "框提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
        }

        /// <summary>
        /// 应用【OK】按钮
        /// </summary>

        private void CmdApply_Click(object sender, RoutedEventArgs e)
        {

            // Marks the window as applied before the batch starts, so the closing prompt changes
            // even when the batch fails.
            this.IsApply = true;

            try
            {
                if (ListXmtree.Count < 0) return;
                this._tytxfl.IsEnabled = false;
                this._tytxfl.Cursor = Cursors.Wait;
                // Each selected row's six displayed values are written into its unit's data. A row
                // whose data cannot be loaded is skipped without any message.
                foreach (var item in this.ListXmtree.Where(h => h.IsSelected))
                {
                    // Unit data is loaded on demand; a failed load skips that row.
                    if (item.UnitProject.dwgc_data == null)
                    {
                        if (!GcOpenSave.DeserializeDWGC(item.UnitProject, false, false, true))
                        {
                            continue;
                        }
                    }
                    // Every entry with a matching code receives the value, not just the first. For
                    // example, two "guiz_zhuj" entries both get BaseFee, whereas RefreshRates
                    // displays only the first match.
                    foreach (var zhys in item.UnitProject.dwgc_data.gZhys.gDicZjCsxm.Where(h => h.Zmlb == "guiz_zhuj"))
                    {
                        zhys.Fl = item.BaseFee;
                    }
                    foreach (var zhys in item.UnitProject.dwgc_data.gZhys.gDicZjCsxm.Where(h => h.Zmlb == "guiz_zhuj_ggf"))
                    {
                        zhys.Fl = item.ExtraFee;
                    }
                    foreach (var zhys in item.UnitProject.dwgc_data.gGchz.gDicDwhz.Where(h => h.Xmlb == "hz_shbz"))
                    {
                        zhys.Fl = item.EquipmentFee;
                    }
                    foreach (var zhys in item.UnitProject.dwgc_data.gGchz.gDicDwhz.Where(h => h.Xmlb == "hz_zfgjj"))
                    {
                        zhys.Fl = item.OverheadFee;
                    }
                    foreach (var zhys in item.UnitProject.dwgc_data.gGchz.gDicDwhz.Where(h => h.Xmlb == "hz_gcpw"))
                    {
                        zhys.Fl = item.UnitPrice;
                    }
                    foreach (var zhys in item.UnitProject.dwgc_data.gGchz.gDicDwhz.Where(h => h.Xmlb == "gcdw_sj"))
                    {
                        zhys.Fl = item.Tax;
                    }
                    // Recalculation must follow the rate writes so that totals reflect the new
                    // rates before the view is refreshed and the unit is serialized.
                    item.Xmpro.cal.CalAll(item.UnitProject.GcGuid, false, false);//必须计算一下
                    ucGongChengView ucgc = OperateView.GetGongChengView(item.Xmpro, item.UnitProject);
                    if (ucgc != null)
                    {
                        ucgc.vm.ShuaXinGcData(item.UnitProject);
                    }
                    // Closed units are serialized and their data disposed so that memory is
                    // released after the batch; open units stay in memory for their view.
                    if (!item.UnitProject.IsDwgcOpen)
                    {
                        GcOpenSave.SerializeDWGC(item.Xmpro, item.UnitProject, false, false, true);
                        if (item.UnitProject.dwgc_data != null) item.UnitProject.dwgc_data.Dispose();
                        item.UnitProject.dwgc_data = null;
                    }
                }
                //批量保存
                if (this.ListXmtree.Any(a => a.IsSelected && a.Xmpro.m_path != _tytxfl.xmpro.m_path))
                {
                    foreach (var item in this.ListXmtree.Where(a => a.IsSelected && GlobalZaoJia.LstXm.IndexOf(a.Xmpro) < 0 && a.Xmpro.m_path != _tytxfl.xmpro.m_path).Select(a => a.Xmpro).Distinct())
                    {
                        if (!GcOpenSave.SerializeXmProject(
                                item.m_path, item, false, false, false))
                        {
                            MessageBox.Show("【" + item.m_path + "】" + "保存失败！", "框提示", MessageBoxButton.OK,
                                MessageBoxImage.Asterisk);
                            this._tytxfl.IsEnabled = true;
                            this._tytxfl.Cursor = Cursors.Arrow;
                            // Unlike Restore, Apply leaves the restore button enabled on this
                            // failure path, because units processed earlier have already been
                            // changed.
                            this._tytxfl.RestoreButton.IsEnabled = true;
                            return;
                        }
                    }

                }
                this._tytxfl.IsEnabled = true;
                this._tytxfl.Cursor = Cursors.Arrow;
                // Enabling restore here is what allows the snapshot in CurrentProperty to be
                // copied back afterwards.
                this._tytxfl.RestoreButton.IsEnabled = true;
                MessageBox.Show("批量操作完成！", "框提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            catch (Exception er)
            {
                this._tytxfl.IsEnabled = true;
                this._tytxfl.Cursor = Cursors.Arrow;
                this._tytxfl.RestoreButton.IsEnabled = true;
                MessageBox.Show("批量操作发生错误，该消息框返回：No【" + er.Message + "】，不能成功批量操作！！", "框提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
        }

        /// <summary>
        /// 删除工程
        /// </summary>
        private void CmdDelete_Click(object sender, RoutedEventArgs e)
        {
            // Removes rows only from the grid's list; no project or unit file is touched. Any
            // exception is silently swallowed.
            try
            {
                if (ListXmtree.Count < 1) return;
                // A negative selected row means nothing is selected, so no confirmation is shown.
                if (_tytxfl.fgXMTree.Selection.Row < 0) return;
                if (MessageBox.Show("是否删除选中工程！", "框提示", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
                {
                    return;
                }
                // The selected rows are copied into a separate list first, so the removals below
                // do not iterate the grid's live selection while it changes.
                List<ZaoJia_PropertyXz> lstPro = _tytxfl.fgXMTree.SelectedItems.Cast<ZaoJia_PropertyXz>().Select(item => item).ToList();
                foreach (var item in lstPro)
                {
                    ListXmtree.Remove(item);
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// 增加工程
        /// </summary>

        private void CmdAdd_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // A single filter entry accepts both the unit file extension and the project file
                // extension from the settings.
                OpenFileDialog openFileDialog = new OpenFileDialog
                {
                    FileName = "",
                    Filter =
                        "造价专业文件（*." + GlobalZaoJia.gSet.SoftInfo.BasicInfo.GcFileExt + ";*." + GlobalZaoJia.gSet.SoftInfo.BasicInfo.XmFileExt + ")|*." + GlobalZaoJia.gSet.SoftInfo.BasicInfo.GcFileExt + ";*." + GlobalZaoJia.gSet.SoftInfo.BasicInfo.XmFileExt,
                    RestoreDirectory = true
                };
                if (openFileDialog.ShowDialog() == true)
                {
                    if (openFileDialog.FileName == "") return;
                    string strpath = openFileDialog.FileName;
                    // Duplicates are detected by exact path string match against rows already
                    // listed.
                    foreach (ZaoJia_PropertyXz item in ListXmtree)
                    {
                        if (item.Xmpro.m_path == strpath)
                        {
                            System.Windows.MessageBox.Show("工程文件【" + item.Xmpro.m_path + "】" + "已添加，不能重复添加！！", "框提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                            return;
                        }
                    }
                    XmProject_Data pro = null;
                    // A project already loaded in GlobalZaoJia.LstXm is reused so that its rows
                    // share the in-memory project; otherwise the file is read from disk.
                    var pro1 = GlobalZaoJia.LstXm.FirstOrDefault(h => h.m_path == strpath);
                    if (pro1 != null)
                        pro = pro1;
                    else
                    {
                        if (!GcOpenSave.DeserializeXmProject(strpath, ref pro, false, true, false))
                        {
                            MessageBox.Show("添加工程失败！！！", "框提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                            return;
                        }
                    }
                    // Units are added when the list is empty, or when CheckFileSameInfo accepts
                    // the first row's project and the new one. If the check fails, nothing is
                    // added and no message is shown.
                    if (!((ListXmtree.Count > 0) && (!GcFuctionHelper.CheckFileSameInfo(ListXmtree[0].Xmpro, pro)))) 
                    {                        
                        AddProjectUnits(pro);
                        this._tytxfl.fgXMTree.Invalidate();
                        RefreshRates();
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// For each unit with Lb equal to 3 it adds one selected row. Open units with loaded data
        /// get a zjbf backup if they lack one, have ur cleared and are serialized before the Clone
        /// snapshot is taken, and their backup bytes are copied back afterwards. A null project
        /// adds nothing.
        /// </summary>
        private void AddProjectUnits(XmProject_Data a)
        {
            if (a == null) return;
            foreach (var item in a.gGcList.Where(h => h.Lb == 3))
            {
                if (item.IsDwgcOpen && item.dwgc_data != null)
                {
                    if (item.zjbf == null || item.zjbf.serbyte_dwgc_data == null)//保存文件以后进行工程备份
                    {
                        // A backup is created only if none exists or it has no bytes, so an
                        // existing backup is never overwritten here.
                        GcDataInitial.GcPropertyBf(item);
                    }
                    if (item.ur != null)
                    {
                        item.ur.Clear();
                    }
                    // Serializing before Clone(false) means the snapshot stored in CurrentProperty
                    // reflects the unit's current in-memory data.
                    GcOpenSave.SerializeDWGC(a, item, false, false, true);
                }
                ZaoJia_PropertyXz newItem = new ZaoJia_PropertyXz();
                newItem.UnitProject = item;
                // New rows start selected, so Apply, Restore and RefreshRates act on them until
                // the user clears the check.
                newItem.IsSelected = true;
                newItem.Xmpro = a;
                // This clone is the only snapshot Restore uses; rows re-added after deletion get a
                // new snapshot taken at that moment.
                newItem.CurrentProperty = newItem.UnitProject.Clone(false);
                ListXmtree.Add(newItem);
                if (item.IsDwgcOpen && item.dwgc_data != null)
                {
                    if (item.zjbf != null && item.zjbf.serbyte_dwgc_data != null)
                    {
                        // After the snapshot is taken, the open unit's zjbf backup bytes are
                        // copied back onto it, matching what Restore does for open units.
                        GcDataInitial.GcByteDataCopy(item.zjbf, item, false); //恢复文件
                    }                          
                }
            }
        }

        #region 设计工程应用界面特定格式
        /// <summary>
        /// Applies fixed display and interaction settings to a grid; the default is CellRange, but
        /// the constructor passes RowRange.
        /// </summary>
        private void SetFlex(C1.WPF.FlexGrid.C1FlexGrid controlname, C1.WPF.FlexGrid.SelectionMode selmo = C1.WPF.FlexGrid.SelectionMode.CellRange)
        {
            controlname.SelectionMode = selmo;
            controlname.HeadersVisibility = C1.WPF.FlexGrid.HeadersVisibility.All;
            controlname.GridLinesVisibility = C1.WPF.FlexGrid.GridLinesVisibility.All;
            controlname.AllowDragging = C1.WPF.FlexGrid.AllowDragging.None;
            // Opaque light yellow, with red and green at 255 and blue at 160.
            controlname.SelectionBackground = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 255, 160));
            controlname.ClipboardCopyMode = C1.WPF.FlexGrid.ClipboardCopyMode.None;
            controlname.ClipboardPasteMode = C1.WPF.FlexGrid.ClipboardCopyMode.None;
            // Tab and Enter both move across to the next cell.
            controlname.KeyActionTab = C1.WPF.FlexGrid.KeyAction.MoveAcross;
            controlname.KeyActionEnter = C1.WPF.FlexGrid.KeyAction.MoveAcross;
            controlname.GroupRowBackground = new SolidColorBrush(Colors.White);
            controlname.AllowSorting = false;
            controlname.AreRowGroupHeadersFrozen = false;
            // Columns are not generated from the bound item type, so the grid's columns must come
            // from the view's own definition; Dl_Loaded writes header text for indexes 0 to 8.
            controlname.AutoGenerateColumns = false;
            controlname.ShowErrors = false;
            controlname.MinRowHeight = 20;
            controlname.TreeIndent = 10;


        }
        #endregion



        /// <summary>
        /// 所选工程
        /// </summary>
        public ObservableCollection<ZaoJia_PropertyXz> ListXmtree
        {
            get
            {
                return this._ListXmtree;
            }
            // The setter raises a change notification only when a different collection is
            // assigned; adding or removing rows relies on the collection's own notifications.
            set
            {
                if (!Equals(this._ListXmtree, value))
                {
                    this._ListXmtree = value;
                    this.OnPropertyChanged("ListXmtree");
                }
            }
        }


        /// <summary>
        /// Runs once the window is loaded. It builds a two-row header, then fills the list from the
        /// window's project and reads the rates.
        /// </summary>
        private void Dl_Loaded(object sender, RoutedEventArgs e)
        {

            // Inserting at index 0 puts the group row on top, so Rows[1] is the header row that
            // already existed.
            this._tytxfl.fgXMTree.ColumnHeaders.Rows.Insert(0, new Row());
            // Neighbouring cells repeat the same group text so that merging joins them into one
            // caption, for example columns 0 to 2 under "工程".
            this._tytxfl.fgXMTree.ColumnHeaders.Rows[0][0] = "工程";
            this._tytxfl.fgXMTree.ColumnHeaders.Rows[0][1] = "工程";
            this._tytxfl.fgXMTree.ColumnHeaders.Rows[0][2] = "工程";
            this._tytxfl.fgXMTree.ColumnHeaders.Rows[0][3] = "标准系数";
            this._tytxfl.fgXMTree.ColumnHeaders.Rows[0][4] = "标准系数";
            this._tytxfl.fgXMTree.ColumnHeaders.Rows[0][5] = "安全文明施工措施费";
            this._tytxfl.fgXMTree.ColumnHeaders.Rows[0][6] = "安全文明施工措施费";
            this._tytxfl.fgXMTree.ColumnHeaders.Rows[0][7] = "安全文明施工措施费";
            this._tytxfl.fgXMTree.ColumnHeaders.Rows[0][8] = "是否选定";
            this._tytxfl.fgXMTree.ColumnHeaders.Rows[1][0] = "序号";
            this._tytxfl.fgXMTree.ColumnHeaders.Rows[1][1] = "名称";
            this._tytxfl.fgXMTree.ColumnHeaders.Rows[1][2] = "状态";
            this._tytxfl.fgXMTree.ColumnHeaders.Rows[1][3] = "建筑工程";
            this._tytxfl.fgXMTree.ColumnHeaders.Rows[1][4] = "住宅工程";
            this._tytxfl.fgXMTree.ColumnHeaders.Rows[1][5] = "市政工程";
            this._tytxfl.fgXMTree.ColumnHeaders.Rows[1][6] = "装饰装修工程";
            this._tytxfl.fgXMTree.ColumnHeaders.Rows[1][7] = "通用安装工程";
            this._tytxfl.fgXMTree.ColumnHeaders.Rows[1][8] = "是否选定";

            this._tytxfl.fgXMTree.ColumnHeaders.Rows[0].AllowMerging = true;
            this._tytxfl.fgXMTree.ColumnHeaders.Rows[1].AllowMerging = true;
            // Column 8 has identical text in both header rows, so merging the column shows it as
            // one tall header cell.
            this._tytxfl.fgXMTree.ColumnHeaders.Columns[8].AllowMerging = true;
            // Filling must come before RefreshRates, which reads values only for rows already in
            // the list.
            SetTreeToFzxsTree();
            RefreshRates();
        }
        /// <summary>
        /// Clears the list and reloads only the window's own project, so rows previously added from
        /// other files are dropped.
        /// </summary>
        private void SetTreeToFzxsTree()
        {
            ListXmtree.Clear();
            AddProjectUnits(_tytxfl.xmpro);
        }

        /// <summary>
        /// 工程数据更新
        /// </summary>
        private void RefreshRates()
        {
            // For each selected row it loads the unit's data if needed and recalculates when
            // gDicIsCal is set. It then resets the six values and reads the first matching Fl for
            // each code. A failed load or calculation returns at once, leaving later rows
            // unrefreshed and skipping ReleaseMemory.
            foreach (var dr in ListXmtree.Where(h => h.IsSelected))
            {
                if (dr.UnitProject.dwgc_data == null)
                {
                    if (!GcOpenSave.DeserializeDWGC(dr.UnitProject, false, false, true))
                    {
                        return;
                    }
                }
                // The && short-circuits, so CalAll runs only when gDicIsCal is true; a false
                // result from CalAll shows the unit name and aborts the refresh.
                if (dr.UnitProject.dwgc_data.gDicIsCal && !dr.Xmpro.cal.CalAll(dr.UnitProject.GcGuid, false, false))//没有计算先去计算一次
                {
                    System.Windows.MessageBox.Show("【" + dr.UnitProject.Mc + "】计算失败！！", "框提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }
                // The values are zeroed first so that a code with no matching entry shows 0 rather
                // than the row's previous value.
                dr.BaseFee = 0;
                dr.ExtraFee = 0;
                dr.EquipmentFee = 0;
                dr.OverheadFee = 0;
                dr.UnitPrice = 0;
                dr.Tax = 0;
                var fl1 = dr.UnitProject.dwgc_data.gZhys.gDicZjCsxm.FirstOrDefault(h => h.Zmlb == "guiz_zhuj");
                if (fl1 != null)
                {
                    dr.BaseFee = fl1.Fl;
                }
                var fl2 = dr.UnitProject.dwgc_data.gZhys.gDicZjCsxm.FirstOrDefault(h => h.Zmlb == "guiz_zhuj_ggf");
                if (fl2 != null)
                {
                    dr.ExtraFee = fl2.Fl;
                }
                var fl3 = dr.UnitProject.dwgc_data.gGchz.gDicDwhz.FirstOrDefault(h => h.Xmlb == "hz_shbz");
                if (fl3 != null)
                {
                    dr.EquipmentFee = fl3.Fl;
                }
                var fl4 = dr.UnitProject.dwgc_data.gGchz.gDicDwhz.FirstOrDefault(h => h.Xmlb == "hz_zfgjj");
                if (fl4 != null)
                {
                    dr.OverheadFee = fl4.Fl;
                }
                var fl5 = dr.UnitProject.dwgc_data.gGchz.gDicDwhz.FirstOrDefault(h => h.Xmlb == "hz_gcpw");
                if (fl5 != null)
                {
                    dr.UnitPrice = fl5.Fl;
                }
                var fl6 = dr.UnitProject.dwgc_data.gGchz.gDicDwhz.FirstOrDefault(h => h.Xmlb == "gcdw_sj");
                if (fl6 != null)
                {
                    dr.Tax = fl6.Fl;
                }
                // Data loaded only for this read is freed again for units that are not open; open
                // units keep theirs.
                if (!dr.UnitProject.IsDwgcOpen)
                {
                    dr.UnitProject.dwgc_data.Dispose();
                    dr.UnitProject.dwgc_data = null;
                }
            }
            // Runs only when the loop finishes without an early return.
            GcFuctionHelper.ReleaseMemory(false);
        }
    }

}
