/*
 * A dialog view model that moves resource rows of the unit project `view.dwgc` between its two
 * collections, gDicFbfx and gDicDjCsxm, in either direction. When `view.intLx` is 1 it lists
 * gDicFbfx rows and moves the selected ones into gDicDjCsxm, each placed after a target row whose
 * Ysid is held in the row's DropdownItem.Index. For any other value it lists gDicDjCsxm rows and
 * moves the selected ones back after the gDicFbfx row their Ysid_Gl points to. The constructor
 * wraps the source rows in DropdownItems in ZhysXzList and wires the grid and button events. The
 * auto-fill button selects rows by the chosen category and, in the first mode, proposes targets.
 * The main button runs one of the two transfer methods, which record every move in a fresh
 * UndoRedoData, push it to `view.dwgc.ur` as one step and recalculate through
 * `activeXm.cal.CalAll`.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using Caliburn.Micro;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.DbDatas;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.Models.GcDatas;
using BeldeDor.WPF.ZaoJia.Models.UndoRedos;
using BeldeDor.WPF.ZaoJia.Views;
using BeldeDor.WPF.ZaoJia.Views.Dropdowns;
using BeldeDor.WPF.ZaoJia.Views.Fzxs;
using BeldeDor.WPF.ZaoJia.Views.Func;
using C1.WPF.FlexGrid;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    /// <summary>
    /// Works directly on the dialog's controls and on the unit project's live collections instead
    /// of through bindings alone, so every handler assumes the view is loaded and its named
    /// controls exist.
    /// </summary>
    public class frmZhuanYiHuiFuXMViewModel : ModelBase, IDisposable
    {
        /// <summary>
        /// The dialog whose controls, grid and `dwgc` unit project are read and written throughout;
        /// all data changes go through `view.dwgc.dwgc_data.gZhys`.
        /// </summary>
        frmZhuanYiHuiFuXM view;
        /// <summary>
        /// Captured from GlobalZaoJia.gActiveXm at construction; the GCFS value of its first
        /// gGcList entry steers several branches, and its calculator runs the recalculation after
        /// each transfer.
        /// </summary>
        XmProject_Data activeXm;
        /// <summary>
        /// Recreated at the start of each transfer, collects the per-row records, and is pushed as
        /// a single undo step by SaveNewState plus InsertInUnDoRedo, either at the end or through
        /// SavePartialMove.
        /// </summary>
        UndoRedoData udodata;
        /// <summary>
        /// True only when `view.intLx` is 1; it decides which transfer the main button runs and
        /// whether auto-fill goes on to propose targets.
        /// </summary>
        public bool IsZhuanyi;

        /// <summary>
        /// Static, so all instances share it; Btnzdtx_Click overwrites it for each Zybj group and
        /// it keeps the last looked-up ID afterwards.
        /// </summary>
        static string _ListqdDekID = "";
        /// <summary>
        /// Set in the constructor when any source row has IsBzj, including rows with an empty Bh
        /// that are not listed; it decides whether WeituihuanZhys runs before or after the first
        /// recalculation.
        /// </summary>
        public bool HasBZJ;
        public int maxYsid;
        /// <summary>
        /// The collection the grid rows were built from: gDicFbfx in the first mode, gDicDjCsxm
        /// otherwise.
        /// </summary>
        ObservableCollection<CostItem3> listzhys;

        private DropdownItem _selzhysxz;
        /// <summary>
        /// Kept equal to the grid's selected item by a SelectionChanged lambda added in the
        /// constructor; the edit and selection handlers read it to decide whether a row may be
        /// edited.
        /// </summary>
        public DropdownItem SelectedZhysXz
        {
            get => _selzhysxz;
            set
            {
                // The equality check keeps PropertyChanged from firing when the grid reports the
                // same item again.
                if (_selzhysxz == value) return;
                _selzhysxz = value;
                OnPropertyChanged("SelectedZhysXz");
            }
        }

        private ObservableCollection<CostItem3> _listcsqd;
        /// <summary>
        /// Possible target rows, namely gDicDjCsxm rows with Fbcch 5 and Qdlb 1. It is filled only
        /// in the first mode, and btnUnzhys and DoubleClickdgzhys read it by position.
        /// </summary>
        public ObservableCollection<CostItem3> ListCsqd
        {
            get { return _listcsqd; }
            set
            {
                if (_listcsqd == value) return;
                _listcsqd = value;
                OnPropertyChanged("ListCsqd");
            }
        }
        private CostItem3 _selcsqd;
        public CostItem3 SelectedCsqd
        {
            get => _selcsqd;
            set
            {
                if (_selcsqd == value) return;
                _selcsqd = value;
                OnPropertyChanged("SelectedCsqd");
            }
        }

        ObservableCollection<DropdownItem> _listzhysxz;
        /// <summary>
        /// The grid's rows. Each DropdownItem wraps one CostItem3 in Data, uses IsSelected to mark
        /// rows to move, Index for the target Ysid and Label for the target's display text or a
        /// bare code.
        /// </summary>
        public ObservableCollection<DropdownItem> ZhysXzList
        {
            get { return _listzhysxz; }
            set
            {
                if (_listzhysxz == value) return;
                _listzhysxz = value;
                OnPropertyChanged("ZhysXzList");
            }
        }

        /// <summary>
        /// Chooses the mode from `view.intLx`, builds ZhysXzList from the matching collection and
        /// subscribes the grid and button handlers; nothing in this class unsubscribes them.
        /// </summary>
        public frmZhuanYiHuiFuXMViewModel(frmZhuanYiHuiFuXM _frmzhuanyihuifuxm)
        {
            HasBZJ = false;
            view = _frmzhuanyihuifuxm;
            activeXm = GlobalZaoJia.gActiveXm;
            // Mode 1 offers gDicFbfx rows and loads ListCsqd as the target choices; any other
            // value offers gDicDjCsxm rows and leaves ListCsqd unset.
            if (view.intLx == 1)
            {
                view.ApplicationName = "工料机转预算";
                IsZhuanyi = true;
                listzhys = view.dwgc.dwgc_data.gZhys.gDicFbfx;
                ListCsqd = new ObservableCollection<CostItem3>();
                ListCsqd = view.dwgc.dwgc_data.gZhys.gDicDjCsxm.Where(h => h.Fbcch== 5 && h.Qdlb==1 ).ToObservableCollection();
            }
            else
            {
                view.ApplicationName = "工料机转签证";
                IsZhuanyi = false;
                listzhys = view.dwgc.dwgc_data.gZhys.gDicDjCsxm;
            }
            view.fg_zhys.SetFgDefaultShowNum(C1.WPF.FlexGrid.SelectionMode.CellRange);
            view.fg_zhys.CellFactory = new ShowNumCellFactory();
            ZhysXzList = new ObservableCollection<DropdownItem>();
            if (ZhysXzList != null) ZhysXzList.Clear();
            foreach (var zhys in listzhys)
            {
                var tempzhysxz = new DropdownItem();
                tempzhysxz.IsSelected = false;
                tempzhysxz.Data = zhys;
                // Rows with an empty Bh are not offered in the grid, but they still count toward
                // HasBZJ just below.
                if (zhys.Bh != "")
                {
                    ZhysXzList.Add(tempzhysxz);
                }
                if (zhys.IsBzj)
                {
                    HasBZJ = true;
                }
            }
            view.Loaded += View_Loaded1;
            // Handlers on one event run in subscription order, so this lambda updates
            // SelectedZhysXz before Fg_zhys_SelectionChanged reads it.
            view.fg_zhys.SelectionChanged += (s, e) => SelectedZhysXz = view.fg_zhys.SelectedItem as DropdownItem;
            view.fg_zhys.SelectionChanged += Fg_zhys_SelectionChanged;
            view.fg_zhys.BeginningEdit += Fg_zhys_BeginningEdit;
            view.btntc.Click += Btntc_Click;
            view.btnzyhf.Click += Btnzyhf_Click;
            view.btnzdtx.Click += Btnzdtx_Click;
        }

        /// <summary>
        /// Only rows whose Fbcch is 0 are editable; for any other Fbcch the edit is cancelled, and
        /// with no selected item the edit goes ahead.
        /// </summary>
        private void Fg_zhys_BeginningEdit(object sender, CellEditEventArgs e)
        {
          if(SelectedZhysXz == null) return;

            if (SelectedZhysXz.Data.Fbcch != 0)
            {
                e.Cancel = true;
            }  
        }

        /// <summary>
        /// For a row with nonzero Fbcch it closes that row's dropdown. For an Fbcch 0 row it starts
        /// editing as soon as the CsqdWz column is selected, so the edit begins on selection
        /// without a second click.
        /// </summary>
        private void Fg_zhys_SelectionChanged(object sender, CellRangeEventArgs e)
        {
            var fg = sender as C1FlexGrid;
            if(SelectedZhysXz == null) return;

            if (SelectedZhysXz.Data.Fbcch != 0)
            {
                SelectedZhysXz.isdropdownopen = false;
            }
            else if (fg.Selection.Column == fg.Columns["CsqdWz"].Index)
            {
                fg.StartEditing(false);
            }
        }

        #region 窗口初始加载
        /// <summary>
        /// Applies a choice from the target list to the grid's current row. intRow indexes
        /// ListCsqd, not the grid, and must be below ListCsqd.Count. Index receives the target's
        /// Ysid, and Label joins Xh, Bh and Zhmc with spaces; for example, Xh "2", Bh "B01" and
        /// Zhmc "M" give "2 B01 M".
        /// </summary>
        public void DoubleClickdgzhys(int intRow)
        {
            // Returns when the grid has no current row, so there is nothing to assign the target
            // to.
            if (view.fg_zhys.Selection.Row < 0)
                return;

            if (intRow < 0) return;

            var item = view.fg_zhys.Rows[view.fg_zhys.Selection.Row].DataItem as DropdownItem;
            var temp = ListCsqd[intRow];
            if (item != null)
            {
                item.Label = temp.Xh + " " + temp.Bh + " " + temp.Zhmc;
                item.Index = temp.Ysid;
            }

            item.isdropdownopen = false;
            view.fg_zhys.StartEditing(false);
        }

        /// <summary>
        /// Fills the category combo with nine fixed entries and selects the first. Btnzdtx_Click,
        /// btnUnzhys and the transfer methods compare the combo text against these exact strings,
        /// so the entries and the switch cases must stay in step.
        /// </summary>
        private void View_Loaded1(object sender, RoutedEventArgs e)
        {
            view.cmbozylx.Items.Clear();
            view.cmbozylx.Items.Add("生产人员");
            view.cmbozylx.Items.Add("主要材料");
            view.cmbozylx.Items.Add("施工机械");
            view.cmbozylx.Items.Add("其它机械");
            view.cmbozylx.Items.Add("燃料或动力");
            view.cmbozylx.Items.Add("其它材料");
            view.cmbozylx.Items.Add("措施费");
            view.cmbozylx.Items.Add("检验实验费");
            view.cmbozylx.Items.Add("发承包人供应材料");
            view.cmbozylx.SelectedIndex = 0;

            // In the first mode both checkboxes start checked, but ckbzdtx is cleared and disabled
            // when the first project's GCFS value is "0", which turns off the quantity refill
            // after a move.
            if (IsZhuanyi)
            {
                view.txb1.Text = "通过关联取费文件中签证单位，对应定额中的   ";
                view.ckbxtbh.IsChecked = true;
                view.ckbzdtx.IsChecked = true;
                if (activeXm.gGcList[0].GetValue("GCFS", "") == "0")
                {
                    view.ckbzdtx.IsChecked = false;
                    view.ckbzdtx.IsEnabled = false;
                }
            }
            else
            {
                // In the other mode border1 is disabled, both checkboxes are cleared, and grid
                // column 8 is hidden by giving it zero width; this depends on the column order
                // defined in the view.
                view.txb1.Text = "通过费用名称，对应签证费用项目中的   ";
                view.border1.IsEnabled = false;
                view.ckbxtbh.IsChecked = false;
                view.ckbzdtx.IsChecked = false;
                view.fg_zhys.Columns[8].Width = new GridLength(0);
            }
        }

        /// <summary>
        /// Auto-selection. Rows are grouped by distinct non-empty Zybj, and each group's ID is
        /// resolved through GcDataArrange.GetDekIDByZybj. For every Fbcch 0 row in the group,
        /// IsSelected is set by a test chosen from the combo text. A group whose ID is empty, or
        /// whose file check fails, is skipped and keeps its earlier selection. Afterwards the grid
        /// moves to the first selected row and, in the first mode, btnUnzhys proposes targets.
        /// </summary>
        private void Btnzdtx_Click(object sender, RoutedEventArgs e)
        {
            #region 签证项目的价格值的查找
            var strZyMC = "";
            // Distinct values mean each ID is resolved once per group, not once per row.
            var ListZhysxzDIS = ZhysXzList.Where(h => !string.IsNullOrEmpty(h.Data.Zybj)).Select(h => h.Data.Zybj).Distinct().ToList();
            DropdownItem tszhys = null;
            foreach (var item in ListZhysxzDIS)
            {
                var ListZhysxzTEMP = ZhysXzList.Where(h => h.Data.Zybj == item);
                _ListqdDekID = GcDataArrange.GetDekIDByZybj(item);
                if (_ListqdDekID == "")
                {
                    continue;
                }
                if (!GcDataArrange.IsDeFileExist(_ListqdDekID))
                {
                    continue;
                }

                foreach (var op in ListZhysxzTEMP)
                {
                    if (op.Data.Fbcch != 0)
                    {
                        continue;
                    }
                    // The row's Bh is turned into a lookup name by HardwareInfo.MingChengChuLi; a
                    // row whose name comes back empty keeps its current IsSelected.
                    strZyMC = HardwareInfo.MingChengChuLi(op.Data.Bh);
                    if (strZyMC == "")
                    { continue; }
                    // Each case but the last queries DwgjFromDebh with the group's ID and the name
                    // and checks for any result with one particular ZMLX value. A true test sets
                    // IsSelected and a false one clears it, so a run replaces the earlier
                    // selection of every row it reaches. A combo text matching no case leaves rows
                    // unchanged.
                    switch (view.cmbozylx.Text)
                    {
                        case "生产人员" :
                            {
                                if (DbEntrance.getInstance().DwgjFromDebh(_ListqdDekID, strZyMC, false).Where(h=>h.ZMLX == 1).Any() )
                                {
                                    op.IsSelected = true;
                                }
                                else { op.IsSelected = false; }
                                break;
                            }
                        case "主要材料":
                            {
                                if (DbEntrance.getInstance().DwgjFromDebh(_ListqdDekID, strZyMC, false).Where(h=>h.ZMLX == 12).Any())
                                {
                                    op.IsSelected = true;
                                }
                                else { op.IsSelected = false; }
                                break;
                            }
                        case "施工机械":
                            {
                                if (DbEntrance.getInstance().DwgjFromDebh(_ListqdDekID, strZyMC, false).Where(h=>h.ZMLX == 3).Any())
                                {
                                    op.IsSelected = true;
                                }
                                else { op.IsSelected = false; }
                                break;
                            }
                        case "其它机械":
                            {
                                if (DbEntrance.getInstance().DwgjFromDebh(_ListqdDekID, strZyMC, false).Where(h=>h.ZMLX == 6).Any() )
                                {
                                    op.IsSelected = true;
                                }
                                else { op.IsSelected = false; }
                                break;
                            }
                        case "燃料或动力":
                            {
                                // This case and the next two share ZMLX 8 and are told apart by
                                // Zhmc: this one needs one fixed substring, the next another, and
                                // the third needs neither.
                                if (DbEntrance.getInstance().DwgjFromDebh(_ListqdDekID, strZyMC, false).Where(h=>h.ZMLX == 8).Any()
                                    && op.Data.Zhmc.Contains("检验"))
                                {
                                    op.IsSelected = true;
                                }
                                else { op.IsSelected = false; }
                                break;
                            }
                        case "其它材料":
                            {
                                if (DbEntrance.getInstance().DwgjFromDebh(_ListqdDekID, strZyMC, false).Where(h=>h.ZMLX == 8).Any()
                                    && op.Data.Zhmc.Contains("实验"))
                                {
                                    op.IsSelected = true;
                                }
                                else { op.IsSelected = false; }
                                break;
                            }
                        case "措施费":
                            {
                                if (DbEntrance.getInstance().DwgjFromDebh(_ListqdDekID, strZyMC, false).Where(h=>h.ZMLX == 8).Any()
                                    && (op.Data.Zhmc.IndexOf("检验") < 0) && (op.Data.Zhmc.IndexOf("实验") < 0))
                                {
                                    op.IsSelected = true;
                                }
                                else { op.IsSelected = false; }
                                break;
                            }
                        case "检验实验费":
                            {
                                if (DbEntrance.getInstance().DwgjFromDebh(_ListqdDekID, strZyMC, false).Where(h=>h.ZMLX == 11).Any())
                                {
                                    op.IsSelected = true;
                                }
                                else { op.IsSelected = false; }
                                break;
                            }
                        case "发承包人供应材料":
                            {
                                // No lookup here: the row is selected only when its Zybj equals a
                                // fixed text and its Bh contains a fixed character.
                                if (op.Data.Zybj == "工日" && op.Data.Bh.Contains("墊"))
                                {
                                    op.IsSelected = true;
                                }
                                else { op.IsSelected = false; }
                                break;
                            }
                        default:
                            break;
                    }


                }

            }

            // Uses the first selected item's position in ZhysXzList as the grid row to select,
            // keeping the current column.
            tszhys= ZhysXzList.FirstOrDefault(h => h.IsSelected);
            if (tszhys != null)
            {
                view.fg_zhys.Select(ZhysXzList.IndexOf(tszhys), view.fg_zhys.Selection.Column);
            }

            // Target proposal only applies in the first mode, the only mode in which ListCsqd is
            // loaded.
            if (IsZhuanyi)
            {
                btnUnzhys();
            }
            #endregion        

        }

        /// <summary>
        /// Proposes a target for each selected Fbcch 0 row by setting Index to a Ysid from ListCsqd
        /// together with a Label, or, when no existing target fits, only Label to a bare code that
        /// CommonFunHuanSuanDe later turns into a new row. The ID resolved from a fixed Zybj must
        /// exist first, or the method shows a message and changes nothing. It counts rows to report
        /// that none were selected or that some got no target. Exceptions are swallowed, so a
        /// failure midway leaves earlier rows updated without any message.
        /// </summary>
        private void btnUnzhys()
        {
            try
            {
                var _listqddekid = string.Empty;
                _listqddekid = GcDataArrange.GetDekIDByZybj("工日");
                if( _listqddekid =="")
                {
                    MessageBox.Show("项目默认费用文件没有找到名称工日的资源", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }
                if (!GcDataArrange.IsDeFileExist(_listqddekid))
                {
                    MessageBox.Show("项目默认费用文件没有找到名称工日的资源", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }
                bool isok=false;
                bool allOk = true;
                int count=0;
                foreach (var item in ZhysXzList.Where(h => h.IsSelected && h.Data.Fbcch == 0))
                {
                    count++;
                    isok = false;
                    // The eighth combo entry takes its code prefix from a fixed name table; every
                    // other category looks the prefix up by name through GetCsQdByZmFancha.
                    if (view.cmbozylx.SelectionBoxItem.ToString()== "检验实验费")
                    {
                        string mingcheng = HardwareInfo.MingChengChuLi(item.Data.Bh);
                        string strQdBh = null;
                        // Maps the processed name to one of three fixed code prefixes; any name
                        // not listed leaves strQdBh null.
                        switch(mingcheng)
                        {
                            case "分析放大":
                            case "基础放大":
                            case "基坑排明水":
                            case "1t以上起重机":
                            case "冲击钻机":
                            case "施打泥浆护壁成孔灌注桩":
                            case "灌注桩浇灌工程":
                            case "灌注桩混凝土":
                            case "成孔":
                            case "一般土方":
                            case "一般石方":
                            case "勘探费":
                            case "异形柱":
                            case "构造柱":
                            case "矩形柱":
                            case "施打拘束振动沉管灌注桩":
                            case "深井湿凿混凝土瓦片桩":
                            case "上料和平台搭拆费":
                            case "有梁板":
                            case "无梁板":
                                strQdBh = "00990201";
                                break;
                            case "平板":
                            case "斜板":
                            case "阳台板":
                            case "人工建土真空预压":
                            case "预应力混凝土大板桩":
                            case "履带式推土机":
                            case "小企业上缴的管理费":
                            case "资源名称28":
                            case "资源名称29":
                            case "资源名称30":
                                strQdBh = "00991401";
                                break;
                            case "资源名称31":
                            case "资源名称32":
                            case "资源名称33":
                                strQdBh = "00991301";
                                break;
                        }
                        if (strQdBh != null)
                        {
                            // Takes the first ListCsqd row whose Bh starts with the prefix and
                            // whose Zhmc equals the row's Bz. When GCFS is "0", a row matching the
                            // prefix alone is accepted too, tested in the same pass. Example with
                            // prefix "P1" and Bz "Y": row A (Bh "P1", Zhmc "X") comes before row B
                            // (Bh "P1-2", Zhmc "Y"). Under GCFS "0" this picks A; otherwise it
                            // picks B.
                            foreach (var bh in ListCsqd)
                            {
                                if ((bh.Bh.IndexOf(strQdBh, StringComparison.Ordinal) == 0) && item.Data.Bz == bh.Zhmc)
                                {
                                    item.Index = bh.Ysid;
                                    item.Label = bh.Xh + " " + bh.Bh + " " + bh.Zhmc;
                                    isok = true;
                                    break;
                                }
                                if ((bh.Bh.IndexOf(strQdBh, StringComparison.Ordinal) == 0)
                                    && activeXm.gGcList[0].GetValue("GCFS", "") == "0")
                                {
                                    item.Index = bh.Ysid;
                                    item.Label = bh.Xh + " " + bh.Bh + " " + bh.Zhmc;
                                    isok = true;
                                    break;
                                }
                            }
                            // With no matching row and GCFS not "0", only Label gets the bare
                            // prefix while Index keeps its current value; when that value is 0,
                            // CommonFunHuanSuanDe creates a new target row from this Label.
                            if ((isok == false) && (activeXm.gGcList[0].GetValue("GCFS", "") != "0"))
                            {
                                item.Label = strQdBh;
                                isok = true;
                            }
                        }
                        else if (activeXm.gGcList[0].GetValue("GCFS", "") != "0")
                        {
                            item.Label = "00010101";
                            isok = true;
                        }
                    }
                    else
                    {
                        string dw = HardwareInfo.MingChengChuLi(item.Data.Bh);
                        // Looks up candidate codes by the processed name and uses only the first
                        // result's Bh as the prefix, matched as in the branch above but labelled
                        // with Mc instead of Zhmc.
                        var listqd = DbEntrance.getInstance().GetCsQdByZmFancha("SBLX", _listqddekid, dw, "2");
                        if (listqd.Count > 0)
                        {
                            foreach (var bh in ListCsqd)
                            {
                                if ((bh.Bh.IndexOf(listqd[0].Bh, StringComparison.Ordinal) == 0) && item.Data.Bz == bh.Zhmc)
                                {
                                    item.Index = bh.Ysid;
                                    item.Label = bh.Xh + " " + bh.Bh + " " + bh.Mc;
                                    isok = true;
                                    break;
                                }
                                if ((bh.Bh.IndexOf(listqd[0].Bh, StringComparison.Ordinal) == 0)
                                    && activeXm.gGcList[0].GetValue("GCFS", "") == "0")
                                {
                                    item.Index = bh.Ysid;
                                    item.Label = bh.Xh + " " + bh.Bh + " " + bh.Mc;
                                    isok = true;
                                    break;
                                }
                            }
                            if ((isok == false) && activeXm.gGcList[0].GetValue("GCFS", "") != "0")
                            {
                                item.Label = listqd[0].Bh;
                                isok = true;
                            }
                        }
                        else if (activeXm.gGcList[0].GetValue("GCFS", "") != "0")
                        {
                            foreach (var bh in ListCsqd)
                            {
                                if ((bh.Bh.IndexOf("00010101", StringComparison.Ordinal) == 0) && item.Data.Bz == bh.Zhmc)
                                {
                                    item.Index = bh.Ysid;
                                    item.Label = bh.Xh + " " + bh.Bh + " " + bh.Mc;
                                    isok = true;
                                    break;
                                }
                            }
                            if (isok == false)
                            {
                                item.Label = "00010101";
                                isok = true;
                            }
                        }
                    }
                    if (isok == false)
                    {
                        allOk = false;
                    }
                }
                // The empty-selection message takes priority, since allOk can only turn false when
                // at least one row was counted.
                if (count == 0)
                {
                    MessageBox.Show("没有选中需要转预的资源", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
                else if (!allOk)
                {
                    MessageBox.Show("部分资源未找到取费文件中包含的费用", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Main action. In the first mode, when GCFS is "0" and the unit's JSFF equals the EnumJJFF
        /// value, it asks for confirmation first and returns on No. DQZY "03" combined with the
        /// first category is refused without changing anything. Otherwise the message shown depends
        /// only on the transfer method's return value.
        /// </summary>
        private void Btnzyhf_Click(object sender, RoutedEventArgs e)
        {
            if (IsZhuanyi)
            {
                //转预
                if (activeXm.gGcList[0].GetValue("GCFS", "") == "0" && view.dwgc.GetValue("JSFF", "") == ((int)EnumJJFF.清单综合单价).ToString())
                {
                    if (MessageBox.Show("当前工程项目的工程计算方法不支持直接转预，是否转清单组价！不继续将会取消此次操作", "提示", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
                    {
                        return;
                    }
                }
                if (view.dwgc.DQZY == "03" && view.cmbozylx.Text == "生产人员")
                {
                    MessageBox.Show("安装工程不支持该操作", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
                else if (CommonFunHuanSuanDe())
                {
                    MessageBox.Show("转预操作完成！", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
                else
                {
                    MessageBox.Show("转预换算失败！", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
            }
            else
            {
                if (CommounFunChangeToZhengZheng())
                {
                    MessageBox.Show("转签证操作完成！", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
                else
                {
                    MessageBox.Show("转签证操作失败！", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
            }
        }

        /// <summary>
        /// This performs the move into measures. Returns false if it stops early; rows already
        /// moved then stay moved and are recorded as one undo step.
        /// </summary>
        private bool CommonFunHuanSuanDe()
        {
            // Collects rows already moved, so SavePartialMove can record them if the loop stops
            // early and so they can leave ZhysXzList once the loop ends.
            List<DropdownItem> ListhszhysxzTemp = new List<DropdownItem>();
            try
            {
                #region 转预
                // Target Ysids accumulate as a comma-delimited string that starts and ends with a
                // comma, so targets 12 and 15 give ",12,15,"; WeituihuanZhys searches it for
                // ",id,", which keeps 1 from matching inside 12.
                var intWz = ",";
                if (view.cmbozylx.Text == "")
                {
                    MessageBox.Show("请选择转预的费用分类", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return false;
                }
                string deltxm = view.cmbozylx.Text;
                udodata = new UndoRedoData();
                ZhysFunctions zhysfunc = new ZhysFunctions(view.dwgc);
                var firstzhysxz = ZhysXzList.FirstOrDefault(h => h.IsSelected && h.Data.Ysid_Gl != 0);
                if (firstzhysxz != null) udodata.AddData(firstzhysxz, Operate.Modify, false, NeedCal.Yes);
                // Walks grid rows by index, so the row numbers in messages are the grid position
                // plus one; each selected Fbcch 0 row is moved into gDicDjCsxm.
                for (int i = 0; i < view.fg_zhys.Rows.Count; i++)
                {
                    var item = view.fg_zhys.Rows[i].DataItem as DropdownItem;
                    if (item.IsSelected && item.Data.Fbcch == 0)
                    {
                        // When JSFF equals the EnumJJFF value, a row with neither a target Ysid
                        // nor a Label stops the run; rows already moved stay moved and are
                        // recorded.
                        if (view.dwgc.GetValue("JSFF", "") == ((int)EnumJJFF.清单综合单价).ToString())
                        {
                            if (item.Index == 0)
                            {
                                if (item.Label == "")
                                {
                                    MessageBox.Show("请重新选择资源： " + (i + 1) + "行资源的转预位置", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                                    SavePartialMove(ListhszhysxzTemp);
                                    return false;
                                }
                            }
                        }

                        #region 工料调价
                        // Rows are compared up to and including the current one, and the last
                        // comparison assigns the row's values to itself, so in effect the row
                        // takes Label and Index from the last earlier selected row with the same
                        // Bh and Zhdj. For example, if rows 0 and 2 match and row 0 has Index 12,
                        // row 2 gets Index 12. With no earlier match the row keeps its own values.
                        if (view.ckbxtbh.IsChecked == true)
                        {
                            for (int k = 0; k <= i; k++)
                            {
                                var item1 = view.fg_zhys.Rows[k].DataItem as DropdownItem;
                                if (item1.IsSelected && item1.Data.Fbcch == 0 && item1.Data.Bh == item.Data.Bh && item1.Data.Zhdj == item.Data.Zhdj)
                                {

                                    item.Label = item1.Label;
                                    item.Index = item1.Index;
                                }
                            }
                        }
                        #endregion

                        #region 添加措施清单
                        // A row with no target Ysid gets a new gDicDjCsxm row. The unit's Ysid
                        // counter is incremented and used as the new row's Ysid. The name combines
                        // the parent's Qdtz and the row's Zhmc: Qdtz "Q" and Zhmc "Z" give "Q-Z",
                        // and an empty Qdtz gives "Z".
                        if (item.Index == 0 && view.dwgc.GetValue("JSFF", "") == ((int)EnumJJFF.清单综合单价).ToString())//添加措施清单
                        {
                            view.dwgc.dwgc_data.Ysid = view.dwgc.dwgc_data.Ysid + 1;
                            int maxid = view.dwgc.dwgc_data.Ysid;
                            string strAdd = "";
                            strAdd = item.Data.Parent.Qdtz;
                            if (strAdd == "")
                            {
                                strAdd = item.Data.Zhmc;
                            }
                            else
                            {
                                strAdd = strAdd + "-" + item.Data.Zhmc;
                            }
                            // The fixed code creates a row with that code, quantities 1 and the
                            // category text as Mc. The two branches differ only in the unit: the
                            // first category copies the moved row's Cgdw, and every other category
                            // uses a fixed unit text.
                            if (item.Label.ToUpper() == "00010101")
                            {
                                if (deltxm == "生产人员")
                                {
                                    CostItem3 measureItem = new CostItem3();
                                    measureItem.Ysid = maxid;
                                    measureItem.Zybj = "";
                                    measureItem.Bh = "00010101";
                                    measureItem.Tzbz = "";
                                    measureItem.Zhmc = deltxm + "-" + strAdd;
                                    measureItem.Cgdw = item.Data.Cgdw;
                                    measureItem.Dw = item.Data.Cgdw;
                                    measureItem.Yssl = 1;
                                    measureItem.Cysl = 1;
                                    measureItem.Zhxs = 1;
                                    measureItem.Bzbh = "";
                                    measureItem.Mc = deltxm;
                                    measureItem.Qdtz = strAdd;
                                    measureItem.QdGznr = "";
                                    measureItem.Fbcch = 5;
                                    measureItem.QdtzEnable = true;
                                    measureItem.Qdlb = 1;
                                    view.dwgc.dwgc_data.gZhys.gDicDjCsxm.Add(measureItem);
                                    GcDataInitial.SortQd(view.dwgc.dwgc_data.gZhys.gDicDjCsxm.ToList());
                                    udodata.AddData(measureItem, Operate.Aad, false, NeedCal.No);
                                }
                                else
                                {
                                    CostItem3 measureItem = new CostItem3();
                                    measureItem.Ysid = maxid;
                                    measureItem.Zybj = "";
                                    measureItem.Bh = "00010101";
                                    measureItem.Tzbz = "";
                                    measureItem.Zhmc = deltxm + "-" + strAdd;
                                    measureItem.Cgdw = "元";
                                    measureItem.Dw = "元";
                                    measureItem.Yssl = 1;
                                    measureItem.Cysl = 1;
                                    measureItem.Zhxs = 1;
                                    measureItem.Bzbh = "";
                                    measureItem.Mc = deltxm;
                                    measureItem.Qdtz = strAdd;
                                    measureItem.QdGznr = "";
                                    measureItem.Fbcch = 5;
                                    measureItem.QdtzEnable = true;
                                    measureItem.Qdlb = 1;
                                    view.dwgc.dwgc_data.gZhys.gDicDjCsxm.Add(measureItem);
                                    GcDataInitial.SortQd(view.dwgc.dwgc_data.gZhys.gDicDjCsxm.ToList());
                                    udodata.AddData(measureItem, Operate.Aad, false, NeedCal.No);
                                }

                                item.Index = maxid;
                            }
                            else //签证清单第一级目录
                            {
                                // Any other Label is treated as a code and looked up with
                                // GetQdArea, and an unknown code stops the run after recording
                                // earlier moves. The new row takes the found item's Xmmc as its
                                // name, and its quantities are 1 only when the found Dw equals a
                                // fixed unit text, otherwise 0.
                                var gocuuquinggui = DbEntrance.getInstance().GetQdArea("SBLX", 1, item.Label).FirstOrDefault();
                                if (gocuuquinggui == null)
                                {
                                    SavePartialMove(ListhszhysxzTemp);
                                    return false;
                                }
                                CostItem3 dio = new CostItem3();
                                dio.Ysid = maxid;
                                dio.Zybj = "";
                                dio.Bh = item.Label;
                                dio.Tzbz = "";
                                dio.Zhmc = gocuuquinggui.Xmmc + "-" + strAdd;
                                dio.Cgdw = item.Data.Cgdw;
                                dio.Dw = item.Data.Cgdw;
                                dio.Yssl = (gocuuquinggui.Dw == "元") ? 1 : 0;
                                dio.Cysl = (gocuuquinggui.Dw == "元") ? 1 : 0;
                                dio.Zhxs = 1;
                                dio.Bzbh = "";
                                dio.Mc = gocuuquinggui.Xmmc;
                                dio.Qdtz = strAdd;
                                dio.QdGznr = "";
                                dio.Fbcch = 5;
                                dio.QdtzEnable = true;
                                dio.Qdlb = 1;
                                view.dwgc.dwgc_data.gZhys.gDicDjCsxm.Add(dio);
                                GcDataInitial.SortQd(view.dwgc.dwgc_data.gZhys.gDicDjCsxm.ToList());
                                udodata.AddData(dio, Operate.Aad, false, NeedCal.No);
                                item.Index = maxid;
                            }
                        }
                        #endregion
                        // Checks that the target Ysid exists in gDicDjCsxm before moving and
                        // appends it to intWz; a missing target stops the run here.
                        if (view.dwgc.GetValue("JSFF", "") == ((int)EnumJJFF.清单综合单价).ToString())//判断位置是否存在
                        {
                            var ListXz = view.dwgc.dwgc_data.gZhys.gDicDjCsxm.Where(g => g.Ysid == item.Index);
                            if (ListXz.Any())
                            {
                                intWz = intWz + item.Index + ",";
                            }
                            else
                            {
                                MessageBox.Show("请重新选择资源： " + (i + 1) + "行资源的转预位置", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                                SavePartialMove(ListhszhysxzTemp);
                                return false;
                            }
                        }

                        // The move records DelLinkBreak, removes the row from gDicFbfx, marks it
                        // Qdlb 1 and visible, and inserts it right after the target, or at the end
                        // when no target exists, which can happen when JSFF differs and no
                        // existence check ran. Under a parent with Fbcch 5 and no existing link,
                        // Ysid_Gl becomes minus the parent's Ysid; parent Ysid 40 gives -40, which
                        // the reverse transfer reads back through Math.Abs.
                        item.Data.Gcljss = "";
                        var tItem = view.dwgc.dwgc_data.gZhys.gDicDjCsxm.FirstOrDefault(h => h.Ysid == item.Index);
                        if (tItem != null)
                        {
                            udodata.AddData(item.Data, Operate.DelLinkBreak, false, NeedCal.Yes);
                            view.dwgc.dwgc_data.gZhys.gDicFbfx.Remove(item.Data);
                            item.Data.Qdlb = 1;
                            item.Data.IsVisible = true;
                            if (item.Data.Parent != null && item.Data.Parent.Fbcch == 5 && item.Data.Ysid_Gl == 0)
                            {
                                item.Data.Ysid_Gl = -item.Data.Parent.Ysid;
                            }
                            view.dwgc.dwgc_data.gZhys.gDicDjCsxm.Insert(view.dwgc.dwgc_data.gZhys.gDicDjCsxm.IndexOf(tItem) + 1, item.Data);
                            ListhszhysxzTemp.Add(item);
                            udodata.EndMove();
                        }
                        else
                        {
                            udodata.AddData(item.Data, Operate.DelLinkBreak, false, NeedCal.Yes);
                            view.dwgc.dwgc_data.gZhys.gDicFbfx.Remove(item.Data);
                            item.Data.Qdlb = 1;
                            item.Data.IsVisible = true;
                            if (item.Data.Parent != null && item.Data.Parent.Fbcch == 5 && item.Data.Ysid_Gl == 0)
                            {
                                item.Data.Ysid_Gl = -item.Data.Parent.Ysid;
                            }
                            view.dwgc.dwgc_data.gZhys.gDicDjCsxm.Insert(view.dwgc.dwgc_data.gZhys.gDicDjCsxm.Count, item.Data);
                            ListhszhysxzTemp.Add(item);
                            udodata.EndMove();
                        }
                    }
                }
                // Parent and child links are rebuilt once, after all moves and before the moved
                // rows leave the grid list.
                GcDataArrange.ChuliParentAndChildrenZhys(view.dwgc);
                // Rows leave ZhysXzList only after the loop, so the grid indexes used above stay
                // valid throughout the walk.
                foreach (var item in ListhszhysxzTemp)
                {
                    ZhysXzList.Remove(item);
                }
                // With ckbzdtx checked, target quantities are refilled by WeituihuanZhys: before
                // the recalculation when no source row had IsBzj, and after it, with a second
                // recalculation, when one did. Unchecked, every Fbcch 5 row gets IsBengsong false.
                if (view.ckbzdtx.IsChecked == true)
                {
                    if (!HasBZJ)
                    {
                        WeituihuanZhys(intWz);
                    }
                }
                else
                {
                    foreach (var item in view.dwgc.dwgc_data.gZhys.gDicDjCsxm.Where(h => h.Fbcch == 5))
                    {
                        item.IsBengsong = false;
                    }
                }
                view.dwgc.dwgc_data.gDicIsCal = true;
                activeXm.cal.CalAll(view.dwgc.GcGuid, false, true);
                if (view.ckbzdtx.IsChecked == true)
                {
                    if (HasBZJ)
                    {
                        WeituihuanZhys(intWz);
                        view.dwgc.dwgc_data.gDicIsCal = true;
                        activeXm.cal.CalAll(view.dwgc.GcGuid, false, true);
                    }
                }
                // Only a completed run reaches this point; early exits push the same udodata
                // through SavePartialMove instead, under the same label.
                udodata.SaveNewState();
                view.dwgc.ur.InsertInUnDoRedo(udodata, "转预", "", HuanSuan.Cur);
                return true;
                #endregion
            }
            catch (Exception ex)
            {
                // An exception also keeps and records the rows already moved, but no recalculation
                // runs on this path.
                SavePartialMove(ListhszhysxzTemp);
                MessageBox.Show(ex.Message, "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return false;
            }
        }

        /// <summary>
        /// Records the rows already moved into measures as one undo step when the move stops early.
        /// </summary>
        private void SavePartialMove(List<DropdownItem> moved)
        {
            // Does nothing when no row was moved, so a stop before the first move leaves no undo
            // step. Otherwise it repeats the tidy-up done after the loop and pushes udodata
            // without recalculating.
            if (udodata == null || moved.Count == 0) return;
            GcDataArrange.ChuliParentAndChildrenZhys(view.dwgc);
            foreach (var item in moved)
            {
                ZhysXzList.Remove(item);
            }
            udodata.SaveNewState();
            view.dwgc.ur.InsertInUnDoRedo(udodata, "转预", "", HuanSuan.Cur);
        }

        /// <summary>
        /// Sets each target row's quantity to the sum of the Cysl of the Fbcch 0 rows that follow
        /// it, only for targets listed in intWz. Each Fbcch 5 row closes the previous group and
        /// opens a new one. Only rows whose Cgdw equals the target's are summed, and a mismatch
        /// warns once per call. For example, with target Zhxs 2 and children of 3 and 4.5 in the
        /// same unit, Cysl is set from 7.5 through GetGCLFormat, Yssl becomes that value divided by
        /// 2, and IsBengsong becomes true. A zero sum sets IsBengsong false.
        /// </summary>
        private void WeituihuanZhys(string intWz)
        {
            decimal dblCysl = 0;
            int ysidDq = 0;
            string culDq = "";
            bool tishi = false;
            // Walks Qdlb 1 rows of gDicDjCsxm in list order, which relies on each target preceding
            // its moved rows, as the insert after the target in CommonFunHuanSuanDe arranges.
            var ListqdIsdel = view.dwgc.dwgc_data.gZhys.gDicDjCsxm.Where(h => h.Qdlb == 1).ToObservableCollection();

            foreach (var item in ListqdIsdel)
            {
                if (item.Fbcch == 5)
                {
                    if (ysidDq > 0)
                    {
                        var zhyslist = ListqdIsdel.FirstOrDefault(h => h.Ysid == ysidDq);
                        if (dblCysl == 0)
                        {
                            if (zhyslist != null)
                            {
                                udodata.AddData(zhyslist, Operate.Modify, false, NeedCal.No);
                                zhyslist.Cysl = GcFuctionHelper.GetGCLFormat(dblCysl, zhyslist.Cgdw, true);
                                zhyslist.Yssl = zhyslist.Cysl / zhyslist.Zhxs;
                                zhyslist.IsBengsong = false;
                            }
                        }
                        else
                        {
                            if (zhyslist != null)
                            {
                                udodata.AddData(zhyslist, Operate.Modify, false, NeedCal.No);
                                zhyslist.Cysl = GcFuctionHelper.GetGCLFormat(dblCysl, zhyslist.Cgdw, true);
                                zhyslist.Yssl = zhyslist.Cysl / zhyslist.Zhxs;
                                zhyslist.IsBengsong = true;
                            }
                        }
                    }
                    dblCysl = 0;
                    if (intWz.Contains("," + item.Ysid + ","))
                    {
                        ysidDq = item.Ysid;
                        culDq = item.Cgdw;
                    }
                    else
                    {
                        ysidDq = 0;
                        culDq = "";
                    }
                }
                // Rows before the first Fbcch 5 row, or under a target not in intWz, are skipped
                // because ysidDq is 0 there.
                if (ysidDq > 0)
                {
                    if (item.Fbcch == 0)
                    {
                        if (item.Cgdw == culDq)
                        {
                            dblCysl = dblCysl + item.Cysl;
                        }
                        else
                        {
                            if (tishi == false)
                            {
                                tishi = true;
                                MessageBox.Show("统计下的计算单位不一致" + "\r\n" + "切记先保存当前操作", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                            }
                        }
                    }
                }
            }
            // Closes the last group, which no later Fbcch 5 row would otherwise close.
            if (ysidDq > 0)
            {
                var zhyslist = ListqdIsdel.FirstOrDefault(h => h.Ysid == ysidDq);
                if (dblCysl == 0)
                {
                    if (zhyslist != null)
                    {
                        udodata.AddData(zhyslist, Operate.Modify, false, NeedCal.No);
                        zhyslist.Cysl = GcFuctionHelper.GetGCLFormat(dblCysl, zhyslist.Cgdw, true);
                        zhyslist.Yssl = zhyslist.Cysl / zhyslist.Zhxs;
                        zhyslist.IsBengsong = false;
                    }
                }
                else
                {
                    if (zhyslist != null)
                    {
                        udodata.AddData(zhyslist, Operate.Modify, false, NeedCal.No);
                        zhyslist.Cysl = GcFuctionHelper.GetGCLFormat(dblCysl, zhyslist.Cgdw, true);
                        zhyslist.Yssl = zhyslist.Cysl / zhyslist.Zhxs;
                        zhyslist.IsBengsong = true;
                    }
                }
            }
        }

        /// <summary>
        /// Reverse move. Each selected row with nonzero Ysid_Gl goes from gDicDjCsxm back into
        /// gDicFbfx, right after the row whose Ysid equals the absolute value of Ysid_Gl; -40 finds
        /// Ysid 40. Selected rows with Ysid_Gl 0, or whose anchor is not found, stay where they
        /// are. It returns true on every path, and any exception reaches the click handler.
        /// </summary>
        private bool CommounFunChangeToZhengZheng()//直接计取型转证证 
        {
            List<DropdownItem> jxzhengzheng = new List<DropdownItem>();
            udodata = new UndoRedoData(); //动态实例化Undo,Redo

            var firstzhysxz = ZhysXzList.FirstOrDefault(h => h.IsSelected && h.Data.Ysid_Gl != 0);
            if (firstzhysxz != null) udodata.AddData(firstzhysxz, Operate.Modify, false, NeedCal.Yes);
            for (int i = 0; i < view.fg_zhys.Rows.Count; i++)
            {
                var item = view.fg_zhys.Rows[i].DataItem as DropdownItem;

                if(item.IsSelected && (item.Data.Ysid_Gl != 0))//这里取资源的源顺序号
                {
                    var firstitem = view.dwgc.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(g => g.Ysid == (Math.Abs(item.Data.Ysid_Gl)));
                    if (firstitem != null)
                    {
                        udodata.AddData(item.Data, Operate.DelLinkBreak, false, NeedCal.Yes);
                        item.Data.Gcljss = "";
                        item.Data.Qdlb = 0;
                        // The parent's Zhmc is kept in Bz, which btnUnzhys later compares with a
                        // target's Zhmc when the row is moved again.
                        if (item.Data.Parent != null && item.Data.Parent.Fbcch == 5)
                        {
                            item.Data.Bz = item.Data.Parent.Zhmc;
                        }

                        // When the anchor has nonzero Fbcch, the link is cleared. If that anchor
                        // also has IsBzj, Yssl is divided by Sjgcl (treated as 1 when 0) and Cysl
                        // is rebuilt as Yssl times Zhxs; Yssl 10, Sjgcl 4 and Zhxs 2 give Yssl 2.5
                        // and Cysl 5.
                        if (firstitem.Fbcch != 0)
                        {
                            #region 设置第一级时，本身为包括的情况处理
                            if (firstitem.IsBzj)
                            {
                                item.Data.Yssl = item.Data.Yssl / (item.Data.Sjgcl == 0 ? 1 : item.Data.Sjgcl);
                                item.Data.Cysl = item.Data.Yssl * item.Data.Zhxs;
                            }
                            item.Data.Ysid_Gl = 0;
                            #endregion
                        }
                        view.dwgc.dwgc_data.gZhys.gDicDjCsxm.Remove(item.Data);
                        jxzhengzheng.Add(item);

                        view.dwgc.dwgc_data.gZhys.gDicFbfx.Insert(view.dwgc.dwgc_data.gZhys.gDicFbfx.IndexOf(firstitem) + 1, item.Data);
                        // Links are rebuilt after each row here, not once at the end as in the
                        // other direction.
                        GcDataArrange.ChuliParentAndChildrenZhys(view.dwgc);

                        udodata.EndMove();

                    }
                }
            }

            foreach (var item in jxzhengzheng)
            {
                ZhysXzList.Remove(item);
            }
            // Every gDicFbfx row is made visible and expanded so the returned rows show up.
            foreach (var item in view.dwgc.dwgc_data.gZhys.gDicFbfx)
            {
                item.IsVisible = true;
                item.IsExpand = true;
            }
            // Unlike the other direction, the undo step is pushed before the recalculation.
            udodata.SaveNewState();
            view.dwgc.ur.InsertInUnDoRedo(udodata, "直接计取转签证", "", HuanSuan.Cur);

            view.dwgc.dwgc_data.gDicIsCal = true;
            activeXm.cal.CalAll(view.dwgc.GcGuid, false, true);

            return true;
        }
        #endregion

        #region 命令
        private void Btntc_Click(object sender, RoutedEventArgs e)
        {
            view.Close();
        }


        #endregion

        /// <summary>
        /// Empty: nothing is released and the handlers added in the constructor stay attached.
        /// </summary>
        public void Dispose()
        {
        }


    }
}
