/*
 * Builds the window where the user ticks source lines from the project's line list, picks rust,
 * paint, insulation and finish items from combo boxes, and then adds the attached work items
 * worked out for each ticked line. Loaded fills the grid and the combos and restores the last
 * choices from last_BWGYSet.ini. BtnOK_Click turns the combo choices into item-code fields, and
 * JiSuanOneYQBW then reads those fields, so the fields must be set before it runs. With the
 * summary radio off, rows are inserted straight under each source line. With it on, amounts are
 * added into DE tables and then appended as rows.
 */
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.DbDatas;
using BeldeDor.WPF.ZaoJia.Models.GcDatas;
using BeldeDor.WPF.ZaoJia.Models.UndoRedos;
using BeldeDor.WPF.ZaoJia.Views;
using BeldeDor.WPF.ZaoJia.Views.Dropdowns;
using BeldeDor.WPF.ZaoJia.Views.Sptcl;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    /// <summary>
    /// View model tied to one EquipmentSpecWindow. The constructor hooks every handler onto that
    /// window's controls, so one instance serves only the window passed in.
    /// </summary>
    public class frmTongYIJSYQBWViewModel : ModelBase
    {
        /// <summary>
        /// The window whose controls are read and written here. Through its gongchengView the code
        /// also reaches the project line lists, the undo stack and the recalculation entry point.
        /// </summary>
        private EquipmentSpecWindow _frmTongYIJSYQBW;
        /// <summary>
        /// StrDekid is fixed in the constructor and used for the YouQiMx and BaoWenMx lookups, the
        /// summary reset and the appended rows. The other strings hold item codes chosen in
        /// BtnOK_Click and read in JiSuanOneYQBW, where an empty string makes that category be
        /// skipped.
        /// </summary>
        string StrDekid, StrChuXiuLX, StrDiQiLX, StrMianQiLX, StrBHCMQLX, StrDiQiSL, StrMianQiSL, StrBHCMQSL, StrBWCLX, StrDEBH;
        /// <summary>
        /// ILongBWHD is the thickness taken from PipeThicknessBox as a whole number. It feeds the
        /// insulation, outer-layer and finish formulas, and it is 0 when no pipe type is chosen.
        /// </summary>
        private int ILongYSSX, ILongBWHD;
        /// <summary>
        /// Set only when UnitCheck is ticked and the typed diameter is above 0. JiSuanOneYQBW reads
        /// it under the same tick, so it always holds a checked value when used.
        /// </summary>
        private decimal DblLGiaoZXS;
        private ObservableCollection<DropdownItem> _ZhysItems;
        /// <summary>
        /// Set by Dg_zhys_BeginningEdit and cleared by Dg_zhys_CellEditEnded, which ties each edit
        /// end to a begin that went through the range checks.
        /// </summary>
        bool FirstEdit = false;
        /// <summary>
        /// The DE key passed in becomes StrDekid, and the window's events are wired here. Nothing
        /// is filled until the window raises Loaded.
        /// </summary>
        public frmTongYIJSYQBWViewModel(EquipmentSpecWindow _yqbw, string _DEKid)
        {
            _frmTongYIJSYQBW = _yqbw;
            StrDekid = _DEKid;
            // Assigned through the property, so listeners get a change notice. FillZhysItems later
            // clears and refills this same collection rather than replacing it.
            ZhysItems = new ObservableCollection<DropdownItem>();

            // Row-range selection lets a drag select whole rows. CmdClear and CmdZDTX work on the
            // ticks, not on the selection.
            _frmTongYIJSYQBW.ItemGrid.SetFgDefault(C1.WPF.FlexGrid.SelectionMode.RowRange);

            // The grid and the combos are filled in the Loaded handler. Until then ZhysItems is
            // empty and the combos have no entries.
            _frmTongYIJSYQBW.Loaded += _frmTongYIJSYQBW_Loaded;
            _frmTongYIJSYQBW.AutoFillButton.Click += CmdZDTX_Click;
            _frmTongYIJSYQBW.CmdClear.Click += CmdClear_Click;
            _frmTongYIJSYQBW.btnCancel.Click += BtnCancel_Click;
            _frmTongYIJSYQBW.btnOK.Click += BtnOK_Click;

            _frmTongYIJSYQBW.ItemGrid.CellFactory = new SptclCellFactory("编码", 1);

            // The two edit handlers share FirstEdit, so an edit end is acted on only after
            // BeginningEdit ran for an in-range cell.
            _frmTongYIJSYQBW.ItemGrid.BeginningEdit += Dg_zhys_BeginningEdit;
            _frmTongYIJSYQBW.ItemGrid.CellEditEnded += Dg_zhys_CellEditEnded;
        }

        /// <summary>
        /// Runs after a grid edit ends and may fill TxtWaiJing from the guard table for the ticked
        /// row being edited. Any exception ends it with no message.
        /// </summary>
        private void Dg_zhys_CellEditEnded(object sender, CellEditEventArgs e)
        {
            try
            {
                if (!FirstEdit)
                {
                    // Lets an edit end run only when BeginningEdit let one start; edits ended in
                    // other ways are cancelled.
                    e.Cancel = true;
                    return;
                }

                // Cleared at once, so the next edit end needs a fresh BeginningEdit before it does
                // anything.
                FirstEdit = false;

                // FillZhysItems selects row 0 whenever rows exist, so SelectedItem is normally set
                // by the time an edit ends.
                DropdownItem rowitem = _frmTongYIJSYQBW.ItemGrid.SelectedItem as DropdownItem;
                // For a checked pipeline row, fills the diameter box from the first guard-table
                // entry whose GuanDaoDe matches the row's processed Bh and that needs paint or has
                // an insulation type. Rows not of the main type, or not at the top level, are left
                // alone.
                if (rowitem.IsSelected)
                {
                    if (rowitem.Data.Fbcch != 0) return;
                    if (rowitem.Data.Zybj != ((int)EZybj.Zzgc).ToString()) return;
                    // The DE key here comes from GetDekID for the row's Zybj, while BtnOK_Click
                    // and CmdZDTX_Click use StrDekid. The guard table read can therefore differ
                    // between these paths.
                    string DekID = _frmTongYIJSYQBW.gongchengView.vm.fbfx.vm.GetDekID(rowitem.Data.Zybj);
                    ObservableCollection<ZaoJia_De_YouQiBaoWen> YQList = new ObservableCollection<ZaoJia_De_YouQiBaoWen>(DbEntrance.getInstance().GetAllAzYouQiBw(DekID));
                    var temp = YQList.FirstOrDefault(h => h.GuanDaoDe == HardwareInfo.MingChengChuLi(rowitem.Data.Bh) && (h.NeedYouQi || h.BaoWenLx != ""));
                    if (temp == null)
                    {
                        return;
                    }
                    // The diameter goes into the text box that BtnOK_Click reads when UnitCheck is
                    // ticked. Example: a GuanDaoWJ of 108 shows as "108", and that value is then
                    // used for every ticked line.
                    _frmTongYIJSYQBW.TxtWaiJing.Text = temp.GuanDaoWJ.ToString();
                }
            }
            catch (Exception ex)
            {

            }
        }

        //权限进行编辑
        private void Dg_zhys_BeginningEdit(object a, CellEditEventArgs b)
        {
            // The sender is the grid itself. Rows and columns are checked against its counts
            // before any indexing.
            var v = a as C1.WPF.FlexGrid.C1FlexGrid;
            // A cell outside the grid's rows or columns leaves FirstEdit unchanged and does not
            // cancel the edit.
            if (b.Row < v.Rows.Count)
            {
                if (b.Row < 0) return;
                if (b.Column < v.Columns.Count)
                {
                    if (b.Column < 0) return;
                    // FirstEdit is set before the column test. It therefore becomes true for any
                    // in-range cell, including one whose edit is cancelled just below.
                    FirstEdit = true;
                    var boundProp = v.Columns[b.Column].BoundPropertyName;
                    // Only the column bound to widthCode can be edited; every other column stays
                    // read-only.
                    if (boundProp != "widthCode")
                    {
                        b.Cancel = true;
                        return;
                    }
                }
            }
        }

        //确  定
        private void BtnOK_Click(object a, RoutedEventArgs b)
        {
            // Becomes true once a new UndoRedoData is in place and false again just before it is
            // saved. The catch saves the undo step only while this is true.
            bool BolUndo = false;
            try
            {
                // Summary mode takes only the first end under each start point for multi-ended
                // lines, so the user is asked to confirm before anything is changed.
                if (_frmTongYIJSYQBW.LumpSumRadio.IsChecked == true)
                {
                    MessageBoxResult result = MessageBox.Show("对于多起点、多终点的导线，只计算起点下第一终点里的值！是否继续？", "分析", MessageBoxButton.YesNo, MessageBoxImage.Question);
                    if (result == MessageBoxResult.No)
                    {
                        return;
                    }
                }
                // Only when UnitCheck is ticked does the typed diameter take over. Otherwise each
                // line uses the diameter from its own guard-table row.
                if (_frmTongYIJSYQBW.UnitCheck.IsChecked == true)
                {
                    // A zero, negative or non-numeric diameter is turned away here, because every
                    // quantity below is proportional to it.
                    if (getDecimalFromString(_frmTongYIJSYQBW.TxtWaiJing.Text) <= 0)
                    {
                        MessageBox.Show("请输入正确的波纹管直径！", "分析", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        return;
                    }
                    // The text is parsed a second time here, giving the same value the check above
                    // accepted, for example "108" becomes 108.
                    DblLGiaoZXS = getDecimalFromString(_frmTongYIJSYQBW.TxtWaiJing.Text);
                }
                // Wait cursor for the whole run. Both the success path and the catch set it back
                // to Arrow.
                _frmTongYIJSYQBW.Cursor = Cursors.Wait;
                // Paint and finish item lookups by YqLx use this list, read once for StrDekid
                // before any row changes.
                ObservableCollection<ZaoJia_De_YouQiMX> YQList = new ObservableCollection<ZaoJia_De_YouQiMX>(DbEntrance.getInstance().GetAllAzYouQiMx(StrDekid));
                // The list entries use a full-width colon and are turned into the ASCII form used
                // as item code and YongChu key. Example: "1：2.0" gives "1:2.0", which is then
                // appended to Tzz when rows are made. The 自动退型 entry falls to default and gives
                // "".
                switch (_frmTongYIJSYQBW.CmboChuXiu.SelectedItem.ToString())
                {
                    case "1：1.4":
                        StrChuXiuLX = "1:1.4";
                        break;
                    case "1：2.0":
                        StrChuXiuLX = "1:2.0";
                        break;
                    case "1：3.0":
                        StrChuXiuLX = "1:3.0";
                        break;
                    default:
                        StrChuXiuLX = "";
                        break;
                }
                // When the lookup finds no match, the old StrDiQiLX/StrDiQiSL values stay as they
                // were rather than being cleared. The same holds for the two sections below.
                if (_frmTongYIJSYQBW.CmboDiQiLX.SelectedItem.ToString() != "")
                {
                    // The first entry whose YqLx equals the chosen text wins. YqBh1 is its first
                    // item code and YqBh2 its second.
                    var Diqi = YQList.FirstOrDefault(h => h.YqLx == _frmTongYIJSYQBW.CmboDiQiLX.SelectedItem.ToString());
                    if (Diqi != null)
                    {
                        StrDiQiLX = Diqi.YqBh1;
                        // The second item code is used only for the rectangular choice. With 圆形
                        // it is cleared.
                        if (_frmTongYIJSYQBW.CmboDiQiSL.SelectedItem.ToString() == "矩形")
                        {
                            StrDiQiSL = Diqi.YqBh2;
                        }
                        else
                        {
                            StrDiQiSL = "";
                        }
                    }
                }
                else
                {
                    StrDiQiLX = "";
                    StrDiQiSL = "";
                }
                // This test reads the combo's Text, while the base-coat test above reads
                // SelectedItem. The lookup below still uses SelectedItem.
                if (_frmTongYIJSYQBW.CmboMianQiLX.Text != "")
                {
                    var Mianqi = YQList.FirstOrDefault(h => h.YqLx == _frmTongYIJSYQBW.CmboMianQiLX.SelectedItem.ToString());
                    if (Mianqi != null)
                    {
                        StrMianQiLX = Mianqi.YqBh1;
                        if (_frmTongYIJSYQBW.CmboMianQiSL.SelectedItem.ToString() == "矩形")
                        {
                            StrMianQiSL = Mianqi.YqBh2;
                        }
                        else
                        {
                            StrMianQiSL = "";
                        }
                    }
                }
                else
                {
                    StrMianQiLX = "";
                    StrMianQiSL = "";
                }
                // Finish items follow the same rules as the two paint groups, with their own type
                // and count combos.
                if (_frmTongYIJSYQBW.InsulationFinishTypeCombo.Text != "")
                {
                    var BHCI = YQList.FirstOrDefault(h => h.YqLx == _frmTongYIJSYQBW.InsulationFinishTypeCombo.SelectedItem.ToString());
                    if (BHCI != null)
                    {
                        StrBHCMQLX = BHCI.YqBh1;
                        if (_frmTongYIJSYQBW.InsulationFinishCountCombo.SelectedItem.ToString() == "矩形")
                        {
                            StrBHCMQSL = BHCI.YqBh2;
                        }
                        else
                        {
                            StrBHCMQSL = "";
                        }
                    }
                }
                else
                {
                    StrBHCMQLX = "";
                    StrBHCMQSL = "";
                }
                //波纹管填写
                if (_frmTongYIJSYQBW.PipeTypeCombo.Text != "")
                {
                    // A thickness that is not a whole number parses to 0. Example: "50" gives 50,
                    // while "50.5" or "" gives 0.
                    ILongBWHD = getIntFromString(_frmTongYIJSYQBW.PipeThicknessBox.Text);
                    // The pipe-cover type is matched later against BaoWenLx of BaoWenMx rows that
                    // have a diameter.
                    StrBWCLX = _frmTongYIJSYQBW.PipeTypeCombo.Text;
                }
                else
                {
                    StrBWCLX = "";
                    ILongBWHD = 0;
                }
                // Read once here for the layer-type lookup below. In summary mode it is read again
                // after the loop.
                ObservableCollection<ZaoJia_De_BaoWenMx> BWList = new ObservableCollection<ZaoJia_De_BaoWenMx>(DbEntrance.getInstance().GetAllAzBaoWenMx(StrDekid));
                
                if (_frmTongYIJSYQBW.PipeTypeCombo.Text != "")
                {
                    ILongYSSX = 0;
                    // The layer-type code is taken from a zero-diameter row, which is the same set
                    // that fills InsulationTypeCombo at load time.
                    var BaowenJin = BWList.FirstOrDefault(h => h.ZhiJing == 0 && h.BaoWenLx == _frmTongYIJSYQBW.InsulationTypeCombo.SelectedItem.ToString());
                    if (BaowenJin != null)
                    {
                        // With no match StrDEBH keeps its earlier value. Loaded sets it to "", so
                        // the first run falls back to empty.
                        StrDEBH = BaowenJin.Debh;
                    }
                }
                else
                {
                    StrDEBH = "";
                    ILongYSSX = 0;
                }
                // The last choices are saved only for enabled groups, so the next Loaded can
                // restore them from last_BWGYSet.ini.
                if (_frmTongYIJSYQBW.CmboChuXiu.IsEnabled)
                {
                    // Each write goes to section LiuGong of last_BWGYSet.ini, under the key names
                    // that Loaded reads back.
                    RWIniHelper.WriteValue("LiuGong", "ChuXiu", _frmTongYIJSYQBW.CmboChuXiu.SelectedItem.ToString(),
                        DirHelper.RootDir + @"\Config\last_BWGYSet.ini");
                    RWIniHelper.WriteValue("LiuGong", "DaoDiQiLX", _frmTongYIJSYQBW.CmboDiQiLX.SelectedItem.ToString(),
                        DirHelper.RootDir + @"\Config\last_BWGYSet.ini");
                    RWIniHelper.WriteValue("LiuGong", "DaoDiQiSL", _frmTongYIJSYQBW.CmboDiQiSL.SelectedItem.ToString(),
                        DirHelper.RootDir + @"\Config\last_BWGYSet.ini");
                    RWIniHelper.WriteValue("LiuGong", "DaoMianQiLX", _frmTongYIJSYQBW.CmboMianQiLX.SelectedItem.ToString(),
                        DirHelper.RootDir + @"\Config\last_BWGYSet.ini");
                    RWIniHelper.WriteValue("LiuGong", "DaoMianQiSL", _frmTongYIJSYQBW.CmboMianQiSL.SelectedItem.ToString(),
                        DirHelper.RootDir + @"\Config\last_BWGYSet.ini");
                }
                if (_frmTongYIJSYQBW.InsulationFinishTypeCombo.IsEnabled)
                {
                    RWIniHelper.WriteValue("LiuGong", "BuHeChengLiQiLX", _frmTongYIJSYQBW.InsulationFinishTypeCombo.SelectedItem.ToString(),
                        DirHelper.RootDir + @"\Config\last_BWGYSet.ini");
                    RWIniHelper.WriteValue("LiuGong", "BuHeChengLiuQiSL", _frmTongYIJSYQBW.InsulationFinishCountCombo.SelectedItem.ToString(),
                        DirHelper.RootDir + @"\Config\last_BWGYSet.ini");

                }
                // The pipe-cover choices go to a separate section, LiuGongBWG, with the thickness
                // stored as the raw text of the box.
                if (_frmTongYIJSYQBW.PipeTypeCombo.IsEnabled)
                {
                    RWIniHelper.WriteValue("LiuGongBWG", "BWGCESELX", _frmTongYIJSYQBW.PipeTypeCombo.SelectedItem.ToString(),
                        DirHelper.RootDir + @"\Config\last_BWGYSet.ini");
                    RWIniHelper.WriteValue("LiuGongBWG", "BWGCESE", _frmTongYIJSYQBW.PipeThicknessBox.Text,
                        DirHelper.RootDir + @"\Config\last_BWGYSet.ini");
                    RWIniHelper.WriteValue("LiuGongBWG", "BWGCESELX1", _frmTongYIJSYQBW.InsulationTypeCombo.SelectedItem.ToString(),
                        DirHelper.RootDir + @"\Config\last_BWGYSet.ini");
                }
                // Summary mode zeroes the work tables first, so totals from an earlier run do not
                // pile up with this one.
                if (_frmTongYIJSYQBW.LumpSumRadio.IsChecked == true)
                {
                    // Both resets use StrDekid. The per-line summary updates in JiSuanOneYQBW use
                    // the DE key found from the line's Zybj.
                    DbEntrance.getInstance().SetSqlUpdate(StrDekid, "UPDATE ZaoJia_De_GuanDao SET GuanDaoWJ=0 ");
                    DbEntrance.getInstance().SetSqlUpdate(StrDekid, "UPDATE ZaoJia_De_BaoWenMx SET Sl=0");
                }
                // A fresh undo record is started before any rows change, so the whole run can be
                // undone as one step at SaveNewState.
                _frmTongYIJSYQBW.gongchengView.vm.fbfx.vm.cmd = new UndoRedoData();
                BolUndo = true;

                // Every item is visited, but only ticked ones are worked out. Rows inserted by
                // JiSuanOneYQBW go into the project list, not into ZhysItems, so this loop's count
                // stays fixed.
                for (int i = 0; i < ZhysItems.Count; i++)
                {
                    // The window stays disabled while the rows are made; only the end of the
                    // method or the catch turns it back on.
                    _frmTongYIJSYQBW.IsEnabled = false;

                    if (ZhysItems[i].IsSelected)
                    {
                        // The Ysid is passed rather than a position. JiSuanOneYQBW finds the line
                        // again by Ysid, which still works after earlier lines had rows inserted
                        // under them.
                        int Tempysid = ZhysItems[i].Data.Ysid;
                        // The summary flag is read once per line from the radio button, which
                        // cannot change while the window is disabled.
                        JiSuanOneYQBW(Tempysid, _frmTongYIJSYQBW.LumpSumRadio.IsChecked == true);
                    }
                }
                //计算完毕写入数据库
                if (_frmTongYIJSYQBW.LumpSumRadio.IsChecked == true)
                {
                    // These are the Sl1/Sl2 totals read again after the loop. Rows are
                    // added only for nonzero amounts, one per item code.
                    YQList = new ObservableCollection<ZaoJia_De_YouQiMX>(DbEntrance.getInstance().GetAllAzYouQiMx(StrDekid));
                    BWList = new ObservableCollection<ZaoJia_De_BaoWenMx>(DbEntrance.getInstance().GetAllAzBaoWenMx(StrDekid));
                    // Only entries with a nonzero Sl1 or Sl2 are kept, so untouched items add no
                    // rows.
                    var YongQiTemp = YQList.Where(h => h.Sl1 != 0 || h.Sl2 != 0).ToList();
                    if (YongQiTemp.Any())
                    {
                        for (int i = 0; i < YongQiTemp.Count; i++)
                        {
                            if (YongQiTemp[i].Sl1 != 0)
                            {
                                // Each call appends one row at the end of the line list with the
                                // amount rounded to 2 places.
                                InsertYouQiBaoWen(YongQiTemp[i].YqBh1, StrDekid, YongQiTemp[i].Sl1);
                            }
                            if (YongQiTemp[i].Sl2 != 0)
                            {
                                InsertYouQiBaoWen(YongQiTemp[i].YqBh2, StrDekid, YongQiTemp[i].Sl2);
                            }
                        }
                    }

                    var BaoweiTemp = BWList.Where(h => h.Sl != 0).ToList();

                    if (BaoweiTemp.Any())
                    {
                        for (int i = 0; i < BaoweiTemp.Count; i++)
                        {
                            // Insulation totals are appended the same way, with Debh as item code
                            // and Sl as amount.
                            InsertYouQiBaoWen(BaoweiTemp[i].Debh, StrDekid, BaoweiTemp[i].Sl);
                        }
                    }
                }
                // Sets the recalculation flag and recomputes the whole project before the undo
                // state is saved, so the undo snapshot holds the totals after recalculation.
                _frmTongYIJSYQBW.gongchengView.vm.Dwgc_property.dwgc_data.gDicIsCal = true;
                // The recalculation runs over the whole project identified by GcGuid, not only
                // over the rows added here.
                _frmTongYIJSYQBW.gongchengView.vm.xmProject_Data.cal.CalAll(_frmTongYIJSYQBW.gongchengView.vm.Dwgc_property.GcGuid, false, true);
                // The undo step is saved once; a failure while saving it is not retried in the catch.
                BolUndo = false;
                _frmTongYIJSYQBW.gongchengView.vm.fbfx.vm.cmd.SaveNewState();
                // The step is stored on the undo stack under the label 计算柳壳, the same label the
                // catch uses.
                _frmTongYIJSYQBW.gongchengView.vm.Dwgc_property.ur.InsertInUnDoRedo(_frmTongYIJSYQBW.gongchengView.vm.fbfx.vm.cmd, "计算柳壳", "");
                _frmTongYIJSYQBW.Cursor = Cursors.Arrow;
                _frmTongYIJSYQBW.IsEnabled = true;
                // Shown only when the whole run, recalculation and undo save included, got through
                // without an exception.
                MessageBox.Show("计算完毕！", "分析", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            catch (Exception ex)
            {
                // Any failure is shown, and the cursor and enabled state are put back.
                // Rows already inserted stay in place and are kept as one undo step.
                if (BolUndo)
                {
                    // Because BolUndo is cleared just before the normal save, a failure during
                    // that save does not lead to a second save here.
                    _frmTongYIJSYQBW.gongchengView.vm.fbfx.vm.cmd.SaveNewState();
                    _frmTongYIJSYQBW.gongchengView.vm.Dwgc_property.ur.InsertInUnDoRedo(_frmTongYIJSYQBW.gongchengView.vm.fbfx.vm.cmd, "计算柳壳", "");
                }
                _frmTongYIJSYQBW.Cursor = Cursors.Arrow;
                _frmTongYIJSYQBW.IsEnabled = true;
                MessageBox.Show(ex.Message, "分析", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }


        /// <summary>
        /// Items shown in the grid, one per line of the project list. The setter compares
        /// references, so assigning the same collection again raises no change notice.
        /// </summary>
        public ObservableCollection<DropdownItem> ZhysItems
        {
            get => _ZhysItems;
            set
            {
                if (!ReferenceEquals(_ZhysItems, value))
                {
                    _ZhysItems = value;
                    OnPropertyChanged(nameof(ZhysItems));
                }
            }
        }
        //取消
        private void BtnCancel_Click(object a, RoutedEventArgs b)
        {
            // Closes without changing anything. Choices made since Loaded are not written to the
            // ini file.
            _frmTongYIJSYQBW.Close();
        }
        //清除
        private void CmdClear_Click(object a, RoutedEventArgs b)
        {
            // Only the ticks are cleared; the project lines and the combo choices are left as they
            // are.
            foreach (var item in ZhysItems)
            {
                item.IsSelected = false;
            }
        }
        //自动添选
        private void CmdZDTX_Click(object a, RoutedEventArgs b)
        {
            // The guard table is read once for StrDekid and reused for every row.
            ObservableCollection<ZaoJia_De_YouQiBaoWen> YQList = new ObservableCollection<ZaoJia_De_YouQiBaoWen>(DbEntrance.getInstance().GetAllAzYouQiBw(StrDekid));
            for (int i = 0; i < ZhysItems.Count; i++)
            {
                // Only rows whose Zybj equals EZybj.Zzgc as text are looked at, the same test
                // JiSuanOneYQBW makes.
                if (ZhysItems[i].Data.Zybj == ((int)EZybj.Zzgc).ToString())
                {
                    // Auto-select checks only the main-type rows that have a guard-table entry.
                    // Rows of other types keep their current tick.
                    var temp = YQList.FirstOrDefault(h => h.GuanDaoDe == HardwareInfo.MingChengChuLi(ZhysItems[i].Data.Bh));
                    if (temp == null)
                    {
                        ZhysItems[i].IsSelected = false;
                    }
                    else
                    {
                        ZhysItems[i].IsSelected = true;
                    }
                }
            }
        }

        /// <summary>
        /// Fills the grid, resets the code fields, builds every combo list from the DE tables and
        /// restores the last saved choices. An exception stops it partway with no message, which
        /// can leave some combos unfilled.
        /// </summary>
        private void _frmTongYIJSYQBW_Loaded(object a, RoutedEventArgs b)
        {
            try
            {
                // The grid is filled first, so the rows are present even if a later step fails.
                FillZhysItems();
                // Every code and thickness field starts as "" or 0. JiSuanOneYQBW reads those
                // values as "skip this category" until BtnOK_Click sets them.
                StrChuXiuLX = "";
                StrDiQiLX = "";
                StrDiQiSL = "";
                StrMianQiLX = "";
                StrMianQiSL = "";
                StrBHCMQLX = "";
                StrBHCMQSL = "";
                StrBWCLX = "";
                ILongBWHD = 0;
                StrDEBH = "";
                ILongYSSX = 0;
                // Both lists come from StrDekid. They feed the paint, finish, pipe-cover and
                // layer-type combos below.
                ObservableCollection<ZaoJia_De_YouQiMX> YQList = new ObservableCollection<ZaoJia_De_YouQiMX>(DbEntrance.getInstance().GetAllAzYouQiMx(StrDekid));
                ObservableCollection<ZaoJia_De_BaoWenMx> BWList = new ObservableCollection<ZaoJia_De_BaoWenMx>(DbEntrance.getInstance().GetAllAzBaoWenMx(StrDekid));
                // Zero-diameter rows give the layer types. Rows with a diameter give the
                // pipe-cover types.
                var YQ = BWList.Where(h => h.ZhiJing == 0).Select(h => h.BaoWenLx).Distinct().ToList();
                var BWC = BWList.Where(h => h.ZhiJing > 0).Select(h => h.BaoWenLx).Distinct().ToList();

                _frmTongYIJSYQBW.Label1.IsEnabled = true;
                _frmTongYIJSYQBW.CmboChuXiu.IsEnabled = true;
                // The first entry is the default selection. It matches no case in BtnOK_Click, so
                // by default no rust item is added.
                _frmTongYIJSYQBW.CmboChuXiu.Items.Clear();
                _frmTongYIJSYQBW.CmboChuXiu.Items.Add("自动退型");
                _frmTongYIJSYQBW.CmboChuXiu.Items.Add("1：1.4");
                _frmTongYIJSYQBW.CmboChuXiu.Items.Add("1：2.0");
                _frmTongYIJSYQBW.CmboChuXiu.Items.Add("1：3.0");
                _frmTongYIJSYQBW.CmboChuXiu.SelectedItem = "自动退型";
                string LastChuXiu = RWIniHelper.ReadValue("LiuGong", "ChuXiu",
                    DirHelper.RootDir + @"\Config\last_BWGYSet.ini");
                // A saved value that is not in the list is still shown as text, and the switch in
                // BtnOK then maps it to "", which means no rust-removal item.
                _frmTongYIJSYQBW.CmboChuXiu.Text = LastChuXiu;
                _frmTongYIJSYQBW.CmboDiQiLX.Items.Clear();
                _frmTongYIJSYQBW.CmboMianQiLX.Items.Clear();
                _frmTongYIJSYQBW.InsulationFinishTypeCombo.Items.Clear();
                // A blank first entry lets the user choose no item for the group, which
                // BtnOK_Click turns into empty codes.
                _frmTongYIJSYQBW.CmboDiQiLX.Items.Add("");
                _frmTongYIJSYQBW.CmboMianQiLX.Items.Add("");
                _frmTongYIJSYQBW.InsulationFinishTypeCombo.Items.Add("");
                _frmTongYIJSYQBW.CmboDiQiLX.SelectedItem = "";
                _frmTongYIJSYQBW.CmboMianQiLX.SelectedItem = "";
                _frmTongYIJSYQBW.InsulationFinishTypeCombo.SelectedItem = "";
                _frmTongYIJSYQBW.CmboDiQiSL.Items.Clear();
                _frmTongYIJSYQBW.CmboDiQiSL.Items.Add("圆形");
                _frmTongYIJSYQBW.CmboDiQiSL.Items.Add("矩形");
                _frmTongYIJSYQBW.CmboMianQiSL.Items.Clear();
                _frmTongYIJSYQBW.CmboMianQiSL.Items.Add("圆形");
                _frmTongYIJSYQBW.CmboMianQiSL.Items.Add("矩形");
                _frmTongYIJSYQBW.InsulationFinishCountCombo.Items.Clear();
                _frmTongYIJSYQBW.InsulationFinishCountCombo.Items.Add("圆形");
                _frmTongYIJSYQBW.InsulationFinishCountCombo.Items.Add("矩形");
                // 矩形 is the default count choice, so by default both item codes of a chosen paint
                // or finish are used.
                _frmTongYIJSYQBW.CmboDiQiSL.SelectedItem = "矩形";
                _frmTongYIJSYQBW.CmboMianQiSL.SelectedItem = "矩形";
                _frmTongYIJSYQBW.InsulationFinishCountCombo.SelectedItem = "矩形";
                _frmTongYIJSYQBW.Label2.IsEnabled = true;
                _frmTongYIJSYQBW.CmboDiQiLX.IsEnabled = true;
                _frmTongYIJSYQBW.Label3.IsEnabled = true;
                _frmTongYIJSYQBW.CmboDiQiSL.IsEnabled = true;
                _frmTongYIJSYQBW.Label4.IsEnabled = true;
                _frmTongYIJSYQBW.CmboMianQiLX.IsEnabled = true;
                _frmTongYIJSYQBW.Label5.IsEnabled = true;
                _frmTongYIJSYQBW.CmboMianQiSL.IsEnabled = true;
                _frmTongYIJSYQBW.Label6.IsEnabled = true;
                _frmTongYIJSYQBW.InsulationFinishTypeCombo.IsEnabled = true;
                _frmTongYIJSYQBW.Label7.IsEnabled = true;
                _frmTongYIJSYQBW.InsulationFinishCountCombo.IsEnabled = true;
                // Each YouQiMx row adds its YqLx once, so a YqLx appearing on several rows shows
                // up several times in the list.
                if (YQList.Count > 0)
                {
                    for (int i = 0; i < YQList.Count; i++)
                    {
                        // Items whose use is 注油 go into both paint lists. All others go into the
                        // finish list. A null YongChu counts as non-oil.
                        if ((YQList[i].YongChu ?? "") == "注油")
                        {
                            _frmTongYIJSYQBW.CmboDiQiLX.Items.Add(YQList[i].YqLx);
                            _frmTongYIJSYQBW.CmboMianQiLX.Items.Add(YQList[i].YqLx);
                        }
                        else
                        {
                            _frmTongYIJSYQBW.InsulationFinishTypeCombo.Items.Add(YQList[i].YqLx);
                        }
                    }
                }
                // The saved choices are set only after the lists are filled. Setting SelectedItem
                // earlier would find no matching entry.
                var LastDqLx = RWIniHelper.ReadValue("LiuGong", "DaoDiQiLX", DirHelper.RootDir + @"\Config\last_BWGYSet.ini");
                _frmTongYIJSYQBW.CmboDiQiLX.SelectedItem = LastDqLx;
                var LastDqSl = RWIniHelper.ReadValue("LiuGong", "DaoDiQiSL",
                    DirHelper.RootDir + @"\Config\last_BWGYSet.ini");
                _frmTongYIJSYQBW.CmboDiQiSL.SelectedItem = LastDqSl;
                var LastMqLx = RWIniHelper.ReadValue("LiuGong", "DaoMianQiLX", DirHelper.RootDir + @"\Config\last_BWGYSet.ini");
                _frmTongYIJSYQBW.CmboMianQiLX.SelectedItem = LastMqLx;
                var LastMqSl = RWIniHelper.ReadValue("LiuGong", "DaoMianQiSL",
                    DirHelper.RootDir + @"\Config\last_BWGYSet.ini");
                _frmTongYIJSYQBW.CmboMianQiSL.SelectedItem = LastMqSl;
                var LastBhcLx = RWIniHelper.ReadValue("LiuGong", "BuHeChengLiQiLX",
                    DirHelper.RootDir + @"\Config\last_BWGYSet.ini");
                _frmTongYIJSYQBW.InsulationFinishTypeCombo.SelectedItem = LastBhcLx;
                var LastBhcSl = RWIniHelper.ReadValue("LiuGong", "BuHeChengLiuQiSL",
                    DirHelper.RootDir + @"\Config\last_BWGYSet.ini");
                _frmTongYIJSYQBW.InsulationFinishCountCombo.SelectedItem = LastBhcSl;
                // The pipe-cover and layer-type combos also start with a blank entry, which turns
                // off both insulation blocks in JiSuanOneYQBW.
                _frmTongYIJSYQBW.PipeTypeCombo.Items.Clear();
                _frmTongYIJSYQBW.InsulationTypeCombo.Items.Clear();
                _frmTongYIJSYQBW.PipeTypeCombo.Items.Add("");
                _frmTongYIJSYQBW.InsulationTypeCombo.Items.Add("");
                _frmTongYIJSYQBW.PipeTypeCombo.SelectedItem = "";
                _frmTongYIJSYQBW.InsulationTypeCombo.SelectedItem = "";
                // The default thickness of "0" is replaced by the saved text a few lines below.
                _frmTongYIJSYQBW.PipeThicknessBox.Text = "0";
                _frmTongYIJSYQBW.InsulationThicknessBox.Text = "3";
                _frmTongYIJSYQBW.Label8.IsEnabled = true;
                _frmTongYIJSYQBW.PipeTypeCombo.IsEnabled = true;
                _frmTongYIJSYQBW.Label9.IsEnabled = true;
                _frmTongYIJSYQBW.PipeThicknessBox.IsEnabled = true;
                _frmTongYIJSYQBW.Label10.IsEnabled = true;
                _frmTongYIJSYQBW.Label11.IsEnabled = true;
                _frmTongYIJSYQBW.InsulationTypeCombo.IsEnabled = true;
                // Pipe-cover types are the distinct BaoWenLx values of rows with a diameter above
                // 0, in the order they first appear.
                if (BWC.Any())
                {
                    for (int i = 0; i < BWC.Count(); i++)
                    {
                        _frmTongYIJSYQBW.PipeTypeCombo.Items.Add(BWC[i]);
                    }
                }
                // Layer types are the distinct BaoWenLx values of zero-diameter rows, the set
                // BtnOK_Click searches for StrDEBH.
                if (YQ.Any())
                {
                    for (int i = 0; i < YQ.Count(); i++)
                    {
                        _frmTongYIJSYQBW.InsulationTypeCombo.Items.Add(YQ[i]);
                    }
                }
                var LastBWGCeSELX = RWIniHelper.ReadValue("LiuGongBWG", "BWGCESELX",
                    DirHelper.RootDir + @"\Config\last_BWGYSet.ini");
                _frmTongYIJSYQBW.PipeTypeCombo.SelectedItem = LastBWGCeSELX;
                var LastBWGCeSE = RWIniHelper.ReadValue("LiuGongBWG", "BWGCESE",
                    DirHelper.RootDir + @"\Config\last_BWGYSet.ini");
                // Whatever text was saved is shown unchanged. BtnOK_Click parses it as a whole
                // number, so non-numeric text counts as 0.
                _frmTongYIJSYQBW.PipeThicknessBox.Text = LastBWGCeSE;
                var LastBWGCeSELX1 = RWIniHelper.ReadValue("LiuGongBWG", "BWGCESELX1",
                    DirHelper.RootDir + @"\Config\last_BWGYSet.ini");
                _frmTongYIJSYQBW.InsulationTypeCombo.SelectedItem = LastBWGCeSELX1;
            }
            catch (Exception ex)
            {

            }
        }
        /// <summary>
        /// Adds, after one source line, one work item for each chosen category, with its quantity
        /// worked out from the pipe diameter and the layer thickness. When BolHBJS is true, it
        /// writes the amounts to GuanDaoWJ for the summary instead.
        /// </summary>
        public void JiSuanOneYQBW(int LngYSID, bool BolHBJS)
        {
            try
            {
                // The line is found by Ysid in the main list, and its position is the anchor after
                // which the new rows go.
                var qdtemp = _frmTongYIJSYQBW.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(h => h.Ysid == LngYSID);
                int index = _frmTongYIJSYQBW.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicFbfx.IndexOf(qdtemp);
                // Leaves out rows that are missing, rows below the top level, rows of other work
                // types, and rows whose DE table is not loaded.
                if (index < 0) return;
                if (qdtemp.Fbcch != 0) return;
                if (qdtemp.Zybj != ((int)EZybj.Zzgc).ToString()) return;
                decimal LngYSSL;//工程数量
                int LngYSID1;//原始数量ID
                int LngZhxs;
                decimal DblLGuanDaoD;
                decimal DblXS;
                string StrGuanDaoDEBH;
                // The DE entry is the first whose Zybj equals the line's. Its DekId picks the
                // guard table, and its Tzz prefixes every item code inserted below.
                var QuanBuDataList = GlobalZaoJia.gSet.DeData.DeList.FirstOrDefault(h => h.Zybj == qdtemp.Zybj);
                if (QuanBuDataList == null)
                {
                    return;
                }
                if (!GcDataArrange.IsDeFileExist(QuanBuDataList.DekId))
                {
                    return;
                }
                string  Dekid = QuanBuDataList.DekId;
                // Leaves a source line alone if any line in either list already points to it
                // through Ysid_Gl, so running the window again does not add the same attached
                // items twice.
                if (_frmTongYIJSYQBW.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicFbfx.Union(_frmTongYIJSYQBW.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicDjCsxm).Where(h => h.Ysid_Gl == LngYSID).Any()) return;
                // The processed Bh is the key matched against GuanDaoDe in the guard table.
                StrGuanDaoDEBH = HardwareInfo.MingChengChuLi(qdtemp.Bh);
                // Yssl is the source quantity that every coefficient below is multiplied by, and
                // Zhxs is the source line's factor.
                LngYSSL = qdtemp.Yssl;
                LngYSID1 = qdtemp.Ysid;
                LngZhxs = qdtemp.Zhxs;
                ObservableCollection<ZaoJia_De_YouQiBaoWen> YQList = new ObservableCollection<ZaoJia_De_YouQiBaoWen>(DbEntrance.getInstance().GetAllAzYouQiBw(Dekid));
                // Unlike the edit handler, this match does not require NeedYouQi or a BaoWenLx, so
                // any guard entry for the Bh counts.
                var temp = YQList.FirstOrDefault(h => h.GuanDaoDe == StrGuanDaoDEBH);
                if (temp == null)
                {
                    return;
                }
                // The diameter typed by the user overrides the diameter from the table for every
                // selected line.
                if (_frmTongYIJSYQBW.UnitCheck.IsChecked == true)
                {
                    DblLGuanDaoD = DblLGiaoZXS;
                }
                else
                {
                    DblLGuanDaoD = temp.GuanDaoWJ;
                }
                // An empty BaoWenLx on the guard entry turns off both insulation blocks below.
                string StrBWGG = temp.BaoWenLx;
                // The whole-number thickness is widened to decimal so it fits into the decimal
                // formulas with D.
                decimal DblBWGCheilie = ILongBWHD;
                if (StrChuXiuLX != "")
                {
                    if (!BolHBJS)
                    {
                        // Each new row goes straight after the previous one, so index has to be
                        // bumped before every insert. The rows end up under the source line in the
                        // order of the blocks below.
                        index = index + 1;
                        // A new record is made at the advanced index and then filled from the
                        // prefixed item code. The row is read back from the same position.
                        _frmTongYIJSYQBW.gongchengView.vm.fbfx.vm.XinZengJL_YSS(index, 0);
                        // The item code is Tzz followed by the chosen code. Example: Tzz "X" and
                        // StrChuXiuLX "1:1.4" give "X1:1.4".
                        _frmTongYIJSYQBW.gongchengView.vm.fbfx.vm.ShuaXinYSS(QuanBuDataList.Tzz + StrChuXiuLX, index, true);
                        CostItem3 ZhysImpTemp = _frmTongYIJSYQBW.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicFbfx[index];
                        // Coefficient per unit of the source line: π × outer diameter in metres,
                        // scaled by the source item's Zhxs over the new item's Zhxs. Example:
                        // diameter 108, both Zhxs 1 gives 3.1415926 × 0.108 = 0.3393 per unit of
                        // length.
                        DblXS = (decimal)3.1415926 * (DblLGuanDaoD / 1000) * LngZhxs / ZhysImpTemp.Zhxs;
                        // The quantity is rounded to 2 places before Yssl is taken from it, so
                        // Yssl is Cysl / Zhxs and may carry more places than Cysl.
                        ZhysImpTemp.Cysl = (LngYSSL * DblXS * ZhysImpTemp.Zhxs).Round(2);
                        ZhysImpTemp.Yssl = ZhysImpTemp.Cysl / ZhysImpTemp.Zhxs;
                        ZhysImpTemp.Gcljss = "";
                        // Ysid_Gl links the new row to its source. The check before these blocks
                        // relies on it to skip lines already handled.
                        ZhysImpTemp.Ysid_Gl = LngYSID1;
                        // Glxs keeps the unrounded coefficient, while Cysl holds the rounded
                        // quantity.
                        ZhysImpTemp.Glxs = DblXS;
                    }
                    else
                    {
                        // In summary mode the ratio to the new item's Zhxs is left out, since no
                        // row is created; the product with the source quantity is added straight
                        // to GuanDaoWJ.
                        DblXS = (decimal)3.1415926 * (DblLGuanDaoD / 1000) * LngZhxs;
                        // Quoted text goes through SqlText, which doubles single quotes. The
                        // decimal is put into the SQL through its default ToString, so the outcome
                        // rests on the current culture's decimal separator.
                        DbEntrance.getInstance().SetSqlUpdate(Dekid, "UPDATE ZaoJia_De_GuanDao SET GuanDaoWJ = GuanDaoWJ + " + (LngYSSL * DblXS).Round(2) + " WHERE YongChu='" + SqlText(StrChuXiuLX) + "'" + ";");
                    }
                }
                // Same two branches as the rust block, with StrDiQiLX as item code and as the
                // YongChu key in summary mode.
                if (StrDiQiLX != "")
                {
                    if (!BolHBJS)
                    {
                        index = index + 1;
                        _frmTongYIJSYQBW.gongchengView.vm.fbfx.vm.XinZengJL_YSS(index, 0);
                        _frmTongYIJSYQBW.gongchengView.vm.fbfx.vm.ShuaXinYSS(QuanBuDataList.Tzz + StrDiQiLX, index, true);
                        CostItem3 ZhysImpTemp = _frmTongYIJSYQBW.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicFbfx[index];
                        DblXS = (decimal)3.1415926 * (DblLGuanDaoD / 1000) * LngZhxs / ZhysImpTemp.Zhxs;
                        ZhysImpTemp.Cysl = (LngYSSL * DblXS * ZhysImpTemp.Zhxs).Round(2);
                        ZhysImpTemp.Yssl = ZhysImpTemp.Cysl / ZhysImpTemp.Zhxs;
                        ZhysImpTemp.Gcljss = "";
                        ZhysImpTemp.Ysid_Gl = LngYSID1;
                        ZhysImpTemp.Glxs = DblXS;
                    }
                    else
                    {
                        DblXS = (decimal)3.1415926 * (DblLGuanDaoD / 1000) * LngZhxs;
                        DbEntrance.getInstance().SetSqlUpdate(Dekid, "UPDATE ZaoJia_De_GuanDao SET GuanDaoWJ = GuanDaoWJ + " + (LngYSSL * DblXS).Round(2) + " WHERE YongChu='" + SqlText(StrDiQiLX) + "'" + ";");
                    }
                }
                // StrDiQiSL is non-empty only when 矩形 was chosen with a matching paint, so this
                // second base-coat item comes only with that choice.
                if (StrDiQiSL != "")
                {
                    if (!BolHBJS)
                    {
                        index = index + 1;
                        _frmTongYIJSYQBW.gongchengView.vm.fbfx.vm.XinZengJL_YSS(index, 0);
                        _frmTongYIJSYQBW.gongchengView.vm.fbfx.vm.ShuaXinYSS(QuanBuDataList.Tzz + StrDiQiSL, index, true);
                        CostItem3 ZhysImpTemp = _frmTongYIJSYQBW.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicFbfx[index];
                        DblXS = (decimal)3.1415926 * (DblLGuanDaoD / 1000) * LngZhxs / ZhysImpTemp.Zhxs;
                        ZhysImpTemp.Cysl = (LngYSSL * DblXS * ZhysImpTemp.Zhxs).Round(2);
                        ZhysImpTemp.Yssl = ZhysImpTemp.Cysl / ZhysImpTemp.Zhxs;
                        ZhysImpTemp.Gcljss = "";
                        ZhysImpTemp.Ysid_Gl = LngYSID1;
                        ZhysImpTemp.Glxs = DblXS;
                    }
                    else
                    {
                        DblXS = (decimal)3.1415926 * (DblLGuanDaoD / 1000) * LngZhxs;
                        DbEntrance.getInstance().SetSqlUpdate(Dekid, "UPDATE ZaoJia_De_GuanDao SET GuanDaoWJ = GuanDaoWJ + " + (LngYSSL * DblXS).Round(2) + " WHERE YongChu='" + SqlText(StrDiQiSL) + "'" + ";");
                    }
                }
                // Top-coat items use the same surface coefficient as the rust and base-coat items.
                if (StrMianQiLX != "")
                {
                    if (!BolHBJS)
                    {
                        index = index + 1;
                        _frmTongYIJSYQBW.gongchengView.vm.fbfx.vm.XinZengJL_YSS(index, 0);
                        _frmTongYIJSYQBW.gongchengView.vm.fbfx.vm.ShuaXinYSS(QuanBuDataList.Tzz + StrMianQiLX, index, true);
                        CostItem3 ZhysImpTemp = _frmTongYIJSYQBW.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicFbfx[index];
                        DblXS = (decimal)3.1415926 * (DblLGuanDaoD / 1000) * LngZhxs / ZhysImpTemp.Zhxs;
                        ZhysImpTemp.Cysl = (LngYSSL * DblXS * ZhysImpTemp.Zhxs).Round(2);
                        ZhysImpTemp.Yssl = ZhysImpTemp.Cysl / ZhysImpTemp.Zhxs;
                        ZhysImpTemp.Gcljss = "";
                        ZhysImpTemp.Ysid_Gl = LngYSID1;
                        ZhysImpTemp.Glxs = DblXS;
                    }
                    else
                    {
                        DblXS = (decimal)3.1415926 * (DblLGuanDaoD / 1000) * LngZhxs;
                        DbEntrance.getInstance().SetSqlUpdate(Dekid, "UPDATE ZaoJia_De_GuanDao SET GuanDaoWJ = GuanDaoWJ + " + (LngYSSL * DblXS).Round(2) + " WHERE YongChu='" + SqlText(StrMianQiLX) + "'" + ";");
                    }
                }
                // The second top-coat code follows the same 矩形 rule as the second base-coat code.
                if (StrMianQiSL != "")
                {
                    if (!BolHBJS)
                    {
                        index = index + 1;
                        _frmTongYIJSYQBW.gongchengView.vm.fbfx.vm.XinZengJL_YSS(index, 0);
                        _frmTongYIJSYQBW.gongchengView.vm.fbfx.vm.ShuaXinYSS(QuanBuDataList.Tzz + StrMianQiSL, index, true);
                        CostItem3 ZhysImpTemp = _frmTongYIJSYQBW.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicFbfx[index];
                        DblXS = (decimal)3.1415926 * (DblLGuanDaoD / 1000) * LngZhxs / ZhysImpTemp.Zhxs;
                        ZhysImpTemp.Cysl = (LngYSSL * DblXS * ZhysImpTemp.Zhxs).Round(2);
                        ZhysImpTemp.Yssl = ZhysImpTemp.Cysl / ZhysImpTemp.Zhxs;
                        ZhysImpTemp.Gcljss = "";
                        ZhysImpTemp.Ysid_Gl = LngYSID1;
                        ZhysImpTemp.Glxs = DblXS;
                    }
                    else
                    {
                        DblXS = (decimal)3.1415926 * (DblLGuanDaoD / 1000) * LngZhxs;
                        DbEntrance.getInstance().SetSqlUpdate(Dekid, "UPDATE ZaoJia_De_GuanDao SET GuanDaoWJ = GuanDaoWJ + " + (LngYSSL * DblXS).Round(2) + " WHERE YongChu='" + SqlText(StrMianQiSL) + "'" + ";");
                    }
                }
                // Both a chosen pipe-cover type and a BaoWenLx on the guard entry are needed
                // before BaoWenMx is searched.
                if (StrBWCLX != "" && StrBWGG != "")
                {
                    // Read per call, using the line's own DE key rather than StrDekid.
                    ObservableCollection<ZaoJia_De_BaoWenMx> BWList = new ObservableCollection<ZaoJia_De_BaoWenMx>(DbEntrance.getInstance().GetAllAzBaoWenMx(Dekid));
                    // The match wants an exact diameter taken from the guard-item's BaoWenLx as an
                    // integer, the chosen layer type, and a thickness inside HouDu1..HouDu2
                    // inclusive. A non-numeric BaoWenLx parses to 0 and only meets zero-diameter
                    // rows.
                    var BaoweiTemp = BWList.FirstOrDefault(h => h.ZhiJing == getIntFromString(StrBWGG) && h.BaoWenLx == StrBWCLX && h.HouDu1 <= DblBWGCheilie && h.HouDu2 >= DblBWGCheilie);
                    if (BaoweiTemp != null)
                    {
                        if (!BolHBJS)
                        {
                            index = index + 1;
                            _frmTongYIJSYQBW.gongchengView.vm.fbfx.vm.XinZengJL_YSS(index, 0);
                            _frmTongYIJSYQBW.gongchengView.vm.fbfx.vm.ShuaXinYSS(QuanBuDataList.Tzz + BaoweiTemp.Debh, index, true);
                            CostItem3 ZhysImpTemp = _frmTongYIJSYQBW.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicFbfx[index];
                            // Insulation volume per unit length: π × (D + 1.033δ) × 1.033δ, with D
                            // and δ in mm, each turned to metres. Example: D 108, δ 50 gives
                            // 3.1415926 × 0.15965 × 0.05165 ≈ 0.02591 per unit when both Zhxs are
                            // 1.
                            DblXS = (decimal)3.1415926 * (DblLGuanDaoD + (decimal)1.033 * DblBWGCheilie) / 1000 * ((decimal)1.033 * DblBWGCheilie) / 1000 * LngZhxs / ZhysImpTemp.Zhxs;
                            ZhysImpTemp.Cysl = (LngYSSL * DblXS * ZhysImpTemp.Zhxs).Round(2);
                            ZhysImpTemp.Yssl = ZhysImpTemp.Cysl / ZhysImpTemp.Zhxs;
                            ZhysImpTemp.Gcljss = "";
                            ZhysImpTemp.Ysid_Gl = LngYSID1;
                            ZhysImpTemp.Glxs = DblXS;
                        }
                        else
                        {
                            DblXS = (decimal)3.1415926 * (DblLGuanDaoD + (decimal)1.033 * DblBWGCheilie) / 1000 * ((decimal)1.033 * DblBWGCheilie) / 1000 * LngZhxs;
                            DbEntrance.getInstance().SetSqlUpdate(Dekid, "UPDATE ZaoJia_De_GuanDao SET GuanDaoWJ = GuanDaoWJ + " + (LngYSSL * DblXS).Round(2) + " WHERE YongChu='" + SqlText(BaoweiTemp.Debh) + "'" + ";");
                        }
                    }
                }
                // The layer item needs a code found in BtnOK_Click and a BaoWenLx on the guard
                // entry. Its thickness is the same value as DblBWGCheilie.
                if (StrDEBH != "" && StrBWGG != "")
                {
                    if (!BolHBJS)
                    {
                        index = index + 1;
                        _frmTongYIJSYQBW.gongchengView.vm.fbfx.vm.XinZengJL_YSS(index, 0);
                        _frmTongYIJSYQBW.gongchengView.vm.fbfx.vm.ShuaXinYSS(QuanBuDataList.Tzz + StrDEBH, index, true);
                        CostItem3 ZhysImpTemp = _frmTongYIJSYQBW.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicFbfx[index];
                        // Surface per unit length over the insulation, with allowances: π × (D +
                        // 2.1δ + 8.2) / 1000. Example: D 108, δ 50 gives 3.1415926 × 0.2212 ≈
                        // 0.6949.
                        DblXS = (decimal)3.1415926 * (DblLGuanDaoD + (decimal)2.1 * ILongBWHD + (decimal)8.2) / 1000 * LngZhxs / ZhysImpTemp.Zhxs;
                        ZhysImpTemp.Cysl = (LngYSSL * DblXS * ZhysImpTemp.Zhxs).Round(2);
                        ZhysImpTemp.Yssl = ZhysImpTemp.Cysl / ZhysImpTemp.Zhxs;
                        ZhysImpTemp.Gcljss = "";
                        ZhysImpTemp.Ysid_Gl = LngYSID1;
                        ZhysImpTemp.Glxs = DblXS;
                    }
                    else
                    {
                        // Summary form of the same coefficient without the Zhxs ratio. Example: D
                        // 108, thickness 0 gives 3.1415926 × 0.1162 ≈ 0.3651 per unit.
                        DblXS = (decimal)3.1415926 * (DblLGuanDaoD + (decimal)2.1 * ILongBWHD + (decimal)8.2) / 1000 * LngZhxs;
                        DbEntrance.getInstance().SetSqlUpdate(Dekid, "UPDATE ZaoJia_De_GuanDao SET GuanDaoWJ = GuanDaoWJ + " + (LngYSSL * DblXS).Round(2) + " WHERE YongChu='" + SqlText(StrDEBH) + "'" + ";");
                    }
                }
                // Finish items use the outer surface over the insulation. Example: D 108,
                // thickness 50 gives 3.1415926 × 0.208 ≈ 0.6535 per unit.
                if (StrBHCMQLX != "")
                {
                    if (!BolHBJS)
                    {
                        index = index + 1;
                        _frmTongYIJSYQBW.gongchengView.vm.fbfx.vm.XinZengJL_YSS(index, 0);
                        _frmTongYIJSYQBW.gongchengView.vm.fbfx.vm.ShuaXinYSS(QuanBuDataList.Tzz + StrBHCMQLX, index, true);
                        CostItem3 ZhysImpTemp = _frmTongYIJSYQBW.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicFbfx[index];
                        // Outer surface of the insulation: π × (D + 2δ) / 1000. With δ = 0 this
                        // comes down to the bare pipe surface.
                        DblXS = (decimal)3.1415926 * (DblLGuanDaoD + (decimal)2 * ILongBWHD) / 1000 * LngZhxs / ZhysImpTemp.Zhxs;
                        ZhysImpTemp.Cysl = (LngYSSL * DblXS * ZhysImpTemp.Zhxs).Round(2);
                        ZhysImpTemp.Yssl = ZhysImpTemp.Cysl / ZhysImpTemp.Zhxs;
                        ZhysImpTemp.Gcljss = "";
                        ZhysImpTemp.Ysid_Gl = LngYSID1;
                        ZhysImpTemp.Glxs = DblXS;
                    }
                    else
                    {
                        DblXS = (decimal)3.1415926 * (DblLGuanDaoD + (decimal)2 * ILongBWHD) / 1000 * LngZhxs;
                        DbEntrance.getInstance().SetSqlUpdate(Dekid, "UPDATE ZaoJia_De_GuanDao SET GuanDaoWJ = GuanDaoWJ + " + (LngYSSL * DblXS).Round(2) + " WHERE YongChu='" + SqlText(StrBHCMQLX) + "'" + ";");
                    }
                }
                // The second finish code uses the same coefficient as the first, so both rows get
                // equal quantities when their Zhxs match.
                if (StrBHCMQSL != "")
                {
                    if (!BolHBJS)
                    {
                        index = index + 1;
                        _frmTongYIJSYQBW.gongchengView.vm.fbfx.vm.XinZengJL_YSS(index, 0);
                        _frmTongYIJSYQBW.gongchengView.vm.fbfx.vm.ShuaXinYSS(QuanBuDataList.Tzz + StrBHCMQSL, index, true);
                        CostItem3 ZhysImpTemp = _frmTongYIJSYQBW.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicFbfx[index];
                        DblXS = (decimal)3.1415926 * (DblLGuanDaoD + (decimal)2 * ILongBWHD) / 1000 * LngZhxs / ZhysImpTemp.Zhxs;
                        ZhysImpTemp.Cysl = (LngYSSL * DblXS * ZhysImpTemp.Zhxs).Round(2);
                        ZhysImpTemp.Yssl = ZhysImpTemp.Cysl / ZhysImpTemp.Zhxs;
                        ZhysImpTemp.Gcljss = "";
                        ZhysImpTemp.Ysid_Gl = LngYSID1;
                        ZhysImpTemp.Glxs = DblXS;
                    }
                    else
                    {
                        DblXS = (decimal)3.1415926 * (DblLGuanDaoD + (decimal)2 * ILongBWHD) / 1000 * LngZhxs;
                        DbEntrance.getInstance().SetSqlUpdate(Dekid, "UPDATE ZaoJia_De_GuanDao SET GuanDaoWJ = GuanDaoWJ + " + (LngYSSL * DblXS).Round(2) + " WHERE YongChu='" + SqlText(StrBHCMQSL) + "'" + ";");
                    }
                }
            }
            catch (Exception ex)
            {

            }
        }
        //插入柔性波纹等
        public void InsertYouQiBaoWen(string StrDEBH, string Dekid, decimal DblCGGCL)
        {
            try
            {
                
                // The DE entry is matched on DekId directly, since the caller passes StrDekid.
                var QuanBuDataList = GlobalZaoJia.gSet.DeData.DeList.FirstOrDefault(h => h.DekId == Dekid);
                if (QuanBuDataList == null)
                {
                    MessageBox.Show("DE表无效！", "分析",
                        MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }
                if (!GcDataArrange.IsDeFileExist(QuanBuDataList.DekId))
                {
                    MessageBox.Show("DE表未导入：" + QuanBuDataList.DekMc + "，请手动修改工程数量！", "分析",
                        MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }
                // The new row is added at index Count, and after that add it sits at Count - 1.
                _frmTongYIJSYQBW.gongchengView.vm.fbfx.vm.XinZengJL_YSS(_frmTongYIJSYQBW.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicFbfx.Count, 0);
                _frmTongYIJSYQBW.gongchengView.vm.fbfx.vm.ShuaXinYSS(QuanBuDataList.Tzz + StrDEBH, _frmTongYIJSYQBW.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicFbfx.Count - 1, true);
                CostItem3 ZhysImpTemp1 = _frmTongYIJSYQBW.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicFbfx[_frmTongYIJSYQBW.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicFbfx.Count - 1];
                // Example: an amount of 12.3456 gives a Cysl of 12.35. With Zhxs 10, Yssl is then
                // 1.235.
                ZhysImpTemp1.Cysl = DblCGGCL.Round(2);
                ZhysImpTemp1.Yssl = ZhysImpTemp1.Cysl / ZhysImpTemp1.Zhxs;
                ZhysImpTemp1.Gcljss = "";
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Rebuilds the grid items, one unticked DropdownItem for each line of the main list, in
        /// list order.
        /// </summary>
        private void FillZhysItems()
        {
            try
            {
                if (ZhysItems != null)
                    ZhysItems.Clear();
                foreach (var item in _frmTongYIJSYQBW.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicFbfx)
                {
                    DropdownItem models = new DropdownItem
                    {
                        IsSelected = false,
                        Data = item
                    };

                    ZhysItems.Add(models);
                }

                // The grid is bound to ZhysItems every time. Ticks set later through IsSelected
                // are what BtnOK_Click and CmdClear_Click work on.
                _frmTongYIJSYQBW.ItemGrid.ItemsSource = ZhysItems;


                if (_frmTongYIJSYQBW.ItemGrid.Rows.Count > 0)
                {
                    // Starts with the first row and column 2 selected, so SelectedItem is set
                    // before any edit.
                    _frmTongYIJSYQBW.ItemGrid.Select(0, 2);
                }


                // Rows are sized to their content after binding, so long item text is shown in
                // full.
                _frmTongYIJSYQBW.ItemGrid.AutoSizeRows(_frmTongYIJSYQBW.ItemGrid.Rows);
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Used only for the YongChu value in the summary UPDATE statements of JiSuanOneYQBW.
        /// </summary>
        private static string SqlText(string a)
        {
            // Doubles single quotes so the text can go inside a SQL string literal. A null becomes
            // empty.
            return (a ?? "").Replace("'", "''");
        }

        /// <summary>
        /// Example: "12" gives 12, while "12.5", "abc" and null give 0.
        /// </summary>
        private int getIntFromString(string a)
        {
            try
            {
                int value = 0;
                // Text that does not parse gives 0, and callers treat 0 as "not given".
                int.TryParse(a, out value);
                return value;
            }
            catch (Exception ex)
            {
                return 0;
            }
        }

        /// <summary>
        /// Parses with the current culture. "108" gives 108, and "abc" or "" gives 0, which the
        /// diameter check in BtnOK_Click then turns away.
        /// </summary>
        private decimal getDecimalFromString(string a)
        {
            try
            {
                decimal value = 0;
                decimal.TryParse(a, out value);
                return value;
            }
            catch (Exception ex)
            {
                return 0;
            }
        }
    }
}
