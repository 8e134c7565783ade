/*
 * Runs the frmXuanzeZgcl window, which lets the user build the unit project's gDicZgjcl list (left
 * grid dg_zgjcl) from its gDicRcjHz records (right grid dg_cl), either by converting right-grid
 * rows, adding blank rows, importing, or editing cells in place. The constructor wires every grid,
 * button, popup and key event, so each user action lands in one method here. Each editing method
 * changes the project's own collections, records before and after states in an UndoRedoData or
 * UndoRedoRcjHz, pushes that into the unit project's shared undo stack (Dwgc_property.ur) and sets
 * gDicIsCal to flag that recalculation is needed. The btnlock toggle blocks most edits and
 * switches which buttons show. Cell edits rely on BeginningEdit running before CellEditEnded,
 * which pass the old text and the open undo record through fields. Closing the window asks for
 * confirmation and then recalculates the whole project.
 */
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.DbDatas;
using BeldeDor.WPF.ZaoJia.Models.GcDatas;
using BeldeDor.WPF.ZaoJia.Models.UndoRedos;
using BeldeDor.WPF.ZaoJia.Views;
using BeldeDor.WPF.ZaoJia.Views.Qtxm;
using BeldeDor.WPF.ZaoJia.Views.Func;
using BeldeDor.WPF.ZaoJia.Views.Rcjhz;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using BeldeDor.WPF.ZaoJia.GcZtb;
using System.Xml;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    /// <summary>
    /// Because ListZgjcl is assigned the project's own gDicZgjcl collection, adding or removing
    /// through gDicZgjcl in this class changes the grid's rows directly, with no copy to keep in
    /// step.
    /// </summary>
    public class frmXuanzeZgclViewModel:ModelBase,IDisposable
    {
        private frmXuanzeZgcl _UcJgcl;
        /// <summary>
        /// Set true at the end of the first LoadForm; the Loaded handler checks it so a second
        /// Loaded event does not reload the grids.
        /// </summary>
        public bool BolXianShi;
        private ObservableCollection<RcjRecord> _ListRcj;
        private ObservableCollection<GcZgjclRecord> _ListZgjcl;
        private GcZgjclRecord _SelZgjcl;
        private UndoRedoData undoRedoData;
        private UndoRedoRcjHz undoRedoRcjHz;
        /// <summary>
        /// Display text of the cell when editing began; CellEditEnded compares against it to skip
        /// unchanged edits and uses it to rebuild the pre-edit record or to revert a rejected code.
        /// </summary>
        private string _UnReStr;

        private QtxmFunctions _Jgclfunction;

        /// <summary>
        /// True only between a BeginningEdit and the next CellEditEnded; an end event with no
        /// matching begin is cancelled.
        /// </summary>
        private bool _Blloaded = false;

        /// <summary>
        /// Receives the entry at index 0 of the shared undo stack when the window is built, or
        /// stays null if the stack is empty.
        /// </summary>
        private CmdNamaChange _UndoRename = null;

        /// <summary>
        /// The project that was active when the window opened; the Activated handler puts it back
        /// into GlobalZaoJia.gActiveXm.
        /// </summary>
        private XmProject_Data _ActiveXm;

        /// <summary>
        /// The unit project's undo manager rather than a private one, so entries pushed from other
        /// windows sit in the same stacks.
        /// </summary>
        public UndoRedo UndoManager = null;

        public ObservableCollection<RcjRecord> ListRcj
        {
            // The list is only ever replaced as a whole by LoadGridRcjhz, and the setter raises a
            // change only when the reference differs.
            get { return _ListRcj; }
            set
            {
                if (_ListRcj != value)
                {
                    _ListRcj = value;
                    this.OnPropertyChanged("ListRcj");
                }
            }
        }
        /// <summary>
        /// GRID
        /// </summary>
        public ObservableCollection<GcZgjclRecord> ListZgjcl
        {
            get { return _ListZgjcl; }
            set
            {
                // Assigning the same collection again raises no change notification, so the grid
                // keeps its binding and scroll state.
                if (_ListZgjcl == value)
                    return;
                _ListZgjcl = value;
                OnPropertyChanged("ListZgjcl");
            }
        }

        /// <summary>
        /// Kept current by a lambda on dg_zgjcl.SelectionChanged; because that lambda is subscribed
        /// before dg_SelZgcl_Changed, the handler always sees the newly selected row.
        /// </summary>
        public GcZgjclRecord SelectedZgjcl
        {
            get { return _SelZgjcl; }
            set
            {
                if (_SelZgjcl == value)
                    return;
                _SelZgjcl = value;
                OnPropertyChanged("SelectedZgjcl");
            }
        }

        public frmXuanzeZgclViewModel(frmXuanzeZgcl _ucjgcl)
        {
            // Starts with the grids not yet loaded, so the first Loaded event fills them.
            BolXianShi = false;
            _Jgclfunction = new QtxmFunctions();
            _UndoRename = null;
            _ActiveXm = null;

            _UcJgcl = _ucjgcl;
            _UcJgcl.Loaded += _UcXmccView_Loaded;
            _UcJgcl.Closing += mX_Closing;
            
            // RowRange selection lets the user pick several rows, which ShanChu and
            // btnToZGCL_Click read through SelectedItems.
            _UcJgcl.dg_zgjcl.SetFgDefault(SelectionMode.RowRange);
            _UcJgcl.dg_cl.SetFgDefaultShowNum(SelectionMode.RowRange);
            _UcJgcl.dg_cl.SelectionChanged += dg_cl_SelChangedEvent;
            _UcJgcl.dg_cl.DoubleClick += zhkz_MouseDoubleClick;

            // Subscription order matters: delegates run in the order added, so SelectedZgjcl is
            // updated before dg_SelZgcl_Changed uses it.
            _UcJgcl.dg_zgjcl.SelectionChanged += (s, e) => SelectedZgjcl = _UcJgcl.dg_zgjcl.SelectedItem as GcZgjclRecord;
            _UcJgcl.dg_zgjcl.SelectionChanged += dg_SelZgcl_Changed;
            // BeginningEdit and CellEditEnded work as a pair that share _Blloaded, _UnReStr and
            // undoRedoRcjHz.
            _UcJgcl.dg_zgjcl.BeginningEdit += dg_SelZgcl_BeginEdit;
            _UcJgcl.dg_zgjcl.CellEditEnded += dg_SelZgcl_CellEditEnded;

            _UcJgcl.PreviewKeyDown += _UcSbZgcl_KeyDown;
            _UcJgcl.Activated += _UcXmccView_Activated;
            _UcJgcl.btnxz.Click += BtnAdd_OnClick;
            _UcJgcl.btncr.Click += BtnInsert_OnClick;
            _UcJgcl.btnsc.Click += BtnSc_OnClick;
            _UcJgcl.btnlock.Click += LockZgjcl;
            _UcJgcl.btnToZGCL.Click += btnToZGCL_Click;
            _UcJgcl.btnQZDY.Click += btnQZDY_OnClick;
            // Both popup items and toolbar buttons call the same methods, so the lock checks
            // inside those methods cover the popup path as well.
            _UcJgcl.btndyqd.Click += (s, e) => ShowDetailWindow(1);
            _UcJgcl.btnccl.Click += (s, e) => ChaCaiLiao();
            _UcJgcl.PopUpAdd.Click += (s, e) => XinZeng();
            _UcJgcl.PopUpInsert.Click += (s, e) => InsertNewZgjcl();
            _UcJgcl.PopUpDelete.Click += (s, e) => ShanChu();
            _UcJgcl.PopUpRecept.Click += (s, e) => RepeatJieShouFBRCL_Zb();
            _UcJgcl.PopUpExcel.Click += (s, e) => DaoRufromExcel();
            _UcJgcl.PopUpSelectZeroSl.Click += (s, e) => SelectZeroSl();
            _UcJgcl.RcjChaXun.BtnChaXun.Click += BtnChaxun_OnClick;
            _UcJgcl.RcjChaXun.TxtSearch.KeyUp += tSearchKeyUp;

            // Custom cell factories paint the two grids; ZgjCellFactory takes the argument 2 as
            // given.
            _UcJgcl.dg_cl.CellFactory = new ClCellFactory();
            _UcJgcl.dg_zgjcl.CellFactory = new ZgjCellFactory(2);
            // With sorting allowed, the right grid's row order can differ from ListRcj order,
            // which is why selection code looks rows up by DataItem.
            _UcJgcl.dg_cl.AllowSorting = true;
            ListRcj = new ObservableCollection<RcjRecord>();
            ListZgjcl = new ObservableCollection<GcZgjclRecord>();
            // Must be read after the window exists, because it comes from the hosting
            // gongchengView's unit project.
            UndoManager = _UcJgcl.gongchengView.vm.Dwgc_property.ur;
            if (UndoManager._UndoStack.Count > 0)
            {
                // Index 0 is the entry btnUndo treats as the next one to undo.
                _UndoRename = UndoManager._UndoStack[0];
            }
            _ActiveXm = GlobalZaoJia.gActiveXm;
            // Assumes gGcList has at least one entry; when the first project's ZaoJia_GC_Xmb/Gd
            // value is "1" the window starts locked and the buttons are switched to match.
            if (_ActiveXm.gGcList[0].GetValue("ZaoJia_GC_Xmb","Gd") == "1")
            {
                _UcJgcl.btnlock.IsChecked = true;
                LockbuttionText();
            }
        }

        #region 窗体消息

        #region 窗体关闭
        private void mX_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Answering No sets e.Cancel and keeps the window open; Yes lets it close after a full
            // recalculation of this unit project identified by GcGuid.
            MessageBoxResult Ds = MessageBox.Show("是否确认减材料价格已完成输入？", "减材料价格输入确认", MessageBoxButton.YesNo, MessageBoxImage.Question);
            if (Ds == MessageBoxResult.No)
            {
                e.Cancel = true;
            }
            else
            {
                _ActiveXm.cal.CalAll(_UcJgcl.gongchengView.vm.Dwgc_property.GcGuid, false, true);
            }
        }
        #endregion

        #region 窗体激活
        private void _UcXmccView_Activated(object sender, EventArgs e)
        {
            // Puts back the project captured at construction, so code reading
            // GlobalZaoJia.gActiveXm, such as QCGXDyde and UnLoadForm, works on this window's
            // project while it is active.
            try
            {
                GlobalZaoJia.gActiveXm = _ActiveXm;
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("窗体激活失败" + ex.Message);
                MessageBox.Show("窗体激活失败" + ex.Message);
            }
        }
        #endregion

        #region 窗体加载
        private void _UcXmccView_Loaded(object sender, RoutedEventArgs e)
        {
            // Loaded can fire again when the window is re-shown; the flag keeps the grids from
            // being rebuilt a second time.
            if (BolXianShi)
                return;
            LoadForm();
        }
        #endregion

        /// <summary>
        /// The order is required: the left list is bound, the right list rebuilt, then BiaoJiZGJCL
        /// marks rows using both grids, and Invalidate repaints them; bolShowZg false skips
        /// rebinding the left list, as btnQZDY_OnClick does.
        /// </summary>
        public void LoadForm(bool bolShowZg = true)
        {
            if (bolShowZg)
            {
                XianShijgcl();
            }
            LoadGridRcjhz();
            _UcJgcl.dg_zgjcl.BiaoJiZGJCL(_UcJgcl.dg_cl, false);
            _UcJgcl.dg_zgjcl.Invalidate();
            _UcJgcl.dg_cl.Invalidate();
            BolXianShi = true;
        }
        #region 显示减材料
        public void XianShijgcl()
        {
            // Assigns the collection itself rather than a copy, which is what ties later gDicZgjcl
            // changes to the grid.
            ListZgjcl =_UcJgcl.gongchengView.vm.Dwgc_property.dwgc_data.gGchz.gDicZgjcl;
        }
        #endregion

        #region 加载右侧材料
        /// <summary>
        /// Keeps only records with RcjLb 2 and nonzero Sl, sorted by RcjLbMx descending and then by
        /// Xxj ascending; e.g. (Mx 1, 5), (Mx 2, 9), (Mx 1, 3) become (Mx 2, 9), (Mx 1, 3), (Mx 1,
        /// 5). The nearest-price search in dg_SelZgcl_Changed depends on prices rising within a
        /// group.
        /// </summary>
        private void LoadGridRcjhz()
        {
            // With ChkZc checked, only RcjLbMx 1 or 2 records are kept as well.
            if (_UcJgcl.ChkZc.IsChecked == true)
            {
                ListRcj = _UcJgcl.gongchengView.vm.Dwgc_property.dwgc_data.gGchz.gDicRcjHz
                    .Where(fz => fz.RcjLb == 2 && fz.Sl != 0 && (fz.RcjLbMx == 1 || fz.RcjLbMx == 2))
                    .OrderByDescending(fz => fz.RcjLbMx).ThenBy(fz => fz.Xxj)
                    .ToObservableCollection();
            }
            else
            {
                ListRcj = _UcJgcl.gongchengView.vm.Dwgc_property.dwgc_data.gGchz.gDicRcjHz
                    .Where(fz => fz.RcjLb == 2 && fz.Sl != 0 )
                    .OrderByDescending(fz => fz.RcjLbMx).ThenBy(fz => fz.Xxj)
                    .ToObservableCollection();
            }
        }
        #endregion
        #endregion 窗体消息

        #region 输入完成返回信息
        /// <summary>
        /// 输入完成返回信息
        /// </summary>
        public void UnLoadForm()
        {
            // Does nothing unless a change has flagged the unit project for recalculation.
            if (!_UcJgcl.gongchengView.vm.Dwgc_property.dwgc_data.gDicIsCal)
                return;
            var jgcllb = ListZgjcl.ToList();
            //先记录状态 
            undoRedoData = new UndoRedoData();
            var isDel = false;
            // Iterates a separate list, so removing rows from gDicZgjcl does not change the
            // sequence being enumerated.
            foreach (var gcZgjclb in jgcllb.ToList())
            {
                // A row counts as empty only when Bh, Mc and Gg are all empty strings; blank rows
                // from GetNewRowQtfy that were never filled in match this.
                if (gcZgjclb.Bh == "" && gcZgjclb.Mc == "" && gcZgjclb.Gg == "")
                {
                    undoRedoData.AddData(gcZgjclb, Operate.删除, false);
                    _UcJgcl.gongchengView.vm.Dwgc_property.dwgc_data.gGchz.gDicZgjcl.Remove(gcZgjclb);
                    _UcJgcl.gongchengView.vm.Dwgc_property.dwgc_data.gDicIsCal = true;
                    isDel = true;

                }
            }
            // An undo entry is pushed only when at least one row was removed, so a clean list adds
            // nothing to the stack.
            if (isDel)
            {
                undoRedoData.SaveNewState();
                _UcJgcl.gongchengView.vm.Dwgc_property.ur.InsertInUnDoRedo(undoRedoData, "删除空行");
            }
            // Runs the category-5 recalculation whether or not any rows were removed.
            GlobalZaoJia.gActiveXm.cal.CalQtxmSwitch(_UcJgcl.gongchengView.vm.Dwgc_property.GcGuid, 5);
        }
        /// <summary>
        /// 窗体销毁
        /// </summary>
        public void Dispose()
        {

        }
        #endregion
        #region 增加材料
        private void BtnAdd_OnClick(object sender, RoutedEventArgs e)
        {
            XinZeng();
        }

        /// <summary>
        /// 增加一行
        /// </summary>
        public void XinZeng()
        {
            // When the lock is on, adding is blocked here as well as by the disabled buttons.
            if (_UcJgcl.btnlock.IsChecked == true)
                return;
            GcZgjclRecord item = GetNewRowQtfy();
            _UcJgcl.gongchengView.vm.Dwgc_property.dwgc_data.gGchz.gDicZgjcl.Add(item);

            // Xh is taken from the grid's row count after the Add.
            item.Xh = (_UcJgcl.dg_zgjcl.Rows.Count).ToString();

            // One undo entry per added row, recorded after the row is already in the list.
            undoRedoData = new UndoRedoData(item, Operate.新增, false);
            undoRedoData.SaveNewState();
            _UcJgcl.gongchengView.vm.Dwgc_property.ur.InsertInUnDoRedo(undoRedoData, "增加人材机一行"); 
            _UcJgcl.dg_zgjcl.SelectedItem = item;

            _UcJgcl.gongchengView.vm.Dwgc_property.dwgc_data.gDicIsCal = true;
        }
        #endregion

        #region 插入材料
        private void BtnInsert_OnClick(object sender, RoutedEventArgs e)
        {
            InsertNewZgjcl();
        }

        /// <summary>
        /// 插入一行
        /// </summary>
        public void InsertNewZgjcl()
        {
            if (_UcJgcl.btnlock.IsChecked == true)
                return;
            // Inserting needs a selected row because its index is used as the insert position.
            if (_UcJgcl.dg_zgjcl.Selection.Row < 0)
                return;
          
            GcZgjclRecord item = GetNewRowQtfy();
            // The grid row index is used as a collection index, which assumes the grid shows
            // gDicZgjcl in its own order.
            _UcJgcl.gongchengView.vm.Dwgc_property.dwgc_data.gGchz.gDicZgjcl.Insert(_UcJgcl.dg_zgjcl.Selection.Row, item);
            _UcJgcl.gongchengView.vm.Dwgc_property.dwgc_data.gDicIsCal = true;
            // After sorting, SortZgjclb decides the row's final place, so the row may not stay
            // where it was inserted.
            PaiXu_Zgjcl();

            undoRedoData = new UndoRedoData();
            undoRedoData.AddData(item, Operate.新增, false);
            undoRedoData.SaveNewState();
            _UcJgcl.gongchengView.vm.Dwgc_property.ur.InsertInUnDoRedo(undoRedoData, "插入人材机一行");

            _UcJgcl.dg_zgjcl.SelectedItem = item;

            _UcJgcl.gongchengView.vm.Dwgc_property.dwgc_data.gDicIsCal = true;
        }
        /// <summary>
        /// 创建一行
        /// </summary>
        /// <returns>一行数据</returns>
        private GcZgjclRecord GetNewRowQtfy()
        {
            // Text fields start as empty strings, not null, so the emptiness test in UnLoadForm
            // and the string concatenations elsewhere work on untouched rows.
            GcZgjclRecord zgjcl = new GcZgjclRecord
            {
                Xh = "",
                Bh = "",
                Mc = "",
                Gg = "",
                Dw = "",
                Dj = 0,
                Sl = 0,
                Hj = 0,                
                DeliveryMode = "",
                DeliveryPlace = "",
                Bz = ""
            };
            return zgjcl;
        }
        #endregion

        #region 删除行
        private void BtnSc_OnClick(object sender, RoutedEventArgs e)
        {
            ShanChu();
        }

        /// <summary>
        /// 删除行
        /// </summary>
        public void ShanChu()
        {
            if (_UcJgcl.btnlock.IsChecked == true)
                return;
            if (_UcJgcl.dg_zgjcl.Selection.Row < 0)
                return;
            // Copies the selection into a list first, because removing rows changes SelectedItems
            // while it is being read.
            var tmp = _UcJgcl.dg_zgjcl.SelectedItems.Cast<GcZgjclRecord>().Select(c => c).ToList();
            // The undo record is built from all selected rows before any are removed, so undo can
            // restore them.
            undoRedoData = new UndoRedoData(tmp.ToArray(), Operate.删除, true);

            foreach (var zgjcl in tmp)
            {
                _UcJgcl.gongchengView.vm.Dwgc_property.dwgc_data.gGchz.gDicZgjcl.Remove(zgjcl);
            }

            PaiXu_Zgjcl();

            // Removed rows can change which right-grid materials count as taken, so the marks are
            // recomputed before the undo entry is pushed.
            _UcJgcl.dg_zgjcl.BiaoJiZGJCL(_UcJgcl.dg_cl, false);
            undoRedoData.SaveNewState();
            _UcJgcl.gongchengView.vm.Dwgc_property.ur.InsertInUnDoRedo(undoRedoData, "删除人材机一行"); 
            _UcJgcl.gongchengView.vm.Dwgc_property.dwgc_data.gDicIsCal = true;
        }

        #endregion

        #region 接收发包人材料

        /// <summary>
        /// 接收发包人人材机
        /// </summary>
        public void RepeatJieShouFBRCL_Zb()
        {
            if (_UcJgcl.btnlock.IsChecked == true)
                return;
            var ur = _UcJgcl.gongchengView.vm;
            // Aborts when the tender file could not be read.
            if (!_UcJgcl.gongchengView.vm.SelZbFileGetData())
                return;
            // The dialog is given the static file path and temp path on frmXuanZeZhBWJ, which the
            // XML load below reads again.
            var dialog = new frmXuanZeZhBWJ(frmXuanZeZhBWJ.m_ZbPath, frmXuanZeZhBWJ.m_ZbTempPath, ur.Dwgc_property);
            dialog.Owner = ur.main.mainWindow;
            dialog.ShowDialog();
            // An empty strDwgcbh means no unit project was picked in the dialog, so nothing is
            // imported.
            if (dialog.strDwgcbh != "")
            {
                MessageBoxResult mr = MessageBox.Show("已经在  " + frmXuanZeZhBWJ.m_ZbPath
                + "  按到" + dialog.strDwgcbh +
                 "的顺序接收？", "接收确认", MessageBoxButton.YesNo, MessageBoxImage.Question);
                if (mr == MessageBoxResult.No)
                    return;
                XmlDocument xml = new XmlDocument();
                xml.Load(frmXuanZeZhBWJ.m_ZbTempPath);
                // The whole list is recorded as deleted before the import and again as added
                // afterwards, so a single undo step swaps the imported list back for the old one.
                var backupchangedate = ur.Dwgc_property.dwgc_data.gGchz.gDicZgjcl.ToList();
                undoRedoData = new UndoRedoData(backupchangedate.ToArray(), Operate.删除, true, NeedCal.只需要计算费用);
                // The import replaces or extends gDicZgjcl from the tender XML for the chosen unit
                // project code.
                ClsZhaoTouBiaoXML.JieShouFBRCLfromZB(xml, dialog.strDwgcbh, false, ur.Dwgc_property);
                    
                var backupchangedate1 = ur.Dwgc_property.dwgc_data.gGchz.gDicZgjcl.ToList();
                undoRedoData.AddData(backupchangedate1.ToArray(), Operate.新增, true,NeedCal.只需要计算费用);
                undoRedoData.SaveNewState();

                ur.Dwgc_property.ur.InsertInUnDoRedo(undoRedoData, "接收发包人人材机");                
                ur.Dwgc_property.dwgc_data.gDicIsCal = true;
            }
        }
        #endregion

        #region 选择,插入工程项目人材机
        /// <summary>
        /// 从EXCEL接收发包人人材机
        /// </summary>
        public void DaoRufromExcel()
        {
            if (_UcJgcl.btnlock.IsChecked == true)
                return;
            // Opens the Excel import dialog as a modal window for this unit project with intLX set
            // to 3; this method pushes no undo entry itself.
            frmJieShouExcelTSCL exceljieshou=new frmJieShouExcelTSCL(_UcJgcl.gongchengView);
            exceljieshou.dwgc = _UcJgcl.gongchengView.vm.Dwgc_property;
            exceljieshou.intLX = 3;
            exceljieshou.Owner = _UcJgcl.gongchengView.vm.main;
            exceljieshou.ShowDialog();
        }
        #endregion

        #region 锁定/解锁
        public void LockZgjcl(object sender, ActiproSoftware.Windows.Controls.Ribbon.Controls.ExecuteRoutedEventArgs e)
        {
            // The handler flips IsChecked itself and then updates the buttons to match the new
            // state.
            _UcJgcl.btnlock.IsChecked = !_UcJgcl.btnlock.IsChecked;
            LockbuttionText();
        }

        private void LockbuttionText()
        {
            // A null IsChecked matches neither branch and leaves the buttons as they are; btnZDDY
            // stays collapsed in both states.
            if (_UcJgcl.btnlock.IsChecked == true)
            {
                // Locked: add, insert, delete and material lookup are disabled, btnQZDY is shown
                // in place of btnToZGCL, and the edit popups are turned off while zero-quantity
                // selection and the detail button remain usable.
                _UcJgcl.btnxz.IsEnabled = false;
                _UcJgcl.btncr.IsEnabled = false;
                _UcJgcl.btnsc.IsEnabled = false;
                _UcJgcl.btnccl.IsEnabled = false;
                _UcJgcl.btnZDDY.Visibility = Visibility.Collapsed;
                _UcJgcl.btnQZDY.Visibility = Visibility.Visible;
                _UcJgcl.btnToZGCL.Visibility = Visibility.Collapsed;
                _UcJgcl.PopUpAdd.IsEnabled = false;
                _UcJgcl.PopUpInsert.IsEnabled = false;
                _UcJgcl.PopUpDelete.IsEnabled = false;
                _UcJgcl.PopUpRecept.IsEnabled = false;
                _UcJgcl.PopUpExcel.IsEnabled = false;

            }
            else if (_UcJgcl.btnlock.IsChecked == false)
            {
                _UcJgcl.btnxz.IsEnabled = true;
                _UcJgcl.btncr.IsEnabled = true;
                _UcJgcl.btnsc.IsEnabled = true;
                _UcJgcl.btnccl.IsEnabled = true;
                _UcJgcl.btnZDDY.Visibility = Visibility.Collapsed;
                _UcJgcl.btnQZDY.Visibility = Visibility.Collapsed;
                _UcJgcl.btnToZGCL.Visibility = Visibility.Visible;
                _UcJgcl.PopUpAdd.IsEnabled = true;
                _UcJgcl.PopUpInsert.IsEnabled = true;
                _UcJgcl.PopUpDelete.IsEnabled = true;
                _UcJgcl.PopUpRecept.IsEnabled = true;
                _UcJgcl.PopUpExcel.IsEnabled = true;

            }
        }

        #endregion

        #region 选择人材机后更新减材料
        private void dg_cl_SelChangedEvent(object sender, CellRangeEventArgs e)
        {
            // Resizes the newly selected row and refreshes an open detail window with the
            // right-grid record.
            _UcJgcl.dg_cl.AutoSizeRow(e.Row);
            ShowDyde(1);        
        }
        private void dg_SelZgcl_Changed(object sender, CellRangeEventArgs e)
        {
            // Skips when either grid is empty or no left row is selected, since the lookup below
            // needs all three.
            if (_UcJgcl.dg_zgjcl.Rows.Count < 1)
                return;
            if (_UcJgcl.dg_cl.Rows.Count == 0)
                return;
            if (SelectedZgjcl == null)
                return;
            _UcJgcl.dg_zgjcl.AutoSizeRow(e.Row);
            ShowDyde(2);
            // A left row matches a right record when Mc plus a space and Gg equals the record's
            // Mc, unit and price are equal and RcjLb is 2; e.g. Mc "Pipe", Gg "DN50" matches Mc
            // "Pipe DN50".
            RcjRecord rcjhz = ListRcj.FirstOrDefault(a => SelectedZgjcl != null && SelectedZgjcl.Mc + (string.IsNullOrEmpty(SelectedZgjcl.Gg) ? "" : " " + SelectedZgjcl.Gg) == a.Mc
                && a.Dw == SelectedZgjcl.Dw && a.Xxj == SelectedZgjcl.Dj && a.RcjLb == 2);

            if (rcjhz == null)
            {         
                // Without an exact match, picks the right record nearest in price: the first
                // non-RcjLbMx-2 record with Xxj at or above Dj, or the entry just before it if
                // that one is closer. selIndex is 1-based and 0 means none.
                int selIndex = 0;              //找价格最近的人材机显示
                for (int i = 1; i <= ListRcj.Count; i++)
                {
                    if (ListRcj[i - 1].Xxj >= SelectedZgjcl.Dj && ListRcj[i - 1].RcjLbMx != 2)
                    {
                        if (i > 1)
                        {
                            // The previous entry is compared regardless of its RcjLbMx. With Xxj
                            // 3, 5, 9 and Dj 4.6, record 5 wins (0.4 against 1.6); with Dj 3.9,
                            // record 3 wins (1.1 against 0.9).
                            if (Math.Abs(ListRcj[i - 1].Xxj - SelectedZgjcl.Dj) > Math.Abs(ListRcj[i-2].Xxj - SelectedZgjcl.Dj))
                                selIndex = i-1;
                            else
                                selIndex = i;
                        }
                        else
                            selIndex = i;
                        break;
                    }
                }

                // selIndex 0, when no price reaches Dj, selects row -1; otherwise the grid row
                // whose DataItem is the chosen record is found, since sorting may have reordered
                // the grid.
                if (selIndex <= ListRcj.Count)
                    _UcJgcl.dg_cl.Select(selIndex > 0 ? _UcJgcl.dg_cl.Rows.First(r => r.DataItem == ListRcj[selIndex - 1]).Index : -1, _UcJgcl.dg_cl.Selection.Column);
            }
            else
            {
                // The exact match is selected by looking up its grid row through DataItem.
                _UcJgcl.dg_cl.Select(_UcJgcl.dg_cl.Rows.First(r => r.DataItem == rcjhz).Index,  _UcJgcl.dg_cl.Selection.Column);
            }
        }
        #endregion

        #region 搜索人材机
        private void LoadSxRcjhz()
        {
            // Every row is made visible again first, so a new search does not build on the rows
            // hidden by the last one.
            foreach (var row in _UcJgcl.dg_cl.Rows)
            {
                row.Visible = true;
                // Filtering applies only when the search text is non-empty and is not the box's
                // placeholder BlankText.
                if (_UcJgcl.RcjChaXun.SearchText != _UcJgcl.RcjChaXun.BlankText && _UcJgcl.RcjChaXun.SearchText.Length != 0)
                {
                    RcjRecord fz = row.DataItem as RcjRecord;
                    // Ordinal matching is case-sensitive: searching "Pipe" hides a row named "pipe
                    // fitting".
                    if (fz.Mc.IndexOf(_UcJgcl.RcjChaXun.SearchText, StringComparison.Ordinal) < 0)
                    {
                        row.Visible = false;
                    }
                }
            }
        }

        private void tSearchKeyUp(object sender, KeyEventArgs e)
        {
            // Only the Enter key runs the filter, so typing does not refilter on every key.
            if (e.Key == Key.Return)
            {
                LoadSxRcjhz();
            }
        }


        /// <summary>
        /// 搜索人材机
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnChaxun_OnClick(object sender, RoutedEventArgs e)
        {
            LoadSxRcjhz();
        }

        #endregion

        #region 查看单耗明细
        /// <summary>
        /// Only one detail window is kept; while it reports m_IsShow, ShowDetailWindow does not
        /// open another.
        /// </summary>
        private frmChaKanRCJFB m_ChaKanRcjDyde = null;
        public void ShowDetailWindow(int intLx)
        {
            // The detail window needs a selected right-grid row to show anything.
            if (_UcJgcl.dg_cl.Selection.Row < 0)
                return;
            if (m_ChaKanRcjDyde != null && m_ChaKanRcjDyde.m_IsShow)
                return;

            // A fresh window is created each time the previous one is no longer showing.
            this.m_ChaKanRcjDyde =
                new frmChaKanRCJFB(_UcJgcl.gongchengView);
            m_ChaKanRcjDyde.Owner = _UcJgcl;
            ShowDyde(intLx);
            m_ChaKanRcjDyde.Show();
        }
        /// <summary>
        /// Only intLx 1 fills the window; any other value, including the 2 passed from
        /// dg_SelZgcl_Changed, leaves it unchanged.
        /// </summary>
        public void ShowDyde(int intLx)
        {
            if (m_ChaKanRcjDyde == null || !m_ChaKanRcjDyde.m_IsShow)
                return;
            if (intLx == 1)
            {
                if (_UcJgcl.dg_cl.Selection.Row < 0)
                    return;
                var rcjhz = _UcJgcl.dg_cl.Rows[_UcJgcl.dg_cl.Selection.Row].DataItem as RcjRecord;

                // Collects the distinct Ysid values of gDicDezc items that match the selected
                // record on name, unit, spec, base price, RcjLb and RcjLbMx.
                var ysids = _UcJgcl.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicDezc.Where(h => rcjhz != null && (h.Mc == rcjhz.Mc && h.Dw == rcjhz.Dw && h.Gg == rcjhz.Gg && h.Dej == rcjhz.Dej && h.RcjLb == rcjhz.RcjLb && h.RcjLbMx == rcjhz.RcjLbMx)).Select(h => h.Ysid).Distinct().ToList();
                m_ChaKanRcjDyde.m_strbh = rcjhz.Bh;
                m_ChaKanRcjDyde.m_strmc = rcjhz.Mc;
                m_ChaKanRcjDyde.m_strdw = rcjhz.Dw;
                m_ChaKanRcjDyde.m_decdj = rcjhz.Dej;
                m_ChaKanRcjDyde.m_Rcjlb = rcjhz.RcjLb;
                m_ChaKanRcjDyde.m_rcjlbmx = rcjhz.RcjLbMx;
                m_ChaKanRcjDyde.listYsid = ysids;
                // The fields are set first because XianshiData reads them to rebuild the window's
                // contents.
                m_ChaKanRcjDyde.XianshiData();
            }
        }

        #endregion

        /// <summary>
        /// Turns each selected right-grid record into a new gDicZgjcl row, renumbering its code
        /// when it clashes, and collects every change into one UndoRedoRcjHz entry for the batch.
        /// </summary>
        private void btnToZGCL_Click(object sender, RoutedEventArgs e)
        {
            if (_UcJgcl.dg_cl.Selection.Row < 0)
                return;
            // isBh starts true so the first code clash asks the user; ChangeCLBH sets it false
            // after a Yes, so later clashes in the same batch renumber without asking.
            bool isBh = true;
            string blStr = "";
            var Xzcl = _UcJgcl.dg_cl.SelectedItems.Cast<RcjRecord>().Select(item => item).ToList();

            undoRedoRcjHz = new UndoRedoRcjHz();
            foreach (var rcj in Xzcl)
            {
                var rcjTo = rcj;
                // A record already in gDicZgjcl with the same code, combined name, unit and price
                // is reported and skipped.
                var jgcl = ListZgjcl.FirstOrDefault(h => h.Bh == rcjTo.Bh && h.Mc + (string.IsNullOrEmpty(h.Gg) ? "" : " " + h.Gg) == rcjTo.Mc && h.Dw == rcjTo.Dw && h.Dj == rcjTo.Xxj);
                if (jgcl != null)
                {
                    MessageBox.Show("编号为(" + rcjTo.Bh + ")的材料已存在!", "材料插入", MessageBoxButton.OK, MessageBoxImage.Information);
                    continue;
                }

                // The same test against gDicJgcl skips records that are already in that list.
                if (_UcJgcl.gongchengView.vm.Dwgc_property.dwgc_data.gGchz.gDicJgcl.Where(h => h.Bh == rcjTo.Bh && h.Mc + (string.IsNullOrEmpty(h.Gg) ? "" : " " + h.Gg) == rcjTo.Mc && h.Dw == rcjTo.Dw && h.Dj == rcjTo.Xxj).ToList().Count > 0)
                {
                    MessageBox.Show("编号为(" + rcjTo.Bh + ")的材料已存在于甲供!", "材料插入", MessageBoxButton.OK, MessageBoxImage.Information);
                    continue;
                }
                blStr = ChangeCLBH(rcj.Bh, ref isBh);
                // An empty code means the user declined renumbering; the loop stops, but rows
                // added before it still get sorted, marked and pushed for undo.
                if (blStr == "")
                {
                    break;
                }

                // When the code was changed, cl keeps the record's old values while rcjTo itself
                // is renamed, and QCGXDyde and TZRcjHzFromRcj update dependent data into the same
                // undo entry.
                if (blStr != rcjTo.Bh)
                {
                    var cl = new RcjRecord
                    {
                        Bh = rcjTo.Bh,
                        Mc = rcjTo.Mc,
                        Dw = rcjTo.Dw,
                        Dej = rcjTo.Dej,
                        Xxj = rcjTo.Xxj,
                        Sl = rcjTo.Sl,
                        XHj = rcjTo.XHj,
                        RcjLb = 2
                    };
                    rcjTo.Bh = blStr;

                    QCGXDyde(cl, rcjTo);
                    GcDataArrange.TZRcjHzFromRcj(_UcJgcl.gongchengView.vm.xmProject_Data, _UcJgcl.gongchengView.vm.Dwgc_property,
                        rcjTo, true,undoRedoRcjHz); 
                }
                var newjgcl = new GcZgjclRecord();
                // Xh is read before the Add, from the grid's current row count.
                newjgcl.Xh = _UcJgcl.dg_zgjcl.Rows.Count.ToString();
                newjgcl.Bh = blStr;
                // Mc is the text before the first space and Gg everything after it; Right is asked
                // for the full length minus the Mc part minus one, e.g. 4 characters for "Pipe
                // DN50".
                newjgcl.Mc = rcjTo.Mc.Split(' ')[0];
                newjgcl.Gg =
                    rcjTo.Mc.Split(' ').Count() > 1
                        ? rcjTo.Mc.Right(rcjTo.Mc.Length - newjgcl.Mc.Length - 1)
                        : "";
                newjgcl.Dw = rcjTo.Dw;
                newjgcl.Dj = rcjTo.Xxj;
                newjgcl.Sl = rcjTo.Sl;
                newjgcl.Hj = rcjTo.XHj;
                newjgcl.Bz = "";
                newjgcl.DeliveryMode = "";
                newjgcl.DeliveryPlace = "";
                _UcJgcl.gongchengView.vm.Dwgc_property.dwgc_data.gGchz.gDicZgjcl.Add(newjgcl);

                // Each new row is recorded as an add in the batch entry, which is pushed once
                // after the loop.
                undoRedoRcjHz.AddData(ObjType.甲供材料表,newjgcl, false, null, Operate.新增);
            }

            // Sorting, pushing the entry and re-marking run once for the whole batch rather than
            // per row.
            PaiXu_Zgjcl();
            undoRedoRcjHz.SaveNewState();
            _UcJgcl.gongchengView.vm.Dwgc_property.ur.InsertInUnDoRedo(undoRedoRcjHz, "材料转甲供材料");
            _UcJgcl.dg_zgjcl.BiaoJiZGJCL(_UcJgcl.dg_cl, false);
            _UcJgcl.gongchengView.vm.Dwgc_property.dwgc_data.gDicIsCal = true;
        }

        private void btnQZDY_OnClick(object sender, RoutedEventArgs e)
        {
            RcjRecord tmp_rcj;
            GcZgjclRecord tmp_zgjcl;
            // Both grids need a selected row; each missing selection gets its own message box.
            if (_UcJgcl.dg_cl.Selection.Row < 0)
            {
                MessageBox.Show("选择的人材机不正确！", "右侧人材机的确定", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            if (_UcJgcl.dg_zgjcl.Selection.Row < 0)
            {
                MessageBox.Show("选择的减材料不正确！", "左侧减材料的确定", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            
            tmp_rcj = _UcJgcl.dg_cl.SelectedItem as RcjRecord;
            tmp_zgjcl = _UcJgcl.dg_zgjcl.SelectedItem as GcZgjclRecord;
            // The replacement dialog opens only when the two rows differ in code, combined name,
            // price or unit; identical rows get an information box.
            if (tmp_rcj.Bh != tmp_zgjcl.Bh 
                || tmp_rcj.Mc != tmp_zgjcl.Mc + (string.IsNullOrEmpty(tmp_zgjcl.Gg) ? "" : " " + tmp_zgjcl.Gg) 
                || tmp_rcj.Xxj != tmp_zgjcl.Dj || tmp_rcj.Dw != tmp_zgjcl.Dw)
            {
                frmXuanZeZGJHSFW frmRcj = new frmXuanZeZGJHSFW(tmp_rcj, tmp_zgjcl);
                frmRcj.Owner = _UcJgcl.gongchengView.vm.main;
                frmRcj.ShowDialog();
                // Refreshes the right grid and the marks without rebinding the left list, since
                // the dialog may have changed the data.
                LoadForm(false);
            }
            else
            {
                MessageBox.Show("被替换的数据已经存在，不需要替换！", "确定人材机", MessageBoxButton.OK, MessageBoxImage.Information);
            }
        }

        #region 双击材料转减材料
        private void zhkz_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // The lock is checked here because btnToZGCL_Click has no lock check of its own and is
            // reached directly by double-click.
            if (_UcJgcl.btnlock.IsChecked == true)
                return;
            btnToZGCL_Click(null, null);
        }
        #endregion

        #region 减材料更新
        /// <summary>
        /// 发包人人材机更新
        /// </summary>
        /// <param name="oldrcjhz">发包人人材机老材料</param> 
        /// <param name="newrcjhz">减材料</param>
        /// <returns></returns>
        private bool QCGXDyde(RcjRecord oldrcjhz, RcjRecord newrcjhz)
        {
            try
            {
                // Reads from the global active unit project rather than this window's
                // Dwgc_property, and matches on name, unit, base price and RcjLb only, so items
                // are matched whatever their code or RcjLbMx.
                List<CostItem> listdyde = GlobalZaoJia.gActiveXm.gActiveDwgc.dwgc_data.gZhys.gDicDezc.Where(h => h.Mc == oldrcjhz.Mc && h.Dw == oldrcjhz.Dw && h.Dej == oldrcjhz.Dej && h.RcjLb == oldrcjhz.RcjLb).ToList();
                // Items are recorded before being changed, so undo can restore their old name,
                // unit and base price.
                undoRedoRcjHz.AddData(ObjType.单耗组成表,listdyde.ToArray(), true, null, Operate.修改);
                foreach (CostItem dezc in listdyde)
                {
                    dezc.Mc = newrcjhz.Mc;
                    dezc.Dw = newrcjhz.Dw;
                    dezc.Dej = newrcjhz.Dej;
                }
            }
            catch
            {
                // Any exception makes the method return false; both callers in this class discard
                // the result.
                return false; 
            }
            return true;
        }

        private void dg_SelZgcl_BeginEdit(object sender, CellEditEventArgs e)
        {
            C1FlexGrid fg = sender as C1FlexGrid;
            // Finishes an edit still open in another grid first, so its end-edit logic runs before
            // this grid takes over as ActiveFlexGrid.
            if (GlobalZaoJia.ActiveFlexGrid != null)
            {
                GlobalZaoJia.ActiveFlexGrid.FinishEditing();
            }
            if (_UcJgcl.btnlock.IsChecked == true)
                e.Cancel = true;
            // Marks the edit as begun so the matching CellEditEnded is processed.
            _Blloaded = true;
            GlobalZaoJia.ActiveFlexGrid = fg;
            if (e.Row < fg.Rows.Count && e.Row >= 0)
            {
                if (e.Column < fg.Columns.Count && e.Column >= 0)
                {
                    // Captures the cell's display text and opens an undo record holding the row's
                    // current state, which CellEditEnded extends and pushes.
                    _UnReStr = fg.Cells[e.Row, e.Column]?.ToString();

                    var dataItem = _UcJgcl.dg_zgjcl.Rows[e.Row].DataItem as GcZgjclRecord;
                    undoRedoRcjHz = new UndoRedoRcjHz(ObjType.甲供材料表, dataItem, false, null, Operate.修改, dataItem);
                }
            }
            else
            {
                // Edits outside the grid's row range are cancelled.
                e.Cancel = true;
            }
        }
        #endregion

        #region 减材料编辑结束
        private void dg_SelZgcl_CellEditEnded(object sender, CellEditEventArgs e)
        {
            // An end event without a matching begin is cancelled and ignored.
            if (!_Blloaded)
            {
                e.Cancel = true;
                return;
            }
            _Blloaded = false;
            // Unchanged text ends the edit with no undo entry and no further updates.
            if (_UcJgcl.dg_zgjcl.Cells[e.Row, e.Column]?.ToString() == _UnReStr)
            {
                return;
            }

            var dataItem =
                _UcJgcl.dg_zgjcl.Rows[e.Row].DataItem as GcZgjclRecord;
            var oldrcjhz = new RcjRecord();
            // The bound property name of the edited column decides all later steps.
            var bindingcolum = _UcJgcl.dg_zgjcl.Columns[e.Column].BoundPropertyName;
            if (bindingcolum == "Bh")
            {
                // A new code must not already exist in gDicJgcl or on another gDicZgjcl row; on a
                // clash the row number is shown 1-based and the code is set back to the pre-edit
                // text.
                var allJt = _UcJgcl.gongchengView.vm.Dwgc_property.dwgc_data.gGchz.gDicJgcl.Where(h => h.Bh == dataItem.Bh);
                foreach (var jt in allJt)
                {
                    if (jt != _UcJgcl.dg_zgjcl.Rows[e.Row].DataItem)
                    {
                        var index = _UcJgcl.gongchengView.vm.Dwgc_property.dwgc_data.gGchz.gDicJgcl.IndexOf(jt);
                        MessageBox.Show("【甲供材料表】中第：" + (index + 1).ToString()
                            + "行已存在编号为：" + dataItem.Bh + "的材料,不能修改该编号!",
                            "确认材料", MessageBoxButton.OK, MessageBoxImage.Information);
                        dataItem.Bh = _UnReStr;
                        return;
                    }
                }
                var allzgjcl = _UcJgcl.gongchengView.vm.Dwgc_property.dwgc_data.gGchz.gDicZgjcl.FirstOrDefault(h => h.Bh == dataItem.Bh && h != dataItem);
                if (allzgjcl != null && allzgjcl != _UcJgcl.dg_zgjcl.Rows[e.Row].DataItem)
                {
                    var index = _UcJgcl.gongchengView.vm.Dwgc_property.dwgc_data.gGchz.gDicZgjcl.IndexOf(allzgjcl);
                    MessageBox.Show("【甲供材料表】中第：" + (index + 1).ToString()
                        + "行已存在编号为：" + dataItem.Bh + "的材料,不能修改该编号!",
                        "确认材料", MessageBoxButton.OK, MessageBoxImage.Information);
                    dataItem.Bh = _UnReStr;
                    return;
                }
            }
            string strChangeName = String.Empty; 
            // Only code, name, spec, unit and price edits continue; edits to any other column
            // return here without pushing an undo entry.
            switch (bindingcolum)
            {
                case "Bh":
                    strChangeName = "修改减材料编号";
                    break;
                case "Mc":
                    strChangeName = "修改减材料名称";
                    break;
                case "Gg":
                    strChangeName = "修改减材料规格";
                    break;
                case "Dw":
                    strChangeName = "修改减材料单位";
                    break;
                case "Dj":
                    strChangeName = "修改减材料价格";
                    break;
                default:
                    return;
            }
            // oldrcjhz is rebuilt to look like the summary record before the edit: current values
            // first, then the edited field replaced by the old text. E.g. changing Gg from "DN50"
            // to "DN65" on "Pipe" gives Mc "Pipe DN50".
            oldrcjhz.Bh = dataItem.Bh;
            oldrcjhz.Mc = dataItem.Mc + (string.IsNullOrEmpty(dataItem.Gg) ? "" : " " + dataItem.Gg);
            oldrcjhz.Dw = dataItem.Dw;
            oldrcjhz.Dej = dataItem.Dj;
            oldrcjhz.Xxj = dataItem.Dj;
            oldrcjhz.Sl = 0;
            oldrcjhz.XHj = 0;
            oldrcjhz.RcjLb = 2;
            switch (bindingcolum)
            {
                case "Bh":
                    oldrcjhz.Bh = _UnReStr;
                    break;
                case "Mc":
                    oldrcjhz.Mc = _UnReStr + (string.IsNullOrEmpty(dataItem.Gg) ? "" : " " + dataItem.Gg);
                    break;
                case "Gg":
                    oldrcjhz.Mc=dataItem.Mc + (string.IsNullOrEmpty(_UnReStr) ? "" : " " + _UnReStr);
                    break;
                case "Dw":
                    oldrcjhz.Dw = _UnReStr;
                    break;
                case "Dj":
                    // The old price comes from parsing the pre-edit cell text.
                    oldrcjhz.Xxj = decimal.Parse(_UnReStr);
                    break;
            }
            // Finds summary records still carrying the old name, unit and price with RcjLb 2 and
            // nonzero Sl; codes are not compared.
            var listrcj = ListRcj.Where(h => h.Mc == oldrcjhz.Mc && h.Dw == oldrcjhz.Dw && h.Xxj == oldrcjhz.Xxj && h.RcjLb == 2 && h.Sl != 0).ToList();
            if (listrcj.Count != 0)
            {
                // The default button is Yes; answering No leaves the summary records as they are,
                // but the row edit is still pushed below.
                MessageBoxResult dr = MessageBox.Show("发包人人材机存在该材料，是否需要修改？", "确认修改", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.Yes);
                if (dr == MessageBoxResult.Yes)
                {
                    foreach (RcjRecord newrcjhz in listrcj)
                    {
                        // cl holds the record's new values, with Sl and XHj set to zero, and is
                        // passed on as the record to apply.
                        var cl = new RcjRecord
                        {
                            Bh = newrcjhz.Bh,
                            Mc = dataItem.Mc + (string.IsNullOrEmpty(dataItem.Gg) ? "" : " " + dataItem.Gg),
                            Dw = dataItem.Dw,
                            Dej = newrcjhz.Dej,
                            Xxj = dataItem.Dj,
                            Sjfl = newrcjhz.Sjfl,
                            Cbffl = newrcjhz.Cbffl,
                            Sl = 0,
                            XHj = 0,
                            RcjLb = 2
                        };
                        // Lists the properties given to AddData with this record.
                        List<string> UnReLX = new List<string>();
                        UnReLX.Add("Bh");
                        UnReLX.Add("Mc");
                        UnReLX.Add("Dw");
                        UnReLX.Add("Xxj");

                        // The record is added to the undo entry before its fields are overwritten,
                        // so the entry holds the old values.
                        undoRedoRcjHz.AddData(ObjType.人材机汇总表, newrcjhz, false, UnReLX, Operate.修改, NeedCal.只需要计算费用);
                        newrcjhz.Mc = dataItem.Mc + (string.IsNullOrEmpty(dataItem.Gg) ? "" : " " + dataItem.Gg);
                        newrcjhz.Dw = dataItem.Dw;
                        newrcjhz.Dej = newrcjhz.Dej;
                        newrcjhz.Xxj = dataItem.Dj;

                        // Copies the record's base price into oldrcjhz so QCGXDyde can match
                        // gDicDezc items on Dej.
                        oldrcjhz.Dej = newrcjhz.Dej;
                        QCGXDyde(oldrcjhz, cl);
                        GcDataArrange.TZRcjHzFromRcj(_UcJgcl.gongchengView.vm.xmProject_Data, _UcJgcl.gongchengView.vm.Dwgc_property,
                        cl, true, undoRedoRcjHz); 
                    }
                }
            }
            // The entry opened at BeginningEdit is pushed here with a label chosen from the edited
            // column.
            _UcJgcl.gongchengView.vm.Dwgc_property.dwgc_data.gDicIsCal = true;
            undoRedoRcjHz.SaveNewState();
  
            _UcJgcl.gongchengView.vm.Dwgc_property.ur.InsertInUnDoRedo(undoRedoRcjHz, strChangeName);        
        }
        #endregion

        #region 取材料
        public void ChaCaiLiao()
        {
            // Lookup replaces the selected left row, so a selection is required.
            if (_UcJgcl.dg_zgjcl.Selection.Row < 0)
                return;
            string yssid = string.Empty;
            if (yssid == "")
            {
                // The quota library ID is looked up from the unit project's XMLB value.
                yssid = GcDataArrange.GetDekIDbyMc(_UcJgcl.gongchengView.vm.Dwgc_property.GetValue("ZaoJia_GC_XMB","XMLB"));
            }
            // An empty ID means no library is known for this project, so the lookup stops with a
            // warning.
            if (yssid == "")
            {
                MessageBox.Show("没有定额,无法查询!", "取材料", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            // The library file must exist on disk before the query window can search it.
            if (!GcDataArrange.IsDeFileExist(yssid))
            {
                MessageBox.Show("工程项目的定额不存在!", "取材料", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            var dialog = new StandardQueryWindow(_UcJgcl.gongchengView); 

            // The query window gets query type 3, the library ID and an empty name filter.
            dialog.m_ChaXunLX = 3;
            dialog.m_StrDEKID = yssid;
            dialog.m_IntYSS = 0;
            if (dialog.m_StrDEKID == "")
                    return;
            dialog.m_StrMCFilter = "";
            dialog.TextMC.Text = "";
            dialog.Owner = _UcJgcl.gongchengView.vm.main;
            // The search runs before the window is shown, so its list is already filled when it
            // opens.
            dialog.vm.BtnSearch();
            dialog.ShowDialog();
            // A non-empty m_StrReturn means the user picked an entry.
            if (dialog.m_StrReturn.Length > 0)
            {
                // Prefers the detail with PbLb 1 and falls back to the first detail returned.
                DeRcjDetail fz =
                    DbEntrance.getInstance().GetRcjZm(dialog.m_StrDEKID, dialog.m_StrReturn).FirstOrDefault(h => h.PbLb == 1);
                if (fz == null)
                {
                    fz = DbEntrance.getInstance().GetRcjZm(dialog.m_StrDEKID, dialog.m_StrReturn).FirstOrDefault();
                }

                if (fz != null)
                {
                    // Sets the base price from the chosen detail before the row is rewritten.
                    GcDataArrange.SetYgzDej(_UcJgcl.gongchengView.vm.xmProject_Data, _UcJgcl.gongchengView.vm.Dwgc_property, fz);
                    var xzcl = SelectedZgjcl;
                    bool isBh = false;
                    // isBh is false, so ChangeCLBH renumbers a clashing code without asking.
                    var newBh = ChangeCLBH(fz.Bm, ref isBh);
                    // If the new code is empty, the row keeps its old values and no undo entry
                    // is pushed.
                    if (newBh.Length > 0)
                    {
                        // The row's state is captured before any field changes, so undo restores
                        // the previous material.
                        undoRedoData = new UndoRedoData(xzcl, Operate.修改, false);
                        xzcl.Bh = newBh;
                        xzcl.Mc = fz.Mc;
                        xzcl.Gg = "";
                        xzcl.Dw = fz.Dw;
                        xzcl.Dj = fz.Dj;
                        // Total is recomputed from the new price and the existing quantity, e.g.
                        // Dj 12.5 and Sl 4 give Hj 50.
                        xzcl.Hj = xzcl.Dj * xzcl.Sl;                        
                        undoRedoData.SaveNewState();
                        _UcJgcl.gongchengView.vm.Dwgc_property.ur.InsertInUnDoRedo(undoRedoData, "材料更改");

                        _UcJgcl.gongchengView.vm.Dwgc_property.dwgc_data.gDicIsCal = true;
                    }
                }
            }
        }

        #endregion

        #region 排序减材料
        /// <summary>
        /// 排序计材料
        /// </summary>
        private void PaiXu_Zgjcl()
        {
            // Passes gDicZgjcl to SortZgjclb, which reorders the shared list the grid shows.
            _Jgclfunction.SortZgjclb(_UcJgcl.gongchengView.vm.Dwgc_property.dwgc_data.gGchz.gDicZgjcl);
        }

        #endregion

        #region 修改人材机编号处理Q 字母 
        /// <summary>
        /// Returns the code unchanged when no gDicJgcl or gDicZgjcl row uses it; otherwise returns
        /// code plus "." plus one more than the largest numeric suffix among codes starting with it
        /// in gDicZgjcl, gDicJgcl and gCetzb. Returns "" when the user declines.
        /// </summary>
        private string ChangeCLBH(string clbh,ref bool isBh)
        {
            try
            {
                bool jgcldy = false;
                // An empty code becomes "Q", so the result is never empty unless the user
                // declines.
                if (clbh == "")
                    clbh = "Q";
                clbh = clbh.Trim();
                string strTmp;
                int intHaoMa = -1;

                //材料表
                List<EmployerMaterialItem> jclList = _UcJgcl.gongchengView.vm.Dwgc_property.dwgc_data.gGchz.gDicJgcl.Where(h => h.Bh == clbh).ToList();
                if (jclList.Count > 0)
                {
                    jgcldy = true;
                    // A clash starts the suffix at 0, so if no longer codes exist the result ends
                    // in ".1".
                    if (intHaoMa == -1)
                        intHaoMa = 0;
                    // With isBh true the user is asked once; No returns "" and Yes sets isBh false
                    // so no second prompt appears, here or in the caller's later calls.
                    if (isBh)
                    {
                        MessageBoxResult mr = MessageBox.Show("该编号为" + clbh + "的材料已存在，确定需要自动修改编号？", "确定修改",MessageBoxButton.YesNo,MessageBoxImage.Question);
                        if (mr == MessageBoxResult.No)
                        {
                            return "";
                        }
                        isBh = false;
                    }
                }

                //减材料表
                List<GcZgjclRecord> jclList1 = _UcJgcl.gongchengView.vm.Dwgc_property.dwgc_data.gGchz.gDicZgjcl.Where(h => h.Bh == clbh).ToList();
                if (jclList1.Count > 0)
                {
                    jgcldy = true;
                    if (intHaoMa == -1)
                        intHaoMa = 0;
                    if (isBh)
                    {
                        MessageBoxResult mr = MessageBox.Show("该编号为" + clbh + "的材料已存在，确定需要自动修改编号？", "确定修改", MessageBoxButton.YesNo, MessageBoxImage.Question);
                        if (mr == MessageBoxResult.No)
                        {
                            return "";
                        }
                        isBh = false;
                    }
                }

                // gCetzb does not trigger renumbering on its own but is searched for suffixes once
                // a clash was found.
                if (jgcldy)
                {
                    //甲材料子目
                    foreach (GcZgjclRecord dt in _UcJgcl.gongchengView.vm.Dwgc_property.dwgc_data.gGchz.gDicZgjcl.Where(h => h.Bh.IndexOf(clbh) == 0))
                    {
                        //获得最大的后面的数字例如Q800取800
                        strTmp = dt.Bh.Trim();
                        // Removes the prefix and then the dots before parsing; for prefix "C01"
                        // the codes "C01", "C01.2" and "C01.10" give 0, 2 and 10, so the result is
                        // "C01.11". Text that does not parse counts as 0.
                        strTmp = strTmp.Substring(clbh.Length, strTmp.Length - clbh.Length);
                        strTmp = strTmp.Replace(".", "");
                        int jt;
                        int.TryParse(strTmp, out jt);
                        if (intHaoMa < jt)
                        {
                            intHaoMa = jt;
                        }
                    }

                    //甲供材料子目
                    foreach (EmployerMaterialItem dt in _UcJgcl.gongchengView.vm.Dwgc_property.dwgc_data.gGchz.gDicJgcl.Where(h => h.Bh.IndexOf(clbh) == 0))
                    {
                        //获得最大的后面的数字例如Q800取800
                        strTmp = dt.Bh.Trim();
                        strTmp = strTmp.Substring(clbh.Length, strTmp.Length - clbh.Length);
                        strTmp = strTmp.Replace(".", "");
                        int jt;
                        int.TryParse(strTmp, out jt);
                        if (intHaoMa < jt)
                        {
                            intHaoMa = jt;
                        }
                    }

                    //发包人和单耗
                    foreach (ContractorMaterialItem dt in _UcJgcl.gongchengView.vm.Dwgc_property.dwgc_data.gGchz.gCetzb.Where(h => h.Bh.IndexOf(clbh) == 0))
                    {
                        //获得最大的后面的数字例如Q800取800
                        strTmp = dt.Bh.Trim();
                        strTmp = strTmp.Substring(clbh.Length, strTmp.Length - clbh.Length);
                        strTmp = strTmp.Replace(".", "");
                        int jt;
                        int.TryParse(strTmp, out jt);
                        if (intHaoMa < jt)
                        {
                            intHaoMa = jt;
                        }
                    }
                }

                if (jgcldy)
                {
                    // The dot separates the new number from the original code.
                    return clbh + "." + (intHaoMa + 1).ToString();
                }
                return clbh;
            }
            catch (Exception)
            {
                throw;
            }
        }

        #endregion

        #region 选择甲材料
        public void SelectZeroSl()
        {
            // Selects the first row whose quantity is zero, in both the property and the grid;
            // with no such row the selection is unchanged.
            for (int i = 0; i < ListZgjcl.Count; i++)
            {
                if (ListZgjcl[i].Sl == 0)
                {
                    SelectedZgjcl = ListZgjcl[i];
                    _UcJgcl.dg_zgjcl.SelectedItem = ListZgjcl[i];
                    return;
                }

            }
        }
        #endregion

        #region 撤消、恢复

        /// <summary>
        /// 撤消
        /// </summary>
        public void btnUndo()
        {
            bool bl = false;
            // Undo runs only when the top entry of the shared stack is an UndoRedoData or
            // UndoRedoRcjHz with an item of type ObjType.甲供材料表, so entries from other tables are
            // not undone from this window.
            if (UndoManager._UndoStack.Count > 0)
            {
                var resUrData = UndoManager._UndoStack[0].ur as UndoRedoData;
                if (resUrData == null)
                {
                    var resUrHz = UndoManager._UndoStack[0].ur as UndoRedoRcjHz;
                    if (resUrHz != null && resUrHz.m_DataList.Any(h => h.Lx == ObjType.甲供材料表))
                        bl = true;
                }
                else
                {
                    if (resUrData.m_DataList.Any(h => h.Lx == ObjType.甲供材料表))
                        bl = true;
                }
            }
            if (!bl)
                return;
            // Undoes a single step.
            UndoManager.Undo(1);
        }

        /// <summary>
        /// 恢复
        /// </summary>
        public void btnRestore()
        {
            bool bl = false;
            // Mirrors btnUndo against the top of the redo stack.
            if (UndoManager._RedoStack.Count > 0)
            {
                var resUrData = UndoManager._RedoStack[0].ur as UndoRedoData;
                if (resUrData == null)
                {
                    var resUrHz = UndoManager._RedoStack[0].ur as UndoRedoRcjHz;
                    if (resUrHz != null && resUrHz.m_DataList.Any(h => h.Lx == ObjType.甲供材料表))
                        bl = true;
                }
                else
                {
                    if (resUrData.m_DataList.Any(h => h.Lx == ObjType.甲供材料表))
                        bl = true;
                }
            }
            if (!bl)
                return;
            // Redoes a single step.
            UndoManager.Redo(1);
        }

        /// <summary>
        /// 自定义快捷键
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _UcSbZgcl_KeyDown(object sender, KeyEventArgs e)
        {
            // Only Ctrl with Y or Z is handled; all other keys pass through.
            if (!e.KeyboardDevice.IsKeyDown(Key.LeftCtrl) &&
                !e.KeyboardDevice.IsKeyDown(Key.RightCtrl))
                return;
            switch (e.Key)
            {
                case Key.Y:
                    // An open grid edit is finished and a property-grid edit is dropped before the
                    // stacks are checked, so a pending cell change is not left out of the step.
                    if (GlobalZaoJia.ActiveFlexGrid != null)
                    {
                        GlobalZaoJia.ActiveFlexGrid.FinishEditing();
                    }
                    if (GlobalZaoJia.ActivePropertyGrid != null && GlobalZaoJia.PropertyGridEditing == true)
                    {
                        GlobalZaoJia.ActivePropertyGrid.Focus();
                        GlobalZaoJia.PropertyGridEditing = false;
                    }
                    btnRestore();
                    // Marking the key handled stops it from reaching the focused control as well.
                    e.Handled = true;
                    break;
                case Key.Z:
                    if (GlobalZaoJia.ActiveFlexGrid != null)
                    {
                        GlobalZaoJia.ActiveFlexGrid.FinishEditing();
                    }
                    if (GlobalZaoJia.ActivePropertyGrid != null && GlobalZaoJia.PropertyGridEditing == true)
                    {
                        GlobalZaoJia.ActivePropertyGrid.Focus();
                        GlobalZaoJia.PropertyGridEditing = false;
                    }
                    btnUndo();
                    e.Handled = true;
                    break;
            }
        }
        #endregion

        #region OK按钮

        public void BtnOk_Click()
        {
            // Closing raises the Closing handler, which can still cancel the close or run the full
            // recalculation.
            _UcJgcl.Close();
        }
        #endregion
    }

}
