/*
 * Builds the labour, material and machinery price summary for the selected tree node by loading
 * each covered project file, recalculating it, pooling its resource rows and merging identical
 * rows into category lists. LoadRcjData drives this: it resets the category lists, gathers the
 * projects for the node type and deserializes and calculates each in turn. It releases the data of
 * projects not open in a tab, then groups, prices, splits and sorts the rows and selects the first
 * row of each list. UpdateRcjDetail later reads the selected row for the chosen summary category
 * and fills the per-project breakdown from it. ExportExcel writes a grid to a spreadsheet, and
 * LockRcj toggles or records a lock change on the active grid's row.
 */
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.GcDatas;
using System.Data;
using System.Windows.Controls;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public partial class ucXMGLViewModel : ModelBase, IDisposable
    {
        #region 计算汇总
        /// <summary>
        /// 计算汇总
        /// </summary>
        private void LoadRcjData()
        {
            // Every path out of this block, including the early returns below, passes through the
            // finally block, so ClearMemory on the main window view model always runs.
            try
            {
                XmProject_Data selectedXM = projectView.Xmpage.GetXm();

                projectView.ToolBarRcj.Visibility = Visibility.Visible;

                projectView.txtTjTs.Visibility = Visibility.Collapsed;
                projectView.txtRcjTs.Visibility = Visibility.Collapsed;

                // When any project in the current file has no loaded data, the toolbar is hidden
                // again and the txtTjTs hint is shown instead; the summary itself still goes
                // ahead.
                if (selectedXM.gGcList.Any(m => m.dwgc_data == null))
                {
                    projectView.ToolBarRcj.Visibility = Visibility.Collapsed;
                    projectView.txtTjTs.Visibility = Visibility.Visible;
                }
                List<StrcutRcjHz> lstXmHz = new List<StrcutRcjHz>();

                // The category lists and ListXmDeRcj are emptied first, so a null selection or a
                // failure below leaves the view with empty lists rather than the previous node's
                // rows.
                ListRg.Clear();
                ListCl.Clear();
                ListJx.Clear();
                ListJxCl.Clear();
                ListXmDeRcj.Clear();
                //存储选择的项目树
                editingProperty = null;
                SetApplyEnabled(false);

                // With no selection the method stops here, with Apply disabled and the lists
                // empty.
                if (this.SelectedProject == null)
                    return;

                editingProperty = this.SelectedProject;
                
                calcResult = this.SelectedProject.Zzj;              

                //所有需要计算的GC
                List<ZaoJia_Property> lstXM = new List<ZaoJia_Property>();

                //选中是单位汇总
                if (this.SelectedProject.Lb == 1)
                {
                    // The splash is shown only when some file still has to be deserialized. It is
                    // closed on the success path, on the early returns and when an
                    // exception is caught.
                    if (ListXmtree.Any(m => m.dwgc_data == null))
                    {
                        // For node types 1 and 2 the splasher is shown only when some tree entry
                        // still lacks loaded data; it is exited on the success path, on each early
                        // return and in the catch block.
                        WaitingDlg.InitSplasher("正在加载所有工程数据...", 10, true);
                    }
                    // For node type 1, every tree entry whose Lb is 2 is summarised, not just the
                    // children of the selected node.
                    lstXM.AddRange(ListXmtree.Where(m => m.Lb == 2));
                }

                //选中是简单项目汇总
                if (this.SelectedProject.Lb == 2)
                {
                    if (ListXmtree.Any(m => m.dwgc_data == null))
                    {
                        WaitingDlg.InitSplasher("正在加载所有工程数据...", 10, true);
                    }
                    // For node type 2, only the selected node's direct Items are taken.
                    lstXM.AddRange(this.SelectedProject.Items);
                }

                //选中是工程汇总
                if (this.SelectedProject.Lb == 3)
                {
                    ZaoJia_Property gc = this.SelectedProject;
                    // For node type 3, the selected project alone is summarised.
                    lstXM.Add(gc);
                }

                foreach (var gc in lstXM)
                {
                    // Projects not yet in memory are deserialized first; if that fails, the whole
                    // summary is abandoned with no message and the lists stay empty.
                    if (gc.dwgc_data == null)
                    {
                        if (!GcOpenSave.DeserializeDWGC(gc, false, false, true))
                        {
                            WaitingDlg.ExitSplasher();
                            return;
                        }
                    }                   

                    //提交计算，如果错误退出
                    if (gc.dwgc_data.gDicIsCal && !selectedXM.cal.CalAll(gc.GcGuid, false, false))
                    {
                        // Calculation runs only for projects whose gDicIsCal flag is set; a failed
                        // CalAll aborts the summary and names that project in the message.
                        WaitingDlg.ExitSplasher();
                        MessageBox.Show("请先保存【" + gc.Mc + "】工程, 检查工程文件是否有效!", "信息", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        return;
                    }

                    // Each resource row is wrapped with its project's GcGuid and "parent\name"
                    // label, so merged rows can still show which project each quantity came from.
                    foreach (var rcjhz in gc.dwgc_data.gGchz.gDicRcjHz)
                    {
                        StrcutRcjHz tc = new StrcutRcjHz();
                        tc.RcjHz = rcjhz;
                        tc.GcGuid = gc.GcGuid;
                        tc.strXm = GetQualifiedName(gc);
                        lstXmHz.Add(tc);
                    }

                    // Data for a project without an open tab is disposed and nulled as soon as its
                    // rows are copied, so such projects do not stay loaded across iterations;
                    // projects open in a tab keep their data.
                    if (!IsTabOpen(gc))
                    {
                        gc.dwgc_data.Dispose();
                        gc.dwgc_data = null;
                    }
                }
                GcFuctionHelper.ReleaseMemory(false);

                // Split rows (IsChaiFen) are dropped before grouping, and rows from different
                // projects merge only when all 22 key fields match. Example: the same material
                // priced 12 in two projects with quantities 3 and 5 becomes one row with Sl 8 and
                // two detail entries, while a different Xxj in one project keeps the two apart.
                var query = from v in
                                (from w in lstXmHz
                                 where !w.RcjHz.IsChaiFen
                                 select w)
                            group v by new
                            {
                                v.RcjHz.Bh,
                                v.RcjHz.Mc,
                                v.RcjHz.Dw,
                                v.RcjHz.Dej,
                                v.RcjHz.Xxj,
                                v.RcjHz.Hsdj,
                                v.RcjHz.Csdj,
                                v.RcjHz.Sjfl,
                                v.RcjHz.Cbffl,
                                v.RcjHz.IsChaiFen,
                                v.RcjHz.IsLock,
                                v.RcjHz.RcjLb,
                                v.RcjHz.RcjLbMx,
                                v.RcjHz.IsZg,
                                v.RcjHz.IsJg,
                                v.RcjHz.IsCetz,
                                v.RcjHz.DeliveryMode,
                                v.RcjHz.DeliveryPlace,
                                v.RcjHz.Zldj,
                                v.RcjHz.Pinpai,
                                v.RcjHz.Gys,
                                v.RcjHz.Cd
                            } into g
                            select new
                            {
                                // listmx keeps the group's original per-project wrappers, which
                                // become the merged row's ListRcjDetail.
                                Key = g.Key,
                                sl = g.Sum(p => p.RcjHz.Sl),
                                listmx = (from k in g
                                          select k).ToObservableCollection()
                            };

                foreach (var item in query)
                {
                    // Each group becomes a new summary row whose fields are copied from the key;
                    // ClXxj starts equal to Xxj.
                    StrcutRcjHz sr = new StrcutRcjHz();
                    sr.RcjHz.Bh = item.Key.Bh;
                    sr.RcjHz.Mc = item.Key.Mc;
                    sr.RcjHz.Dw = item.Key.Dw;
                    sr.RcjHz.Dej = item.Key.Dej;
                    sr.ClXxj = item.Key.Xxj;
                    sr.RcjHz.Xxj = item.Key.Xxj;
                    sr.RcjHz.Hsdj = item.Key.Hsdj;
                    sr.RcjHz.Csdj = item.Key.Csdj;
                    sr.RcjHz.Sjfl = item.Key.Sjfl;
                    sr.RcjHz.Cbffl = item.Key.Cbffl;
                    sr.RcjHz.IsChaiFen = item.Key.IsChaiFen;
                    sr.RcjHz.IsLock = item.Key.IsLock;
                    sr.RcjHz.RcjLb = item.Key.RcjLb;
                    sr.RcjHz.RcjLbMx = item.Key.RcjLbMx;
                    sr.RcjHz.IsZg = item.Key.IsZg;
                    sr.RcjHz.IsJg = item.Key.IsJg;
                    sr.RcjHz.IsCetz = item.Key.IsCetz;
                    sr.RcjHz.DeliveryMode = item.Key.DeliveryMode;
                    sr.RcjHz.DeliveryPlace = item.Key.DeliveryPlace;
                    sr.RcjHz.Zldj = item.Key.Zldj;
                    sr.RcjHz.Pinpai = item.Key.Pinpai;
                    sr.RcjHz.Gys = item.Key.Gys;
                    sr.RcjHz.Cd = item.Key.Cd;
                    sr.ListRcjDetail = item.listmx;
                    sr.RcjHz.Sl = item.sl;
                    // Totals use the merged quantity, and the differences are taken from the
                    // already rounded totals. Example: Dej 10, Xxj 12 and Sl 8 give DeHj 80, XHj
                    // 96, Dwjc 2 and Jchj 16. Each result is rounded to its own precision from the
                    // global settings.
                    sr.RcjHz.DeHj = MathExtension.Round(sr.RcjHz.Dej * sr.RcjHz.Sl, GlobalZaoJia.gSet.SoftInfo.Precision.PreZCHj);
                    sr.RcjHz.XHj = MathExtension.Round(sr.RcjHz.Xxj * sr.RcjHz.Sl, GlobalZaoJia.gSet.SoftInfo.Precision.PreZCXhj);
                    sr.RcjHz.Dwjc = MathExtension.Round(sr.RcjHz.Xxj - sr.RcjHz.Dej, GlobalZaoJia.gSet.SoftInfo.Precision.PreGLJXxj);
                    sr.RcjHz.Jchj = MathExtension.Round(sr.RcjHz.XHj - sr.RcjHz.DeHj, GlobalZaoJia.gSet.SoftInfo.Precision.PreZCXhj);

                    //新增
                    sr.NewBh = item.Key.Bh;
                    // The New* copies are the fields the category lists are sorted by below.
                    sr.NewMc = item.Key.Mc;
                    sr.NewDw = item.Key.Dw;
                    sr.NewDej = item.Key.Dej;
                    sr.NewRcjLbMx = item.Key.RcjLbMx;
                    sr.NewIsChaiFen = item.Key.IsChaiFen;

                    // Rows are routed by RcjLb: 1 goes to labour and 2 to materials. For 3, a row
                    // goes to ListJxCl when RcjLbMx is non-zero and to machinery otherwise. Any
                    // other RcjLb value is left out of every list.
                    switch (item.Key.RcjLb)
                    {
                        case 1:
                            ListRg.Add(sr);
                            break;
                        case 2:
                            ListCl.Add(sr);
                            break;
                        case 3:
                            if (item.Key.RcjLbMx != 0)
                            {
                                ListJxCl.Add(sr);
                            }
                            else
                            {
                                ListJx.Add(sr);
                            }
                            break;
                    }
                }
                // Each list is rebuilt as a new collection holding only rows with a positive
                // quantity, so zero or negative totals never appear.
                ListRg = (from v in ListRg where v.RcjHz.Sl > 0 orderby v.NewIsChaiFen, v.NewRcjLbMx, v.NewBh select v).ToObservableCollection();
                // Materials put IsJg rows first, then IsZg rows, then higher RcjLbMx, and order
                // codes by length before text, so "C9" sorts ahead of "C10".
                ListCl = (from v in ListCl where v.RcjHz.Sl > 0 orderby v.NewIsChaiFen, v.RcjHz.IsJg descending, v.RcjHz.IsZg descending, v.NewRcjLbMx descending, v.NewBh.Length, v.NewBh select v).ToObservableCollection();
                ListJx = (from v in ListJx where v.RcjHz.Sl > 0 orderby v.NewIsChaiFen, v.NewRcjLbMx, v.NewBh select v).ToObservableCollection();
                ListJxCl = (from v in ListJxCl where v.RcjHz.Sl > 0 orderby v.NewIsChaiFen, v.NewRcjLbMx, v.NewBh select v).ToObservableCollection();

                // The first row of each non-empty list becomes its selection; an empty list leaves
                // its selection property as it was.
                if (ListRg.Any())
                    SelRg = ListRg[0];
                if (ListCl.Any())
                    SelCl = ListCl[0];
                if (ListJx.Any())
                    SelJx = ListJx[0];
                if (ListJxCl.Any())
                    SelJxCl = ListJxCl[0];

                ApplyTreeSelection();
                WaitingDlg.ExitSplasher();
            }
            catch (Exception ex)
            {
                // Any exception during loading or calculation is reported as a prompt to save the
                // project files, with the exception message appended.
                WaitingDlg.ExitSplasher();
                MessageBox.Show("请先保存待计算的工程文件! \n详细信息：" + ex.Message + "\n检查工程文件是否有效!", "信息", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            finally
            {
                projectView.Xmpage.mainWindowView.vm.ClearMemory();
            }
        }

        /// <summary>
        /// 获取文件名称
        /// </summary>
        private string GetQualifiedName(ZaoJia_Property zjpt)
        {
            string strXm = string.Empty;

            // Only the immediate parent's name is prefixed. Example: project "B" under "A" gives
            // "A\B", and a project without a parent gives just "B".
            if (zjpt.Parent != null)
            {
                strXm = zjpt.Parent.Mc + "\\";
            }

            strXm = strXm + zjpt.Mc;

            return strXm;
        }

        /// <summary>
        /// 获取要打开的Rcj列表
        /// </summary>
        private void UpdateRcjDetail()
        {
            // The detail list is cleared first, so an unrecognised category or a null selected row
            // leaves it empty.
            ListRcjDetail.Clear();
            StrcutRcjHz rcjhz = null;
            switch (RcjTreeSel.Leibie)
            {
                case "人工汇总":
                    rcjhz = this.SelRg;
                    break;
                // The material, provisional, owner-supplied and designated material categories all
                // read SelCl, the selection in the single material list.
                case "材料汇总":
                    rcjhz = this.SelCl;
                    break;
                case "暂估材料汇总":
                    rcjhz = this.SelCl;
                    break;
                case "甲供材料汇总":
                    rcjhz = this.SelCl;
                    break;
                case "指定材料汇总":
                    rcjhz = this.SelCl;
                    break;
                case "机械汇总":
                    rcjhz = this.SelJx;
                    break;
                case "机装汇总":
                    rcjhz = this.SelJxCl;
                    break;
            }

            if(rcjhz!=null)
                ListRcjDetail = rcjhz.ListRcjDetail.ToObservableCollection();

            // UpdateRcjTotal runs on every call, including when the detail list stayed empty.
            UpdateRcjTotal();
        }

        /// <summary>
        /// 导出到指定表格
        /// </summary>
        public void ExportExcel(int intlx)
        {
            try
            {
                ExcelHelper eh = new ExcelHelper();
                // intlx 1 exports the price table, from fgDwxx for a node with Lb 3 and from
                // fgZjxx otherwise; any other value exports the dg_cl main material grid.
                if (intlx == 1)
                {
                    if (SelectedProject.Lb == 3)
                    {
                        eh.Save(projectView.fgDwxx, SelectedProject.Mc, "工料机价表");
                    }
                    else
                    {
                        eh.Save(projectView.fgZjxx, SelectedProject.Mc, "工料机价表");
                    }
                }
                else
                {
                    eh.Save(projectView.dg_cl, SelectedProject.Mc + "主要材料表", "主要材料表");
                }


            }
            catch (Exception ex)
            {
                // Failures are shown as a short warning, and the exception message is written to
                // the log instead of being rethrown.
                MessageBox.Show("导出失败", "提示", MessageBoxButton.OK, MessageBoxImage.Warning);
                GlobalZaoJia.WriteLog("工料机表导出失败! " + ex.Message);
            }
        }

        public void SeeRCJDetail()
        {
        }

        /// <summary>
        /// 锁定人材机价格
        /// </summary>
        public void LockRcj()
        {
            C1.WPF.FlexGrid.C1FlexGrid temfg = GetActiveGrid();
            // Nothing happens when the active grid has no selected row.
            if (temfg.Selection.Row < 0)
                return;

            StrcutRcjHz rcjlst = temfg.SelectedItem as StrcutRcjHz;

            // When IsToolBarVisible returns false, the selected row's lock flag is toggled
            // directly and nothing is marked dirty.
            if (!IsToolBarVisible())
            {
                rcjlst.RcjHz.IsLock = !rcjlst.RcjHz.IsLock;
            }
            else
            {
                // Otherwise IsLock is not toggled here. A split machinery row (RcjLb 3, RcjLbMx 0,
                // IsChaiFen) has its lock forced off with a warning, and any other row only marks
                // the view dirty and enables Apply.
                if (rcjlst.RcjHz.RcjLb == 3 && rcjlst.RcjHz.RcjLbMx == 0 && rcjlst.RcjHz.IsChaiFen)
                {
                    rcjlst.RcjHz.IsLock = false;
                    MessageBox.Show("[机械费]已经拆分,无法直接锁定", "信息", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }

                isDirty = true;
                SetApplyEnabled(true);
            }
        }
        #endregion 
    }
}
