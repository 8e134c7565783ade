/*
 * Gathers the labor, material, machine and machine-material resource summaries of the unit
 * projects checked in a project tree, lets the user set a multiplying coefficient on summary rows,
 * and writes those coefficients back into each project's quota items. Loading starts in
 * View_Loaded and AddFile, which both go through LoadGcProperty to add tree rows. Every change to
 * the tree or its check marks ends in BindDataRCJ, which reloads each checked unit project, merges
 * identical resources across projects and sorts them into the four grid lists with coefficient 1.
 * CmdApply_OnClick multiplies matching item coefficients, then recalculates and saves each checked
 * project; BtnHuifu_OnClick brings them back from the clone taken when the row was added. Unit
 * project data is deserialized on demand and disposed after use unless the project is open in an
 * editor, and two flags, one for edits and one for applied or restored changes, decide which
 * question the window asks on closing.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using C1.WPF;
using C1.WPF.FlexGrid;
using Microsoft.Win32;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.OperateViews;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.Views;
using BeldeDor.WPF.ZaoJia.Views.Dropdowns;
using BeldeDor.WPF.ZaoJia.Views.Fzxs;
using BeldeDor.WPF.ZaoJia.Views.ProjectViews;
using MessageBox = System.Windows.MessageBox;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public class frmDGCClhlxfViewModel : ModelBase
    {
        /// <summary>
        /// Window whose grids, tab control, buttons and text boxes this model reads and drives
        /// directly; it is passed in by the constructor and used throughout.
        /// </summary>
        private Views.frmDGCClhlxf _view;
        /// <summary>
        /// 人工
        /// </summary>
        public ObservableCollection<StrcutRcjHz> ListRg
        {
            get { return _listRg; }
            set
            {
                if (_listRg != value)
                {
                    _listRg = value;
                    OnPropertyChanged("ListRg");
                }
            }
        }
        /// <summary>
        /// 材料
        /// </summary>
        public ObservableCollection<StrcutRcjHz> ListCl
        {
            get { return _listCl; }
            set
            {
                if (_listCl != value)
                {
                    _listCl = value;
                    OnPropertyChanged("ListCl");
                }
            }
        }
        /// <summary>
        /// 机械
        /// </summary>
        public ObservableCollection<StrcutRcjHz> ListJx
        {
            get { return _listJx; }
            set
            {
                if (_listJx != value)
                {
                    _listJx = value;
                    OnPropertyChanged("ListJx");
                }
            }
        }
        /// <summary>
        /// 机械材料
        /// </summary>
        public ObservableCollection<StrcutRcjHz> ListJxCl
        {
            get { return _listJxCl; }
            set
            {
                if (_listJxCl != value)
                {
                    _listJxCl = value;
                    OnPropertyChanged("ListJxCl");
                }
            }
        }
        /// <summary>
        /// Rows of the project tree, one per unit project with Lb 3 from each loaded project file;
        /// IsSelected on a row decides whether that unit project takes part in the summary, apply,
        /// restore and trace steps.
        /// </summary>
        public ObservableCollection<ZaoJia_PropertyXz> ListXmtree
        {
            get { return _Listxmtree; }
            set
            {
                if (_Listxmtree != value)
                {
                    _Listxmtree = value;
                    OnPropertyChanged("ListXmtree");
                }
            }
        }

        /// <summary>
        /// Summary lists bound to the four grids; BindDataRCJ replaces each of them through its
        /// setter, so the PropertyChanged call in the setters is what moves each grid to the new
        /// collection.
        /// </summary>
        private ObservableCollection<StrcutRcjHz> _listRg, _listCl, _listJx, _listJxCl;
        private ObservableCollection<ZaoJia_PropertyXz> _Listxmtree;
        /// <summary>
        /// Cache of quota-level resource rows for the trace dialog; CmdSee_Click fills it when it
        /// is empty, and each BindDataRCJ empties it, so it is rebuilt after every change of the
        /// checked projects.
        /// </summary>
        private ObservableCollection<GcItem> _lstxmrcj;
        /// <summary>
        /// Set at the start of an apply or restore, even when that run stops early; view_OnClosing
        /// then asks about saving instead of about applying.
        /// </summary>
        private bool _isboolchange;
        /// <summary>
        /// Set when a grid edit changes a numeric value or a coefficient dialog assigns a
        /// coefficient; only view_OnClosing reads it.
        /// </summary>
        private bool _ischange;
        /// <summary>
        /// Filled by GC_StrcutRcjHz_BeginningEdit and compared as a number when the edit ends.
        /// </summary>
        private string _strOldValue = string.Empty;  //记录单元格修改前的值
        /// <summary>
        /// Builds the empty lists before touching the grids, sets all four resource grids to
        /// row-range selection with numbered rows, and attaches every handler; project data is
        /// loaded later by the Loaded event, so nothing here reads it.
        /// </summary>
        public frmDGCClhlxfViewModel(Views.frmDGCClhlxf _dgchlxf)
        {
            //视图
            _view = _dgchlxf;
            // 项目树数据源
            ListXmtree = new ObservableCollection<ZaoJia_PropertyXz>();
            ListRg = new ObservableCollection<StrcutRcjHz>();
            ListCl = new ObservableCollection<StrcutRcjHz>();
            ListJx = new ObservableCollection<StrcutRcjHz>();
            ListJxCl = new ObservableCollection<StrcutRcjHz>();
            ListXmDeRcj = new ObservableCollection<GcItem>();
            //定义FlexGrid
            _view.fgXMTree.SetFgDefault(C1.WPF.FlexGrid.SelectionMode.RowRange);
            _view.dg_rg.SetFgDefaultShowNum(C1.WPF.FlexGrid.SelectionMode.RowRange);
            _view.dg_cl.SetFgDefaultShowNum(C1.WPF.FlexGrid.SelectionMode.RowRange);
            _view.dg_jx.SetFgDefaultShowNum(C1.WPF.FlexGrid.SelectionMode.RowRange);
            _view.dg_jxcl.SetFgDefaultShowNum(C1.WPF.FlexGrid.SelectionMode.RowRange);

            _view.dg_rg.CellFactory = new ShowNumCellFactory();
            // Only the material grid gets XmClCellFactory; the other three share
            // ShowNumCellFactory.
            _view.dg_cl.CellFactory = new XmClCellFactory();
            _view.dg_jx.CellFactory = new ShowNumCellFactory();
            _view.dg_jxcl.CellFactory = new ShowNumCellFactory();
            //绑定事件
            _view.Loaded += View_Loaded;
            _view.dg_cl.MouseRightButtonDown += DgClOnMouseRightButtonDown;
            _view.dg_rg.MouseRightButtonDown += DgRgOnMouseRightButtonDown;
            _view.dg_jx.MouseRightButtonDown += DgJxOnMouseRightButtonDown;
            _view.dg_jxcl.MouseRightButtonDown += DgJxclOnMouseRightButtonDown;
            // Each grid records the old text when an edit begins and compares it when the edit
            // ends, which is how manual edits reach _ischange.
            _view.dg_cl.CellEditEnded += ColumnHeader_PreviewMouseDown;
            _view.dg_cl.BeginningEdit += GC_StrcutRcjHz_BeginningEdit;
            _view.dg_rg.CellEditEnded += ColumnHeader_PreviewMouseDown;
            _view.dg_rg.BeginningEdit += GC_StrcutRcjHz_BeginningEdit;
            _view.dg_jx.CellEditEnded += ColumnHeader_PreviewMouseDown;
            _view.dg_jx.BeginningEdit += GC_StrcutRcjHz_BeginningEdit;
            _view.dg_jxcl.CellEditEnded += ColumnHeader_PreviewMouseDown;
            _view.dg_jxcl.BeginningEdit += GC_StrcutRcjHz_BeginningEdit;
            _view.Closing += view_OnClosing;
            _view.CmdSee.Click += CmdSee_Click;
            _view.btnChaX.Click += btnChaX_Click;
            _view.txtGjz.KeyUp += TxtGjz_KeyUp;
            _view.btnHuifu.Click += BtnHuifu_OnClick;
            _view.CmdExit.Click += CmdExit_OnClick;
            _view.CmdApply.Click += CmdApply_OnClick;
            // Tree context commands add or remove project files, or check or uncheck the
            // highlighted tree rows; each of them that completes ends in a rebuild of the resource
            // lists.
            _view.PopAddGc.Click += (s, e) => AddFile();
            _view.PopDelGc.Click += (s, e) => DeleteFile();
            _view.CmdUpSel.Click += (s, e) => PlSelectGc(1);
            _view.CmdUpCancel.Click += (s, e) => PlSelectGc(0);
            // All four per-tab coefficient buttons share one handler, which finds the grid from
            // the selected tab header rather than from the button that was pressed.
            _view.btnxfhl.Click += (s, e) => ApplyCoefficientToSelected();
            _view.btnxfclhl.Click += (s, e) => ApplyCoefficientToSelected();
            _view.btnxfjxhl.Click += (s, e) => ApplyCoefficientToSelected();
            _view.btnxfjxclhl.Click += (s, e) => ApplyCoefficientToSelected();
        }

        private void GC_StrcutRcjHz_BeginningEdit(object sender, CellEditEventArgs e)
        {
            // Header rows have negative indices and are skipped.
            if (e.Row < 0) return;
            if (sender is C1FlexGrid fg)
                _strOldValue = fg.Rows[e.Row][e.Column].ToString();
        }

        /// <summary>
        /// Attached to CellEditEnded, not to a header event. It compares the new cell value with
        /// the stored one as decimals, so editing 1.0 to 1 counts as no change, while 1 to 1.1 sets
        /// _ischange.
        /// </summary>
        private void ColumnHeader_PreviewMouseDown(object sender, CellEditEventArgs e)
        {
            if (e.Row < 0) return;
            if (sender is C1FlexGrid fg)
            {
                decimal dclN = fg.Rows[e.Row][e.Column].ToString().StringToDecimal();
                if (dclN!= _strOldValue.StringToDecimal())
                {
                    _ischange = true;
                }
            }

        }

        /// <summary>
        /// 关闭控件
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        void view_OnClosing(object a, CancelEventArgs b)
        {
            // After an apply or restore, the user is asked whether to save and close; otherwise,
            // and only when edits were made, whether to apply them. No in either case cancels the
            // close; Yes lets the window close, and this handler itself does no saving or
            // applying.
            if (_isboolchange)
            {
                MessageBoxResult result = MessageBox.Show("保存更改并关闭此对话框？", "询问", MessageBoxButton.YesNo,
                    MessageBoxImage.Question);
                if (result == MessageBoxResult.No)
                {
                    b.Cancel = true;
                }
                else
                {
                }
            }
            else
            {
                if (_ischange)
                {
                    MessageBoxResult result = MessageBox.Show("应用本次修改内容？", "询问", MessageBoxButton.YesNo,
                        MessageBoxImage.Question);
                    if (result == MessageBoxResult.No)
                    {
                        b.Cancel = true;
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

        private void CmdExit_OnClick(object a, RoutedEventArgs b)
        {

            // Closing through this button still passes through view_OnClosing, so the same
            // questions appear.
            _view.Close();
        }
        /// <summary>
        /// 项目信息展示框改变表头勾选状态
        /// </summary>
        /// <param name="sender"></param>
        public void ChangeIsShow_Click(object sender)
        {
            // The check box sits in a Grid whose DataContext is the tree row; its state is copied
            // to IsSelected and the whole summary is rebuilt, so one click reloads every checked
            // unit project.
            var xmpt = ((sender as CheckBox).Parent as Grid).DataContext as ZaoJia_PropertyXz;
            xmpt.IsSelected = (sender as CheckBox).IsChecked.Value;
            BindDataRCJ();
        }
        /// <summary>
        /// 照价计算
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        private void CmdApply_OnClick(object a, RoutedEventArgs b)
        {
            // Set before any check, so even a cancelled or failed apply makes the closing prompt
            // ask about saving.
            _isboolchange = true;
            try
            {
                object intrcj = 0;
                // Pools all four tabs, so coefficients set on any tab are applied in one run, not
                // only those of the visible tab.
                List<StrcutRcjHz> lstrcj = ListRg
                    .Union(ListCl)
                    .Union(ListJx)
                    .Union(ListJxCl).ToList();
                // The header text picks the grid whose current row is remembered and reselected
                // after the lists are rebuilt; with any other header intrcj stays 0.
                C1TabItem tabi = _view.tabrcj.SelectedItem as C1TabItem;

                switch (tabi.Header.ToString())
                {
                    case "人工":
                        if (ListRg.Count < 0) return;
                        intrcj = _view.dg_rg.Selection.Row;//获取人工当前行行数
                        break;
                    case "材料":
                        if (ListCl.Count < 0) return;
                        intrcj = _view.dg_cl.Selection.Row;//获取材料当前行行数
                        break;
                    case "机械":
                        if (ListJx.Count < 0) return;
                        intrcj = _view.dg_jx.Selection.Row;//获取机械当前行行数
                        break;
                    case "机械材料":
                        if (ListJxCl.Count < 0) return;
                        intrcj = _view.dg_jxcl.Selection.Row;//获取机械材料当前行行数
                        break;
                }
                //初始化界面
                _view.IsEnabled = false;
                _view.Cursor = Cursors.Wait;
                bool hasZero = false;
                bool anyChanged=false;
                // anyChanged records that at least one coefficient differs from 1. hasZero records a zero
                // coefficient, and the loop stops at the first zero.
                foreach (StrcutRcjHz item in lstrcj.Where(h => h.Xfxs != 1))
                {
                    anyChanged = true;
                    if (item.Xfxs == 0)
                    {
                        hasZero = true;
                        break;
                    }
                }

                // With every coefficient at 1 there is nothing to multiply, so the window is
                // re-enabled and restore disabled before returning.
                if (!anyChanged)
                {
                    MessageBox.Show("没有修改任何费用系数", "询问", MessageBoxButton.YesNo,
                        MessageBoxImage.Question);
                    _view.IsEnabled = true;
                    _view.Cursor = Cursors.Arrow;
                    _view.btnHuifu.IsEnabled = false;
                    return;
                }
                // A zero coefficient needs explicit confirmation; answering No leaves all project
                // data untouched because nothing has been written yet.
                if (hasZero)
                {
                    MessageBoxResult results = MessageBox.Show("系数为0的无法调整对应人材机 确认操作？", "询问", MessageBoxButton.YesNo,
                    MessageBoxImage.Question);
                    if (results == MessageBoxResult.No)
                    {
                        _view.IsEnabled = true;
                        _view.Cursor = Cursors.Arrow;
                        _view.btnHuifu.IsEnabled = false;
                        return;
                    }
                }
                // Each checked unit project is loaded if needed. A failed load stops the whole
                // run, and projects handled before it stay changed and saved.
                foreach (ZaoJia_PropertyXz itemi in ListXmtree.Where(h => h.IsSelected))
                {
                    if (itemi.UnitProject.dwgc_data == null)
                    {
                        if (!GcOpenSave.DeserializeDWGC(itemi.UnitProject, bolTishi: false))
                        {
                            _view.IsEnabled = true;
                            _view.Cursor = Cursors.Arrow;
                            return;
                        }
                    }
                    // Only rows whose coefficient differs from 1 take part. Matching compares five
                    // fields of the summary key (Bh, Mc, Dw, Dej, Xxj), fewer than the ten
                    // BindDataRCJ groups by, so every quota item with those five values is scaled.
                    foreach (StrcutRcjHz rcj in lstrcj.Where(h => h.Xfxs != 1))
                    {
                        foreach (CostItem dezc in itemi.UnitProject.dwgc_data.gZhys.gDicDezc.Where(h => h.Bh == rcj.RcjHz.Bh
                                                              && h.Mc == rcj.RcjHz.Mc
                                                              && h.Dw == rcj.RcjHz.Dw
                                                              && h.Dej == rcj.RcjHz.Dej
                                                              && h.Xxj == rcj.RcjHz.Xxj))
                        {
                            // The item coefficient is multiplied, not replaced, and then rounded
                            // to 4 places: an item at 0.9 with coefficient 1.2 becomes 1.08, and
                            // applying 1.2 again on it gives 1.296.
                            dezc.XiShu = (rcj.Xfxs * dezc.XiShu).Round(4);
                        }
                    }

                    // Recalculates the unit project so its totals reflect the new coefficients,
                    // then refreshes its editor view when one is open.
                    itemi.Xmpro.cal.CalAll(itemi.UnitProject.GcGuid,false);
                    ucGongChengView ucgc = OperateView.GetGongChengView(itemi.Xmpro, itemi.UnitProject);
                    if (ucgc != null)
                    {
                        ucgc.vm.ShuaXinGcData(itemi.UnitProject);
                    }
                    //保存到本地文件
                    if (!itemi.UnitProject.IsDwgcOpen)
                    {
                        // Projects not open in an editor are written back to their own file and
                        // their data released, so any later step reloads them from the saved file.
                        GcOpenSave.SerializeDWGC(itemi.Xmpro,itemi.UnitProject, bolTishi: false);
                        itemi.UnitProject.dwgc_data?.Dispose();
                        itemi.UnitProject.dwgc_data = null;
                    }
                }
                //清理内存
                GcFuctionHelper.ReleaseMemory(false);
                // Resetting ItemsSource makes the tree redraw rows whose totals changed.
                _view.fgXMTree.ItemsSource = null;
                _view.fgXMTree.ItemsSource = ListXmtree;
                // The rebuild resets every coefficient to 1, so pressing Apply again without new
                // edits reports no change instead of multiplying a second time.
                BindDataRCJ();
                // Reselects the remembered index; after the rebuild that index may hold a
                // different resource.
                switch (tabi.Header.ToString())
                {
                    case "人工":
                        _view.dg_rg.Select((int)intrcj, 0);
                        break;
                    case "材料":
                        _view.dg_cl.Select((int)intrcj, 0);
                        break;
                    case "机械":
                        _view.dg_jx.Select((int)intrcj, 0);
                        break;
                    case "机械材料":
                        _view.dg_jxcl.Select((int)intrcj, 0);
                        break;
                }
                //项目树单位工程保存到本地文件
                if (ListXmtree.Any(fiterforMainPro1))
                {
                    foreach (XmProject_Data item in ListXmtree.Where(fiterforMainPro2)
                                 .Select(h => h.Xmpro).Distinct())
                    {
                        // A failed save stops at that project with a message, and files saved
                        // before it stay saved.
                        if (!GcOpenSave.SerializeXmProject(item.m_path, item))
                        {
                            MessageBox.Show("项目[" + item.m_path + "]序列化出现错误，保存失败！", "询问", MessageBoxButton.OK,
                                MessageBoxImage.Asterisk);
                            _view.IsEnabled = true;
                            _view.Cursor = Cursors.Arrow;
                            return;
                        }
                    }
                }
                MessageBox.Show("计算成功！", "询问", MessageBoxButton.OK,
                    MessageBoxImage.Asterisk);
                _view.IsEnabled = true;
                _view.Cursor = Cursors.Arrow;
                // Restore is offered only after a successful apply.
                _view.btnHuifu.IsEnabled = true;
            }
            catch (Exception ex)
            {
                // Any exception re-enables the window and disables restore; changes already
                // written stay written.
                _view.IsEnabled = true;
                _view.Cursor = Cursors.Arrow;
                _view.btnHuifu.IsEnabled = false;
                MessageBox.Show("发生异常：" + ex.Message + "！", "询问", MessageBoxButton.OK,
                    MessageBoxImage.Asterisk);
            }
        }
        /// <summary>
        /// 恢复价格
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        void BtnHuifu_OnClick(object a, RoutedEventArgs b)
        {
            // Marks the closing prompt the same way an apply does.
            _isboolchange = true;
            try
            {
                //初始化界面
                _view.IsEnabled = false;
                _view.Cursor = Cursors.Wait;
                _view.btnHuifu.IsEnabled = false;
                // Only checked rows whose load-time clone holds serialized data are restored.
                // CurrentProperty is the clone taken in LoadGcProperty when the row was added, so
                // restore returns to that point, not merely to before the last apply.
                foreach (var itemi in ListXmtree.Where(h => h.IsSelected && h.CurrentProperty.serbyte_dwgc_data != null))
                {
                    // The clone and the unit project go to GcByteDataCopy, and loaded data is
                    // disposed so the following deserialize works from the restored state rather
                    // than from the changed objects in memory.
                    GcDataInitial.GcByteDataCopy(itemi.CurrentProperty, itemi.UnitProject);
                    if (itemi.UnitProject.dwgc_data != null)
                    {
                        itemi.UnitProject.dwgc_data.Dispose();
                        itemi.UnitProject.dwgc_data = null;
                    }

                    if (itemi.UnitProject.dwgc_data == null)
                    {
                        if (!GcOpenSave.DeserializeDWGC(itemi.UnitProject, bolTishi: false))
                        {
                            _view.IsEnabled = true;
                            _view.Cursor = Cursors.Arrow;
                            return;
                        }
                    }

                    // The reloaded data is reinitialized and recalculated before an open editor
                    // view is refreshed.
                    GcDataInitial.GcDtInitial(itemi.UnitProject, true);
                    itemi.Xmpro.cal.CalAll(itemi.UnitProject.GcGuid,false);
                    ucGongChengView ucgc = OperateView.GetGongChengView(itemi.Xmpro, itemi.UnitProject);
                    if (ucgc != null)
                    {
                        ucgc.vm.ShuaXinGcData(itemi.UnitProject);
                    }
                    //保存到本地文件
                    if (!itemi.UnitProject.IsDwgcOpen)
                    {
                        GcOpenSave.SerializeDWGC(itemi.Xmpro,itemi.UnitProject, bolTishi: false);
                        itemi.UnitProject.dwgc_data?.Dispose();
                        itemi.UnitProject.dwgc_data = null;
                    }
                    else
                    {
                        // A project open in an editor is not rewritten to file here. Instead, its
                        // zjbf backup, when that holds serialized data, is copied into the unit
                        // project, the same step LoadGcProperty takes after adding such a project.
                        if (itemi.UnitProject.zjbf != null
                        && itemi.UnitProject.zjbf.serbyte_dwgc_data != null)
                        {
                            GcDataInitial.GcByteDataCopy(itemi.UnitProject.zjbf, itemi.UnitProject);
                        }
                    }
                }
                //清理内存
                GcFuctionHelper.ReleaseMemory(false);
                // Saves affected project files under the same rules as the apply step.
                if (ListXmtree.Any(fiterforMainPro3))
                {
                    //项目树单位工程保存到本地文件
                    foreach (XmProject_Data item in ListXmtree
                                 .Where(fiterforMainPro4)
                                 .Select(h => h.Xmpro).Distinct())
                    {
                        if (!GcOpenSave.SerializeXmProject(item.m_path, item))
                        {
                            MessageBox.Show("项目[" + item.m_path + "]序列化出现错误，保存失败！", "询问", MessageBoxButton.OK,
                                MessageBoxImage.Asterisk);
                            _view.IsEnabled = true;
                            _view.Cursor = Cursors.Arrow;
                            return;
                        }
                    }
                }
                // Rebuilds after saving, which also resets all coefficients to 1.
                BindDataRCJ();
                _view.IsEnabled = true;
                _view.Cursor = Cursors.Arrow;
                _view.btnHuifu.IsEnabled = false;
                MessageBox.Show("恢复价格成功！", "询问", MessageBoxButton.OK,
                    MessageBoxImage.Asterisk);
            }
            catch (Exception ex)
            {
                _view.IsEnabled = true;
                _view.Cursor = Cursors.Arrow;
                _view.btnHuifu.IsEnabled = false;
                MessageBox.Show("发生异常：" + ex.Message + "！", "询问", MessageBoxButton.OK,
                   MessageBoxImage.Asterisk);

            }

        }
        /// <summary>
        /// 费用系数操作
        /// </summary>
        public void XiaFuQuanbu()
        {

            try
            {
                // Sets one coefficient on every row of the visible tab, not just on selected rows;
                // the value stays in the lists until Apply writes it into the projects.
                object row = 0;
                ObservableCollection<StrcutRcjHz> list = new ObservableCollection<StrcutRcjHz>();
                C1TabItem tab = _view.tabrcj.SelectedItem as C1TabItem;
                // The prompt defaults to 1, and an empty answer cancels.
                string expression = InputBox.ShowInputBox("乘以费用系数：", "标题", "1");
                if (expression.Length == 0)
                {
                    return;
                }

                Decimal XfxsN = 0;
                // The pattern accepts digits optionally followed by any one character and one
                // digit, such as 2 or 1.5; anything else, such as 1.25 or 1.1*1.2, is handed to
                // Calcengine.Evaluate.
                Regex reg = new Regex("^[0-9]+(.[0-9]{1})?$");//小数点后1位
                if (reg.IsMatch(expression))//查看expression是不是数字，如果是数字说明时候费用系数
                {
                    XfxsN = expression.StringToDecimal();
                }
                else
                {
                    Common.CalExpression.Calcengine calc = new Common.CalExpression.Calcengine();
                    XfxsN = calc.Evaluate(expression);
                }

                switch (tab.Header.ToString())
                {
                    case "人工":
                        if (ListRg.Count < 0) return;
                        row = _view.dg_rg.Selection.Row;//获取人工当前行行数
                        foreach (var item in ListRg)
                        {
                            item.Xfxs = XfxsN;
                        }
                        // Reselects the row that was current so the grid keeps its position.
                        _view.dg_rg.Select((int)row, 0);
                        break;
                    case "材料":
                        if (ListCl.Count < 0) return;
                        row = _view.dg_cl.Selection.Row;//获取材料当前行行数
                        foreach (var item in ListCl)
                        {
                            item.Xfxs = XfxsN;
                        }
                        _view.dg_cl.Select((int)row, 0);
                        break;
                    case "机械":
                        if (ListJx.Count < 0) return;
                        row = _view.dg_jx.Selection.Row;//获取机械当前行行数
                        foreach (var item in ListJx)
                        {
                            item.Xfxs = XfxsN;
                        }
                        _view.dg_jx.Select((int)row, 0);
                        break;
                    case "机械材料":
                        if (ListJxCl.Count < 0) return;
                        row = _view.dg_jxcl.Selection.Row;//获取机械材料当前行行数
                        foreach (var item in ListJxCl)
                        {
                            item.Xfxs = XfxsN;
                        }
                        _view.dg_jxcl.Select((int)row, 0);
                        break;
                }
                // Set only when the switch completes; an exception during parsing or evaluation is
                // swallowed and leaves the coefficients and the flag as they were.
                _ischange = true;
            }
            catch (Exception)
            {

            }



        }
        /// <summary>
        /// 选中行乘费用系数
        /// </summary>
        public void ApplyCoefficientToSelected()
        {
            try
            {
                // Same input and parsing as XiaFuQuanbu, but the value goes only to rows
                // highlighted in the visible tab's grid, and the current row is not reselected.
                object row = 0;
                ObservableCollection<StrcutRcjHz> list = new ObservableCollection<StrcutRcjHz>();
                C1TabItem tab = _view.tabrcj.SelectedItem as C1TabItem;
                string expression = InputBox.ShowInputBox("乘以费用系数：", "标题", "1");
                if (expression.Length == 0)
                {
                    return;
                }

                Decimal XfxsN = 0;
                Regex reg = new Regex("^[0-9]+(.[0-9]{1})?$");//小数点后1位
                if (reg.IsMatch(expression))//查看expression是不是数字，如果是数字说明时候费用系数
                {
                    XfxsN = expression.StringToDecimal();
                }
                else
                {
                    Common.CalExpression.Calcengine calc = new Common.CalExpression.Calcengine();
                    XfxsN = calc.Evaluate(expression);
                }

                switch (tab.Header.ToString())
                {
                    case "人工":
                        if (ListRg.Count < 0) return;
                        // Highlighted items are cast to StrcutRcjHz and receive the new
                        // coefficient in place.
                        foreach (StrcutRcjHz rcjhz in _view.dg_rg.SelectedItems)
                        {
                            rcjhz.Xfxs = XfxsN;
                        }
                        break;
                    case "材料":
                        if (ListCl.Count < 0) return;

                        foreach (StrcutRcjHz rcjhz in _view.dg_cl.SelectedItems)
                        {
                            rcjhz.Xfxs = XfxsN;
                        }
                        break;
                    case "机械":
                        if (ListJx.Count < 0) return;

                        foreach (StrcutRcjHz rcjhz in _view.dg_jx.SelectedItems)
                        {
                            rcjhz.Xfxs = XfxsN;
                        }
                        break;
                    case "机械材料":
                        if (ListJxCl.Count < 0) return;
                        foreach (StrcutRcjHz rcjhz in _view.dg_jxcl.SelectedItems)
                        {
                            rcjhz.Xfxs = XfxsN;
                        }
                        break;


                }
                _ischange = true;
            }
            catch (Exception e)
            {
                // Any exception in this method, including one from parsing the input, ends in this
                // select-data message.
                MessageBox.Show("请先选择人材机数据！", "询问", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }


        }
        /// <summary>
        /// 彻查
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        void CmdSee_Click(object a, RoutedEventArgs b)
        {
            try
            {
                // Shows, for the summary row selected in the visible tab, every quota-level
                // occurrence of that resource across the checked unit projects.
                StrcutRcjHz currentCl = null;
                var tab = _view.tabrcj.SelectedItem as C1TabItem;
                C1.WPF.FlexGrid.C1FlexGrid d = null;
                switch (tab.Header.ToString())
                {
                    case "人工":
                        d = _view.dg_rg;
                        break;
                    case "材料":
                        d = _view.dg_cl;
                        break;
                    case "机械":
                        d = _view.dg_jx;
                        break;
                    case "机械材料":
                        d = _view.dg_jxcl;
                        break;
                }

                // With no current row there is nothing to trace; an unknown tab header leaves d
                // null, and the resulting exception is swallowed.
                if (d.Selection.Row < 0) return;
                currentCl = d.SelectedItem as StrcutRcjHz;
                // The trace rows are built once and reused until BindDataRCJ clears them.
                if (ListXmDeRcj.Count == 0)
                {
                    foreach (var item in ListXmtree.Where(h => h.IsSelected))
                    {
                        if (item.UnitProject.dwgc_data == null)
                        {
                            if (!GcOpenSave.DeserializeDWGC(item.UnitProject, bolTishi: false))
                            {
                                return;
                            }
                        }

                        // Pools three cost item lists of the project, then pairs each quota
                        // resource item with its owning cost item by Ysid to pick up that item's
                        // name, code and grouping fields.
                        List<CostItem3> listzhys = item.UnitProject.dwgc_data.gZhys.gDicFbfx
                            .Union(item.UnitProject.dwgc_data.gZhys.gDicDjCsxm)
                            .Union(item.UnitProject.dwgc_data.gZhys.gDicZjCsxm).ToList();
                        var listzhys1 = item.UnitProject.dwgc_data
                            .gZhys.gDicDezc.Join(listzhys, c => c.Ysid, x => x.Ysid,
                                (c, x) => new { c, x.Zhmc, x.Zybj, x.Bh, x.Qdlb, x.Ysid, x.Sjgcl }).ToList();
                        // Rows for the same resource item under the same cost item are merged, and
                        // their quantities are summed through SummaryFtRcjSl with a factor of 1.
                        var grouprcj = listzhys1
                            .GroupBy(c => new { c.c, c.Zybj, c.Bh, c.Ysid, c.Zhmc, c.Qdlb })
                            .Select(g => new { g.Key, sl = g.Sum(h => GcFuctionHelper.SummaryFtRcjSl(h.c, 1)) }).ToList();
                        foreach (var g in grouprcj)
                        {
                            GcItem tmpxmrcjfb = new GcItem();
                            tmpxmrcjfb.DetailInfo = g.Key.c;
                            tmpxmrcjfb.ProfessionGroup = g.Key.Zybj;
                            tmpxmrcjfb.Code = g.Key.Bh;
                            tmpxmrcjfb.ItemName = item.UnitProject.Mc;
                            tmpxmrcjfb.Demc = g.Key.Zhmc;
                            tmpxmrcjfb.Quantity = g.sl;
                            // Zero-quantity rows are dropped unless IsNeedSum asks to keep them.
                            if (tmpxmrcjfb.Quantity == 0 && !GcFuctionHelper.IsNeedSum(tmpxmrcjfb.DetailInfo))
                            {
                                continue;
                            }

                            var tmpzhys = listzhys.FirstOrDefault(h => h.Ysid == g.Key.c.Ysid);
                            if (tmpzhys != null)
                            {
                                // When IsLittleQd holds for the owning item's parent, the parent's
                                // name, number, code, unit and quantity are shown as the main
                                // information.
                                if (GcDataInitial.IsLittleQd(tmpzhys.Parent))
                                {
                                    tmpxmrcjfb.MainInfo.Zhmc = tmpzhys.Parent.Zhmc;
                                    tmpxmrcjfb.MainInfo.Xh = tmpzhys.Parent.Xh;
                                    tmpxmrcjfb.MainInfo.Bh = tmpzhys.Parent.Bh;
                                    tmpxmrcjfb.MainInfo.Dw = tmpzhys.Parent.Dw;
                                    tmpxmrcjfb.MainInfo.Yssl = tmpzhys.Parent.Yssl;
                                }
                            }

                            ListXmDeRcj.Add(tmpxmrcjfb);
                        }

                        // Data loaded only for this trace is released again for projects not open
                        // in an editor.
                        if (!item.UnitProject.IsDwgcOpen)
                        {
                            item.UnitProject.dwgc_data?.Dispose();
                            item.UnitProject.dwgc_data = null;
                        }
                    }
                }
                // Matches on nine fields of the selected row's key, leaving out IsChaiFen.
                var listxmrcjfb =
                    ListXmDeRcj.Where(h => h.DetailInfo.Bh == currentCl.RcjHz.Bh
                                           && h.DetailInfo.Mc == currentCl.RcjHz.Mc
                                           && h.DetailInfo.Dw == currentCl.RcjHz.Dw
                                           && h.DetailInfo.Dej == currentCl.RcjHz.Dej
                                           && h.DetailInfo.Xxj == currentCl.RcjHz.Xxj
                                           && h.DetailInfo.RcjLb == currentCl.RcjHz.RcjLb
                                           && h.DetailInfo.RcjLbMx == currentCl.RcjHz.RcjLbMx
                                           && h.DetailInfo.IsJg == currentCl.RcjHz.IsJg
                                           && h.DetailInfo.IsZg == currentCl.RcjHz.IsZg)
                        .ToObservableCollection();
                // The dialog is modal and owned by this window.
                frmXmChaKanRCJFB xmrcjfbView = new frmXmChaKanRCJFB(1);
                xmrcjfbView.ListXmtree = listxmrcjfb;
                xmrcjfbView.Owner = _view;
                xmrcjfbView.ShowDialog();
            }
            catch (Exception e)
            {
            }
        }

        private void TxtGjz_KeyUp(object a, KeyEventArgs b)
        {
            Key c = b.Key;
            // Enter in the keyword box runs the same search as the query button.
            if (c == Key.Return || c == Key.Return)
            {
                btnChaX_Click(null, null);
            }
        }

        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        private void btnChaX_Click(object a, RoutedEventArgs b)
        {
            try
            {
                string strGjz = _view.txtGjz.Text;
                // An empty or blank keyword makes every material row visible again.
                if (string.IsNullOrEmpty(strGjz.Trim()))
                {
                    for (int i = 0; i < _view.dg_cl.Rows.Count; i++)
                    {
                        _view.dg_cl.Rows[i].Visible = true;
                    }

                    return;
                }

                // Only the material grid is filtered, and only by hiding rows. The keyword is used
                // untrimmed and matched case-sensitively inside the name; the underlying list is
                // not changed.
                for (int i = 0; i < _view.dg_cl.Rows.Count; i++)
                {
                    var l = (StrcutRcjHz)(_view.dg_cl.Rows[i].DataItem);
                    if (l.RcjHz.Mc.Contains(strGjz))
                    {
                        _view.dg_cl.Rows[i].Visible = true;
                    }
                    else
                    {
                        _view.dg_cl.Rows[i].Visible = false;
                    }
                }
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// 从项目树中删除项目
        /// </summary>
        public void DeleteFile()
        {
            try
            {
                // Needs at least one tree row and a current row. After confirmation, every
                // highlighted tree row is removed from the tree only, without touching project
                // files, and the summary is rebuilt.
                if (ListXmtree.Count < 1) return;
                if (_view.fgXMTree.Selection.Row < 0) return;
                if (MessageBox.Show("确定要删除选中文件吗?", "询问", MessageBoxButton.YesNo, MessageBoxImage.Question) ==
                    MessageBoxResult.No)
                {
                    return;
                }

                List<ZaoJia_PropertyXz> lstof = _view.fgXMTree.SelectedItems.Cast<ZaoJia_PropertyXz>().Select(
                        item => item).ToList();
                foreach (ZaoJia_PropertyXz item in lstof)
                {
                    ListXmtree.Remove(item);
                }

                BindDataRCJ();
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// 添加数据
        /// </summary>
        public void AddFile()
        {
            try
            {
                OpenFileDialog dialog = new OpenFileDialog();
                dialog.FileName = "";
                // Offers unit project files, project files or both, with extensions taken from the
                // global settings.
                dialog.Filter = "文档文件|*" + GlobalZaoJia.gSet.SoftInfo.BasicInfo.GcFileExt + "|项目文件|*." +
                                GlobalZaoJia.gSet.SoftInfo.BasicInfo.XmFileExt + "|全部|*" +
                                GlobalZaoJia.gSet.SoftInfo.BasicInfo.GcFileExt + ";*." +
                                GlobalZaoJia.gSet.SoftInfo.BasicInfo.XmFileExt ?? "";
                dialog.RestoreDirectory = true;
                if (dialog.ShowDialog() == true)
                {
                    string strpath = dialog.FileName;
                    if (strpath == "") return;
                    // A file already represented in the tree is refused.
                    foreach (ZaoJia_PropertyXz itemi in ListXmtree)
                    {
                        if (itemi.Xmpro.m_path == strpath)
                        {
                            MessageBox.Show("项目[" + itemi.Xmpro.m_path + "]请先关闭项目！", "询问",
                                MessageBoxButton.OK,
                                MessageBoxImage.Asterisk);
                            return;
                        }
                    }

                    XmProject_Data xm_pro = null;
                    // A project already open in the application is reused from GlobalZaoJia.LstXm;
                    // otherwise it is deserialized from the file, which later makes the save
                    // filters treat it as loaded by this window.
                    XmProject_Data xmItem = GlobalZaoJia.LstXm.FirstOrDefault(h => h.m_path == strpath);
                    if (xmItem != null) xm_pro = xmItem;
                    else
                    {
                        if (!GcOpenSave.DeserializeXmProject(strpath, ref xm_pro))
                        {
                            MessageBox.Show("反序列化项目出现错误，打开失败！", "询问", MessageBoxButton.OK,
                                MessageBoxImage.Asterisk);
                            return;
                        }
                    }

                    // Adds its unit projects as checked rows and rebuilds the summary.
                    LoadGcProperty(xm_pro);
                    _view.fgXMTree.Invalidate();
                    BindDataRCJ();
                }
            }
            catch (Exception ex)
            {
            }
        }

        void LoadGcProperty(XmProject_Data xmp)
        {
            // A null project is ignored. Only entries with Lb 3 become tree rows, each checked by
            // default.
            if (xmp == null) return;

            //遍历属性（工程）
            foreach (ZaoJia_Property item in xmp.gGcList.Where(h => h.Lb == 3))
            {
                // A unit project open in an editor with loaded data is first given a zjbf backup
                // if it has none, has its ur list cleared, and is written to its file before its
                // row is created.
                if (item.IsDwgcOpen && item.dwgc_data != null)
                {
                    if (item.zjbf == null || item.zjbf.serbyte_dwgc_data == null)
                    {
                        GcDataInitial.GcPropertyBf(item);
                    }

                    if (item.ur != null)
                    {
                        item.ur.Clear();
                    }

                    GcOpenSave.SerializeDWGC(xmp,item, bolTishi: false);
                }

                ZaoJia_PropertyXz tmpt = new ZaoJia_PropertyXz();
                tmpt.UnitProject = item;
                tmpt.IsSelected = true;//项目树中默认选择复选框
                tmpt.Xmpro = xmp;
                // The clone is taken after that write, and it is what BtnHuifu_OnClick restores
                // to.
                tmpt.CurrentProperty = tmpt.UnitProject.Clone(false);//保存最初备份
                ListXmtree.Add(tmpt);
                // Afterwards an open project gets its zjbf backup copied back in when that holds
                // serialized data, the same step BtnHuifu_OnClick takes for open projects.
                if (item.IsDwgcOpen && item.dwgc_data != null)
                {
                    //还原工料机系数至原始状态
                    if (item.zjbf != null && item.zjbf.serbyte_dwgc_data != null)
                    {
                        GcDataInitial.GcByteDataCopy(item.zjbf, item);
                    }
                }
            }
        }

        #region DataGridCA人材机调整事件
        /// <summary>
        /// 右键可修改单元格
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void DgClOnMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            (sender as C1FlexGrid).FinishEditing();
            // FinishEditing first commits a pending cell edit. With several rows highlighted the
            // selection is kept, so a menu command applies to all of them; otherwise the row under
            // the mouse becomes the selection.
            if (_view.dg_cl.Selection.Row < 0) return;
            if (_view.dg_cl.SelectedItems.Count > 1)
            {
            }
            else
                FlexGridExtension.MouseRightSelectRow(e, _view.dg_cl);
        }
        void DgRgOnMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            C1FlexGrid fg = sender as C1FlexGrid;
            fg.FinishEditing();
            // Same handling for the labor grid.
            if (_view.dg_rg.Selection.Row < 0) return;
            if (_view.dg_rg.SelectedItems.Count > 1)
            {
            }
            else
                FlexGridExtension.MouseRightSelectRow(e, _view.dg_rg);
        }
        void DgJxOnMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            C1FlexGrid fg = sender as C1FlexGrid;
            fg.FinishEditing();
            // Same handling for the machine grid.
            if (_view.dg_jx.Selection.Row < 0) return;
            if (_view.dg_jx.SelectedItems.Count > 1)
            {
            }
            else
                FlexGridExtension.MouseRightSelectRow(e, _view.dg_jx);
        }
        void DgJxclOnMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            C1FlexGrid fg = sender as C1FlexGrid;
            fg.FinishEditing();
            // Same handling for the machine-material grid.
            if (_view.dg_jxcl.Selection.Row < 0) return;
            if (_view.dg_jxcl.SelectedItems.Count > 1)
            {
            }
            else
                FlexGridExtension.MouseRightSelectRow(e, _view.dg_jxcl);

        }
        #endregion DataGridCA人材机调整事件
        #region 初始化数据

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        private void View_Loaded(object a, RoutedEventArgs b)
        {
            // Without a project in the window, nothing is loaded and the lists stay empty.
            if (_view.xmpro == null) return;
            InitataXMTree();
            BindDataRCJ();
        }
        /// <summary>
        /// 将工程添加到树形菜单中去
        /// </summary>
        private void InitataXMTree()
        {
            // Clearing first means a repeated Loaded event does not add the main project twice.
            ListXmtree.Clear();
            LoadGcProperty(_view.xmpro);
        }

        /// <summary>
        /// 绑定列表数据
        /// </summary>
        private void BindDataRCJ()
        {
            try
            {
                // Rebuilds all four lists from scratch: old rows and any coefficients typed into
                // them are discarded, and the trace cache is cleared as well.
                List<RcjRecord> listall = new List<RcjRecord>();
                List<StrcutRcjHz> listxm = new List<StrcutRcjHz>();
                ListRg.Clear();
                ListCl.Clear();
                ListJx.Clear();
                ListJxCl.Clear();
                ListXmDeRcj.Clear();
                //遍历项目
                foreach (var item in ListXmtree.Where(h => h.IsSelected))
                {
                    // A unit project that cannot be loaded stops the rebuild, leaving the lists
                    // empty and the totals line not updated.
                    if (item.UnitProject.dwgc_data == null)
                    {
                        if (!GcOpenSave.DeserializeDWGC(item.UnitProject, bolTishi: false))
                        {
                            MessageBox.Show("单位工程打开失败！", "询问", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                            return;
                        }
                    }

                    // When gDicIsCal is set, the project is recalculated first; a failed
                    // calculation likewise stops the rebuild.
                    if (item.UnitProject.dwgc_data.gDicIsCal)
                    {
                        if (!item.Xmpro.cal.CalAll(item.UnitProject.GcGuid,false))
                        {
                            MessageBox.Show("单位工程[" + item.UnitProject.Mc + "]未计算，计算失败！", "询问", MessageBoxButton.OK,
                                MessageBoxImage.Asterisk);
                            return;
                        }
                    }
                    
                    // Each record is wrapped with its project's GcGuid and name so the merged rows
                    // keep their origins in ListRcjDetail.
                    foreach (RcjRecord rcjitem in item.UnitProject.dwgc_data.gGchz.gDicRcjHz)
                    {
                        StrcutRcjHz rcjhzi = new StrcutRcjHz();
                        rcjhzi.RcjHz = rcjitem;
                        rcjhzi.GcGuid = item.UnitProject.GcGuid;
                        rcjhzi.strXm = item.UnitProject.Mc;
                        listxm.Add(rcjhzi);
                    }

                    // Data of projects not open in an editor is released right after its records
                    // are collected.
                    if (!item.UnitProject.IsDwgcOpen)
                    {
                        item.UnitProject.dwgc_data.Dispose();
                        item.UnitProject.dwgc_data = null;
                    }
                }

                //清理内存
                GcFuctionHelper.ReleaseMemory(false);
                // Records whose unit equals either of two looked-up strings, or whose quantity is
                // zero, are left out. The rest are merged across projects by a ten-field key, and
                // each record's quantity is rounded to PreZCSl places before summing: with
                // precision 2, 1.231 and 2.344 give 1.23 + 2.34 = 3.57.
                var list1 = listxm.Where(h => h.RcjHz.Dw != StringTable.StringLookup.GetString(44336)
                                              && h.RcjHz.Dw != StringTable.StringLookup.GetString(60182)
                                              && h.RcjHz.Sl != 0).OrderByDescending(h => h.RcjHz.RcjLbMx)
                    .GroupBy(dezc => new
                    {
                        dezc.RcjHz.Bh,
                        dezc.RcjHz.Mc,
                        dezc.RcjHz.Dw,
                        dezc.RcjHz.Dej,
                        dezc.RcjHz.Xxj,
                        dezc.RcjHz.IsChaiFen,
                        dezc.RcjHz.RcjLb,
                        dezc.RcjHz.RcjLbMx,
                        dezc.RcjHz.IsZg,
                        dezc.RcjHz.IsJg
                    }).Select(g => new
                    {
                        g.Key, sl = g.Sum(h => h.RcjHz.Sl.Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCSl)),
                        listmx = g.ToObservableCollection()
                    }).ToList();
                foreach (var item in list1)
                {
                    // Builds a new summary row that carries the key fields, the merged records and
                    // the summed quantity.
                    StrcutRcjHz rcjhzi = new StrcutRcjHz();
                    rcjhzi.RcjHz.Bh = item.Key.Bh;
                    rcjhzi.RcjHz.Mc = item.Key.Mc;
                    rcjhzi.RcjHz.Dw = item.Key.Dw;
                    rcjhzi.RcjHz.Dej = item.Key.Dej;
                    rcjhzi.RcjHz.Xxj = item.Key.Xxj;
                    rcjhzi.RcjHz.IsChaiFen = item.Key.IsChaiFen;
                    rcjhzi.RcjHz.RcjLb = item.Key.RcjLb;
                    rcjhzi.RcjHz.RcjLbMx = item.Key.RcjLbMx;
                    rcjhzi.RcjHz.IsZg = item.Key.IsZg;
                    rcjhzi.RcjHz.IsJg = item.Key.IsJg;
                    rcjhzi.ListRcjDetail = item.listmx;
                    rcjhzi.RcjHz.Sl = item.sl;
                    // Starting every row at 1 is what the apply step treats as unchanged.
                    rcjhzi.Xfxs = 1;
                    // RcjLb 1 goes to labor and 2 to material; 3 goes to machine when RcjLbMx is 0
                    // and to machine material otherwise. Any other category is not shown.
                    switch (item.Key.RcjLb)
                    {
                        case 1:
                            ListRg.Add(rcjhzi);
                            break;
                        case 2:
                            ListCl.Add(rcjhzi);
                            break;
                        case 3:
                            if (item.Key.RcjLbMx != 0)
                            {
                                ListJxCl.Add(rcjhzi);
                            }
                            else
                            {
                                ListJx.Add(rcjhzi);
                            }

                            break;
                    }
                }

                // Reassigning through the setters raises PropertyChanged so the grids rebind.
                // Codes are ordered by length first, then by text, so 9, 10 and 100 appear in that
                // order.
                ListRg = ListRg.Where(h => h.RcjHz.Sl != 0).OrderBy(h => h.RcjHz.Bh.Length)
                    .ThenBy(h => h.RcjHz.Bh).ToObservableCollection();
                // Materials flagged IsJg come first, then those flagged IsZg, then the rest by
                // RcjLbMx and code.
                ListCl = ListCl.Where(fz => fz.RcjHz.Sl != 0).OrderByDescending(fz => fz.RcjHz.IsJg)
                    .ThenByDescending(fz => fz.RcjHz.IsZg)
                    .ThenBy(fz => fz.RcjHz.RcjLbMx).ThenBy(fz => fz.RcjHz.Bh.Length).ThenBy(fz => fz.RcjHz.Bh)
                    .ToObservableCollection();
                ListJx = ListJx.Where(h => h.RcjHz.RcjLbMx == 0 && h.RcjHz.Sl != 0).OrderBy(h => h.RcjHz.Bh.Length)
                    .ThenBy(h => h.RcjHz.Bh).ToObservableCollection();
                ListJxCl = ListJxCl.Where(h => h.RcjHz.RcjLbMx != 0 && h.RcjHz.Sl != 0).OrderBy(h => h.RcjHz.Bh.Length)
                    .ThenBy(h => h.RcjHz.Bh).ToObservableCollection();
                // Material row colors are set from each row's item, then the first row of each
                // non-empty grid is selected.
                if (_view.dg_cl.Rows.Count > 0)
                {
                    foreach (Row rowi in _view.dg_cl.Rows)
                    {
                        StrcutRcjHz itemlist = rowi.DataItem as StrcutRcjHz;
                        OperateView.SetOneRowColor(itemlist, rowi);
                    }

                    _view.dg_cl.Select(0, 0);
                }

                if (_view.dg_rg.Rows.Count > 0)
                {
                    _view.dg_rg.Select(0, 0);
                }

                if (_view.dg_jx.Rows.Count > 0)
                {
                    _view.dg_jx.Select(0, 0);
                }

                if (_view.dg_jxcl.Rows.Count > 0)
                {
                    _view.dg_jxcl.Select(0, 0);
                }
            }
            catch (Exception e)
            {
                // A failure shows its message, and the totals below are still updated.
                MessageBox.Show("发生异常：" + e.Message + "！", "询问", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }

            ShowQdzts();
        }

        /// <summary>
        /// 统计所选及全部单位工程的造价合计
        /// </summary>
        private void ShowQdzts()
        {
            // Sums Zzj over unit projects with Lb 3, once for checked rows and once for all rows;
            // the invariant culture keeps the decimal point independent of system settings.
            decimal qHz = ListXmtree.Where(h => h.IsSelected && h.UnitProject.Lb == 3).Sum(h => h.UnitProject.Zzj);
            decimal qAll = ListXmtree.Where(h => h.UnitProject.Lb == 3).Sum(h => h.UnitProject.Zzj);
            _view.txtSelZzj.Text = "三材单价合计［" + qHz.ToString(CultureInfo.InvariantCulture);
            _view.txtAllZzj.Text = "所有三材单价合计：" + qAll.ToString(CultureInfo.InvariantCulture);
        }
        #endregion 初始化数据

        public ObservableCollection<GcItem> ListXmDeRcj
        {
            // Unlike the four resource lists, this setter raises no PropertyChanged.
            get { return _lstxmrcj; }
            set
            {
                if (_lstxmrcj != value)
                {
                    _lstxmrcj = value;
                }
            }
        }

        /// <summary>
        /// 批量选择工程 1 全选 0 全不选
        /// </summary>
        /// <param name="intlx"></param>
        public void PlSelectGc(int intlx)
        {
            // Acts on the tree rows highlighted in the grid, not on the check marks: 1 checks them
            // and any other value unchecks them, then the summary is rebuilt. With nothing
            // highlighted, nothing changes.
            List<ZaoJia_PropertyXz> li = _view.fgXMTree.SelectedItems.Cast<ZaoJia_PropertyXz>().Select(
                item => item).ToList();
            if (!li.Any()) return;
            foreach (ZaoJia_PropertyXz itemi in li)
            {
                itemi.IsSelected = intlx == 1;
            }

            BindDataRCJ();
        }

        #region 选人材机汇总
        //筛选出了选中的项目且不是原来的项目
        private bool fiterforMainPro1(ZaoJia_PropertyXz h) => h.IsSelected && h.Xmpro.m_path != _view.xmpro.m_path;
        //筛选出了选中的项目，不是原来的项目且不在本地项目列表中
        private bool fiterforMainPro2(ZaoJia_PropertyXz h) => h.IsSelected && GlobalZaoJia.LstXm.IndexOf(h.Xmpro) < 0 && h.Xmpro.m_path != _view.xmpro.m_path;
        //筛选出了选中的项目且不是原来的项目
        private bool fiterforMainPro3(ZaoJia_PropertyXz h) => h.IsSelected && h.Xmpro.m_path != _view.xmpro.m_path;
        //筛选出了选中的项目，不是原来的项目且不在本地项目列表中
        private bool fiterforMainPro4(ZaoJia_PropertyXz h) => h.IsSelected && GlobalZaoJia.LstXm.IndexOf(h.Xmpro) < 0 && h.Xmpro.m_path != _view.xmpro.m_path;
        #endregion 选人材机汇总
    }
}
