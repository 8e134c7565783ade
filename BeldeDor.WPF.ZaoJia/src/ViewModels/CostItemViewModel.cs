/*
 * Drives a dialog whose grid lists the cost items of one budget entry (`_zhys`) that hang under
 * the dialog's `DezcParent`, shown in three groups, each headed by a synthetic summary row. The
 * constructor looks up `_zhys` and attaches handlers to the dialog's grid, buttons and window
 * events, so all behaviour is event driven. A grid edit runs in two steps: `dg_djzc_BeginningEdit`
 * records the cell's old text in `strOld` and snapshots the row into `_undoR`, then
 * `dg_djzc_CellEditEnded` compares against `strOld` and runs library lookups, recalculation and a
 * redisplay. The insert, delete and replace buttons change the project's `gDicDezc` list and
 * rebuild the grid the same way through `XianShiGJCL`. Every change sets `_isModified`. On
 * closing, a modified session is recalculated once more and the whole `_undoR` record is pushed as
 * a single undo step.
 */
using ActiproSoftware.Windows.Extensions;
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.DbDatas;
using BeldeDor.WPF.ZaoJia.Models.GcDatas;
using BeldeDor.WPF.ZaoJia.Models.UndoRedos;
using BeldeDor.WPF.ZaoJia.Views;
using BeldeDor.WPF.ZaoJia.Views.Fzxs;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    /// <summary>
    /// Each instance serves one dialog and holds onto it. The Loaded handler is attached in the
    /// constructor, so the view model must be built before the dialog loads or the first fill in
    /// `Window_Loaded` never runs.
    /// </summary>
    public class CostItemViewModel : ModelBase
    {
        /// <summary>
        /// The dialog supplies the grid and buttons, plus `intYsid`, `intLx`, `DezcParent`,
        /// `StrNewPB` and `pbmx`. The last two are written by `ShuaXinCL` and read back in
        /// `Window_Closing`.
        /// </summary>
        private frmXiaJZMHS _currentDialog;
        /// <summary>
        /// Set by every path that changes data, including lookups that later fail. It is read only
        /// in `Window_Closing`, where it decides whether a final recalculation runs and whether
        /// `_undoR` is handed on at all.
        /// </summary>
        private bool _isModified = false;
        private UserDef_FontStyle _fonts;
        /// <summary>
        /// Copied once from the global user font settings in the constructor. The setter always
        /// raises a change, even for the same instance.
        /// </summary>
        public UserDef_FontStyle YssFont
        {
            get
            {
                return _fonts;
            }
            set
            {
                _fonts = value;
                base.OnPropertyChanged("YssFont");
            }
        }

        /// <summary>
        /// Budget entry whose `ListRcj` feeds the grid and which is passed to every recalculation.
        /// `FirstOrDefault` leaves it null when no entry in `gDicFbfx` or `gDicDjCsxm` has the
        /// dialog's `intYsid`.
        /// </summary>
        private CostItem3 _zhys;
        private ObservableCollection<string> _listClmc;
        /// <summary>
        /// Names that `RefreshListClmc` finds for the current item's code. That method clears the
        /// existing collection, then may replace it, so a binding sees both the clear and the new
        /// instance.
        /// </summary>
        public ObservableCollection<string> ListClmc
        {
            get { return _listClmc; }
            set
            {
                if (!ReferenceEquals(_listClmc, value))
                {
                    _listClmc = value;
                    base.OnPropertyChanged("ListClmc");
                }
            }
        }

        /// <summary>
        /// Cell text captured when an edit starts and compared when it ends. Numeric columns are
        /// captured with `InvariantCulture`, the same formatting `CellEditEnded` uses, so an
        /// untouched value compares equal regardless of the UI culture.
        /// </summary>
        string strOld = string.Empty;

        /// <summary>
        /// One undo record per dialog session. Snapshots pile up in it during edits, inserts and
        /// deletes. It reaches the unit's undo history only in `Window_Closing`, and only when
        /// `_isModified` is true.
        /// </summary>
        private UndoRedoData _undoR;
        private RangeObservableCollection<CostItem> _dezc;
        /// <summary>
        /// Flat row source of the grid. `XianShiGJCL` clears and refills it on every rebuild, so
        /// row objects and indexes are not stable across a rebuild. Rows with `RcjID` -10 are the
        /// synthetic group headers.
        /// </summary>
        public RangeObservableCollection<CostItem> GetDezc
        {
            get { return _dezc; }
            set
            {
                if (!ReferenceEquals(_dezc, value))
                {
                    _dezc = value;
                    base.OnPropertyChanged("GetDezc");
                }
            }
        }

        /// <summary>
        /// The collections are created before the handlers are attached, so no event can see a null
        /// `ListClmc` or `GetDezc`.
        /// </summary>
        public CostItemViewModel(frmXiaJZMHS _xjzmhs)
        {
            _currentDialog = _xjzmhs;
            this.YssFont = GlobalZaoJia.gSet.UserDef.Fonts.YssFont;
            ListClmc = new ObservableCollection<string>();
            GetDezc = new RangeObservableCollection<CostItem>();
            // `_zhys` is searched for in the partial-item and measure lists together. `Union`
            // drops duplicate entries before `FirstOrDefault` takes the first one whose `Ysid`
            // matches the dialog.
            _zhys = _currentDialog.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicFbfx.Union(_currentDialog.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicDjCsxm).FirstOrDefault(a => a.Ysid == _currentDialog.intYsid);
            _currentDialog.dg_djzc.SetFgDefaultShowNum(C1.WPF.FlexGrid.SelectionMode.CellRange);
            _currentDialog.dg_djzc.CellFactory = new DjzcCellFactory();

            // Created before the event handlers, because `Window_Loaded` records the baseline
            // snapshot into it.
            _undoR = new UndoRedoData();

            // Handlers are attached to the dialog's own controls. They stay attached for the
            // dialog's lifetime and are never detached in this class.
            _currentDialog.Loaded += Window_Loaded;
            _currentDialog.CmdChaRu.Click += CmdChaRu_Click;
            _currentDialog.CmdDelete.Click += CmdDelete_Click;
            _currentDialog.CmdHuanS.Click += CmdHuanS_Click;
            _currentDialog.CmdOK.Click += CmdOK_Click;
            _currentDialog.Closing += Window_Closing;
            _currentDialog.dg_djzc.BeginningEdit += dg_djzc_BeginningEdit;
            _currentDialog.dg_djzc.CellEditEnded += dg_djzc_CellEditEnded;
        }

        /// <summary>
        /// Prepares an edit: it makes this grid the application's active one, keeps the old value
        /// in `strOld`, and stores a pre-edit snapshot of the row in `_undoR`. It cancels the edit
        /// for header rows and for locked cells.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void dg_djzc_BeginningEdit(object sender, CellEditEventArgs e)
        {
            var flexg = sender as C1FlexGrid;

            // Only one grid may be in edit mode across the application; the previous one finishes
            // its edit, keeping its pending value, before this grid takes over.
            if (GlobalZaoJia.ActiveFlexGrid != null)
                GlobalZaoJia.ActiveFlexGrid.FinishEditing();
            GlobalZaoJia.ActiveFlexGrid = flexg;

            // Out-of-range coordinates return without cancelling, leaving `strOld` unchanged.
            if (e.Row >= flexg.Rows.Count || e.Row < 0) return;

            if (e.Column >= flexg.Columns.Count || e.Column < 0) return;

            if (e.Row == -1) return;
            // The row's bound item, not the current selection, decides what is being edited.
            CostItem dezcSel = flexg.Rows[e.Row].DataItem as CostItem;
            if (dezcSel == null)
            {
                return;
            }
            // A null cell value returns early, so `strOld` keeps the value of the previous edit
            // and the edit is not cancelled.
            if (flexg[e.Row, e.Column] == null)
            {
                return;
            }
            // Default capture for columns not named below. The switch overwrites it for known
            // columns with invariant-culture text.
            strOld = flexg[e.Row, e.Column].ToString();
            // Header rows built by `XianShiGJCL` carry `RcjID` -10 and are never editable.
            if (dezcSel.RcjID == -10)
            {
                e.Cancel = true;
                return;
            }
            string bindName = flexg.Columns[e.Column].BoundPropertyName;
            // Each known column saves a `Changed` snapshot of the row before the grid writes the
            // new value, so undo restores the pre-edit state. A snapshot is taken even if the user
            // leaves the value unchanged.
            switch (bindName)
            {
                case "Bh":
                    strOld = dezcSel.Bh;
                    _undoR.AddData(dezcSel, Operate.Changed);
                    break;
                case "Mc":
                    strOld = dezcSel.Mc;
                    _undoR.AddData(dezcSel, Operate.Changed);
                    break;
                case "Dw":
                    strOld = dezcSel.Dw;
                    _undoR.AddData(dezcSel, Operate.Changed);
                    break;
                case "Dej":
                    strOld = dezcSel.Dej.ToString(CultureInfo.InvariantCulture);
                    _undoR.AddData(dezcSel, Operate.Changed);
                    break;
                case "Xxj":
                    strOld = dezcSel.Xxj.ToString(CultureInfo.InvariantCulture);
                    _undoR.AddData(dezcSel, Operate.Changed);
                    break;
                case "XiShu":
                    strOld = dezcSel.XiShu.ToString(CultureInfo.InvariantCulture);
                    _undoR.AddData(dezcSel, Operate.Changed);
                    break;
                case "Sl":
                    strOld = dezcSel.Sl.ToString(CultureInfo.InvariantCulture);
                    _undoR.AddData(dezcSel, Operate.Changed);
                    break;
                case "RcjLbMx":
                    // The category detail column is locked for labour (`RcjLb` 1) and machine
                    // (`RcjLb` 3) rows. Material rows (`RcjLb` 2) are locked when split
                    // (`IsChaiFen`) or added by hand (`IsFu`). For example, a material row with
                    // `IsChaiFen` true is cancelled here, and so is any labour row.
                    if (dezcSel.RcjLb == 1 || dezcSel.RcjLb == 3 || (dezcSel.RcjLb == 2 && dezcSel.IsChaiFen) || (dezcSel.RcjLb == 2 && dezcSel.IsFu))
                    {
                        e.Cancel = true;
                        return;
                    }
                    strOld = dezcSel.RcjLbMx.ToString(CultureInfo.InvariantCulture);
                    _undoR.AddData(dezcSel, Operate.Changed);
                    break;
                case "IsChaiFen":
                    // `IsChaiFen` may change only for items with `PbLb` 1 or 3. Otherwise the edit
                    // is cancelled, but the method does not return, so the snapshot and `strOld`
                    // are still recorded.
                    if (dezcSel.PbLb != 1 && dezcSel.PbLb != 3)
                        e.Cancel = true;
                    strOld = dezcSel.IsChaiFen.ToString();
                    _undoR.AddData(dezcSel, Operate.Changed);
                    break;
            }
        }

        /// <summary>
        /// Reacts to a finished edit. It exits early when the cell's text still equals `strOld`,
        /// and otherwise dispatches on the bound column to lookups, recalculation and a rebuild of
        /// the rows.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void dg_djzc_CellEditEnded(object sender, CellEditEventArgs e)
        {
            string strNew = string.Empty;
            var flexg = sender as C1FlexGrid;

            if (e.Row >= flexg.Rows.Count || e.Row < 0) return;

            if (e.Column >= flexg.Columns.Count || e.Column < 0) return;

            // `Convert.ToString` gives an empty string for a null cell, so clearing a cell that
            // was captured as empty counts as no change.
            if (string.Equals(Convert.ToString(flexg[e.Row, e.Column]), strOld)) return;
            // The header check uses the grid's selected item, while the changes are applied to the
            // edited row's own item.
            CostItem dezcSel = _currentDialog.dg_djzc.SelectedItem as CostItem;
            if (dezcSel == null) return;
            if (dezcSel.RcjID == -10) return;
            CostItem dezcNew = flexg.Rows[e.Row].DataItem as CostItem;
            if (dezcNew == null) return;

            string bindName = flexg.Columns[e.Column].BoundPropertyName;
            switch (bindName)
            {
                case "Bh":
                    // Each case repeats the comparison on the typed property, so formatting
                    // differences between the cell text and the property do not trigger work.
                    if (dezcNew.Bh == strOld)
                    {
                        return;
                    }
                    
                    // A new code is resolved against the library for the row's category. When the
                    // lookup reports failure, the old code is written back and the edit is
                    // cancelled. When no library is configured, the lookup returns true, so the
                    // typed code stays.
                    if (!ShuaXinDeRcj(dezcNew, dezcNew.Bh))
                    {
                        dezcNew.Bh = strOld;
                        e.Cancel = true;
                        return;
                    }
                    _isModified = true;
                    _currentDialog.gongchengView.vm.Dwgc_property.dwgc_data.gDicIsCal = true;
                    _currentDialog.gongchengView.vm.xmProject_Data.cal.CalDingEValue(_currentDialog.gongchengView.vm.Dwgc_property.GcGuid, _zhys);
                    XianShiGJCL();
                    break;
                case "Mc":
                    if (dezcNew.Mc == strOld)
                    {
                        return;
                    }
                    // The name-memory lookup gets the selected item and may overwrite its `Dej`
                    // from a stored entry before the summary is adjusted from the edited row.
                    XitonggzMessageHandle(dezcSel);
                    _isModified = true;
                    GcDataArrange.TZRcjHzFromDezc(_currentDialog.gongchengView.vm.xmProject_Data, _currentDialog.gongchengView.vm.Dwgc_property, dezcNew);
                    _currentDialog.gongchengView.vm.Dwgc_property.dwgc_data.gDicIsCal = true;
                    _currentDialog.gongchengView.vm.xmProject_Data.cal.CalDingEValue(_currentDialog.gongchengView.vm.Dwgc_property.GcGuid, _zhys);
                    XianShiGJCL();
                    break;
                case "Dw":
                    if (dezcNew.Dw == strOld)
                    {
                        return;
                    }
                    GcDataArrange.TZRcjHzFromDezc(_currentDialog.gongchengView.vm.xmProject_Data, _currentDialog.gongchengView.vm.Dwgc_property, dezcNew);
                    _currentDialog.gongchengView.vm.Dwgc_property.dwgc_data.gDicIsCal = true;
                    _currentDialog.gongchengView.vm.xmProject_Data.cal.CalDingEValue(_currentDialog.gongchengView.vm.Dwgc_property.GcGuid, _zhys);
                    _isModified = true;
                    break;
                case "Dej":
                    if (dezcNew.Dej.ToString(CultureInfo.InvariantCulture) == strOld)
                    {
                        return;
                    }
                    _isModified = true;
                    // `InitialDezcXxjCsjHsj` and `TZRcjHzFromDezc` run only when `IsExistRcjHz`
                    // returns false for this item. Otherwise only the recalculation and the
                    // rebuild follow.
                    if (!GcDataArrange.IsExistRcjHz(_currentDialog.gongchengView.vm.Dwgc_property, dezcNew))
                    {
                        GcDataArrange.InitialDezcXxjCsjHsj(dezcNew);
                        GcDataArrange.TZRcjHzFromDezc(_currentDialog.gongchengView.vm.xmProject_Data, _currentDialog.gongchengView.vm.Dwgc_property, dezcNew);
                    }
                    _currentDialog.gongchengView.vm.Dwgc_property.dwgc_data.gDicIsCal = true;
                    _currentDialog.gongchengView.vm.xmProject_Data.cal.CalDingEValue(_currentDialog.gongchengView.vm.Dwgc_property.GcGuid, _zhys);
                    XianShiGJCL();
                    break;
                case "Xxj":
                    if (dezcNew.Xxj.ToString(CultureInfo.InvariantCulture) == strOld)
                    {
                        return;
                    }
                    _isModified = true;
                    // A changed `Xxj` is passed on through `UpdateRcjHzXxjFromDezc`. Recalculation
                    // then takes a list of `Ysid`s instead of `_zhys`: this item's own `Ysid`
                    // first, followed by the ids from `GetRcjRelateYsid`.
                    GcDataArrange.UpdateRcjHzXxjFromDezc(_currentDialog.gongchengView.vm.xmProject_Data, _currentDialog.gongchengView.vm.Dwgc_property, dezcNew);
                    _currentDialog.gongchengView.vm.Dwgc_property.dwgc_data.gDicIsCal = true;
                    List<int> _pbYsidLists = new List<int>();
                    _pbYsidLists.Add(dezcNew.Ysid);
                    _pbYsidLists.AddRange(_currentDialog.gongchengView.vm.xmProject_Data.cal.GetRcjRelateYsid(_currentDialog.gongchengView.vm.Dwgc_property));
                    _currentDialog.gongchengView.vm.xmProject_Data.cal.CalDingEValue(_currentDialog.gongchengView.vm.Dwgc_property.GcGuid, _pbYsidLists);
                    XianShiGJCL();
                    break;
                case "XiShu":
                    // This compares XiShu with the value captured for the XiShu column.
                    if (dezcNew.XiShu.ToString(CultureInfo.InvariantCulture) == strOld)
                    {
                        return;
                    }
                    _isModified = true;
                    _currentDialog.gongchengView.vm.Dwgc_property.dwgc_data.gDicIsCal = true;
                    _currentDialog.gongchengView.vm.xmProject_Data.cal.CalDingEValue(_currentDialog.gongchengView.vm.Dwgc_property.GcGuid, _zhys);
                    XianShiGJCL();
                    break;
                case "Sl":
                    if (dezcNew.Sl.ToString(CultureInfo.InvariantCulture) == strOld)
                    {
                        return;
                    }
                    // `Bzqsl` is kept equal to `Sl` after a manual quantity edit, as the lookup
                    // methods also do when they refresh an item.
                    dezcNew.Bzqsl = dezcNew.Sl;
                    _isModified = true;
                    _currentDialog.gongchengView.vm.Dwgc_property.dwgc_data.gDicIsCal = true;
                    _currentDialog.gongchengView.vm.xmProject_Data.cal.CalDingEValue(_currentDialog.gongchengView.vm.Dwgc_property.GcGuid, _zhys);
                    XianShiGJCL();
                    break;
                case "RcjLbMx":
                    if (dezcNew.RcjLbMx.ToString(CultureInfo.InvariantCulture) == strOld)
                    {
                        return;
                    }
                    _isModified = true;
                    _currentDialog.gongchengView.vm.xmProject_Data.cal.CalDingEValue(_currentDialog.gongchengView.vm.Dwgc_property.GcGuid, _zhys);
                    XianShiGJCL();
                    // `XianShiGJCL` rebuilds every row and moves the selection, so the edited cell
                    // is selected again afterwards.
                    flexg.Select(e.Row, e.Column);

                    break;
            }
        }

        /// <summary>
        /// Looks the item's code, name, unit and `Dej` up in the name memory of the library named
        /// by the project's "XM"/"QDID" value. When a detail comes back, `Dej` takes its `Dj`,
        /// followed by a recalculation and a rebuild. When no library name matches, or no library
        /// file is found, nothing happens.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void XitonggzMessageHandle(CostItem dezcNew)
        {
            if (dezcNew == null) { return; }
            if (dezcNew.RcjID == -10) return;
            string dekID = GetDekID(_currentDialog.gongchengView.vm.Dwgc_property.GetValue("XM", "QDID"));
            if (dekID == "") return;
            if (!GcDataArrange.IsDeFileExist(dekID)) return;
            DeRcjDetail RcjMx = DbEntrance.getInstance().InsertMyCl_MemoryClMc(dezcNew.Bh, dezcNew.Mc, "", dezcNew.Dw, dezcNew.Dej, dekID, "");
            if (RcjMx != null)
            {
                dezcNew.Dej = RcjMx.Dj;
                _currentDialog.gongchengView.vm.Dwgc_property.dwgc_data.gDicIsCal = true;
                _currentDialog.gongchengView.vm.xmProject_Data.cal.CalDingEValue(_currentDialog.gongchengView.vm.Dwgc_property.GcGuid, _zhys);
                XianShiGJCL();
            }
        }

        /// <summary>
        /// Routes a code change to the lookup for the item's category. Any `RcjLb` other than 1, 2
        /// or 3 returns true without a lookup, though `_isModified` is still set.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool ShuaXinDeRcj(CostItem dezc, string StrBianHao)
        {
            _isModified = true;
            switch (dezc.RcjLb)
            {
                case 1:
                    return ShuaXinRG(dezc, StrBianHao);
                case 2:
                    return ShuaXinCL(dezc, StrBianHao);
                case 3:
                    return ShuaXinJX(dezc, StrBianHao);
            }
            return true;
        }

        /// <summary>
        /// Closing is never cancelled here. A modified session gets a final recalculation. If
        /// `ShuaXinCL` left a new code in `StrNewPB` together with a detail in `pbmx`, the parent
        /// item and its own parent are snapshotted, then renamed through `HuanMingCheng`, and the
        /// outer parent's `Zhmc` is copied from its new `Mc`.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            if (_isModified)
            {
                _currentDialog.gongchengView.vm.Dwgc_property.dwgc_data.gDicIsCal = true;
                _currentDialog.gongchengView.vm.xmProject_Data.cal.CalDingEValue(_currentDialog.gongchengView.vm.Dwgc_property.GcGuid, _zhys);
                if (_currentDialog.StrNewPB != "" && _currentDialog.pbmx != null)
                {
                    // The snapshots are taken before the names change, so undo restores the old
                    // names of both parents.
                    _undoR.AddData(_currentDialog.DezcParent.DeParent, Operate.Changed, false, NeedCal.All);
                    _undoR.AddData(_currentDialog.DezcParent, Operate.Changed, false, NeedCal.All);
                    _currentDialog.DezcParent.Mc = GcFuctionHelper.HuanMingCheng(_currentDialog.DezcParent.Mc, _currentDialog.StrNewPB, _currentDialog.pbmx);
                    _currentDialog.DezcParent.DeParent.Mc = GcFuctionHelper.HuanMingCheng(_currentDialog.DezcParent.DeParent.Mc, _currentDialog.StrNewPB, _currentDialog.pbmx);
                    _currentDialog.DezcParent.DeParent.Zhmc = _currentDialog.DezcParent.DeParent.Mc;
                }

                // `SaveNewState` runs after every change, including the renames, so the stored
                // after-state is complete before the record joins the undo history.
                _undoR.SaveNewState();
                _currentDialog.gongchengView.vm.Dwgc_property.ur.InsertInUnDoRedo(_undoR, "", "", HuanSuan.None);
            }
        }

        /// <summary>
        /// Closing the dialog raises `Closing`, where the session's changes are committed to undo.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CmdOK_Click(object sender, RoutedEventArgs e)
        {
            _currentDialog.Close();
        }

        /// <summary>
        /// Requires a selected row. The header check happens inside `FBHSClick`.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CmdHuanS_Click(object sender, RoutedEventArgs e)
        {
            if (_currentDialog.dg_djzc.Selection.Row < 0) return;
            CostItem dezcSel = _currentDialog.dg_djzc.SelectedItem as CostItem;
            FBHSClick(dezcSel);

        }

        /// <summary>
        /// Requires a selected row. `ShanChuDeRcj` itself ignores header rows.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CmdDelete_Click(object sender, RoutedEventArgs e)
        {
            if (_currentDialog.dg_djzc.Selection.Row < 0) return;
            CostItem dezcSel = _currentDialog.dg_djzc.SelectedItem as CostItem;
            ShanChuDeRcj(dezcSel);
        }

        /// <summary>
        /// Does not check the selection. `Zdytiao` returns null for a missing or disallowed
        /// selection, and the rows are rebuilt in every case.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CmdChaRu_Click(object sender, RoutedEventArgs e)
        {
            CostItem dezcSel = _currentDialog.dg_djzc.SelectedItem as CostItem;
            Zdytiao(dezcSel);
            XianShiGJCL();
        }

        /// <summary>
        /// Fills the grid first, then records all real rows (headers excluded) as one `Changed`
        /// snapshot through the array overload with `true`. That snapshot is the baseline for the
        /// session's undo record.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            XianShiGJCL();
            _undoR.AddData(GetDezc.Where(r => r.RcjID != -10).ToArray(), Operate.Changed, true);
        }

        /// <summary>
        /// Rebuilds `GetDezc` from `_zhys.ListRcj`. It keeps the selected row index, takes the
        /// direct children of `DezcParent`, and places the children of material rows with `PbLb` 1
        /// and of every machine row right after them. It then emits three groups, labour, material
        /// and machine, each preceded by a header row with `RcjID` -10 carrying `XHj`/`DeHj`
        /// totals.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void XianShiGJCL()
        {
            int _sel_Row = _currentDialog.dg_djzc.Selection.Row;
            GetDezc.Clear();
            List<CostItem> rcjs = new List<CostItem>();
            // Items are matched to their parent by reference through `PbParent`.
            rcjs = _zhys.ListRcj.Where(a => a.PbParent == _currentDialog.DezcParent).ToList();

            var listfb = rcjs.Where(a => (a.RcjLb == 2 && a.PbLb == 1) || a.RcjLb == 3).ToList();
            // `IndexOf` runs on the list as it grows, so each parent's children land right after
            // that parent even after earlier insertions. Example: [A(labour), M(material, `PbLb`
            // 1), J(machine)] with M's children m1 and m2 becomes [A, M, m1, m2, J].
            foreach (var item in listfb)
            {
                List<CostItem> rcjs2 = new List<CostItem>();
                rcjs2 = _zhys.ListRcj.Where(r => r.PbParent == item).ToList();
                int numI = rcjs.IndexOf(item);
                if (rcjs2.Count > 0) rcjs.InsertRange(numI + 1, rcjs2);
            }

            CostItem fb5 = new CostItem();
            fb5.Bh = "一、";
            fb5.RcjLb = 1;
            fb5.RcjID = -10;
            // Grouping is by `RcjLb` alone, so a nested labour child of a machine row appears in
            // the labour group. The labour total sums nested rows too, because it does not filter
            // on `PbParent`.
            var listfb2 = rcjs.Where(fz => fz.RcjLb == 1).ToList();
            decimal XHjAll5 = listfb2.Sum(h => h.XHj);
            decimal DeHjAll5 = listfb2.Sum(h => h.DeHj);
            fb5.DeHj = DeHjAll5; fb5.XHj = XHjAll5;
            GetDezc.Add(fb5);
            GetDezc.AddRange(listfb2.ToList());

            fb5 = new CostItem();
            fb5.RcjID = -10;
            fb5.Bh = "表二、";
            fb5.RcjLb = 2;
            var listcl = rcjs.Where(fz => fz.RcjLb == 2).ToList();
            // The material and machine totals count only direct children of `DezcParent`. In the
            // example above, the material header sums M alone, while M, m1 and m2 are all listed
            // beneath it.
            decimal XHjAll3 = listcl.Where(a => a.PbParent == _currentDialog.DezcParent).Sum(h => h.XHj);
            decimal DeHjAll3 = listcl.Where(a => a.PbParent == _currentDialog.DezcParent).Sum(h => h.DeHj);
            fb5.DeHj = DeHjAll3; fb5.XHj = XHjAll3;
            GetDezc.Add(fb5);
            GetDezc.AddRange(listcl.ToList());

            fb5 = new CostItem();
            fb5.RcjID = -10;
            fb5.Bh = "表三、";
            fb5.RcjLb = 3;
            var listjx = rcjs.Where(fz => fz.RcjLb == 3).ToList();
            decimal XHjAll4 = listjx.Where(a => a.PbParent == _currentDialog.DezcParent).Sum(h => h.XHj);
            decimal DeHjAll4 = listjx.Where(a => a.PbParent == _currentDialog.DezcParent).Sum(h => h.DeHj);
            fb5.DeHj = DeHjAll4; fb5.XHj = XHjAll4;
            GetDezc.Add(fb5);
            GetDezc.AddRange(listjx.ToList());
            
            // Groups are collapsed to level 1 after each rebuild. The old row index is selected
            // again, which after inserts or deletes may point at a different item. With no prior
            // selection, the first row's `Bh` cell is selected.
            _currentDialog.dg_djzc.CollapseGroupsToLevel(1);
            if (_sel_Row >= 0)
            {
                _currentDialog.dg_djzc.Select(_sel_Row, _currentDialog.dg_djzc.Selection.Column);
            }
            else
            {
                _currentDialog.dg_djzc.Select(0, _currentDialog.dg_djzc.Columns["Bh"].Index);
            }
        }

        /// <summary>
        /// 在定额栏中插入自定义条目
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private CostItem Zdytiao(CostItem dezcSel)
        {
            // Chooses the category of the new item from the rows above the selection. Codes 1–3
            // stand for labour, material and machine. Code 4 is a material sub-item under an
            // expanded row with `PbLb` 1, or under a visible level-2 material group row. Without
            // either, the nearest header row above sets the category, or a hand-added machine row
            // sets code 3. The item is then inserted into `gDicDezc` and `ChuliDezc` is run.
            if (dezcSel == null) return null;
            // The labour header row and machine rows flagged `IsPbfz` cannot be insertion points.
            if (dezcSel.RcjLb == 1 && dezcSel.RcjID == -10) return null;
            if (dezcSel.RcjLb == 3 && dezcSel.IsPbfz) return null;
            int intStart = 0;
            int sIndex = -1;
            // The item's position in `GetDezc` is used directly as the grid row index when looking
            // at the rows above it.
            sIndex = GetDezc.IndexOf(dezcSel);
            if (sIndex < 0) return null;
            CostItem dezcSelOld = _currentDialog.dg_djzc.Rows[sIndex - 1].DataItem as CostItem;
            if (dezcSelOld.PbLb == 1 && !((GroupRow)_currentDialog.dg_djzc.Rows[sIndex - 1]).IsCollapsed)
            {
                intStart = 4;
            }
            if (((GroupRow)_currentDialog.dg_djzc.Rows[sIndex - 1]).Level == 2 && _currentDialog.dg_djzc.Rows[sIndex - 1].IsVisible)
            {
                if (dezcSelOld.RcjLb == 2)
                {
                    intStart = 4;
                }
            }
            if (intStart == 0)
            {
                // Walks upward and stops at the first header row, taking its `RcjLb`, or at the
                // first hand-added machine row, which forces code 3.
                for (int sI = sIndex - 1; sI >= 0; sI--)
                {
                    CostItem dezcN = _currentDialog.dg_djzc.Rows[sI].DataItem as CostItem;
                    if (dezcN != null && dezcN.RcjID == -10)
                    {
                        if (dezcN.RcjLb == 1)
                        {
                            intStart = 1;
                            break;
                        }
                        if (dezcN.RcjLb == 2)
                        {
                            intStart = 2;
                            break;
                        }
                        if (dezcN.RcjLb == 3)
                        {
                            intStart = 3;
                            break;
                        }
                    }
                    if (dezcN != null && (dezcN.RcjLb == 3 && dezcN.IsFu))
                    {
                        intStart = 3;
                        break;
                    }
                }
            }
            // No category found means nothing is inserted.
            if (intStart == 0) return null;
            CostItem _zidingyi = InsertZiDingYi();
            _zidingyi.RcjLbMx = 0;
            // Material items, whether plain or sub-items, get the fixed code "DB0000". Sub-items
            // are also flagged `IsPbfz` and linked through `RcjID_pb` to the nearest row above
            // with `PbLb` 1.
            if (intStart == 2 || intStart == 4)
            {
                _zidingyi.RcjLb = 2;
                _zidingyi.Bh = "DB0000";
                if (intStart == 4)
                {
                    _zidingyi.IsPbfz = true;
                    for (int rowIndex = sIndex - 1; rowIndex >= 0; rowIndex--)
                    {
                        CostItem dezcNa = _currentDialog.dg_djzc.Rows[rowIndex].DataItem as CostItem;
                        if (dezcNa != null && dezcNa.PbLb == 1)
                        {
                            _zidingyi.RcjID_pb = dezcNa.RcjID;
                            break;
                        }
                    }
                }
            }
            else if (intStart == 1)
            {
                _zidingyi.RcjLb = 1; _zidingyi.Bh = "DA0000";
            }
            else if (intStart == 3)
            {
                _zidingyi.RcjLb = 3; _zidingyi.Bh = "DC0000";
            }
            else
            {
                return null;
            }
            // Items not linked to a `PbLb` 1 row are linked to the dialog's `DezcParent`.
            if (_zidingyi.RcjID_pb <= 0)
            {
                _zidingyi.RcjID_pb = _currentDialog.DezcParent.RcjID;
            }
            // On a header row, the new item goes before the first top-level hand-added item of
            // that category for this `Ysid`, or at the end of `gDicDezc` when there is none.
            // Otherwise it goes right before the selected item.
            if (dezcSel.RcjID == -10)
            {
                var zhys = _currentDialog.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicDezc.FirstOrDefault(h => h.Ysid == _currentDialog.intYsid && h.RcjLb == dezcSel.RcjLb && h.IsFu && h.PbParent == null);
                _currentDialog.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicDezc.Insert(zhys == null ? _currentDialog.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicDezc.Count : _currentDialog.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicDezc.IndexOf(zhys), _zidingyi);
            }
            else
            {
                _currentDialog.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicDezc.Insert(_currentDialog.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicDezc.IndexOf(dezcSel), _zidingyi);
            }
            // `ChuliDezc` runs before the `Add` snapshot is stored. The caller rebuilds the grid
            // afterwards.
            GcDataArrange.ChuliDezc(_currentDialog.gongchengView.vm.xmProject_Data, _currentDialog.gongchengView.vm.Dwgc_property, _zhys);
            if (_undoR != null)
            {
                this._undoR.AddData(_zidingyi, Operate.Add);
            }
            _isModified = true;
            return _zidingyi;
        }

        /// <summary>
        /// Creates a hand-added item (`IsFu`) for the dialog's `Ysid`, with an `RcjID` one above
        /// the highest existing one for that `Ysid`. Example: existing ids 3, 7 and 12 give 13.
        /// With no entries the id is 1. The item is not added to any list here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private CostItem InsertZiDingYi()
        {
            int intRcjID = 1;
            var dezcs = _currentDialog.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicDezc.Where(a => a.Ysid == _currentDialog.intYsid);
            if (dezcs.Any())
            {
                intRcjID = dezcs.Select(a => a.RcjID).Max() + 1;
            }
            CostItem _zdyiFu = new CostItem()
            {
                Ysid = _currentDialog.intYsid,
                RcjID = intRcjID,
                IsFu = true
            };

            return _zdyiFu;
        }

        /// <summary>
        /// 删除当前定额及子级定额
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ShanChuDeRcj(CostItem dezc)
        {
            // Header rows are ignored. For the three categories the item and its dependants are
            // removed. Afterwards the dialog recalculates, rebuilds and selects the same row
            // index, or the last row when the list got shorter. Example: with 10 rows, deleting
            // the item at index 9 leaves 9 rows, so row 8 is selected.
            if (dezc.RcjID == -10) return;
            int sIndex = GetDezc.IndexOf(dezc);
            int iLb = dezc.RcjLb;
            if (iLb == 1 || iLb == 2 || iLb == 3)
            {
                ShanChuDeZhSubRcj(dezc);
            }
            _currentDialog.gongchengView.vm.Dwgc_property.dwgc_data.gDicIsCal = true;
            _currentDialog.gongchengView.vm.xmProject_Data.cal.CalDingEValue(_currentDialog.gongchengView.vm.Dwgc_property.GcGuid, _zhys);
            XianShiGJCL();
            if (sIndex > GetDezc.Count - 1)
            {
                _currentDialog.dg_djzc.Select(GetDezc.Count - 1, _currentDialog.dg_djzc.Columns["Bh"].Index);
                _currentDialog.dg_djzc.ScrollIntoView(_currentDialog.dg_djzc.Selection.Row, _currentDialog.dg_djzc.Selection.Column, true);
            }
            else
            {
                _currentDialog.dg_djzc.Select(sIndex, _currentDialog.dg_djzc.Columns["Bh"].Index);
                _currentDialog.dg_djzc.ScrollIntoView(_currentDialog.dg_djzc.Selection.Row, _currentDialog.dg_djzc.Selection.Column, true);
            }
            _isModified = true;
        }

        /// <summary>
        /// 删除与当前定额级联的附属定额
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ShanChuDeZhSubRcj(CostItem dezc)
        {
            // Saves `None` snapshots of the item and of its dependants before removing them, so
            // undo can restore them. Dependants are found only one level deep: entries whose
            // `RcjID_pb` equals this item's `RcjID` within the same `Ysid`. The dependants are
            // removed first, then the item, followed by a `Changed` snapshot of `_zhys` and
            // `ChuliDezc`.
            if (_undoR != null)
            {
                _undoR.AddData(dezc, Operate.None, false, NeedCal.All);
            }
            var _fjys = _currentDialog.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicDezc.Where(r => r.RcjID_pb == dezc.RcjID && r.Ysid == _currentDialog.intYsid).ToList();
            if (_undoR != null)
            {
                this._undoR.AddData(_fjys.ToArray(), Operate.None, true, NeedCal.All);
            }
            _fjys.ForEach(s => _currentDialog.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicDezc.Remove(s));
            _currentDialog.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicDezc.Remove(dezc);
            if (_undoR != null)
            {
                this._undoR.AddData(_zhys, Operate.Changed);
            }
            GcDataArrange.ChuliDezc(_currentDialog.gongchengView.vm.xmProject_Data, _currentDialog.gongchengView.vm.Dwgc_property, _zhys);
        }

        /// <summary>
        /// 返回换算
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void FBHSClick(CostItem dezcSel)
        {
            // Opens the standard query window as a modal dialog, preset for the item's category
            // and code, with the search already run. On confirmation it hands the chosen code, and
            // any detail the window returned, to the matching lookup. A failed lookup shows a
            // message box, and the dialog then recalculates and rebuilds whether or not anything
            // was replaced.
            if (dezcSel == null) return;
            if (dezcSel.RcjID == -10) return;
            StandardQueryWindow kcx = new StandardQueryWindow(_currentDialog.gongchengView);
            kcx.Owner = _currentDialog.gongchengView.vm.main;
            // Query type 5 applies only to material rows with `PbLb` 1. Other material rows use 3,
            // as labour does, and machine rows use 4.
            switch (dezcSel.RcjLb)
            {
                case 1: kcx.m_ChaXunLX = 3; break;
                case 2:
                    if (dezcSel.PbLb == 1) { kcx.m_ChaXunLX = 5; }
                    else if (dezcSel.IsFu) { kcx.m_ChaXunLX = 3; }
                    else { kcx.m_ChaXunLX = 3; }
                    break;
                case 3: kcx.m_ChaXunLX = 4; break;
            }
            kcx.m_StrMCFilter = dezcSel.Bh;
            kcx.m_StrDEKID = _currentDialog.gongchengView.vm.fbfx.vm.GetDekID(_zhys.Zybj);
            kcx.m_IntQdLX = _currentDialog.intLx;
            kcx.m_IntYSS = 2;
            kcx.TextMC.Text = "";
            kcx.vm.BtnSearch();
            kcx.ShowDialog();
            //点“选定”
            if (kcx.m_BolOK)
            {
                switch (dezcSel.RcjLb)
                {
                    case 1:
                        // A labour item accepts only a result starting with "DEK". Plain material
                        // items and those with `PbLb` 1 accept only results that do not start with
                        // it. Hand-added material and machine items accept any result.
                        if (kcx.m_StrReturn.Left(3) == "DEK")
                        {
                            if (ShuaXinRG(dezcSel, kcx.m_StrReturn) == false) System.Windows.Forms.MessageBox.Show("请选定正确的人工定额！", "提示", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                        }
                        break;
                    case 2:
                        if (dezcSel.PbLb == 1)
                        {
                            if (kcx.m_StrReturn.Left(3) != "DEK")
                            {
                                if (ShuaXinCL(dezcSel, kcx.m_StrReturn, kcx.m_RcjMxReturn) == false) System.Windows.Forms.MessageBox.Show("请选定正确的材料定额！", "提示", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                            }
                        }
                        else if (dezcSel.IsFu)
                        {
                            if (ShuaXinCL(dezcSel, kcx.m_StrReturn, kcx.m_RcjMxReturn) == false) System.Windows.Forms.MessageBox.Show("请选定正确的材料定额！", "提示", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                        }
                        else
                        {
                            if (kcx.m_StrReturn.Left(3) != "DEK")
                            {
                                if (ShuaXinCL(dezcSel, kcx.m_StrReturn, kcx.m_RcjMxReturn) == false) System.Windows.Forms.MessageBox.Show("请选定正确的材料定额！", "提示", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                            }
                        }
                        break;
                    case 3:
                        if (ShuaXinJX(dezcSel, kcx.m_StrReturn) == false) System.Windows.Forms.MessageBox.Show("请选定正确的机械定额！", "提示", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                        break;
                }
                _currentDialog.gongchengView.vm.Dwgc_property.dwgc_data.gDicIsCal = true;
                _currentDialog.gongchengView.vm.xmProject_Data.cal.CalDingEValue(_currentDialog.gongchengView.vm.Dwgc_property.GcGuid, _zhys);
                XianShiGJCL();
            }
        }

        /// <summary>
        /// 刷新人工定额
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool ShuaXinRG(CostItem dezc, string StrBianHao)
        {
            // Returns true without changes when no library id resolves or its file is missing,
            // which lets a typed code stand. Otherwise it snapshots the item and copies the first
            // matching detail into it, setting both `Dej` and `Xxj` to `Dj`, clearing `Desl` and
            // setting `Bzqsl` to `Sl`. It returns false when no entry matches, after `_isModified`
            // and the snapshot were already recorded.
            string _strDEK = _currentDialog.gongchengView.vm.fbfx.vm.GetDekID(_zhys.Zybj);
            if (_strDEK == "") return true;
            if (!GcDataArrange.IsDeFileExist(_strDEK)) return true;
            _isModified = true;
            if (_undoR != null)
            {
                _undoR.AddData(dezc, Operate.Changed);
            }
            var listde = DbEntrance.getInstance().GetRcjZm(_strDEK, StrBianHao);
            DeRcjDetail Dercj = listde.FirstOrDefault();
            if (!(Dercj == null))
            {
                GcDataArrange.SetYgzDej(_currentDialog.gongchengView.vm.xmProject_Data, _currentDialog.gongchengView.vm.Dwgc_property, Dercj);
                dezc.Bh = Dercj.Bm;
                dezc.Mc = Dercj.Mc;
                dezc.Dw = Dercj.Dw;
                dezc.Dej = Dercj.Dj;
                dezc.Xxj = Dercj.Dj;
                dezc.Hsdj = Dercj.Hsdj;
                dezc.Csdj = Dercj.Csdj;
                dezc.Sjfl = Dercj.Sjfl;
                dezc.Cbffl = Dercj.Cbffl;
                dezc.Desl = 0;
                dezc.Bzqsl = dezc.Sl;
                GcDataArrange.TZRcjHzFromDezc(_currentDialog.gongchengView.vm.xmProject_Data, _currentDialog.gongchengView.vm.Dwgc_property, dezc);
            }
            else
            {
                return false;
            }
            RefreshListClmc(dezc);
            return true;
        }

        /// <summary>
        /// 刷新材料定额
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool ShuaXinCL(CostItem dezc, string StrBianHao, DeRcjDetail dercjmx = null)
        {
            // A code containing "DEK" skips the lookup entirely but still returns true and
            // refreshes the name list. A detail passed in from the query window is used as is.
            // Otherwise the code is normalised and looked up, preferring an entry with `PbLb` 1.
            // False is returned only when that lookup finds nothing.
            string _strDEK = _currentDialog.gongchengView.vm.fbfx.vm.GetDekID(_zhys.Zybj);
            if (_strDEK == "") return true;
            if (!GcDataArrange.IsDeFileExist(_strDEK)) return true;
            _isModified = true;
            if (StrBianHao.IndexOf("DEK", StringComparison.Ordinal) >= 0)
            {
            }
            else
            {
                DeRcjDetail Dercj = dercjmx;
                if (Dercj == null)
                {
                    // Normalisation applies when the code, uppercased with every "D" removed, has
                    // at most five characters, or when it starts with "DE". Examples: "DE12345"
                    // becomes "12345", and "D0101" becomes "0101". For "DD123", only one leading
                    // "D" is stripped, giving "D123".
                    if (StrBianHao.ToUpper().Replace("D", "").Length <= 5 ||
                        StrBianHao.Trim().Left(2) == "DE")
                    {
                        if (StrBianHao.Trim().Left(2) == "DE")
                        {
                            StrBianHao = StrBianHao.Substring(2, StrBianHao.Length - 2);
                        }
                        if (StrBianHao.Trim().ToUpper().Left(1) == "D")
                        {
                            StrBianHao = StrBianHao.Substring(1, StrBianHao.Length - 1);
                        }
                    }
                    List<DeRcjDetail> listde = DbEntrance.getInstance().GetRcjZm(_strDEK, StrBianHao);
                    Dercj = listde.Where(h => h.PbLb == 1).FirstOrDefault();
                    if (Dercj == null) Dercj = listde.FirstOrDefault();
                }

                if (Dercj != null)
                {
                    GcDataArrange.SetYgzDej(_currentDialog.gongchengView.vm.xmProject_Data, _currentDialog.gongchengView.vm.Dwgc_property, Dercj);
                    // A result with `PbLb` 1 is recorded in `StrNewPB`/`pbmx` for the renaming on
                    // close. Its fields are copied first, then `ShanChuDYJL_GJCL` and
                    // `AddSplitPbItems` run with the normalised code and `_undoR`.
                    if (Dercj.PbLb == 1)
                    {
                        _currentDialog.StrNewPB = Dercj.Bm;
                        _currentDialog.pbmx = Dercj;
                        dezc.Bh = Dercj.Bm;
                        dezc.Mc = Dercj.Mc;
                        dezc.Dw = Dercj.Dw;
                        dezc.Dej = Dercj.Dj;
                        dezc.Xxj = Dercj.Dj;
                        dezc.Hsdj = Dercj.Hsdj;
                        dezc.Csdj = Dercj.Csdj;
                        dezc.Sjfl = Dercj.Sjfl;
                        dezc.Cbffl = Dercj.Cbffl;
                        dezc.Desl = 0;
                        dezc.Bzqsl = dezc.Sl;
                        this._currentDialog.gongchengView.vm.gcdataoperrate.ShanChuDYJL_GJCL(_currentDialog.gongchengView.vm.xmProject_Data, _currentDialog.gongchengView.vm.Dwgc_property, _zhys, dezc, _undoR);
                        this._currentDialog.gongchengView.vm.gcdataoperrate.AddSplitPbItems(_currentDialog.gongchengView.vm.xmProject_Data, _currentDialog.gongchengView.vm.Dwgc_property, _strDEK, StrBianHao, _zhys, dezc, _undoR);
                    }
                    else
                    {
                        // Other results are recorded for renaming only when the library returns an
                        // entry for the code. Here `ShanChuDYJL_GJCL` runs before the fields are
                        // copied, followed by `InitialSpecLbCl` and `TZRcjHzFromDezc`.
                        DeRcjDetail DePB = DbEntrance.getInstance().GetPbFromPbk(_strDEK, Dercj.Bm).FirstOrDefault();
                        if (DePB != null)
                        {
                            _currentDialog.StrNewPB = Dercj.Bm;
                            _currentDialog.pbmx = Dercj;
                        }
                        this._currentDialog.gongchengView.vm.gcdataoperrate.ShanChuDYJL_GJCL(_currentDialog.gongchengView.vm.xmProject_Data, _currentDialog.gongchengView.vm.Dwgc_property, _zhys, dezc, _undoR);
                        dezc.Bh = Dercj.Bm;
                        dezc.Mc = Dercj.Mc;
                        dezc.Dw = Dercj.Dw;
                        dezc.Dej = Dercj.Dj;
                        dezc.Xxj = Dercj.Dj;
                        dezc.Hsdj = Dercj.Hsdj;
                        dezc.Csdj = Dercj.Csdj;
                        dezc.Sjfl = Dercj.Sjfl;
                        dezc.Cbffl = Dercj.Cbffl;
                        dezc.Desl = 0;
                        dezc.Bzqsl = dezc.Sl;
                        GcDataInitial.InitialSpecLbCl(dezc);
                        GcDataArrange.TZRcjHzFromDezc(_currentDialog.gongchengView.vm.xmProject_Data, _currentDialog.gongchengView.vm.Dwgc_property, dezc);
                    }
                }
                else
                {
                    return false;//更新定额错误-找不到
                }
            }
            RefreshListClmc(dezc);
            return true;
        }

        /// <summary>
        /// 刷新机械定额
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool ShuaXinJX(CostItem dezc, string StrBianHao)
        {
            // Same early returns as the labour lookup. It returns false when no entry matches. On
            // a match it copies the first detail into the item, applies `InitialSpecLbCl`, then
            // calls `ShanChuDYJL_GJJX` followed by `AddSplitJxItems`, which gets the code as
            // given, with `_undoR`.
            string _strDEK = _currentDialog.gongchengView.vm.fbfx.vm.GetDekID(_zhys.Zybj);
            if (_strDEK == "") return true;
            if (!GcDataArrange.IsDeFileExist(_strDEK)) return true;
            _isModified = true;
            DeRcjDetail DerCJ = DbEntrance.getInstance().GetRcjZm(_strDEK, StrBianHao).FirstOrDefault();
            if (DerCJ == null) return false;//找不到
            GcDataArrange.SetYgzDej(_currentDialog.gongchengView.vm.xmProject_Data, _currentDialog.gongchengView.vm.Dwgc_property, DerCJ);
            dezc.Bh = DerCJ.Bm;
            dezc.Mc = DerCJ.Mc;
            dezc.Dw = DerCJ.Dw;
            dezc.Dej = DerCJ.Dj;
            dezc.Xxj = DerCJ.Dj;
            dezc.Hsdj = DerCJ.Hsdj;
            dezc.Csdj = DerCJ.Csdj;
            dezc.Sjfl = DerCJ.Sjfl;
            dezc.Desl = 0;
            dezc.Bzqsl = dezc.Sl;
            GcDataInitial.InitialSpecLbCl(dezc);
            this._currentDialog.gongchengView.vm.gcdataoperrate.ShanChuDYJL_GJJX(_currentDialog.gongchengView.vm.xmProject_Data, _currentDialog.gongchengView.vm.Dwgc_property, _zhys, dezc, _undoR);
            this._currentDialog.gongchengView.vm.gcdataoperrate.AddSplitJxItems(_currentDialog.gongchengView.vm.xmProject_Data, _currentDialog.gongchengView.vm.Dwgc_property, _strDEK, StrBianHao, _zhys, dezc, _undoR);
            RefreshListClmc(dezc);
            return true;
        }

        /// <summary>
        /// The list is cleared first, so header rows, an unknown library name or a missing file all
        /// leave it empty. Otherwise it is replaced by the names the library returns for the item's
        /// code.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RefreshListClmc(CostItem dezc)
        {
            ListClmc.Clear();
            if (dezc.RcjID == -10) return;
            string dekID = GetDekID(_currentDialog.gongchengView.vm.Dwgc_property.GetValue("XM", "QDID"));
            if (dekID == "") return;
            if (!GcDataArrange.IsDeFileExist(dekID)) return;
            ListClmc = DbEntrance.getInstance().GetMyCl_MemoryClMc(dezc.Bh, dekID).Select(h => h.Mc).ToObservableCollection();
        }

        /// <summary>
        /// Finds the library whose `DekMc` equals the given name exactly and returns its `DekId`.
        /// The first match wins. It returns an empty string when none matches, which every caller
        /// treats as "no library".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        string GetDekID(string strDemc)
        {
            DeList gj = GlobalZaoJia.gSet.DeData.DeList.FirstOrDefault(h => h.DekMc == strDemc);
            if (gj != null)
            {
                return gj.DekId;
            }
            return "";
        }
    }
}
