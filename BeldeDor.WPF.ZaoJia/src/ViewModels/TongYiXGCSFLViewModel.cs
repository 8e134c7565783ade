/*
 * Collects the unit projects of one or more project files into a list and aggregates their
 * measure-fee items into distinct rows that the user can edit and then write back. The constructor
 * wires the grid and button events, and the Loaded handler fills the list from the view's own
 * project. Adding, removing or ticking a project calls QueryBindDataZhys, which loads each
 * selected project, recalculates it when needed, groups its items by Bh, Zhmc, Dw and Fl, and then
 * updates the totals through QueryZzj. The apply button copies edited Fl values into every
 * selected project, and the restore button rolls them back from the snapshot taken when each
 * project was added. Two flags decide which prompt, if any, is shown on closing.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Win32;
using C1.WPF;
using C1.WPF.FlexGrid;
using Caliburn.Micro;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.OperateViews;
using BeldeDor.WPF.ZaoJia.Views;
using BeldeDor.WPF.ZaoJia.Views.Fzxs;
using BeldeDor.WPF.ZaoJia.Views.Dropdowns;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public class TongYiXGCSFLViewModel : ModelBase
    {
        /// <summary>
        /// The dialog whose grids, buttons and xmpro project every method reads and updates
        /// directly.
        /// </summary>
        private TongYiXGCSFL _View;
        /// <summary>
        /// One row per unit project, holding the live project, its owning project file, a clone
        /// taken when it was added (used by restore), and the IsSelected tick.
        /// </summary>
        private ObservableCollection<ZaoJia_PropertyXz> _ListXmtree;
        /// <summary>
        /// Distinct rate rows shown in dg_csfl; edits to Fl here are the values the apply button
        /// writes back into the projects.
        /// </summary>
        private ObservableCollection<CostItem3> _ListZhys;

        /// <summary>
        /// Set by both the apply and the restore buttons before any work and never cleared, so once
        /// set the closing prompt always uses the first message.
        /// </summary>
        private bool _IsHuansuan;//是否换算
        /// <summary>
        /// Set only when an edit ends with a value whose decimal differs from the one captured
        /// before the edit; it is never reset.
        /// </summary>
        private bool _IsCellValueChanged = false;//费率是否改变
        /// <summary>
        /// Cell text captured in BeginningEdit so that CellEditEnded has a value to compare
        /// against.
        /// </summary>
        private string strOldCellValue = string.Empty;
        public ObservableCollection<CostItem3> ListZhys
        {
            get { return _ListZhys; }
            set
            {
                if (_ListZhys == value) return;
                _ListZhys = value;
                // The setter skips notification when the same instance is assigned again; the
                // property name comes from the string table.
                OnPropertyChanged(StringTable.StringLookup.GetString(63352));
            }
        }
        public ObservableCollection<ZaoJia_PropertyXz> ListXmtree
        {
            get { return _ListXmtree; }
            set
            {
                if (_ListXmtree != value)
                {
                    _ListXmtree = value;
                    OnPropertyChanged(StringTable.StringLookup.GetString(22860));
                }
            }
        }

        public TongYiXGCSFLViewModel(TongYiXGCSFL _csfl)
        {
            _IsHuansuan = false;
            _IsCellValueChanged = false;
            strOldCellValue = string.Empty;
            _View = _csfl;
            // Row-range selection lets DeleteFile and PlSelectGc act on several highlighted rows
            // at once.
            this._View.fgXMTree.SetFgDefault(C1.WPF.FlexGrid.SelectionMode.RowRange);//支持多选行
            this._View.dg_csfl.SetFgDefaultShowNum(C1.WPF.FlexGrid.SelectionMode.CellRange);//支持多选
            this._View.dg_csfl.CellFactory = new ShowNumCellFactory();
            // Both collections are assigned through their setters, so bindings are notified before
            // the view loads.
            ListXmtree = new BindableCollection<ZaoJia_PropertyXz>();
            ListZhys = new BindableCollection<CostItem3>();
            // The two edit handlers work as a pair: BeginningEdit stores the old text and
            // CellEditEnded compares it with the new value.
            _View.dg_csfl.BeginningEdit += dg_csfl_BeginningEdit;
            _View.dg_csfl.CellEditEnded += new EventHandler<CellEditEventArgs>(dg_csfl_CellEditEnded);

            _View.Loaded += new RoutedEventHandler(TongYiXGCSFL_Loaded);
            _View.Closing += new System.ComponentModel.CancelEventHandler(TongYiXGCSFL_Closing);

            _View.btnHuansuan.Click += new RoutedEventHandler(btnHuansuan_Click);
            _View.btnHuifu.Click += new RoutedEventHandler(btnHuifu_Click);
            _View.btnExit.Click += new RoutedEventHandler(btnExit_Click);
            // PlSelectGc(1) ticks the highlighted rows and PlSelectGc(0) unticks them.
            _View.PopAddGc.Click += (s, e) => AddFile();
            _View.PopDelGc.Click += (s, e) => DeleteFile();
            _View.CmdUpSel.Click += (s, e) => PlSelectGc(1);
            _View.CmdUpCancel.Click += (s, e) => PlSelectGc(0);

        }
        /// <summary>
        /// 单元格编辑后
        /// </summary>
        void dg_csfl_CellEditEnded(object sender, CellEditEventArgs e)
        {
            // Header rows (negative index) are ignored. The values are compared after conversion
            // by MathExtension.StringToDecimal, not as text.
            if (e.Row < 0) { return; }
            C1FlexGrid fg = sender as C1FlexGrid;
            if (fg != null && MathExtension.StringToDecimal(fg.Rows[e.Row][e.Column].ToString()) != MathExtension.StringToDecimal(this.strOldCellValue))
            {
                _IsCellValueChanged = true;
            }

        }
        /// <summary>
        /// 单元格开始编辑前
        /// </summary>
        void dg_csfl_BeginningEdit(object sender, CellEditEventArgs e)
        {
            if (e.Row < 0) { return; }
            C1FlexGrid fg = sender as C1FlexGrid;
            if (fg != null)
                this.strOldCellValue = fg.Rows[e.Row][e.Column].ToString();
        }

        void TongYiXGCSFL_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // After apply or restore, one confirmation is shown. Otherwise a different one is
            // shown only if a rate cell changed. Answering No in either case cancels the close.
            if (_IsHuansuan)
            {
                var result = MessageBox.Show(StringTable.StringLookup.GetString(22914), StringTable.StringLookup.GetString(13110), MessageBoxButton.YesNo, MessageBoxImage.Question);
                if (result == MessageBoxResult.No)//选择否
                {
                    e.Cancel = true;
                }
            }
            else
            {
                if (_IsCellValueChanged)//如果单价改变
                {
                    var result = MessageBox.Show(StringTable.StringLookup.GetString(71224), StringTable.StringLookup.GetString(13110), MessageBoxButton.YesNo, MessageBoxImage.Question);
                    if (result == MessageBoxResult.No)//选择否
                    {
                        e.Cancel = true;
                    }
                    else
                    {

                    }
                }
                else
                {

                }
            }
        }
        #region 单击是否选择
        /// <summary>
        /// 单击当前项目是否选择
        /// </summary>
        public void ChangeIsShow_Click(object sender)
        {
            // The row is found through the DataContext of the checkbox's parent Grid. The rate
            // list is rebuilt because the set of projects that contribute rows has changed.
            var row = ((((sender as CheckBox).Parent as Grid)).DataContext as ZaoJia_PropertyXz);
            row.IsSelected = (sender as CheckBox).IsChecked.Value;
            QueryBindDataZhys();
        }
        #endregion
        #region 工具条按钮事件
        void btnExit_Click(object sender, RoutedEventArgs e)
        {
            _View.Close();
        }

        void btnHuifu_Click(object sender, RoutedEventArgs e)
        {
            // The flag is set first, so the closing prompt reflects a restore even if it stops
            // partway.
            _IsHuansuan = true;
            try
            {
                _View.IsEnabled = false;
                _View.Cursor = Cursors.Wait;
                // Only rows whose snapshot carries serialized data are restored. GcByteDataCopy is
                // given the snapshot and the live project, and the in-memory data is then disposed
                // so it is rebuilt by DeserializeDWGC.
                foreach (var item in ListXmtree.Where(h => h.IsSelected && h.CurrentProperty.serbyte_dwgc_data != null))
                {
                    GcDataInitial.GcByteDataCopy(item.CurrentProperty, item.UnitProject, false);
                    if (item.UnitProject.dwgc_data != null)
                    {
                        item.UnitProject.dwgc_data.Dispose();
                        item.UnitProject.dwgc_data = null;
                    }
                    // Because dwgc_data was just cleared above, this check always passes and the
                    // reload always runs.
                    if (item.UnitProject.dwgc_data == null)
                    {
                        // If reloading fails, the view is enabled again and the method returns.
                        if (!GcOpenSave.DeserializeDWGC(item.UnitProject, false, false, true))
                        {
                            _View.IsEnabled = true;
                            _View.Cursor = Cursors.Arrow;
                            return;
                        }
                    }
                    // Rebuilds the project's tables and recalculates the whole project by its
                    // GcGuid, so totals match the restored rates.
                    GcDataInitial.GcDtInitial(item.UnitProject, true);
                    item.Xmpro.cal.CalAll(item.UnitProject.GcGuid, false, false);
                    //刷新打开的工程界面
                    var viewGx = OperateView.GetGongChengView(item.Xmpro, item.UnitProject);
                    if (viewGx != null)
                    {
                        viewGx.vm.ShuaXinGcData(item.UnitProject);
                    }
                    // A closed project is saved and released at once. An open project keeps its
                    // data and, when its zjbf backup holds data, that backup is copied back into
                    // it, as AddItemToListXmtree also does.
                    if (!item.UnitProject.IsDwgcOpen)
                    {
                        GcOpenSave.SerializeDWGC(item.Xmpro, item.UnitProject, false, false, true);//当前是关闭的话直接保存工程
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


                // Each project file other than the dialog's own, and not present in
                // GlobalZaoJia.LstXm, is saved once (Distinct). A failed save shows the path and
                // stops, so later files are left unsaved.
                if (ListXmtree.Any(h => h.IsSelected && h.Xmpro.m_path != _View.xmpro.m_path))
                {
                    foreach (var item in ListXmtree.Where(h => h.IsSelected && GlobalZaoJia.LstXm.IndexOf(h.Xmpro) < 0 && h.Xmpro.m_path != _View.xmpro.m_path).Select(h => h.Xmpro).Distinct())
                    {
                        if (!GcOpenSave.SerializeXmProject(item.m_path, item, false, false, false))
                        {
                            MessageBox.Show(StringTable.StringLookup.GetString(23016) + item.m_path + StringTable.StringLookup.GetString(23022), StringTable.StringLookup.GetString(13110), MessageBoxButton.OK, MessageBoxImage.Information);
                            _View.IsEnabled = true;
                            _View.Cursor = Cursors.Arrow;
                            return;
                        }
                    }
                }
                // Rebuilds the rate list from the restored values. Restore is then disabled until
                // the next apply.
                this.QueryBindDataZhys();
                _View.IsEnabled = true;
                _View.Cursor = Cursors.Arrow;
                _View.btnHuifu.IsEnabled = false;
                MessageBox.Show(StringTable.StringLookup.GetString(119448), StringTable.StringLookup.GetString(13110), MessageBoxButton.OK, MessageBoxImage.Information);
            }
            catch (Exception ex)
            {
                _View.IsEnabled = true;
                _View.Cursor = Cursors.Arrow;
                // Restore is disabled even after a failed attempt.
                _View.btnHuifu.IsEnabled = false;
                MessageBox.Show(StringTable.StringLookup.GetString(13214) + ex.Message + StringTable.StringLookup.GetString(119468), StringTable.StringLookup.GetString(13110), MessageBoxButton.OK, MessageBoxImage.Information);
            }
        }

        void btnHuansuan_Click(object sender, RoutedEventArgs e)
        {
            _IsHuansuan = true;
            try
            {
                if (this.ListZhys.Count < 0)
                    return;
                _View.IsEnabled = false;
                _View.Cursor = Cursors.Wait;
                // Each selected project is loaded if its data is not in memory. A load failure
                // stops the loop, leaving earlier projects already changed.
                foreach (var item in ListXmtree.Where(h => h.IsSelected))
                {
                    if (item.UnitProject.dwgc_data == null)
                    {
                        // If loading fails, the method returns early. Projects processed before
                        // this one have already been recalculated and saved, and the view is
                        // enabled again.
                        if (!GcOpenSave.DeserializeDWGC(item.UnitProject, false, false, true))
                        {
                            _View.IsEnabled = true;
                            _View.Cursor = Cursors.Arrow;
                            return;
                        }
                    }

                    // For each rate row, every measure item with the same Bh, Zhmc and Dw but a
                    // different Fl takes the row's Fl. For example, if row (A, X, %, 3) is edited
                    // to 4, items A/X/% with Fl 3 become 4. When several rows share Bh, Zhmc and
                    // Dw, the later row overwrites the earlier one, so matching items end with the
                    // last such row's Fl.
                    foreach (var csflitem in ListZhys)
                    {

                        foreach (var xmitem in item.UnitProject.dwgc_data.gZhys.gDicZjCsxm.Where(h => h.Bh == csflitem.Bh && h.Zhmc == csflitem.Zhmc && h.Dw == csflitem.Dw
                             && h.Fl != csflitem.Fl))
                        {
                            xmitem.Fl = csflitem.Fl;
                        }
                    }


                    // Recalculates the whole project so its totals reflect the new rates.
                    item.Xmpro.cal.CalAll(item.UnitProject.GcGuid, false, false);
                    //刷新打开的工程界面
                    var viewGx = OperateView.GetGongChengView(item.Xmpro, item.UnitProject);
                    if (viewGx != null)
                    {
                        viewGx.vm.ShuaXinGcData(item.UnitProject);
                    }
                    // A closed project is saved and its data released. An open project keeps its
                    // changed data in memory.
                    if (!item.UnitProject.IsDwgcOpen)
                    {
                        GcOpenSave.SerializeDWGC(item.Xmpro, item.UnitProject, false, false, true);//当前是关闭的话直接保存工程
                        if (item.UnitProject.dwgc_data != null)
                            item.UnitProject.dwgc_data.Dispose();
                        item.UnitProject.dwgc_data = null;
                    }
                }
                //保存工程
                if (ListXmtree.Any(h => h.IsSelected && h.Xmpro.m_path != _View.xmpro.m_path))
                {
                    foreach (var item in ListXmtree.Where(h => h.IsSelected && GlobalZaoJia.LstXm.IndexOf(h.Xmpro) < 0 && h.Xmpro.m_path != _View.xmpro.m_path).Select(h => h.Xmpro).Distinct())
                    {
                        if (!GcOpenSave.SerializeXmProject(item.m_path, item, false, false, false))
                        {
                            MessageBox.Show(StringTable.StringLookup.GetString(23016) + item.m_path + StringTable.StringLookup.GetString(23022), StringTable.StringLookup.GetString(13110), MessageBoxButton.OK, MessageBoxImage.Information);
                            _View.IsEnabled = true;
                            _View.Cursor = Cursors.Arrow;
                            return;
                        }
                    }
                }
                _View.IsEnabled = true;
                _View.Cursor = Cursors.Arrow;
                MessageBox.Show(StringTable.StringLookup.GetString(119502), StringTable.StringLookup.GetString(13110), MessageBoxButton.OK, MessageBoxImage.Information);
                // Restore becomes available only after a successful apply.
                _View.btnHuifu.IsEnabled = true;
            }
            catch (Exception ex)
            {
                // On an exception the restore button keeps its previous state; only the view is
                // re-enabled.
                MessageBox.Show(StringTable.StringLookup.GetString(13214) + ex.Message + StringTable.StringLookup.GetString(119564), StringTable.StringLookup.GetString(13110), MessageBoxButton.OK, MessageBoxImage.Information);
                _View.IsEnabled = true;
                _View.Cursor = Cursors.Arrow;
            }
        }
        #endregion
        /// <summary>
        ///删除
        /// </summary>
        public void DeleteFile()
        {
            try
            {
                // Nothing happens without rows or a current selection. All highlighted rows are
                // removed after confirmation. Any exception is swallowed without a message.
                if (ListXmtree.Count < 1) return;
                if (_View.fgXMTree.Selection.Row < 0) return;
                if (MessageBox.Show(StringTable.StringLookup.GetString(71704), StringTable.StringLookup.GetString(13110), MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No) { return; }
                var sel = _View.fgXMTree.SelectedItems.Cast<ZaoJia_PropertyXz>().Select(item => item).ToList();
                foreach (var item in sel)
                {
                    ListXmtree.Remove(item);
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// 新增
        /// </summary>
        public void AddFile()
        {
            try
            {
                OpenFileDialog opf = new OpenFileDialog();
                opf.FileName = "";
                // The filter text comes from the string table, combined with the project file
                // extension configured in GlobalZaoJia.gSet.
                opf.Filter = StringTable.StringLookup.GetString(48932) + GlobalZaoJia.gSet.SoftInfo.BasicInfo.GcFileExt + StringTable.StringLookup.GetString(23454) + GlobalZaoJia.gSet.SoftInfo.BasicInfo.GcFileExt;
                opf.RestoreDirectory = true;
                if (opf.ShowDialog() == true)
                {
                    if (opf.FileName == "") return;
                    string strpath = opf.FileName;
                    // A file already in the list is rejected with a message showing its path.
                    foreach (var item in ListXmtree)
                    {
                        if (item.Xmpro.m_path == strpath)
                        {
                            MessageBox.Show(StringTable.StringLookup.GetString(23466) + item.Xmpro.m_path + StringTable.StringLookup.GetString(23498), StringTable.StringLookup.GetString(13110), MessageBoxButton.OK, MessageBoxImage.Information);
                            return;
                        }
                    }
                    XmProject_Data xmpro = null;
                    // A project already loaded in the application is reused as the same instance.
                    // Otherwise it is read from disk, and a read failure shows a message.
                    var _temXmItem = GlobalZaoJia.LstXm.FirstOrDefault(h => h.m_path == strpath);
                    if (_temXmItem != null)
                        xmpro = _temXmItem;
                    else
                    {
                        if (!GcOpenSave.DeserializeXmProject(strpath, ref xmpro, false, true, false))
                        {
                            MessageBox.Show(StringTable.StringLookup.GetString(23536), StringTable.StringLookup.GetString(13110), MessageBoxButton.OK, MessageBoxImage.Information);
                            return;
                        }
                    }
                    // The new project must pass CheckFileSameInfo against the first row's project.
                    // When it fails, the add stops without a message from this method.
                    if (ListXmtree.Count > 0 && !GcFuctionHelper.CheckFileSameInfo(ListXmtree[0].Xmpro, xmpro))
                    {
                        return;
                    }
                    AddItemToListXmtree(xmpro);
                    _View.fgXMTree.Invalidate();
                    //添加后刷新
                    QueryBindDataZhys();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(StringTable.StringLookup.GetString(13214) + ex.Message + StringTable.StringLookup.GetString(119598), StringTable.StringLookup.GetString(13110), MessageBoxButton.OK, MessageBoxImage.Information);
            }
        }
        /// <summary>
        /// 添加
        /// </summary>
        /// <param name="a"></param>
        private void AddItemToListXmtree(XmProject_Data a)
        {
            // Only entries with Lb == 3 become rows, and each new row starts ticked. An open
            // project with data in memory first gets a backup if it lacks one, has ur cleared, and
            // is saved, so the Clone(false) snapshot stored in CurrentProperty reflects its
            // current state.
            if (a == null) return;

            IEnumerable<ZaoJia_Property> gtemlist = a.gGcList.Where(h => h.Lb == 3);//工程类的才添加
            foreach (var item in gtemlist)
            {
                if (item.IsDwgcOpen && item.dwgc_data != null)//如果工程已经打开，先保存一下
                {
                    if (item.zjbf == null || item.zjbf.serbyte_dwgc_data == null)
                    {
                        GcDataInitial.GcPropertyBf(item);
                    }
                    if (item.ur != null)
                    {
                        item.ur.Clear();
                    }
                    GcOpenSave.SerializeDWGC(a, item, false, false, true);
                }
                ZaoJia_PropertyXz ZjPro_Xz = new ZaoJia_PropertyXz();
                ZjPro_Xz.UnitProject = item;
                ZjPro_Xz.IsSelected = true;
                ZjPro_Xz.Xmpro = a;
                ZjPro_Xz.CurrentProperty = ZjPro_Xz.UnitProject.Clone(false);
                ListXmtree.Add(ZjPro_Xz);
                //加载进来以后再复制备份
                if (item.IsDwgcOpen && item.dwgc_data != null)
                {
                    if (item.zjbf != null && item.zjbf.serbyte_dwgc_data != null)
                    {
                        GcDataInitial.GcByteDataCopy(item.zjbf, item, false);
                    }
                }
            }
        }
        /// <summary>
        /// 加载事件
        /// </summary>
        void TongYiXGCSFL_Loaded(object sender, RoutedEventArgs e)
        {
            // Without a project on the view, the list stays empty. Restore starts disabled because
            // nothing has been applied yet.
            if (_View.xmpro == null) return;
            InitFileListInfo();//初始化这些项目
            QueryBindDataZhys();
            _View.btnHuifu.IsEnabled = false;
        }

        /// <summary>
        /// 查询装饰工程
        /// </summary>
        private void QueryBindDataZhys()
        {
            try
            {
                // The list is cleared first and refilled from every ticked project. If a load or
                // recalculation fails, the method returns early, leaving the list partly filled
                // and skipping QueryZzj.
                List<CostItem3> list = new List<CostItem3>();
                ListZhys.Clear();
                foreach (var filePath in ListXmtree.Where(h => h.IsSelected))
                {
                    if (filePath.UnitProject.dwgc_data == null)
                    {
                        if (!GcOpenSave.DeserializeDWGC(filePath.UnitProject, false, false, true))
                        {
                            MessageBox.Show(StringTable.StringLookup.GetString(23650), StringTable.StringLookup.GetString(13110), MessageBoxButton.OK, MessageBoxImage.Information);
                            return;
                        }
                    }
                    //表个要重新算一下以免发生计算错误
                    if (filePath.UnitProject.dwgc_data.gDicIsCal)
                    {
                        if (!filePath.Xmpro.cal.CalAll(filePath.UnitProject.GcGuid, false, false))
                        {
                            MessageBox.Show(StringTable.StringLookup.GetString(23016) + filePath.UnitProject.Mc + StringTable.StringLookup.GetString(71732), StringTable.StringLookup.GetString(13110), MessageBoxButton.OK, MessageBoxImage.Information);
                            return;
                        }
                    }
                    foreach (var jsf in filePath.UnitProject.dwgc_data.gZhys.gDicZjCsxm)
                    {
                        list.Add(jsf);
                    }
                    // A closed project's data is released after its items are copied into the
                    // local list.
                    if (!filePath.UnitProject.IsDwgcOpen)
                    {
                        filePath.UnitProject.dwgc_data.Dispose();
                        filePath.UnitProject.dwgc_data = null;
                    }
                }
                GcFuctionHelper.ReleaseMemory(false); //如果是全部关闭释放一下内存
                //分组显示数据
                var group = from tem1 in list
                            where tem1.Dw != "" && tem1.Zmlb != StringTable.StringLookup.GetString(83590) && tem1.Zmlb != StringTable.StringLookup.GetString(83600) && tem1.Zmlb != StringTable.StringLookup.GetString(21838)
                            group tem1 by new
                                   {
                                       tem1.Bh,
                                       tem1.Zhmc,
                                       tem1.Dw,
                                       tem1.Fl
                                   }
                                into tem3
                                select new
                                {
                                    Key = tem3.Key
                                };
                foreach (var g in group)
                {
                    CostItem3 item = new CostItem3();
                    item.Bh = g.Key.Bh;
                    item.Zhmc = g.Key.Zhmc; //专业名称
                    item.Dw = g.Key.Dw;
                    item.Fl = g.Key.Fl;
                    ListZhys.Add(item);
                }
                // Selects the first cell when rows exist.
                if (_View.dg_csfl.Rows.Count > 0)
                {
                    _View.dg_csfl.Select(0, 0);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(StringTable.StringLookup.GetString(13214) + ex.Message + StringTable.StringLookup.GetString(119598), StringTable.StringLookup.GetString(13110), MessageBoxButton.OK, MessageBoxImage.Information);
            }
            //计算所选的工程总造价
            QueryZzj();
        }
        /// <summary>
        /// 显示选中总值
        /// </summary>
        private void QueryZzj()
        {
            // Sums Zzj over ticked rows and over all rows, filtering on Lb == 3, and formats both
            // with the invariant culture.
            decimal value = ListXmtree.Where(h => h.UnitProject.Lb == 3 && h.IsSelected).Sum(h => h.UnitProject.Zzj);//工程类
            decimal value1 = ListXmtree.Where(h => h.UnitProject.Lb == 3).Sum(h => h.UnitProject.Zzj);//工程类
            _View.txtSelZzj.Text = StringTable.StringLookup.GetString(71792) + value.ToString(System.Globalization.CultureInfo.InvariantCulture);
            _View.txtAllZzj.Text = StringTable.StringLookup.GetString(71818) + value1.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }
        /// <summary>
        /// 初始化列表默认添加的项目
        /// </summary>
        private void InitFileListInfo()
        {
            // Clears the list and reloads it from the dialog's own project only.
            ListXmtree.Clear();
            AddItemToListXmtree(_View.xmpro);
        }
        /// <summary>
        /// 按钮点击全选或取消全选
        /// </summary>
        /// <param name="intlx">1:全选，0：取消全选</param>
        public void PlSelectGc(int intlx)
        {
            // Acts on the highlighted rows, not on every row. Any value other than 1 unticks them.
            // Nothing is highlighted means nothing changes and no re-query runs.
            var sel = _View.fgXMTree.SelectedItems.Cast<ZaoJia_PropertyXz>().Select(item => item).ToList();
            if (!sel.Any()) return;
            foreach (var item in sel)
            {
                item.IsSelected = intlx == 1;//是否选择
            }
            this.QueryBindDataZhys();

        }
    }
}
