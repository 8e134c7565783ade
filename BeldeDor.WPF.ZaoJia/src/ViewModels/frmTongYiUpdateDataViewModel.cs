/*
 * Drives a batch-editing window over unit projects. It lists the unit projects of the window's own
 * project plus any project files added later, and lets the user tick rows. It then applies one
 * numbered bulk edit to every ticked row, recalculates the row, refreshes any open view of it,
 * writes the data back and reports logged changes in a text file. Each row keeps a clone taken
 * when it is listed, and the restore button copies that clone back, so rows must be loaded through
 * ReadGc before any edit. ListXmtree, the change log _strmx and the _ispagechange flag are shared
 * by the bulk edit, restore and window-closing handlers.
 */
using ActiproSoftware.Windows.Extensions;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using BeldeDor.WPF.ZaoJia.Common.IO;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.OperateViews;
using BeldeDor.WPF.ZaoJia.Views;
using BeldeDor.WPF.ZaoJia.Views.Dropdowns;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public class frmTongYiUpdateDataViewModel : ModelBase
    {
        #region 属性

        /// <summary>
        /// The window whose controls, project (xmpro) and grid this view model drives; every
        /// handler is wired onto it in the constructor.
        /// </summary>
        private frmTongYiUpdateData _frmtyUpdate;

        private string _strds = "";

        private bool _isdatach = false;

        /// <summary>
        /// Set once a bulk edit or a restore has run; the Closing handler then asks for
        /// confirmation before letting the window close.
        /// </summary>
        private bool _ispagechange = false;

        /// <summary>
        /// Change log filled by WriteMx_1 during one bulk run; it is cleared at the start of each
        /// run and written to a text file only if something was appended.
        /// </summary>
        private StringBuilder _strmx = new StringBuilder();


        /// <summary>
        /// One row per unit project, holding the live unit, its owning project, a clone snapshot
        /// and the tick state that every bulk operation filters on.
        /// </summary>
        private ObservableCollection<ZaoJia_PropertyXz> _ListXmtree;
        public ObservableCollection<ZaoJia_PropertyXz> ListXmtree
        {
            get { return _ListXmtree; }
            set
            {
                if (this._ListXmtree != value)
                {
                    this._ListXmtree = value;
                    OnPropertyChanged("ListXmtree");
                }
            }
        }

        #endregion

        #region 构造函数

        /// <summary>
        /// Only wires buttons and window events; no rows are loaded here, they are filled when the
        /// window raises Loaded.
        /// </summary>
        public frmTongYiUpdateDataViewModel(frmTongYiUpdateData _frmtyupdate)
        {
            _strds = string.Empty;
            _isdatach = false;
            _ispagechange = false;
            _strmx = new StringBuilder();
            _frmtyUpdate = _frmtyupdate;

            ListXmtree = new ObservableCollection<ZaoJia_PropertyXz>();

            // Row-range selection lets several grid rows be highlighted at once, which PlSelectGc
            // then ticks or unticks together.
            _frmtyUpdate.fgXMTree.SetFgDefault(C1.WPF.FlexGrid.SelectionMode.RowRange);

            _frmtyUpdate.Loaded += _frmtyUpdate_Loaded;
            _frmtyUpdate.Closing += (a, b) =>
            {

                // A change already written by a bulk edit or restore takes priority; answering No
                // sets Cancel so the window stays open.
                if (_ispagechange)
                {
                    MessageBoxResult msgrs = MessageBox.Show("数据已修改，确认要放弃修改退出吗？", "确认", MessageBoxButton.YesNo, MessageBoxImage.Question);
                    if (msgrs == MessageBoxResult.No)
                    {
                        b.Cancel = true;
                    }
                }
                else
                {
                    if (_isdatach)
                    {
                        MessageBoxResult msgrs = MessageBox.Show("已变更修改，确定需要放弃刚才的操作退出吗？", "确认", MessageBoxButton.YesNo, MessageBoxImage.Question);
                        if (msgrs == MessageBoxResult.No)
                        {
                            b.Cancel = true;
                            return;
                        }
                    }
                }              
            };
            _frmtyUpdate.Closed += (a, b) =>
            {


            };
            // Restore handler: for each ticked row it puts the snapshot taken in ReadGc back into
            // the unit project, rebuilds and recalculates it, and writes it back the same way a
            // bulk edit does.
            _frmtyUpdate.btnHuifu.Click += (a, b) =>
            {
                // Set before any work, so closing asks for confirmation even if the restore stops
                // partway.
                _ispagechange = true;
                try
                {
                    _frmtyUpdate.IsEnabled = false;
                    _frmtyUpdate.Cursor = Cursors.Wait;
                    foreach (ZaoJia_PropertyXz xm in ListXmtree.Where(h => h.IsSelected))
                    {
                        if (xm.CurrentProperty.serbyte_dwgc_data != null)
                        {
                            // The snapshot CurrentProperty is passed as the first argument and the
                            // live unit as the second.
                            GcDataInitial.GcByteDataCopy(xm.CurrentProperty, xm.UnitProject, false);
                            // Live data is disposed and nulled so that the following
                            // DeserializeDWGC always runs and rebuilds dwgc_data, rather than
                            // keeping the edited objects.
                            if (xm.UnitProject.dwgc_data != null)
                            {
                                xm.UnitProject.dwgc_data.Dispose();
                                xm.UnitProject.dwgc_data = null;
                            }
                            if (xm.UnitProject.dwgc_data == null)
                            {
                                if (!GcOpenSave.DeserializeDWGC(xm.UnitProject, false, false, true))
                                {
                                    // Returning here skips the remaining rows and the project
                                    // saves; the finally block still re-enables the window.
                                    return;
                                }
                            }
                            GcDataInitial.GcDtInitial(xm.UnitProject, true);

                            xm.Xmpro.cal.CalAll(xm.UnitProject.GcGuid, false, false);

                            // If the unit is shown in an open view, that view is refreshed from
                            // the restored data.
                            var FrmBGXQDATA = OperateView.GetGongChengView(xm.Xmpro, xm.UnitProject);
                            if (FrmBGXQDATA != null)
                            {
                                FrmBGXQDATA.vm.ShuaXinGcData(xm.UnitProject);
                            }

                            // Units not open elsewhere are written back and their in-memory data
                            // freed; for an open unit the backup bytes in zjbf are copied back
                            // into it instead, the same step ReadGc takes after its snapshot.
                            if (!xm.UnitProject.IsDwgcOpen)
                            {
                                GcOpenSave.SerializeDWGC(xm.Xmpro, xm.UnitProject, false, false, true);
                                if (xm.UnitProject.dwgc_data != null) xm.UnitProject.dwgc_data.Dispose();
                                xm.UnitProject.dwgc_data = null;
                            }
                            else
                            {
                                if (xm.UnitProject.zjbf != null && xm.UnitProject.zjbf.serbyte_dwgc_data != null)
                                {
                                    GcDataInitial.GcByteDataCopy(xm.UnitProject.zjbf, xm.UnitProject, false);
                                }
                            }
                        }
                    }
                    GcFuctionHelper.ReleaseMemory(false);
                    // Projects added through AddFile are saved to their own files. Distinct saves
                    // each project once even when several of its units are ticked. Projects found
                    // in GlobalZaoJia.LstXm, or with the window project's path, are not written
                    // here.
                    if (ListXmtree.Any(h => h.IsSelected && h.Xmpro.m_path != _frmtyUpdate.xmpro.m_path))
                    {
                        foreach (var xmpro in ListXmtree.Where(h => h.IsSelected && GlobalZaoJia.LstXm.IndexOf(h.Xmpro) < 0 && h.Xmpro.m_path != _frmtyUpdate.xmpro.m_path).Select(h => h.Xmpro).Distinct())
                        {
                            if (!GcOpenSave.SerializeXmProject(xmpro.m_path, xmpro, false, false, false))
                            {
                                MessageBox.Show("保存项目文件(" + xmpro.m_path + ")数据失败", "确认", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                                return;
                            }
                        }
                    }
                    _frmtyUpdate.IsEnabled = true;
                    _frmtyUpdate.Cursor = Cursors.Arrow;
                    // The restore button stays disabled until the next bulk edit completes.
                    _frmtyUpdate.btnHuifu.IsEnabled = false;
                    MessageBox.Show("还原操作完成！", "确认", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
                catch (Exception ex)
                {
                    _frmtyUpdate.Cursor = Cursors.Arrow;
                    _frmtyUpdate.btnHuifu.IsEnabled = false;
                    _frmtyUpdate.btnHuifu.IsEnabled = false;
                    MessageBox.Show("还原出现异常：" + ex.Message + "，所有修改不保存，请重新操作尝试从新打开再次操作后再试", "确认", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
                finally
                {
                    _frmtyUpdate.IsEnabled = true;
                    _frmtyUpdate.Cursor = Cursors.Arrow;
                }
            };
            _frmtyUpdate.CmdExit.Click += (a, b) =>
            {
                _frmtyUpdate.Close();
            };
            _frmtyUpdate.PopAddGc.Click += (a, b) => AddFile();
            _frmtyUpdate.CmdUpSel.Click += (a, b) => PlSelectGc(1);
            _frmtyUpdate.CmdUpCancel.Click += (a, b) => PlSelectGc(0);
        }
        #endregion

        /// <summary>
        /// Lists the window project's unit projects once the window is loaded; with no project the
        /// list stays empty.
        /// </summary>
        private void _frmtyUpdate_Loaded(object a, RoutedEventArgs b)
        {
            if (_frmtyUpdate.xmpro == null) return;
            InitialListDw();
            _frmtyUpdate.btnHuifu.IsEnabled = false;
        }

        /// <summary>
        /// 状态选择
        /// </summary>
        /// <param name="sender"></param>
        public void ChangeIsShow_Click(object sender)
        {
            // Expects the CheckBox's direct parent to be a Grid whose DataContext is the row; the
            // box's tick state is copied to the row.
            ZaoJia_PropertyXz xm = ((sender as CheckBox).Parent as Grid).DataContext as ZaoJia_PropertyXz;
            xm.IsSelected = (sender as CheckBox).IsChecked.Value;
        }

        /// <summary>
        /// 数据操作
        /// </summary>
        public void PlUpdateXmData(int intLx)
        {
            // Runs bulk operation intLx on every ticked row: 1 cleans characters through
            // ReplaceLowOrderASCIICharacters, 3 and 9 replace text, 5 sets or clears Zybj, 6 and
            // 11 rework text of rows passing IsLittleQd, 7 clears ListGclJss, 8 removes rows and
            // data, and 10 sets the jsfs field. Values with no case in the switch are only
            // recalculated, refreshed and saved. Nothing happens when no row is ticked.
            if (!ListXmtree.Any(h => h.IsSelected)) return;
            MessageBoxResult msgr = MessageBox.Show("是否确认要对选择的单位工程进行修改？\r\n确认后无法回退，可使用还原功能回退数据", "确认", MessageBoxButton.YesNo, MessageBoxImage.Question);
            if (msgr == MessageBoxResult.No) return;

            // Declining here does not cancel: intLx becomes 9, which asks for the same search and
            // replace strings but applies them to Bh instead of the name fields.
            if (intLx == 3)
            {
                MessageBoxResult msgrs = MessageBox.Show("替换措施费编号会自动进入编辑当前的计算程序，确认要执行替换吗？", "确认", MessageBoxButton.YesNo, MessageBoxImage.Question);
                if (msgrs == MessageBoxResult.No)
                {
                    intLx = 9;
                }
            }

            // The check reads the first unit entry of the window's own project, not each ticked
            // row; only the values "02" and "03" let operation 4 continue.
            if (intLx == 4)
            {
                string stryes = _frmtyUpdate.xmpro.gGcList[0].GetValue(SoftBasicInfo.gSqlDbGc.gc_tablename_xzpzbb, SoftBasicInfo.gSqlDbGc.gc_field_gcnr);
                if (stryes != "02" && stryes != "03")
                {
                    MessageBox.Show("对应选择的单位工程数据文件不支持该操作，因为“02”和“03”以上版本才支持该操作，请先完成跨版本操作后，再操作后再试", "确认", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }
            }

            // Only operation 5 changes this. Answering No to the prompt keeps true, so
            // PlUpdateXmData_5 sets Zybj to looked-up string 68782, while Yes makes it clear Zybj
            // to an empty string.
            bool keepAttachedSettings = true;
            if (intLx == 5)
            {
                string stryes = _frmtyUpdate.xmpro.gGcList[0].GetValue(SoftBasicInfo.gSqlDbGc.gc_tablename_xzpzbb, SoftBasicInfo.gSqlDbGc.gc_field_gcnr);
                if (stryes == "02")
                {
                    MessageBoxResult msgrs = MessageBox.Show("对应选择的单位工程数据文件无法移除人工费调整以外的子目，如果子目是人工费调整的请先还原人工费调整数据，然后再移除人工费调整子目，否则将影响社保统计数据，确认是只要移除选中的人工费调整子目吗？", "确认", MessageBoxButton.YesNo, MessageBoxImage.Question);
                    if (msgrs == MessageBoxResult.No)
                    {
                        return;
                    }
                }

                MessageBoxResult msgrs1 = MessageBox.Show("是否同步删除选中的人工费调整子目数据附加的设置数据？", "确认", MessageBoxButton.YesNo, MessageBoxImage.Question);
                if (msgrs1 == MessageBoxResult.No)
                {
                    keepAttachedSettings = true;
                }
                else
                {
                    keepAttachedSettings = false;
                }
            }

            try
            {
                string strgc = "";
                string strbz = "";
                // frmMCTH supplies the search text (m_strSelect) and its replacement
                // (m_strReplace); closing it without BolOK aborts before any row is touched.
                if(intLx == 3 || intLx == 9)
                {
                    frmMCTH frm = new frmMCTH();
                    frm.m_strSelect = "";
                    frm.Owner = _frmtyUpdate;
                    frm.ShowDialog();
                    if (frm.BolOK == false) return;

                    strgc = frm.m_strSelect;
                    strbz = frm.m_strReplace;
                }

                // Only operation 10 uses this value: Yes gives "0", No gives "1", and Cancel
                // aborts the run.
                string strcs = "0";
                if (intLx == 10)
                {
                    MessageBoxResult msgrs = MessageBox.Show("替换操作后数据改变，是否统一按锁定总价进行调整？是则按锁定总价调整数据，否则仅替换其他内容保留除此外的全部数据", "确认", MessageBoxButton.YesNoCancel, MessageBoxImage.Question);
                    if (msgrs == MessageBoxResult.Cancel) return;
                    strcs = (msgrs == MessageBoxResult.Yes) ? "0" : "1";
                }

                if (intLx == 11)
                {
                    MessageBoxResult msgrs = MessageBox.Show("替换描述文字会自动进入编辑当前的计算程序，若修改的为锁价数据会自动按锁价总金额重新计算数据，确认要执行替换吗？", "确认", MessageBoxButton.YesNo, MessageBoxImage.Question);
                    if (msgrs == MessageBoxResult.No) return;
                    strcs = (msgrs == MessageBoxResult.Yes) ? "0" : "1";
                }

                // The restore button is disabled while the run works and is enabled again only
                // when the run reaches the success message; an exception leaves it disabled.
                _frmtyUpdate.btnHuifu.IsEnabled = false;
                _frmtyUpdate.IsEnabled = false;
                _frmtyUpdate.Cursor = Cursors.Wait;
                _strmx.Clear();
                // Rows are processed one at a time: the unit's data is loaded if needed, edited,
                // recalculated, shown in any open view and written back.
                foreach (ZaoJia_PropertyXz xmxz in ListXmtree.Where(h => h.IsSelected))
                {
                    //读取单位工程
                    if (xmxz.UnitProject.dwgc_data == null)
                    {
                        // A load failure stops the whole run, while rows handled earlier are
                        // already changed and written; the finally block re-enables the window.
                        if (!GcOpenSave.DeserializeDWGC(xmxz.UnitProject, false, false, true))
                        {
                            MessageBox.Show("获取单位工程数据文件数据失败", "确认", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                            return;
                        }
                    }
                    switch (intLx)
                    {
                        case 1: PlUpdateXmData_1(xmxz); break;
                        case 3: PlUpdateXmData_3(xmxz, strgc, strbz); break;
                        case 5: PlUpdateXmData_5(xmxz, keepAttachedSettings); break;
                        case 6: PlUpdateXmData_6(xmxz); break;
                        case 7: PlUpdateXmData_7(xmxz); break;
                        case 8: PlUpdateXmData_8(xmxz); break;
                        case 9: PlUpdateXmData_9(xmxz, strgc, strbz); break;
                        // Stores strcs in the jsfs field of the unit's gc table; no item rows are
                        // edited directly.
                        case 10: xmxz.UnitProject.SetValue(SoftBasicInfo.gSqlDbGc.gc_tablename_gc, SoftBasicInfo.gSqlDbGc.gc_field_jsfs, strcs); break;
                        case 11: PlUpdateXmData_11(xmxz); break;
                    }

                    xmxz.Xmpro.cal.CalAll(xmxz.UnitProject.GcGuid, false, false);

                    var FrmBGXQDATA = OperateView.GetGongChengView(xmxz.Xmpro, xmxz.UnitProject);
                    if (FrmBGXQDATA != null)
                    {
                        FrmBGXQDATA.vm.ShuaXinGcData(xmxz.UnitProject);
                    }

                    // Units not open in an editor are written back and their in-memory data
                    // released; open units keep their live data.
                    if (!xmxz.UnitProject.IsDwgcOpen)
                    {
                        GcOpenSave.SerializeDWGC(xmxz.Xmpro, xmxz.UnitProject, false, false, true);
                        if (xmxz.UnitProject.dwgc_data != null) xmxz.UnitProject.dwgc_data.Dispose();
                        xmxz.UnitProject.dwgc_data = null;
                    }
                }
                if (ListXmtree.Any(h => h.IsSelected && h.Xmpro.m_path != _frmtyUpdate.xmpro.m_path))
                {
                    foreach (var xmpro in ListXmtree.Where(h => h.IsSelected && GlobalZaoJia.LstXm.IndexOf(h.Xmpro) < 0 && h.Xmpro.m_path != _frmtyUpdate.xmpro.m_path).Select(h => h.Xmpro).Distinct())
                    {
                        if (!GcOpenSave.SerializeXmProject(xmpro.m_path, xmpro, false, false, false))
                        {
                            MessageBox.Show("保存项目文件(" + xmpro.m_path + ")数据失败", "确认", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                            return;
                        }
                    }
                }
                // The log goes to a new file named with a fresh Guid under DirHelper.RootDir, so
                // runs never overwrite each other's logs. The file is opened with Process.Start
                // only if it was actually created.
                if (_strmx.Length > 0)
                {
                    string strLinshFile = DirHelper.RootDir + "\\进厂表批量修改列表数据(" + Guid.NewGuid().ToString() + ").txt";
                    SaveOpen.SaveFileOfString(strLinshFile, _strmx.ToString());
                    if (File.Exists(strLinshFile))
                    {
                        Process.Start(strLinshFile);
                    }
                }

                _ispagechange = true;

                MessageBox.Show("已完成批量修改操作！", "确认", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                _frmtyUpdate.btnHuifu.IsEnabled = true;
                _frmtyUpdate.IsEnabled = true;
                _frmtyUpdate.Cursor = Cursors.Arrow;


            }
            catch (Exception ex)
            {
                MessageBox.Show("已完成批量修改的操作出现异常：" + ex.Message + StringTable.StringLookup.GetString(106686), "确认", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            finally
            {
                _frmtyUpdate.IsEnabled = true;
                _frmtyUpdate.Cursor = Cursors.Arrow;
            }
        }

        private void PlUpdateXmData_1(ZaoJia_PropertyXz ts)
        {
            // Union joins the three lists without duplicate items. Rows with Fbcch of -1 or with
            // Zmlb equal to looked-up string 68782 are skipped, and only rows whose Zhmc changes
            // under ReplaceLowOrderASCIICharacters are picked, so Mc and Qdtz are cleaned only on
            // those rows.
            foreach (CostItem3 xm in ts.UnitProject.dwgc_data.gZhys.gDicFbfx.Union(ts.UnitProject.dwgc_data.gZhys.gDicDjCsxm).Union(ts.UnitProject.dwgc_data.gZhys.gDicZjCsxm).Where(h => h.Fbcch != -1 && h.Zmlb != StringTable.StringLookup.GetString(68782) && !GcFuctionHelper.ReplaceLowOrderASCIICharacters(h.Zhmc).Equals(h.Zhmc)))
            {
                // Qdlb picks which list the logged position comes from; IndexOf plus one gives a
                // 1-based number, so an item at index 4 of gDicFbfx is logged as record 5.
                if (xm.Qdlb == 0)
                {
                    WriteMx_1("进厂表第" + (ts.UnitProject.dwgc_data.gZhys.gDicFbfx.IndexOf(xm) + 1) + "条记录\"" + xm.Zhmc);
                }
                if (xm.Qdlb == 1)
                {
                    WriteMx_1("单价措施项目请第" + (ts.UnitProject.dwgc_data.gZhys.gDicDjCsxm.IndexOf(xm) + 1) + "条记录\"" + xm.Zhmc);
                }
                if (xm.Qdlb == 2)
                {
                    WriteMx_1("组价措施项目第" + (ts.UnitProject.dwgc_data.gZhys.gDicZjCsxm.IndexOf(xm) + 1) + "条记录\"" + xm.Zhmc);
                }
                xm.Zhmc = GcFuctionHelper.ReplaceLowOrderASCIICharacters(xm.Zhmc);
                xm.Mc = GcFuctionHelper.ReplaceLowOrderASCIICharacters(xm.Mc);
                xm.Qdtz = GcFuctionHelper.ReplaceLowOrderASCIICharacters(xm.Qdtz);
            }
            bool bolisdatach = false;
            // Entries of gDicDezc are picked by their Mc alone; the flag triggers a recalculation
            // only when at least one of them changed.
            foreach (CostItem xm1 in ts.UnitProject.dwgc_data.gZhys.gDicDezc.Where(h => !GcFuctionHelper.ReplaceLowOrderASCIICharacters(h.Mc).Equals(h.Mc)))
            {
                bolisdatach = true;
                WriteMx_1("描述子目" + xm1.Bh + "标注\"" + xm1.Mc);

                xm1.Mc = GcFuctionHelper.ReplaceLowOrderASCIICharacters(xm1.Mc);
            }
            if (bolisdatach)
            {
                ts.Xmpro.cal.CalAll(ts.UnitProject.GcGuid, false, false);
            }
        }

        /// <summary>
        /// Each message is preceded by a line break, so the saved log starts with an empty line and
        /// then holds one message per line.
        /// </summary>
        private void WriteMx_1(string strmsg)
        {
            _strmx.AppendLine();
            _strmx.Append(strmsg);
        }

        private void PlUpdateXmData_3(ZaoJia_PropertyXz ts, string a, string b)
        {
            List<CostItem3> rows = new List<CostItem3>();
            // Rows with Fbcch of -1, or with Zybj equal to looked-up string 68782, are left
            // untouched.
            rows = ts.UnitProject.dwgc_data.gZhys.gDicFbfx.Union(ts.UnitProject.dwgc_data.gZhys.gDicDjCsxm.Union(ts.UnitProject.dwgc_data.gZhys.gDicZjCsxm)).Where(h => h.Fbcch != -1 && h.Zybj != StringTable.StringLookup.GetString(68782)).ToList();
            foreach (CostItem3 xm in rows)
            {
                // Only rows whose Zhmc contains the search text are logged, yet Replace runs on
                // all three fields of every listed row, so a match only in Mc or Qdtz is changed
                // without a log line. An empty search text makes string.Replace throw
                // ArgumentException, which the caller's catch reports.
                if (xm.Zhmc.Contains(a))
                {
                    if (xm.Qdlb == 0)
                    {
                        WriteMx_1("进厂表第" + (ts.UnitProject.dwgc_data.gZhys.gDicFbfx.IndexOf(xm) + 1) + "条记录\"" + xm.Zhmc);
                    }
                    if (xm.Qdlb == 1)
                    {
                        WriteMx_1("单价措施项目请第" + (ts.UnitProject.dwgc_data.gZhys.gDicDjCsxm.IndexOf(xm) + 1) + "条记录\"" + xm.Zhmc);
                    }
                    if (xm.Qdlb == 2)
                    {
                        WriteMx_1("组价措施项目第" + (ts.UnitProject.dwgc_data.gZhys.gDicZjCsxm.IndexOf(xm) + 1) + "条记录\"" + xm.Zhmc);
                    }
                }

                xm.Zhmc = xm.Zhmc.Replace(a, b);
                xm.Mc = xm.Mc.Replace(a, b);
                xm.Qdtz = xm.Qdtz.Replace(a, b);
            }
        }

        private void PlUpdateXmData_5(ZaoJia_PropertyXz ts, bool a)
        {
            // Covers every row with Fbcch above zero, whatever its current Zybj value.
            IEnumerable<CostItem3> rows = ts.UnitProject.dwgc_data.gZhys.gDicFbfx.Union(ts.UnitProject.dwgc_data.gZhys.gDicZjCsxm).Union(ts.UnitProject.dwgc_data.gZhys.gDicDjCsxm).Where(h => h.Fbcch > 0);
            foreach (CostItem3 xm in rows)
            {
                xm.Zybj = a ? StringTable.StringLookup.GetString(68782) : "";
            }
        }

        private void PlUpdateXmData_6(ZaoJia_PropertyXz ts)
        {
            List<CostItem3> rows = new List<CostItem3>();
            // IsLittleQd picks the rows, and rows whose Zybj equals looked-up string 68782 are
            // skipped.
            rows = ts.UnitProject.dwgc_data.gZhys.gDicFbfx.Union(ts.UnitProject.dwgc_data.gZhys.gDicDjCsxm.Union(ts.UnitProject.dwgc_data.gZhys.gDicZjCsxm)).Where(h => GcDataInitial.IsLittleQd(h, false) && h.Zybj != StringTable.StringLookup.GetString(68782)).ToList();

            // Each field goes through three replacements in this order. First, two spaces become
            // string 24352. Next, string 24346 becomes string 24352. Last, every string 24352
            // becomes two spaces. So "A  B" turns into A, string 24352 and B, and then back into
            // "A  B", while both looked-up strings end as two spaces.
            foreach (CostItem3 xm in rows)
            {
                xm.Zhmc = xm.Zhmc.Replace("  ", StringTable.StringLookup.GetString(24352));
                xm.Zhmc = xm.Zhmc.Replace(StringTable.StringLookup.GetString(24346), StringTable.StringLookup.GetString(24352));
                xm.Zhmc = xm.Zhmc.Replace(StringTable.StringLookup.GetString(24352), "  ");
                xm.Mc = xm.Mc.Replace("  ", StringTable.StringLookup.GetString(24352));
                xm.Mc = xm.Mc.Replace(StringTable.StringLookup.GetString(24346), StringTable.StringLookup.GetString(24352));
                xm.Mc = xm.Mc.Replace(StringTable.StringLookup.GetString(24352), "  ");
                xm.Qdtz = xm.Qdtz.Replace("  ", StringTable.StringLookup.GetString(24352));
                xm.Qdtz = xm.Qdtz.Replace(StringTable.StringLookup.GetString(24346), StringTable.StringLookup.GetString(24352));
                xm.Qdtz = xm.Qdtz.Replace(StringTable.StringLookup.GetString(24352), "  ");
            }
        }

        private void PlUpdateXmData_7(ZaoJia_PropertyXz ts)
        {
            // Clears ListGclJss on every row of the three lists, with no filter.
            var xm = ts.UnitProject.dwgc_data.gZhys.gDicFbfx.Union(ts.UnitProject.dwgc_data.gZhys.gDicDjCsxm.Union(ts.UnitProject.dwgc_data.gZhys.gDicZjCsxm));
            foreach (CostItem3 x in xm)
            {
                x.ListGclJss.Clear();
            }
        }

        #region 删除费用汇总数据
        private void PlUpdateXmData_8(ZaoJia_PropertyXz ts)
        {
            // Rows with Fbcch of 0 are removed from gDicFbfx and gDicDjCsxm only, and gDicZjCsxm
            // keeps its rows. gDicDezc and ur are emptied, then the unit is recalculated here and
            // once more by the caller.
            ts.UnitProject.dwgc_data.gZhys.gDicFbfx.RemoveAll(h => h.Fbcch == 0);
            ts.UnitProject.dwgc_data.gZhys.gDicDjCsxm.RemoveAll(h => h.Fbcch == 0);
            ts.UnitProject.dwgc_data.gZhys.gDicDezc.Clear();
            ts.UnitProject.ur.Clear();
            ts.Xmpro.cal.CalAll(ts.UnitProject.GcGuid, false, false);
        }
        #endregion

        private void PlUpdateXmData_9(ZaoJia_PropertyXz ts, string a, string b)
        {
            List<CostItem3> rows = new List<CostItem3>();
            // Same filter as PlUpdateXmData_3, but the search text is matched and replaced in Bh
            // only.
            rows = ts.UnitProject.dwgc_data.gZhys.gDicFbfx.Union(ts.UnitProject.dwgc_data.gZhys.gDicDjCsxm.Union(ts.UnitProject.dwgc_data.gZhys.gDicZjCsxm)).Where(h => h.Fbcch != -1 && h.Zybj != StringTable.StringLookup.GetString(68782)).ToList();

            foreach (CostItem3 xm in rows)
            {
                if (xm.Bh.Contains(a))
                {
                    if (xm.Qdlb == 0)
                    {
                        WriteMx_1("进厂表第" + (ts.UnitProject.dwgc_data.gZhys.gDicFbfx.IndexOf(xm) + 1) + "条记录\"" + xm.Bh);
                    }
                    if (xm.Qdlb == 1)
                    {
                        WriteMx_1("单价措施项目请第" + (ts.UnitProject.dwgc_data.gZhys.gDicDjCsxm.IndexOf(xm) + 1) + "条记录\"" + xm.Bh);
                    }
                    if (xm.Qdlb == 2)
                    {
                        WriteMx_1("组价措施项目第" + (ts.UnitProject.dwgc_data.gZhys.gDicZjCsxm.IndexOf(xm) + 1) + "条记录\"" + xm.Bh);
                    }
                }
                xm.Bh = xm.Bh.Replace(a, b);
            }
        }

        private void PlUpdateXmData_11(ZaoJia_PropertyXz ts)
        {
            List<CostItem3> rows = new List<CostItem3>();
            // Rows with a non-empty Qdtz get it appended to Mc after two spaces, and Qdtz is then
            // cleared. Mc "A" with Qdtz "B" becomes Mc "A  B" with an empty Qdtz, so a second run
            // finds nothing more to move.
            rows = ts.UnitProject.dwgc_data.gZhys.gDicFbfx.Union(ts.UnitProject.dwgc_data.gZhys.gDicDjCsxm.Union(ts.UnitProject.dwgc_data.gZhys.gDicZjCsxm)).Where(h => GcDataInitial.IsLittleQd(h, false) && h.Zybj != StringTable.StringLookup.GetString(68782)).ToList();
            foreach (CostItem3 xm in rows)
            {
                if (!string.IsNullOrEmpty(xm.Qdtz))
                {
                    xm.Mc = xm.Mc + "  " + xm.Qdtz;
                    xm.Qdtz = "";
                }
            }
        }

        #region 选择文件
        /// <summary>
        /// 选择一个项目文件，载入这个项目文件之内的所有单位工程文件
        /// </summary>
        public void AddFile()
        {
            try
            {
                OpenFileDialog ofd = new OpenFileDialog();

                ofd.FileName = "";
                // The filter accepts both the unit-project and the project file extensions taken
                // from GlobalZaoJia.gSet.
                ofd.Filter = "造价文件(*." + GlobalZaoJia.gSet.SoftInfo.BasicInfo.GcFileExt + ";*." + GlobalZaoJia.gSet.SoftInfo.BasicInfo.XmFileExt + ")|*." + GlobalZaoJia.gSet.SoftInfo.BasicInfo.GcFileExt + ";*." + GlobalZaoJia.gSet.SoftInfo.BasicInfo.XmFileExt + "";
                ofd.RestoreDirectory = true;
                if (ofd.ShowDialog() == true)
                {
                    string strpath = ofd.FileName;

                    if (strpath == "") return;

                    // A file is rejected when any row already belongs to a project with the same
                    // path.
                    foreach (ZaoJia_PropertyXz xm in ListXmtree)
                    {
                        if (xm.Xmpro.m_path == strpath)
                        {
                            MessageBox.Show(StringTable.StringLookup.GetString(23466) + xm.Xmpro.m_path + StringTable.StringLookup.GetString(23498), "确认", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                            return;
                        }
                    }

                    XmProject_Data zjb = null;
                    // A project already open in GlobalZaoJia.LstXm is reused, so edits go into the
                    // open instance. Otherwise it is read from disk, and because it is then not in
                    // that list, a bulk run or restore saves it to its file when its rows are
                    // ticked.
                    XmProject_Data xmpro = GlobalZaoJia.LstXm.FirstOrDefault(h => h.m_path == strpath);
                    if (xmpro != null) zjb = xmpro;
                    else
                    {
                        if (!GcOpenSave.DeserializeXmProject(strpath, ref zjb, false, true, false)) { MessageBox.Show("获取当前单位工程数据文件失败", "确认", MessageBoxButton.OK, MessageBoxImage.Asterisk); return; }
                    }

                    // Every added project is checked against the project of the first row; a false
                    // result from CheckFileSameInfo ends the add without adding rows.
                    if (ListXmtree.Count > 0)
                    {
                        if (GcFuctionHelper.CheckFileSameInfo(ListXmtree[0].Xmpro, zjb) == false)
                        {
                            return;
                        }
                    }

                    ReadGc(zjb);
                    // Invalidate redraws the grid after the new rows are appended.
                    _frmtyUpdate.fgXMTree.Invalidate();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("操作出现异常：" + ex.Message + "，所有修改不保存，请重新操作尝试从新打开再次操作后再试", "确认", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
        }
        
        /// <summary>
        /// 从数据文件获取数据
        /// </summary>
        /// <param name="xmpro"></param>
        private void ReadGc(XmProject_Data xmpro)
        {
            if (xmpro == null) return;
            // Only entries with Lb equal to 3 become rows, and each new row starts ticked.
            foreach (ZaoJia_Property dwgc in xmpro.gGcList.Where(h => h.Lb == 3))
            {
                // For a unit open in an editor with live data, a backup in zjbf is made if
                // missing, ur is cleared and the unit is serialized, so the clone below reflects
                // its current edits.
                if (dwgc.IsDwgcOpen && dwgc.dwgc_data != null)
                {
                    if (dwgc.zjbf == null || dwgc.zjbf.serbyte_dwgc_data == null)
                    {
                        GcDataInitial.GcPropertyBf(dwgc);
                    }
                    if (dwgc.ur != null)
                    {
                        dwgc.ur.Clear();
                    }
                    GcOpenSave.SerializeDWGC(xmpro, dwgc, false, false, true);
                }
                ZaoJia_PropertyXz newitem = new ZaoJia_PropertyXz();
                newitem.UnitProject = dwgc;
                newitem.IsSelected = true;
                newitem.Xmpro = xmpro;
                // This clone is the snapshot the restore button later copies back into the unit.
                newitem.CurrentProperty = newitem.UnitProject.Clone(false);
                ListXmtree.Add(newitem);

                // After cloning, an open unit gets the zjbf bytes copied back into it, the same
                // step the restore handler uses for open units.
                if (dwgc.IsDwgcOpen && dwgc.dwgc_data != null)
                {
                    if (dwgc.zjbf != null && dwgc.zjbf.serbyte_dwgc_data != null)
                    {
                        GcDataInitial.GcByteDataCopy(dwgc.zjbf, dwgc, false);
                    }
                }
            }
            return;
        }

        private void InitialListDw()
        {
            // Replaces the whole list, dropping any rows added through AddFile.
            ListXmtree.Clear();
            ReadGc(_frmtyUpdate.xmpro);
        }
        #endregion

        #region 选择

        /// <summary>
        /// 选择工程
        /// </summary>
        /// <param name="intlx"> 1 全选 2 全不选</param>
        public void PlSelectGc(int intlx)
        {
            // Works on the grid's highlighted rows, not on the ticked ones; intlx 1 ticks them,
            // and any other value, such as the 0 passed by CmdUpCancel, unticks them.
            var itemxm = _frmtyUpdate.fgXMTree.SelectedItems.Cast<ZaoJia_PropertyXz>().Select(item => item).ToList();
            if (!itemxm.Any()) return;
            // Returns early when every highlighted row already has the target state.
            if (itemxm.All(h => h.IsSelected == (intlx == 1))) return;

            foreach (ZaoJia_PropertyXz dwgc in itemxm)
            {
                dwgc.IsSelected = (intlx == 1);
            }
        }
        #endregion
    }
}
