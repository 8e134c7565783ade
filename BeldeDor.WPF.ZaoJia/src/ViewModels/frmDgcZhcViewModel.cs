/*
 * Lets the user pick unit projects from one or more cost files, totals their summary rows whose
 * RcjLb is 2 and RcjLbMx is 1 into an editable grid, and writes the edited names and NewDj prices
 * back into every matching row of the chosen projects. ChangeExtAssure is the hub: it rebuilds
 * ListCl from the selected entries of ListXmtree, and runs after every change to the selection,
 * the file list, a conversion or a restore. Each entry keeps a byte snapshot in CurrentProperty,
 * taken when it was added, and restore copies that snapshot back. Project data that is not open in
 * an editor view is loaded on demand, then saved and disposed after each pass to free memory.
 */
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.OperateViews;
using BeldeDor.WPF.ZaoJia.Views;
using BeldeDor.WPF.ZaoJia.Views.Dropdowns;
using BeldeDor.WPF.ZaoJia.Views.ProjectViews;
using C1.WPF.FlexGrid;
using Microsoft.Win32;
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

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    /// <summary>
    /// View model for the frmDgcZhc window; ModelBase supplies OnPropertyChanged, which the ListCl
    /// and ListXmtree setters raise.
    /// </summary>
    public class frmDgcZhcViewModel : ModelBase
    {
        /// <summary>
        /// Window this model drives; every handler reads its controls directly instead of going
        /// through bindings.
        /// </summary>
        frmDgcZhc frmdgcZhc;
        /// <summary>
        /// Set when a conversion or restore starts, even if it then stops early; the Closing
        /// handler checks it before IsChange.
        /// </summary>
        bool IsHfSave = false;
        /// <summary>
        /// Set by manual grid edits and by the price-fill buttons, so that closing asks for
        /// confirmation.
        /// </summary>
        bool IsChange = false;
        /// <summary>
        /// Cell text captured in BeginningEdit; CellEditEnded compares the edited cell against it
        /// to decide whether anything changed.
        /// </summary>
        string beginString = string.Empty;


        /// <summary>
        /// All event wiring happens here. Nothing is loaded until the window's Loaded event runs
        /// NewMethod, which fills ListXmtree and then ListCl.
        /// </summary>
        public frmDgcZhcViewModel(frmDgcZhc _dgczc)
        {
            frmdgcZhc = _dgczc;
            frmdgcZhc.Loaded += NewMethod;
            frmdgcZhc.PopAddGc.Click += (s, e) => AddFile();
            frmdgcZhc.PopDelGc.Click += (s, e) => DeleteFile();
            frmdgcZhc.CmdUpSel.Click += (s, e) => PlSelectGc(1);
            frmdgcZhc.CmdUpCancel.Click += (s, e) => PlSelectGc(0);

            ListXmtree = new ObservableCollection<ZaoJia_PropertyXz>();
            ListCl = new ObservableCollection<NewItem>();


            // Conversion: pushes each ListCl row's NewMc and NewDj into the stored rows of every
            // selected unit project, recalculates them, saves what is not open in an editor, and
            // rebuilds the grid.
            frmdgcZhc.btnHuansuan.Click += delegate
            {
                // Set before any check, so closing the window asks its question even when this run
                // returns early.
                IsHfSave = true;
                try
                {
                    // An empty grid means there is nothing to write back.
                    if (ListCl.Count < 1) return;
                    //如果存在重复名称，则先进行归并批量
                    foreach (NewItem rcj in ListCl)
                    {
                        // Flags rows that share name, Dw and RcjLb with another row but have a
                        // different NewDj. Converting such rows would give rows of the same name
                        // different prices.
                        if (ListCl.Any(p => p != rcj && p.NewMc == rcj.NewMc && p.CostSummary.RcjHz.Dw == rcj.CostSummary.RcjHz.Dw && p.CostSummary.RcjHz.RcjLb == rcj.CostSummary.RcjHz.RcjLb && p.NewDj != rcj.NewDj))
                        {
                            MessageBoxResult isok = MessageBox.Show("机械名称为:" + rcj.NewMc + "的机械名称存在重复名称,请先进行批量处理，是否现在自动归并?", "提示", MessageBoxButton.YesNo, MessageBoxImage.Question);
                            if (isok == MessageBoxResult.Yes)
                            {
                                // Self-join on name, Dw and RcjLb keeps every row that has a
                                // differently priced partner. Distinct removes the copies the join
                                // produces when a row has several partners.
                                List<NewItem> fklist = (from fz in ListCl join fz1 in ListCl on new { fz.NewMc, fz.CostSummary.RcjHz.Dw, fz.CostSummary.RcjHz.RcjLb } equals new { fz1.NewMc, fz1.CostSummary.RcjHz.Dw, fz1.CostSummary.RcjHz.RcjLb } where fz != fz1 && fz.NewDj != fz1.NewDj select fz).Select(h => h).Distinct().ToList();
                                // The merge dialog gets the project and unit project of the first
                                // list entry, mode 2 and the conflicting rows. The user must then
                                // run the conversion again.
                                frmSameCl frmSameCl = new frmSameCl(ListXmtree[0].Xmpro, ListXmtree[0].UnitProject, 2, null, fklist);
                                frmSameCl.Owner = this.frmdgcZhc;
                                frmSameCl.ShowDialog();
                                MessageBox.Show("归并批量操作成功,请选择单位后点换算按钮!", "提示", MessageBoxButton.OK, MessageBoxImage.Warning);
                                return;
                            }
                            else
                            {
                                // Answering No leaves the duplicate loop and goes on with the
                                // conversion, conflicting prices included.
                                break;
                            }
                        }
                    }

                    // The window stays disabled until every exit path below turns it back on, the
                    // catch block included.
                    frmdgcZhc.IsEnabled = false;
                    frmdgcZhc.Cursor = Cursors.Wait;

                    foreach (ZaoJia_PropertyXz item in ListXmtree.Where(p => p.IsSelected))
                    {
                        // Unit data is loaded only when it is not already in memory. If a load
                        // fails, the method returns, and projects already processed in this loop
                        // keep their changes.
                        if (item.UnitProject.dwgc_data == null)
                        {
                            bool isok = GcOpenSave.DeserializeDWGC(item.UnitProject, false, false, true);
                            if (!isok)
                            {
                                //如果有单位工程文件打开失败
                                frmdgcZhc.IsEnabled = true;
                                frmdgcZhc.Cursor = Cursors.Arrow;
                                return;
                            }
                        }

                        // Each grid row is matched to stored rows by its original Bh, Mc, Dw,
                        // RcjLb, RcjLbMx and ClXxj. ClXxj holds the Xxj the row was grouped under,
                        // not the edited NewDj. IsZg and IsJg rows are never touched, which
                        // matches the grid refusing NewDj edits on them.
                        foreach (NewItem rcj in ListCl.Where(h => h.NewDj.ToString() != ""))
                        {
                            // ToList fixes the set of matches before Mc and Xxj, two of the
                            // filter's own keys, are overwritten inside the loop.
                            foreach (CostItem dezc in item.UnitProject.dwgc_data.gZhys.gDicDezc.Where(h => h.Bh == rcj.CostSummary.RcjHz.Bh && h.Mc == rcj.CostSummary.RcjHz.Mc && h.Dw == rcj.CostSummary.RcjHz.Dw && h.RcjLb == rcj.CostSummary.RcjHz.RcjLb && h.RcjLbMx == rcj.CostSummary.RcjHz.RcjLbMx && !h.IsZg && !h.IsJg && h.Xxj == rcj.CostSummary.ClXxj).ToList())
                            {
                                dezc.Mc = rcj.NewMc;
                                dezc.Dej = rcj.NewDj;
                                dezc.Xxj = rcj.NewDj;
                                // Dej and Xxj both take the new price; the helper then recomputes
                                // the dependent values of that row.
                                Models.GcDatas.GcDataArrange.UpdateOneDezcYgzdj(item.Xmpro, item.UnitProject, dezc, 0);
                            }
                            // Same update for the summary rows, so the summary agrees with the
                            // detail rows changed above.
                            foreach (RcjRecord rcjhz in item.UnitProject.dwgc_data.gGchz.gDicRcjHz.Where(h => h.Bh == rcj.CostSummary.RcjHz.Bh && h.Mc == rcj.CostSummary.RcjHz.Mc && h.Dw == rcj.CostSummary.RcjHz.Dw && h.RcjLb == rcj.CostSummary.RcjHz.RcjLb && h.RcjLbMx == rcj.CostSummary.RcjHz.RcjLbMx && !h.IsZg && !h.IsJg && h.Xxj == rcj.CostSummary.ClXxj).ToList())
                            {
                                rcjhz.Mc = rcj.NewMc;
                                rcjhz.Dej = rcj.NewDj;
                                rcjhz.Xxj = rcj.NewDj;
                                Models.GcDatas.GcDataArrange.UpdateRcjXxj(item.Xmpro, item.UnitProject, rcjhz, 0);
                            }
                        }

                        // Recalculates the whole unit project after its rows change, so its totals
                        // reflect the new prices.
                        item.Xmpro.cal.CalAll(item.UnitProject.GcGuid, false, false);

                        // If the unit project is shown in an editor view, that view reloads its
                        // data from the changed project.
                        ucGongChengView ctrl = OperateView.GetGongChengView(item.Xmpro, item.UnitProject);
                        if (ctrl != null)
                        {
                            ctrl.vm.ShuaXinGcData(item.UnitProject);
                        }

                        // Projects not open in an editor are written back and their loaded data
                        // freed. Open ones stay in memory for the editor.
                        if (!item.UnitProject.IsDwgcOpen)
                        {
                            GcOpenSave.SerializeDWGC(item.Xmpro, item.UnitProject, false, false, true);
                            if (item.UnitProject.dwgc_data != null) item.UnitProject.dwgc_data.Dispose();
                            item.UnitProject.dwgc_data = null;
                        }
                    }

                    // Cost files other than the window's own project must be saved separately.
                    // Files listed in GlobalZaoJia.LstXm are skipped here, and Distinct saves each
                    // file once even when several of its units are selected.
                    if (ListXmtree.Any(p => p.IsSelected && p.Xmpro.m_path != frmdgcZhc.xmpro.m_path))
                    {
                        IEnumerable<XmProject_Data> xmitems = ListXmtree.Where(p => p.IsSelected && GlobalZaoJia.LstXm.IndexOf(p.Xmpro) < 0 && p.Xmpro.m_path != frmdgcZhc.xmpro.m_path).Select(p => p.Xmpro).Distinct();
                        foreach (XmProject_Data file in xmitems)
                        {
                            // A failed save stops the loop. Files already saved stay saved and the
                            // restore button stays disabled.
                            if (!GcOpenSave.SerializeXmProject(file.m_path, file, false, false, false))
                            {
                                MessageBox.Show("保存" + file.m_path + "造价文件状态发生错误", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
                                frmdgcZhc.IsEnabled = true;
                                frmdgcZhc.Cursor = Cursors.Arrow;
                                return;
                            }
                        }
                    }
                    // Rebuilding regroups by the new prices, so ClXxj now holds the converted
                    // values.
                    ChangeExtAssure();
                    // Restore becomes available only after a conversion completes.
                    frmdgcZhc.btnHuifu.IsEnabled = true;
                    frmdgcZhc.IsEnabled = true;
                    frmdgcZhc.Cursor = Cursors.Arrow;
                    MessageBox.Show("指定范围单位工程换算完成!", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
                }
                catch (Exception ex)
                {
                    // Puts the window back into a usable state whatever step threw.
                    frmdgcZhc.IsEnabled = true;
                    frmdgcZhc.Cursor = Cursors.Arrow;
                    WaitingDlg.ExitSplasher();
                    MessageBox.Show("换算异常发生，错误内容：" + ex.Message + "，请及时联系示例公司！", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
                }
            };

            // Restore: puts each selected unit project back to the byte snapshot taken when it was
            // added to the list, then recalculates and saves it like the conversion does.
            frmdgcZhc.btnHuifu.Click += delegate
            {
                // Counts as a change for the Closing prompt, as a conversion does.
                IsHfSave = true;
                try
                {
                    frmdgcZhc.IsEnabled = false;
                    frmdgcZhc.Cursor = Cursors.Wait;
                    // Only entries that have a stored snapshot can be restored.
                    foreach (ZaoJia_PropertyXz item in ListXmtree.Where(p => p.IsSelected && p.CurrentProperty.serbyte_dwgc_data != null))
                    {
                        // Copies the snapshot's serialized bytes into the live unit project. The
                        // loaded data is then dropped so the next load reads the restored bytes.
                        GcDataInitial.GcByteDataCopy(item.CurrentProperty, item.UnitProject, false);
                        if (item.UnitProject.dwgc_data != null)
                        {
                            item.UnitProject.dwgc_data.Dispose();
                            item.UnitProject.dwgc_data = null;
                        }

                        if (item.UnitProject.dwgc_data == null)
                        {
                            // This check is reached with the data just disposed, so the restored
                            // bytes are always reloaded here.
                            bool isok = GcOpenSave.DeserializeDWGC(item.UnitProject, false, false, true);
                            if (!isok)
                            {
                                //如果有单位工程文件打开失败
                                frmdgcZhc.IsEnabled = true;
                                frmdgcZhc.Cursor = Cursors.Arrow;
                                return;
                            }
                        }

                        // Reinitialises the reloaded data before the recalculation that follows.
                        GcDataInitial.GcDtInitial(item.UnitProject, true);//换算前初始化1把换算状态为0 2并构造换算列表

                        item.Xmpro.cal.CalAll(item.UnitProject.GcGuid, false, false);
                        //刷新工程界面

                        ucGongChengView ctrl = OperateView.GetGongChengView(item.Xmpro, item.UnitProject);

                        if (ctrl != null)
                        {
                            ctrl.vm.ShuaXinGcData(item.UnitProject);
                        }

                        // Closed projects are saved back. For open projects, the backup held in
                        // zjbf is copied in instead, so the editor keeps the state it had.
                        if (!item.UnitProject.IsDwgcOpen)
                        {
                            GcOpenSave.SerializeDWGC(item.Xmpro, item.UnitProject, false, false, true);
                            if (item.UnitProject.dwgc_data != null) item.UnitProject.dwgc_data.Dispose();
                            item.UnitProject.dwgc_data = null;
                        }
                        else
                        {
                            //把还原状态同步到界面状态
                            if (item.UnitProject.zjbf != null && item.UnitProject.zjbf.serbyte_dwgc_data != null)
                            {
                                GcDataInitial.GcByteDataCopy(item.UnitProject.zjbf, item.UnitProject, false);
                            }
                        }

                    }

                    // Same rule as the conversion: only files other than the window's project that
                    // are not in GlobalZaoJia.LstXm are saved here.
                    if (ListXmtree.Any(p => p.IsSelected && p.Xmpro.m_path != frmdgcZhc.xmpro.m_path))
                    {
                        IEnumerable<XmProject_Data> xmitems = ListXmtree.Where(p => p.IsSelected && GlobalZaoJia.LstXm.IndexOf(p.Xmpro) < 0 && p.Xmpro.m_path != frmdgcZhc.xmpro.m_path).Select(p => p.Xmpro).Distinct();
                        foreach (XmProject_Data file in xmitems)
                        {
                            if (!GcOpenSave.SerializeXmProject(file.m_path, file, false, false, false))
                            {
                                MessageBox.Show("保存" + file.m_path + "造价文件状态发生错误", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
                                frmdgcZhc.IsEnabled = true;
                                frmdgcZhc.Cursor = Cursors.Arrow;
                                return;
                            }
                        }
                    }

                    // Clearing and resetting ItemsSource makes the tree grid redraw the entries
                    // changed above.
                    frmdgcZhc.fgXMTree.ItemsSource = null;
                    frmdgcZhc.fgXMTree.ItemsSource = ListXmtree;
                    ChangeExtAssure();

                    frmdgcZhc.IsEnabled = true;
                    frmdgcZhc.Cursor = Cursors.Arrow;
                    // The snapshot has been applied, so the button stays off until the next
                    // conversion.
                    frmdgcZhc.btnHuifu.IsEnabled = false;
                    MessageBox.Show("已还原指定范围的单位工程换算!", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
                }
                catch (Exception ex)
                {
                    frmdgcZhc.IsEnabled = true;
                    frmdgcZhc.Cursor = Cursors.Arrow;
                    // Unlike a conversion error, a restore error also disables the restore button.
                    frmdgcZhc.btnHuifu.IsEnabled = false;
                    MessageBox.Show("换算异常发生，错误内容：" + ex.Message + "，请及时联系示例公司！", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
                }
            };

            // Sets NewDj of every highlighted grid row to that row's original Xxj times a factor
            // the user types. Blank input cancels, and errors are ignored without a message.
            frmdgcZhc.CmdXiaFu.Click += delegate
            {
                try
                {
                    if (ListCl.Count < 1) return;
                    // A grid row must be selected before the prompt is shown.
                    if (frmdgcZhc.dg_xmrcj.Selection.Row < 0) return;
                    string strdetext = InputBox.ShowInputBox("请输入乘数或表达式:", "请输入相同名称和单位的机械向导批下限单价(如：8*1.05)", "1");
                    if (strdetext.Length == 0)
                    {
                        return;
                    }
                    // Factor read from the input, either a plain number or an evaluated
                    // expression.
                    decimal antli = 0;
                    //# 当输入为单纯数字时
                    var re_int = new Regex(@"^[1-9]\d*$");
                    if (re_int.IsMatch(strdetext))
                    {
                        antli = strdetext.StringToDecimal();
                    }
                    else
                    {
                        //# 使用表达式求值引擎
                        var calc = new Common.CalExpression.Calcengine();
                        // Input such as 1.05 yields 1.05 here. Text that cannot be evaluated
                        // throws, and the empty catch below swallows it.
                        antli = calc.Evaluate(strdetext);
                    }
                    // A zero factor would zero the prices, so the user must confirm it.
                    if (antli == 0)
                    {
                        MessageBoxResult isok = MessageBox.Show("输入的机械下限单价为0,是否继续?", "提示", MessageBoxButton.YesNo, MessageBoxImage.Question);
                        if (isok == MessageBoxResult.No) return;
                    }
                    // SelectedItems covers the whole highlighted row range, not only the current
                    // row.
                    foreach (NewItem item in frmdgcZhc.dg_xmrcj.SelectedItems)
                    {
                        // The factor applies to the original Xxj, not the current NewDj, so
                        // repeated runs do not compound. Example: Xxj 8 with input 1.05 gives 8.4,
                        // rounded to the PreGLJXxj precision.
                        item.NewDj = (item.CostSummary.RcjHz.Xxj * antli).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreGLJXxj);
                    }
                    // Only IsChange is set; nothing is written to project data until a conversion
                    // runs.
                    IsChange = true;
                }
                catch (Exception)
                {
                }
            };

            // Copies prices from a unit project in another file. Each grid row whose Mc, Dw, RcjLb
            // and RcjLbMx match a source row takes that row's Xxj as its NewDj.
            frmdgcZhc.CmdWGC.Click += delegate
            {
                try
                {
                    OpenFileDialog op = new OpenFileDialog();
                    op.FileName = "";
                    // One filter entry that accepts both file extensions from the settings.
                    op.Filter = GlobalZaoJia.gSet.SoftInfo.BasicInfo.GcFileExt + ";*." + GlobalZaoJia.gSet.SoftInfo.BasicInfo.XmFileExt + "文件|*." + GlobalZaoJia.gSet.SoftInfo.BasicInfo.GcFileExt + ";*." + GlobalZaoJia.gSet.SoftInfo.BasicInfo.XmFileExt;
                    op.RestoreDirectory = true;
                    if (op.ShowDialog() == true)
                    {
                        if (op.FileName == "") return;
                        XmProject_Data file = null;
                        ZaoJia_Property dwgc = null;
                        // A file already loaded in GlobalZaoJia.LstXm is reused instead of being
                        // read from disk again.
                        XmProject_Data data = GlobalZaoJia.LstXm.FirstOrDefault(p => p.m_path == op.FileName);
                        if (data != null)
                            file = data;
                        else
                        {
                            if (!GcOpenSave.DeserializeXmProject(op.FileName, ref file, false, true, false))
                            {
                                MessageBox.Show("文件解密失败!", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
                                return;
                            }
                        }
                        // For files where IsXm is true, the user picks one unit project in a
                        // dialog, and an empty GUID means the dialog was cancelled. Otherwise the
                        // unit project at index 2 of gGcList is used.
                        if (file.IsXm)
                        {
                            frmXuanZeXMDWGC frmxzdwgc = new frmXuanZeXMDWGC(file, 1);
                            frmxzdwgc.Owner = frmdgcZhc;
                            frmxzdwgc.ShowDialog();
                            if (string.IsNullOrEmpty(frmxzdwgc.strGcGuid)) return;
                            dwgc = file.gGcList.FirstOrDefault(p => p.GcGuid == frmxzdwgc.strGcGuid);
                            if (dwgc == null) return;
                            if (dwgc.dwgc_data == null)
                            {
                                if (!GcOpenSave.DeserializeDWGC(dwgc, false, false, true))
                                {
                                    return;
                                }
                            }
                        }
                        else
                        {
                            dwgc = file.gGcList[2];
                            if (dwgc.dwgc_data == null)
                            {
                                if (!GcOpenSave.DeserializeDWGC(dwgc, false, false, true))
                                {
                                    return;
                                }
                            }
                        }
                        if (dwgc != null)
                        {
                            // Bh is not part of the match, so source rows with a different code
                            // still set the price. When several source rows match one grid row,
                            // the last one wins.
                            foreach (RcjRecord itemzc in dwgc.dwgc_data.gGchz.gDicRcjHz.Where(h => h.RcjLb == 2 && h.RcjLbMx == 1))
                            {
                                foreach (NewItem cl in ListCl.Where(h => h.CostSummary.RcjHz.Mc == itemzc.Mc && h.CostSummary.RcjHz.Dw == itemzc.Dw && h.CostSummary.RcjHz.RcjLb == itemzc.RcjLb && h.CostSummary.RcjHz.RcjLbMx == itemzc.RcjLbMx))
                                {
                                    cl.NewDj = itemzc.Xxj;
                                }
                            }
                        }
                        // IsChange is set once a unit project was read, even if no row matched.
                        IsChange = true;
                        MessageBox.Show("已按选定单位工程的机械下限单价更新!", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show("读取机械单价异常发生，错误内容：" + ex.Message + "，请及时联系示例公司！", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
                }
            };

            frmdgcZhc.btnExit.Click += delegate
            {
                frmdgcZhc.Close();
            };

            // Lists where the selected grid row's item occurs across the selected unit projects
            // and in what quantity. The rows are shown in a separate dialog.
            frmdgcZhc.btnCLFB.Click += delegate
            {
                try
                {
                    frmXmChaKanRCJFB frmChaKanRCJFB;
                    if (frmdgcZhc.dg_xmrcj.Selection.Row < 0) return;
                    NewItem plhsrcj = frmdgcZhc.dg_xmrcj.SelectedItem as NewItem;
                    var currentCl = plhsrcj.CostSummary;
                    // ListXmDeRcj is built once and reused for later rows. ChangeExtAssure clears
                    // it, so it is rebuilt after any change to the selection or the data.
                    if (ListXmDeRcj.Count == 0)
                    {
                        foreach (ZaoJia_PropertyXz item in ListXmtree.Where(p => p.IsSelected))
                        {
                            if (item.UnitProject.dwgc_data == null)
                            {
                                bool isok = GcOpenSave.DeserializeDWGC(item.UnitProject, false, false, true);
                                if (!isok)
                                {
                                    return;
                                }
                            }
                            // Union joins the three lists and drops entries that appear in more
                            // than one.
                            List<CostItem3> fbzys = item.UnitProject.dwgc_data.gZhys.gDicFbfx.Union(item.UnitProject.dwgc_data.gZhys.gDicDjCsxm).Union(item.UnitProject.dwgc_data.gZhys.gDicZjCsxm).ToList();//查询出来所有的子目清单行
                            // Pairs each row of gDicDezc with every CostItem3 that has the same
                            // Ysid, carrying that row's name, Zybj, code, Qdlb and Ysid.
                            var fkdse = (item.UnitProject.dwgc_data.gZhys.gDicDezc).Join(fbzys, p => p.Ysid, p => p.Ysid, (c, x) => new { c, x.Zhmc, x.Zybj, x.Bh, x.Qdlb, x.Ysid, x.Sjgcl }).ToList();
                            // The group key holds the detail row itself, so groups split by row
                            // and parent fields. The quantity is the sum of SummaryFtRcjSl over
                            // each group.
                            foreach (var item1 in (from n in fkdse group n by new { n.c, n.Zybj, n.Bh, n.Ysid, n.Zhmc, n.Qdlb } into g select new { g.Key, sl = g.Sum(h => GcFuctionHelper.SummaryFtRcjSl(h.c, 1)) }).ToList())
                            {
                                GcItem xmrcjfb = new GcItem();
                                xmrcjfb.DetailInfo = item1.Key.c;
                                xmrcjfb.ProfessionGroup = item1.Key.Zybj;
                                xmrcjfb.Code = item1.Key.Bh;
                                xmrcjfb.ItemName = item.UnitProject.Mc;
                                xmrcjfb.Demc = item1.Key.Zhmc;
                                xmrcjfb.Quantity = item1.sl;
                                // Zero-quantity rows are dropped unless IsNeedSum says they still
                                // count.
                                if (xmrcjfb.Quantity == 0 && !GcFuctionHelper.IsNeedSum(xmrcjfb.DetailInfo))
                                {
                                    continue;
                                }
                                CostItem3 xmys = fbzys.FirstOrDefault(h => h.Ysid == item1.Key.c.Ysid);
                                if (xmys != null)
                                {
                                    // The parent row's name, Xh, code, Dw and Yssl are copied to
                                    // MainInfo only when IsLittleQd accepts the parent.
                                    if (GcDataInitial.IsLittleQd(xmys.Parent, false))
                                    {
                                        xmrcjfb.MainInfo.Zhmc = xmys.Parent.Zhmc;
                                        xmrcjfb.MainInfo.Xh = xmys.Parent.Xh;
                                        xmrcjfb.MainInfo.Bh = xmys.Parent.Bh;
                                        xmrcjfb.MainInfo.Dw = xmys.Parent.Dw;
                                        xmrcjfb.MainInfo.Yssl = xmys.Parent.Yssl;
                                    }
                                }
                                ListXmDeRcj.Add(xmrcjfb);
                            }

                            // Data loaded only for this summary is freed again for projects that
                            // are not open in an editor.
                            if (!item.UnitProject.IsDwgcOpen)
                            {
                                if (item.UnitProject.dwgc_data != null) item.UnitProject.dwgc_data.Dispose();
                                item.UnitProject.dwgc_data = null;
                            }
                        }
                    }
                    // Frees memory after loading and disposing the unit data above.
                    GcFuctionHelper.ReleaseMemory(false);
                    // Keeps entries whose detail row matches the selected grid row on code, name,
                    // Dw, Dej, Xxj, RcjLb, RcjLbMx, IsJg and IsZg.
                    var xmmxlist = ListXmDeRcj.Where(h => h.DetailInfo.Bh == currentCl.RcjHz.Bh && h.DetailInfo.Mc == currentCl.RcjHz.Mc && h.DetailInfo.Dw == currentCl.RcjHz.Dw && h.DetailInfo.Dej == currentCl.RcjHz.Dej && h.DetailInfo.Xxj == currentCl.RcjHz.Xxj && h.DetailInfo.RcjLb == currentCl.RcjHz.RcjLb && h.DetailInfo.RcjLbMx == currentCl.RcjHz.RcjLbMx && h.DetailInfo.IsJg == currentCl.RcjHz.IsJg && h.DetailInfo.IsZg == currentCl.RcjHz.IsZg).ToObservableCollection();
                    frmChaKanRCJFB = new frmXmChaKanRCJFB(1);
                    frmChaKanRCJFB.ListXmtree = xmmxlist;
                    frmChaKanRCJFB.Owner = frmdgcZhc;
                    frmChaKanRCJFB.ShowDialog();
                }
                catch (Exception ex)
                {
                    MessageBox.Show("分摊机械明细统计异常发生，错误内容：" + ex.Message + "，请及时联系示例公司！", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
                }
            };

            // Asks before closing. After a conversion or restore, answering No keeps the window
            // open. Without one, the question is asked only if IsChange is set. This handler
            // itself changes no data.
            frmdgcZhc.Closing += delegate (object sender, CancelEventArgs e)
            {
                if (IsHfSave)
                {
                    MessageBoxResult Rs = MessageBox.Show("界面内容已改变，是否还原？", "提示", MessageBoxButton.YesNo, MessageBoxImage.Question);
                    if (Rs == MessageBoxResult.No)
                    {
                        e.Cancel = true;
                    }
                }
                else
                {
                    if (IsChange)
                    {
                        MessageBoxResult Rs = MessageBox.Show("界面信息已经改变，是否需要退出？", "提示", MessageBoxButton.YesNo, MessageBoxImage.Question);
                        if (Rs == MessageBoxResult.No)
                        {
                            e.Cancel = true;
                        }
                    }
                }
            };

            // The grid's KeyActionEnter is set to Custom below, so Enter is handled only here. It
            // commits the edit, and in the NewDj column it also moves to the next row.
            frmdgcZhc.dg_xmrcj.PreviewKeyDown += delegate (object sender, KeyEventArgs e)
            {
                C1FlexGrid flexGrid = sender as C1FlexGrid;
                Key key = e.Key;
                // Other keys pass through to the grid unchanged.
                if (key == Key.Return)
                {
                    if (flexGrid.Rows.Count == 0)
                    {
                        return;
                    }
                    if (flexGrid.Selection.Row == -1)
                    {
                        return;
                    }
                    // Finds the property bound to the current column, to tell the price column
                    // from the others.
                    string boundPropertyName = flexGrid.Columns[flexGrid.Selection.Column].BoundPropertyName;
                    string b = boundPropertyName;
                    if (b == "NewDj")
                    {
                        flexGrid.FinishEditing(false);
                        // On the last row the edit is committed but the selection stays where it
                        // is.
                        if (flexGrid.Selection.Row == flexGrid.Rows.Count - 1)
                        {
                        }
                        else
                        {
                            int newrow = flexGrid.Selection.Row;
                            string ccol = "NewMc";
                            // Moves to the NewMc column of the next row. With rows 0 to 4 and the
                            // cursor on row 2, NewMc of row 3 is selected.
                            flexGrid.Select(newrow + 1, flexGrid.Columns[ccol].Index, true);
                        }
                    }
                    else
                    {
                        flexGrid.FinishEditing(false);
                    }
                }
            };
            frmdgcZhc.dg_xmrcj.BeginningEdit += Dg_xmrcj_BeginningEdit;
            frmdgcZhc.dg_xmrcj.CellEditEnded += Dg_xmrcj_CellEditEnded;

            frmdgcZhc.dg_xmrcj.SetFgDefault(C1.WPF.FlexGrid.SelectionMode.RowRange);

            frmdgcZhc.fgXMTree.SetFgDefault(C1.WPF.FlexGrid.SelectionMode.RowRange);

            //设置datagrid datagrid系统默认格式属性以及datagrid编辑刷新属性
            frmdgcZhc.dg_xmrcj.KeyActionEnter = KeyAction.Custom;
            frmdgcZhc.dg_xmrcj.AllowSorting = true;
            // Must exist before Loaded runs ChangeExtAssure, which clears it.
            ListXmDeRcj = new ObservableCollection<GcItem>();
        }

        /// <summary>
        /// Marks the window as changed only when the cell text after editing differs from the text
        /// saved in beginString.
        /// </summary>
        private void Dg_xmrcj_CellEditEnded(object sender, CellEditEventArgs e)
        {
            if (e.Row < 0) return;
            C1FlexGrid newDataGrid = sender as C1FlexGrid;
            // Compares text, so typing 8.40 over 8.4 counts as a change if the grid keeps the text
            // form.
            if (newDataGrid != null && newDataGrid.Rows[e.Row][e.Column].ToString() != beginString)
            {
                IsChange = true;
            }
        }

        /// <summary>
        /// Allows editing only of the NewMc and NewDj columns, and blocks NewDj on IsJg or IsZg
        /// rows. For allowed edits it saves the starting text.
        /// </summary>
        private void Dg_xmrcj_BeginningEdit(object sender, CellEditEventArgs e)
        {
            // Guards against row or column indexes outside the grid before the cells are read.
            if (e.Row >= (sender as C1FlexGrid).Rows.Count) return;
            if (e.Row < 0) return;
            if (e.Column >= (sender as C1FlexGrid).Columns.Count) return;
            if (e.Column < 0) return;
            NewItem dtitem = (sender as C1FlexGrid).Rows[e.Row].DataItem as NewItem;
            StrcutRcjHz strcutrcjhz = dtitem.CostSummary;
            if (strcutrcjhz == null) return;
            string str = (sender as C1FlexGrid).Columns[e.Column].BoundPropertyName;

            // Conversion never touches IsZg or IsJg rows, so editing their price is refused here.
            if (str == "NewDj" && (strcutrcjhz.RcjHz.IsJg || strcutrcjhz.RcjHz.IsZg))
            {
                e.Cancel = true;
                return;
            }

            string text = str;
            // All other columns show computed or source values and are read-only.
            if (text != "NewDj" && text != "NewMc")
            {
                e.Cancel = true;
                return;
            }
            else
            {
                // Saved for Dg_xmrcj_CellEditEnded, which compares against it.
                beginString = (sender as C1FlexGrid).Rows[e.Row][e.Column].ToString();
            }

        }

        /// <summary>
        /// Check-box handler for the tree. The check box's parent Grid carries the entry as its
        /// DataContext, and the grid is rebuilt after the flag changes.
        /// </summary>
        public void ChangeIsShow_Click(object sender)
        {
            ZaoJia_PropertyXz obvm = ((sender as CheckBox).Parent as Grid).DataContext as ZaoJia_PropertyXz;
            obvm.IsSelected = (sender as CheckBox).IsChecked.Value;
            ChangeExtAssure();
        }

        /// <summary>
        /// 向导批汇总表
        /// </summary>
        public ObservableCollection<GcItem> ListXmDeRcj { get; set; }

        /// <summary>
        /// Runs when the window loads. Nothing is built when the window has no project.
        /// </summary>
        private void NewMethod(object sender, RoutedEventArgs e)
        {
            if (frmdgcZhc.xmpro == null) return;
            // No conversion has been done yet, so there is nothing to restore.
            frmdgcZhc.btnHuifu.IsEnabled = false;

            //1、构造列表
            InitialXmtree();
            ChangeExtAssure();

        }

        /// <summary>
        /// Starts the list from the window's own project; other files are added later through
        /// AddFile.
        /// </summary>
        private void InitialXmtree()
        {
            ListXmtree.Clear();
            AddXmFile(frmdgcZhc.xmpro);
        }

        /// <summary>
        /// Rebuilds ListCl from the selected unit projects, grouping equal rows across projects and
        /// summing their quantities. Also clears the ListXmDeRcj cache used by the breakdown
        /// dialog.
        /// </summary>
        private void ChangeExtAssure()
        {
            List<StrcutRcjHz> listrcjhzs = new List<StrcutRcjHz>();

            ListCl.Clear();

            ListXmDeRcj.Clear();

            // An error on loading or recalculating stops the rebuild. ListCl then stays empty or
            // partly filled.
            foreach (ZaoJia_PropertyXz item in ListXmtree.Where(p => p.IsSelected))
            {
                if (item.UnitProject.dwgc_data == null)
                {
                    if (!GcOpenSave.DeserializeDWGC(item.UnitProject, false, false, true))
                    {
                        MessageBox.Show("还原单位工程列表异常发生，请及时联系示例公司", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
                        return;
                    }
                }
                //如果项目中系数运算没有重新运算，则用工程序列中数据进行重新运算
                if (item.UnitProject.dwgc_data.gDicIsCal)
                {
                    // When gDicIsCal is set, the unit project is recalculated first so the
                    // quantities read below are current.
                    if (!item.Xmpro.cal.CalAll(item.UnitProject.GcGuid, false, false))
                    {
                        MessageBox.Show(item.UnitProject.Mc + "还原运算异常发生，请及时联系示例公司", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
                        return;
                    }
                }

                // Each matching summary row is wrapped with its project's GcGuid and name, so the
                // group's detail list can show where each row came from.
                foreach (RcjRecord itemzc in item.UnitProject.dwgc_data.gGchz.gDicRcjHz.Where(h => h.RcjLb == 2 && h.RcjLbMx == 1))
                {
                    StrcutRcjHz strcutRcjHz = new StrcutRcjHz();
                    strcutRcjHz.RcjHz = itemzc;
                    strcutRcjHz.GcGuid = item.UnitProject.GcGuid;
                    strcutRcjHz.strXm = item.UnitProject.Mc;
                    listrcjhzs.Add(strcutRcjHz);
                }
                // Data loaded only for this pass is freed for projects not open in an editor.
                if (!item.UnitProject.IsDwgcOpen)
                {
                    item.UnitProject.dwgc_data.Dispose();
                    item.UnitProject.dwgc_data = null;
                }

            }
            GcFuctionHelper.ReleaseMemory(false);//释放内存
            //把各个分项中的人材机按照机械进行汇总，汇总之前机械的名称+单位相同，但是下限价不同的
            var zbdezc =
                (from t in listrcjhzs where t.RcjHz.Dw != "元" && t.RcjHz.Dw != "台班机上人工" && t.RcjHz.Sl != 0 group t by new { t.RcjHz.Bh, t.RcjHz.Mc, t.RcjHz.Dw, t.RcjHz.Dej, t.RcjHz.Xxj, t.RcjHz.Hsdj, t.RcjHz.Csdj, t.RcjHz.Sjfl, t.RcjHz.Cbffl, t.RcjHz.IsChaiFen, t.RcjHz.RcjLb, t.RcjHz.RcjLbMx, t.RcjHz.IsZg, t.RcjHz.IsJg } into g
                 select new { g.Key, Slzj = g.Sum(h => h.RcjHz.Sl.Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCSl)), listmx = g.ToObservableCollection() });

            // The query above drops the two excluded Dw values and zero quantities. It then groups
            // rows that agree on all fourteen price and flag fields, summing quantities each
            // rounded to PreZCSl precision. Example at 2 places: 1.231 and 2.346 give 1.23 + 2.35
            // = 3.58. IsZg and IsJg groups are left out here.
            foreach (var item in zbdezc.Where(h => !h.Key.IsZg && !h.Key.IsJg).ToList())
            {
                StrcutRcjHz strcutrcjhz = new StrcutRcjHz();
                strcutrcjhz.RcjHz.Bh = item.Key.Bh;
                strcutrcjhz.RcjHz.Mc = item.Key.Mc;
                strcutrcjhz.RcjHz.Dw = item.Key.Dw;
                strcutrcjhz.RcjHz.Dej = item.Key.Dej;
                strcutrcjhz.RcjHz.Xxj = item.Key.Xxj;
                // ClXxj holds the Xxj the group was built from; the conversion matches on it after
                // NewDj has been edited.
                strcutrcjhz.ClXxj = item.Key.Xxj;
                strcutrcjhz.RcjHz.Hsdj = item.Key.Hsdj;
                strcutrcjhz.RcjHz.Csdj = item.Key.Csdj;
                strcutrcjhz.RcjHz.Sjfl = item.Key.Sjfl;
                strcutrcjhz.RcjHz.Cbffl = item.Key.Cbffl;
                strcutrcjhz.RcjHz.IsChaiFen = item.Key.IsChaiFen;
                strcutrcjhz.RcjHz.RcjLb = item.Key.RcjLb;
                strcutrcjhz.RcjHz.RcjLbMx = item.Key.RcjLbMx;
                strcutrcjhz.RcjHz.IsZg = item.Key.IsZg;
                strcutrcjhz.RcjHz.IsJg = item.Key.IsJg;
                strcutrcjhz.ListRcjDetail = item.listmx;
                strcutrcjhz.RcjHz.Sl = item.Slzj;
                NewItem objcl = new NewItem();
                objcl.NewBh = "";
                // Every row collected above has RcjLbMx 1, so each grid row gets the first of
                // these two units.
                if (strcutrcjhz.RcjHz.RcjLbMx == 1)
                {
                    objcl.NewDw = "台班";
                }
                else
                {
                    objcl.NewDw = "时";
                }
                objcl.NewMc = strcutrcjhz.RcjHz.Mc;
                objcl.Subtotal = 1;
                // The editable price starts at the group's current Xxj.
                objcl.NewDj = item.Key.Xxj;
                objcl.CostSummary = strcutrcjhz;
                ListCl.Add(objcl);
            }
            // Removes groups whose rounded total is zero (a single 0.001 at 2 places becomes 0).
            // Sorts by Bh length, then Bh, so J2 comes before J10. Assigning a new collection
            // raises PropertyChanged, and the grid rebinds to it.
            ListCl = ListCl.Where(fz => fz.CostSummary.RcjHz.Sl != 0).OrderByDescending(fz => fz.CostSummary.RcjHz.IsJg).ThenByDescending(fz => fz.CostSummary.RcjHz.IsZg).ThenByDescending(fz => fz.CostSummary.RcjHz.RcjLbMx).ThenBy(fz => fz.CostSummary.RcjHz.Bh.Length).ThenBy(fz => fz.CostSummary.RcjHz.Bh).ToObservableCollection();
            if (ListCl.Count > 0)
            {
                // Colours each grid row from its summary data, then selects the first cell so the
                // user sees the top of the list.
                foreach (var item in frmdgcZhc.dg_xmrcj.Rows)
                {
                    NewItem fz = item.DataItem as NewItem;
                    StrcutRcjHz strcutrcjhz = fz.CostSummary;
                    OperateView.SetOneRowColor(strcutrcjhz, item);
                }

                frmdgcZhc.dg_xmrcj.Select(0, 0);
                frmdgcZhc.dg_xmrcj.BringIntoView();
            }
            // Totals are refreshed on every rebuild, so they follow the current selection.
            ShowZzj();
        }
        /// <summary>
        /// 显示总直接操作费
        /// </summary>
        private void ShowZzj()
        {
            // Sums Zzj over unit projects whose Lb is 3, once for selected entries and once for
            // all entries.
            decimal sele = ListXmtree.Where(p => p.UnitProject.Lb == 3 && p.IsSelected).Sum(h => h.UnitProject.Zzj);
            decimal all = ListXmtree.Where(p => p.UnitProject.Lb == 3).Sum(h => h.UnitProject.Zzj);
            frmdgcZhc.txtSelZzj.Text = "选中单位工程总直接操作费:" + sele.ToString(CultureInfo.InvariantCulture);
            frmdgcZhc.txtAllZzj.Text = "文件中工程总直接操作费:" + all.ToString(CultureInfo.InvariantCulture);
        }
        private ObservableCollection<NewItem> _Xmrcjplhs;

        /// <summary>
        /// Grid source. It is replaced as a whole on each rebuild, not edited in place.
        /// </summary>
        public ObservableCollection<NewItem> ListCl
        {
            get { return _Xmrcjplhs; }
            set
            {
                // Setting the same instance again raises no notification.
                if (_Xmrcjplhs != value)
                {
                    _Xmrcjplhs = value;
                    OnPropertyChanged("ListCl");
                }
            }
        }

        private ObservableCollection<ZaoJia_PropertyXz> _ZaoJia_PropertyXz;
        /// <summary>
        /// One entry per unit project from the listed files. Each carries IsSelected, the owning
        /// project and a byte snapshot for restore.
        /// </summary>
        public ObservableCollection<ZaoJia_PropertyXz> ListXmtree
        {
            get { return _ZaoJia_PropertyXz; }
            set
            {
                if (_ZaoJia_PropertyXz != value)
                {
                    _ZaoJia_PropertyXz = value;
                    OnPropertyChanged("ListXmtree");
                }
            }
        }

        /// <summary>
        /// Applies to the entries highlighted in the tree: intlx 1 selects them, and any other
        /// value deselects them. The grid is then rebuilt.
        /// </summary>
        public void PlSelectGc(int intlx)
        {
            var list = frmdgcZhc.fgXMTree.SelectedItems.Cast<ZaoJia_PropertyXz>().Select(p => p).ToList();
            if (!list.Any()) return;
            foreach (var item in list)
            {
                item.IsSelected = intlx == 1;
            }
            ChangeExtAssure();
        }
        /// <summary>
        /// 删除选中的造价文件
        /// </summary>
        public void DeleteFile()
        {
            // Needs at least one entry and a highlighted row; the user must confirm before
            // anything is removed.
            if (ListXmtree.Count < 1) return;
            if (frmdgcZhc.fgXMTree.Selection.Row < 0) return;
            if (MessageBox.Show("确定要删除选定造价文件吗?", "提示", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No) return;
            // Copied to a list first, because removing from ListXmtree changes the selection being
            // read.
            List<ZaoJia_PropertyXz> listfile = frmdgcZhc.fgXMTree.SelectedItems.Cast<ZaoJia_PropertyXz>().Select(item => item).ToList();
            foreach (ZaoJia_PropertyXz item in listfile)
            {
                // Only removes the entry from this window's list; no file is deleted.
                ListXmtree.Remove(item);
            }
            ChangeExtAssure();
        }

        /// <summary>
        /// 向列表添加造价文件
        /// </summary>
        public void AddFile()
        {
            // Unlike CmdWGC, this dialog accepts only files with the GcFileExt extension.
            OpenFileDialog op = new OpenFileDialog();
            op.FileName = "";
            op.Filter = GlobalZaoJia.gSet.SoftInfo.BasicInfo.GcFileExt + "文件|*." + GlobalZaoJia.gSet.SoftInfo.BasicInfo.GcFileExt;
            op.RestoreDirectory = true;
            if (op.ShowDialog() == true)
            {
                if (op.FileName == "") return;
                string strpath = op.FileName;
                // A file already in the list is refused by path, which prevents duplicate entries.
                foreach (ZaoJia_PropertyXz item in ListXmtree)
                {
                    if (item.Xmpro.m_path == strpath)
                    {
                        MessageBox.Show("造价文件:" + item.Xmpro.m_path + "已存在列表中!", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
                        return;
                    }
                }
                XmProject_Data file = null;
                // A file already loaded in GlobalZaoJia.LstXm is reused, so changes here act on
                // that same instance.
                XmProject_Data data = GlobalZaoJia.LstXm.FirstOrDefault(p => p.m_path == strpath);
                if (data != null)
                    file = data;
                else
                {
                    if (!GcOpenSave.DeserializeXmProject(strpath, ref file, false, true, false))
                    {
                        MessageBox.Show("文件解密失败!", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
                        return;
                    }
                }
                // When entries exist, a new file must pass CheckFileSameInfo against the project
                // of the first entry, or it is not added.
                if (ListXmtree.Count > 0 && !GcFuctionHelper.CheckFileSameInfo(ListXmtree[0].Xmpro, file))
                {
                    return;
                }
                // Adds the file's entries, redraws the tree and rebuilds the grid.
                AddXmFile(file);
                frmdgcZhc.fgXMTree.Invalidate();
                ChangeExtAssure();
            }
        }

        /// <summary>
        /// 添加文件统一方法
        /// </summary>
        private void AddXmFile(XmProject_Data file)
        {
            // Adds one selected entry per unit project of the file whose Lb is 3, each with a byte
            // snapshot for restore.
            if (file == null) return;
            foreach (ZaoJia_Property item in file.gGcList.Where(p => p.Lb == 3))
            {
                //判断是否打开状态，如果打开状态则先保存当前状态，把转换状态置为开始状态
                if (item.IsDwgcOpen && item.dwgc_data != null)
                {
                    // For a unit project open in an editor, a backup is created in zjbf first if
                    // none exists. Then the ur collection is cleared, and the live data is
                    // serialized so the snapshot below matches the editor's current state.
                    if (item.zjbf == null || item.zjbf.serbyte_dwgc_data == null)
                    {
                        GcDataInitial.GcPropertyBf(item);
                    }
                    if (item.ur != null)
                    {
                        item.ur.Clear();
                    }
                    GcOpenSave.SerializeDWGC(file, item, false, false, true);
                }
                ZaoJia_PropertyXz itemdz;
                itemdz = new ZaoJia_PropertyXz();
                itemdz.UnitProject = item;
                // New entries start selected, so they count in the first rebuild.
                itemdz.IsSelected = true;
                itemdz.Xmpro = file;
                // Clone(false) takes the snapshot that restore copies back through
                // CurrentProperty.serbyte_dwgc_data.
                itemdz.CurrentProperty = itemdz.UnitProject.Clone(false);
                ListXmtree.Add(itemdz);
                //如果打开状态则需要还原成原来的状态
                if (item.IsDwgcOpen && item.dwgc_data != null)
                {
                    // Copies the zjbf backup back into the open unit project after the snapshot is
                    // taken.
                    if (item.zjbf != null && item.zjbf.serbyte_dwgc_data != null)
                    {
                        GcDataInitial.GcByteDataCopy(item.zjbf, item, false);
                    }
                }
            }
        }

    }
}
