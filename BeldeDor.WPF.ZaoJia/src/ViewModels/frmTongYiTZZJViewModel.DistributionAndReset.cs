/*
 * Recalculates, restores and distributes cost across the unit projects listed in ListXmtree,
 * working only on rows whose IsShow is set. Each row's calculation data (dwgc_data) is loaded on
 * demand through GcOpenSave.DeserializeDWGC. After the work it is disposed again when the project
 * is not open in a view (IsDwgcOpen false), which keeps memory use down. UpdateSummary totals
 * resource categories and overall cost into ListRcj and ListGczj, and the other handlers call it
 * after they change data. ApplyDistribution checks those totals against ShowQwzj, then runs
 * ApplyRatios, which derives one ratio and pushes it into each project through
 * ApplyRatioAdjustment. While a handler runs, the view is disabled with a wait cursor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using C1.WPF.FlexGrid;
using Caliburn.Micro;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.OperateViews;
using BeldeDor.WPF.ZaoJia.Views;
using BeldeDor.WPF.ZaoJia.Views.Dropdowns;
using BeldeDor.WPF.ZaoJia.Views.Dgctzzj;
using System.Windows;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public partial class frmTongYiTZZJViewModel : ModelBase
    {
        #region 刷新造价文件
        /// <summary>
        /// Event handler that rebuilds, recalculates and stores every shown unit project, then
        /// saves the project files whose rows match IsSelectedNotInLst and refreshes the totals.
        /// </summary>
        private void RecalculateAndSaveAll(object sender, System.Windows.RoutedEventArgs e)
        {
            IsBusy = true;
            try
            {
                view.IsEnabled = false;
                view.Cursor = Cursors.Wait;
                foreach (var xml in ListXmtree.Where(t => t.IsShow))
                {
                    // Copies the row's CurrentProperty bytes into the unit project before
                    // reloading, so the deserialize below reads from that copy rather than from
                    // any data still held in memory.
                    GcDataInitial.GcByteDataCopy(xml.CurrentProperty, xml.UnitProject, false);
                    if (xml.UnitProject.dwgc_data != null)
                    {
                        xml.UnitProject.dwgc_data.Dispose();
                        xml.UnitProject.dwgc_data = null;
                    }
                    if (xml.UnitProject.dwgc_data == null)
                    {
                        //打开造价文件
                        bool issuccess = GcOpenSave.DeserializeDWGC(xml.UnitProject, false, false, true);
                        if (!issuccess)
                        {
                            // Returns without a message. The finally block still re-enables the
                            // view and restores the cursor, but CmdHuifu keeps its state and later
                            // rows are not processed.
                            return;
                        }
                    }

                    //添加指标、不计价措施项目支撑
                    GcDataInitial.GcDtInitial(xml.UnitProject, true);
                    //重新计算
                    xml.Xmpro.cal.CalAll(xml.UnitProject.GcGuid, false, false);

                    //刷新显示
                    ucGongChengView grid = OperateView.GetGongChengView(xml.Xmpro, xml.UnitProject);
                    // A grid is returned only when the project has a view to refresh. Without one,
                    // the recalculated data is shown only through the summary below.
                    if (grid != null)
                    {
                        grid.vm.ShuaXinGcData(xml.UnitProject);
                    }

                    //↓存储文件 
                    if (!xml.UnitProject.IsDwgcOpen)
                    {
                        //关闭显示的保存，未显示的造价文件存储后释放，便于内存空间占用
                        GcOpenSave.SerializeDWGC(xml.Xmpro, xml.UnitProject, false, false, true);
                        // Releases the data after storing it. A later step that needs it, such as
                        // UpdateSummary, loads it again.
                        if (xml.UnitProject.dwgc_data != null) { xml.UnitProject.dwgc_data.Dispose(); }
                        xml.UnitProject.dwgc_data = null;
                    }
                    else
                    {
                        // For an open project the data stays in memory. The saved bytes held in
                        // zjbf are copied back only when both zjbf and its serialized data exist.
                        if ((xml.UnitProject.zjbf != null) && (xml.UnitProject.zjbf.serbyte_dwgc_data != null))
                        {
                            GcDataInitial.GcByteDataCopy(xml.UnitProject.zjbf, xml.UnitProject, false);
                        }
                    }
                }
                GcFuctionHelper.ReleaseMemory(false);
                // Project-level saving happens only if at least one row satisfies
                // IsOtherProjectSelected. Distinct() makes sure a project shared by several rows
                // is serialized once.
                if (ListXmtree.Any(IsOtherProjectSelected))
                {
                    foreach (var xmpath in ListXmtree.Where(IsSelectedNotInLst).Select(t => t.Xmpro).Distinct())
                    {
                        //保存工程信息
                        if (!GcOpenSave.SerializeXmProject(xmpath.m_path, xmpath, false, false, false))
                        {
                            // Stops at the first project that fails to save, so the tree and the
                            // summary below are not refreshed.
                            MessageBox.Show("【" + xmpath.m_path + "】保存失败！", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                            return;
                        }
                    }
                }
                // Setting the source to null before assigning the same list forces the grid to
                // rebind. Reassigning the same instance alone would not be seen as a change.
                view.fgXMTree.ItemsSource = null;
                view.fgXMTree.ItemsSource = ListXmtree;
                //显示刷新、估价结果
                UpdateSummary();
                // Disabling CmdHuifu on success is the opposite of the distribution and reset
                // paths, which re-enable it.
                view.CmdHuifu.IsEnabled = false;
                view.IsEnabled = true;
                view.Cursor = Cursors.Arrow;
                MessageBox.Show("造价文件刷新结束！", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            catch (Exception ex)
            {
                // Sets the same UI state as the success path, so an error partway through the loop
                // leaves some projects recalculated and others not.
                view.CmdHuifu.IsEnabled = false;
                view.IsEnabled = true;
                view.Cursor = Cursors.Arrow;
                MessageBox.Show("刷新报错：" + ex.Message + ",需要回滚文件！", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            finally
            {
                view.IsEnabled = true;
                view.Cursor = Cursors.Arrow;
            }
        }
        #endregion
        #region 恢复原数据        
        /// <summary>
        /// Event handler that clears the adjusted totals and runs ApplyRatioAdjustment on every
        /// shown project with ratio 1 and both flags false. It then rebuilds the totals and checks
        /// resources.
        /// </summary>
        private void ResetAmounts(object sender, System.Windows.RoutedEventArgs e)
        {
            IsBusy = true;
            try
            {
                view.IsEnabled = false;
                view.Cursor = Cursors.Wait;
                view.CmdHuifu.IsEnabled = false;

                // The prices are zeroed first, and UpdateSummary below fills them again from the
                // reloaded project data.
                foreach (var Row in ListRcj)
                {
                    Row.AdjustedPrice = Decimal.Zero;
                }
                foreach (var Row in ListGczj)
                {
                    Row.AdjustedPrice = Decimal.Zero;
                }
                //所有工程项目
                foreach (var p in ListXmtree.Where(t => t.IsShow))
                {
                    if (p.UnitProject.dwgc_data == null)
                    {
                        //打开单位工程
                        bool issuccess = GcOpenSave.DeserializeDWGC(p.UnitProject, false, false, true);
                        if (!issuccess)
                        {
                            view.IsEnabled = true;
                            view.Cursor = Cursors.Arrow;
                            view.CmdHuifu.IsEnabled = true;
                            return;
                        }
                    }
                    // Unlike ApplyRatios, this leaves dwgc_data loaded for each row. Release
                    // happens only through UpdateSummary and ReleaseMemory afterwards.
                    ApplyRatioAdjustment(p, decimal.One, false, false);
                }
                GcFuctionHelper.ReleaseMemory(false);
                UpdateSummary();
                WarnUnmatchedRcj();
            }
            catch (Exception ex)
            {
                MessageBox.Show("恢复原数据报错，" + ex.Message + ",需要回滚文件！", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            // This runs after both success and a caught error. The early return when a file fails
            // to open does the same before it returns.
            view.IsEnabled = true;
            view.Cursor = Cursors.Arrow;
            view.CmdHuifu.IsEnabled = true;
        }

        #endregion
        #region 显示计算结果       

        /// <summary>
        /// Totals cost over shown rows whose Ztjsbj is 0, loading each project's data when needed
        /// and releasing it again when the project is not open. It writes six category totals into
        /// ListRcj[0..5] and the overall cost into ListGczj[0], so both lists need at least that
        /// many rows.
        /// </summary>
        private void UpdateSummary()
        {
            // Any exception in this block, including a short ListRcj or ListGczj, is discarded.
            // Totals already written stay as they are, and UpdateSummaryText still runs.
            try
            {
                decimal qwzj = 0;
                decimal ljrgf = 0, ljzcf = 0, ljspln = 0, ljjxcl = 0, ljqtcl = 0;
                decimal ljzf = 0;

                // A load failure below returns from inside the try, so UpdateSummaryText is
                // skipped in that case.
                foreach (var xml in ListXmtree.Where(t => (t.IsShow) && (t.Ztjsbj == 0)))
                {
                    //数据库保存值不刷新返回
                    if (xml.UnitProject.dwgc_data == null)
                    {
                        bool issuccess = GcOpenSave.DeserializeDWGC(xml.UnitProject, false, false, true);
                        if (!issuccess)
                        {
                            MessageBox.Show("存储结果有误，需要刷新造价文件重新保存！", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                            return;
                        }
                    }
                    // Example: two rows with Zzj 100 and 250 give MaterialCost 100 and 250, and
                    // qwzj 350, which ends up in ListGczj[0].
                    xml.MaterialCost = xml.UnitProject.Zzj;
                    qwzj = xml.UnitProject.Zzj + qwzj;
                    List<RcjRecord> objrcj = xml.UnitProject.dwgc_data.gGchz.gDicRcjHz;

                    // A record counts toward a category when its 类别 text starts with that digit.
                    // So both "2" and "21" add to ljzcf.
                    ljrgf += objrcj.Where(t => t.类别.ToString().IndexOf("1") == 0).Sum(t => t.合计市场价);
                    ljzcf += objrcj.Where(t => t.类别.ToString().IndexOf("2") == 0).Sum(t => t.合计市场价);
                    ljspln += objrcj.Where(t => t.类别.ToString().IndexOf("3") == 0).Sum(t => t.合计市场价);
                    ljjxcl += objrcj.Where(t => t.类别.ToString().IndexOf("4") == 0).Sum(t => t.合计市场价);
                    ljqtcl += objrcj.Where(t => t.类别.ToString().IndexOf("5") == 0).Sum(t => t.合计市场价);
                    // Category 6 sums 合计, while the other five categories sum 合计市场价.
                    ljzf += objrcj.Where(t => t.类别.ToString().IndexOf("6") == 0).Sum(t => t.合计);

                    if (!xml.UnitProject.IsDwgcOpen)
                    {
                        if (xml.UnitProject.dwgc_data != null) xml.UnitProject.dwgc_data.Dispose();
                        xml.UnitProject.dwgc_data = null;
                    }

                }
                GcFuctionHelper.ReleaseMemory(false);
                // The slot order differs from the variable order: slot 3 receives the total of
                // codes starting with "5", and slot 4 receives the total of codes starting with
                // "4".
                ListRcj[0].AdjustedPrice = ljrgf;
                ListRcj[1].AdjustedPrice = ljzcf;
                ListRcj[2].AdjustedPrice = ljspln;
                ListRcj[3].AdjustedPrice = ljqtcl;
                ListRcj[4].AdjustedPrice = ljjxcl;
                ListRcj[5].AdjustedPrice = ljzf;
                ListGczj[0].AdjustedPrice = qwzj;

            }
            catch (Exception)
            {

            }
            //数据检查
            UpdateSummaryText();
        }
        #endregion
        #region 刷新计算  
        /// <summary>
        /// Event handler that validates the totals and applies the ratio once. If chkJzTz is
        /// checked, it applies the ratio again with the resume flag, then runs AdjustAllTzzj and a
        /// fresh summary.
        /// </summary>
        private void ApplyDistribution(object sender, System.Windows.RoutedEventArgs e)
        {
            IsBusy = true;
            try
            {
                #region 常规校验
                // The zero check sums Zzj over all rows, not only the shown ones. Every return
                // before the try ends still passes through the finally block, which re-enables the
                // view and CmdHuifu.
                if ((ListXmtree.Count(x => x.IsShow) == 0) || (ListXmtree.Sum(o => o.UnitProject.Zzj) == decimal.Zero))
                {
                    MessageBox.Show("没有可执行做的单位工程费", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }
                #endregion
                // These results are cleared before any check that can return, so a cancelled run
                // also leaves them empty.
                SelectedZhys.Clear();
                ResultZhys.Clear();
                ConflictZhys.Clear();
                AdjustmentAmount = decimal.Zero;
                RcjHzList.Clear();
                HasFailures = false;

                #region 工程估价时的统计信息，用于后续进行比价使用（目前给全委造价使用）
                MessageBoxResult cResult = MessageBoxResult.Yes;
                if (ShowQwzj!=decimal.Zero)
                {
                  
                    // Example: an adjusted cost of 500 against ShowQwzj 200 gives 2.5, which asks
                    // for confirmation. A cost of 400 gives exactly 2, which does not ask.
                    if ((ListGczj[0].AdjustedPrice / ShowQwzj) > 2)
                    {
                        cResult = MessageBox.Show("当前测试单位的工程费用超过甘肃全委定额含量的2倍，是否继续测试？", "提示", MessageBoxButton.YesNo, MessageBoxImage.Question);
                    }
                    if (cResult == MessageBoxResult.No) return;
                }
                else
                {
                    MessageBox.Show("当前测试单位的没有工程费信息，无法进行后续的测试！", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }
                #endregion



                #region 单位工程中所有工程信息*价格指数
                decimal vUpVal = ShowQwzj;
                // This reads dwgc_data for every shown row, loading it again where it was
                // released.
                decimal vDownVal = ListXmtree.Where(o => o.IsShow).Sum(o => LoadedZzc(o));

                #region 判断是否当前数据为未刷新数据，当未刷新数据时，不获取数据


                // Equal totals mean there is nothing to distribute. ApplyRatios makes the same
                // comparison and would return without changes.
                if (vUpVal == vDownVal)
                {
                    MessageBox.Show("当前的标准工程费和单位工程费一致，无法进行历史数据进行测试，请修改标准文件和单位工程后进行测试！", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;

                }
                #endregion
                #endregion

                #region 显示价格指数

                view.IsEnabled = false;
                view.Cursor = Cursors.Wait;
                view.CmdHuifu.IsEnabled = false;

                #region 进行计算（1、计算比例；2、进行计算；3、获取统计信息；4、恢复设置）

                //估价
                ApplyRatios(false);

                //chkJzTz
                bool? flag = this.view.chkJzTz.IsChecked;
                // IsChecked is a nullable bool, so both an unchecked box and an indeterminate box
                // skip the second pass.
                if (flag == true)
                {
                    // On this second call, ApplyRatios returns early if the first pass has already
                    // made the two sums equal, or if the ratio comes out as 1.
                    ApplyRatios(true);
                    AdjustAllTzzj();
                    UpdateSummary();
                }
                #endregion


                #region 对人材机指数进行比较

                WarnUnmatchedRcj();

                #endregion
                // HasFailures is reset above and is not set anywhere in this method, so it
                // reflects what the called steps record.
                if (HasFailures)
                {
                    MessageBox.Show("当前测试用例中添加的指数较多，超过20个，已经超过了单个工程的计算速度,测试结果可能不能体现真实结果！\r\n【注意】:测试结果可能不正确！", "提示", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                }
                #endregion
            }
            catch (Exception ex)
            {
                // The message includes the stack trace and source so that the failing call can be
                // located.
                MessageBox.Show("估价报错：" + ex.StackTrace + "\r\n" + ex.Source + "\r\n" + ex.Message + ",需要回滚文件！", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            finally
            {

                view.IsEnabled = true;
                view.Cursor = Cursors.Arrow;
                view.CmdHuifu.IsEnabled = true;
            }
        }
        #endregion
        #region 费率指数
        /// <summary>
        /// Derives one ratio from the shown projects through CalculateDiscountRatio and stores it
        /// as each category's coefficient. It then applies the ratio to every shown project and
        /// refreshes the totals. The flag is passed on to ApplyRatioAdjustment unchanged.
        /// </summary>
        private void ApplyRatios(bool V_ResumeOriginalRate = false)
        {
            //变化比例
            decimal vJzwjRate = ShowQwzj;
            decimal vJzwjRateSum = ListXmtree.Where(t => t.IsShow).Sum(t => LoadedZzc(t));
            {
                // Returns when the shown projects' total already equals ShowQwzj, leaving the
                // coefficients as they were.
                if (vJzwjRate == vJzwjRateSum)
                {
                    return;
                }
            }
            decimal _value = decimal.One;
            _value = CalculateDiscountRatio
                (ListXmtree.Where(t => t.IsShow).ToList(), decimal.One);
            // A ratio of exactly 1 is treated as nothing to do, and the coefficients are not
            // touched.
            if (_value == decimal.One)
            {
                return;
            }
            #region 设置系数

            // A checked box excludes that category by fixing its coefficient at 1. Slots 1 and 5
            // have no box and always take the ratio.
            ListRcj[0].Coefficient = view.ChkRGDJ.IsChecked == true ? decimal.One : _value;
            ListRcj[1].Coefficient = _value;
            ListRcj[2].Coefficient = view.ChkZC.IsChecked == true ? decimal.One : _value;
            ListRcj[3].Coefficient = view.ChkSPT.IsChecked == true ? decimal.One : _value;
            ListRcj[3].Coefficient = view.ChkSPT.IsChecked == true ? decimal.One : _value;
            ListRcj[4].Coefficient = view.ChkJXCL.IsChecked == true ? decimal.One : _value;
            ListRcj[5].Coefficient = _value;
            #endregion

            #region 将单位工程计算成员的所有改变均*_value
            //逐步获取每一个单位工程（将单位工程计算成员的所有改变均*_value）
            IEnumerable<ZaoJia_PropertyXz> query_dw = ListXmtree.Where(t => t.IsShow);
            //所有工程项目
            foreach (ZaoJia_PropertyXz p in query_dw)
            {
                // Each project receives the same ratio. The true flag is set here and false in
                // ResetAmounts.
                ApplyRatioAdjustment(p, _value, true, V_ResumeOriginalRate);
            }
            #endregion

            // UpdateSummary releases again the data that LoadedZzc loaded for rows it visits whose
            // project is not open.
            UpdateSummary();
        }

        /// <summary>
        /// Returns a project's SumDwgcInfomationZZC, loading its data first if it has been
        /// released. The data stays loaded after the call.
        /// </summary>
        private decimal LoadedZzc(ZaoJia_PropertyXz p)
        {
            if (p.UnitProject.dwgc_data == null)
            {
                // The result of the load is not checked here, so the next line depends on
                // dwgc_data having been set.
                GcOpenSave.DeserializeDWGC(p.UnitProject, false, false, true);
            }
            return p.UnitProject.dwgc_data.gGchz.SumDwgcInfomationZZC;
        }
        #endregion
    }
}
