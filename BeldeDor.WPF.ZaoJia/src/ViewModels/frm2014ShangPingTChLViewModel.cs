/*
 * Backs a window that lists the estimate items of one project section and lets the user mark
 * selected items with the upload-price suffix (上传价), or restore items already marked. When the
 * window loads, ZhysItems is filled from the Fbfx or the DjCsxm collection, chosen by the view's
 * intLx. The apply path does three things to each selected item: it appends suffixes to the names
 * of its price entries, shrinks its resource quantities by the four percentage rates typed into
 * the window, and flags the item IsSpt. The restore path strips those suffixes and divides the
 * quantities back, or resets them to Desl. Both paths record the touched objects in one
 * UndoRedoData batch, push it onto the section's undo list, flag the section for recalculation and
 * run CalAll. The fields holding the rates, the tax mode and the batch are refilled at the start
 * of each operation and read by AdjustRow.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;
using C1.WPF.FlexGrid;
using System.Windows.Resources;
using System.Collections.ObjectModel;
using BeldeDor.WPF.ZaoJia.Views;
using BeldeDor.WPF.ZaoJia.Views.Dropdowns;
using BeldeDor.WPF.ZaoJia.Models.UndoRedos;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Models.GcDatas;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    /// <summary>
    /// Every handler reaches the project data through thisView.gongchengView.vm and works on the
    /// rows of the dg_zhys grid.
    /// </summary>
    public class frm2014ShangPingTChLViewModel : ModelBase
    {
        private frm2014ShangPingTChL thisView;
        /// <summary>
        /// Set from CheckBS at the start of an apply. It picks the (不含税价) or (含税价) suffix and
        /// decides whether 设备 and main-material entries are scaled at all.
        /// </summary>
        private bool IsBs;
        /// <summary>
        /// Percentage read from TextKRG and applied to every RcjLb 1 entry as the factor (1 -
        /// rate/100), so a rate of 10 gives 0.9.
        /// </summary>
        private decimal KRGRate;
        /// <summary>
        /// Percentage applied to RcjLb 3 entries whose names contain 大型机械使用费 or 企业管理费.
        /// </summary>
        private decimal KJbjRate;
        /// <summary>
        /// Percentage applied to RcjLb 3 entries whose names contain 设备, only in tax-excluded mode.
        /// </summary>
        private decimal KSpjXRate;
        /// <summary>
        /// Percentage applied to main-material entries (主材费 or 主要材料费), only in tax-excluded mode.
        /// </summary>
        private decimal KCzjxRate;
        /// <summary>
        /// Batch for the running operation: each entry is passed to AddData before it is changed,
        /// and SaveNewState is called once after all the changes.
        /// </summary>
        private UndoRedoData UndoRedo;

        public frm2014ShangPingTChLViewModel(frm2014ShangPingTChL _Sptcl)
        {
            thisView = _Sptcl;
            // Created once here; fillCouncil clears this same collection and re-adds to it rather
            // than replacing it.
            ZhysItems = new ObservableCollection<DropdownItem>();

            thisView.Loaded += btnSpjs_Loaded;
            // CmdZDTX is wired to CmdAdd_Click, which ticks rows automatically.
            thisView.CmdZDTX.Click += CmdAdd_Click;
            thisView.CmdQuit.Click += CmdQuit_Click;
            thisView.CmdJiSuan.Click += CmdJiSuan_Click;
            thisView.CmdClear.Click += CmdClear_Click;
            thisView.CmdHuiFu.Click += CmdHuiFu_Click;

            thisView.dg_zhys.BeginningEdit += fg_Council_BeginningEdit;
            thisView.dg_zhys.SetFgDefaultShowNum(SelectionMode.RowRange);
            thisView.dg_zhys.CellFactory = new Views.Sptcl.SptclCellFactory(StringTable.StringLookup.GetString(47592), 1);
        }

        /// <summary>
        /// Restore handler. It disables both action buttons and shows a wait cursor while
        /// cmdJiSuan(1) runs, then reloads the list so the rows show their cleared IsSpt flags.
        /// </summary>
        private void CmdHuiFu_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            thisView.CmdJiSuan.IsEnabled = false;
            thisView.CmdHuiFu.IsEnabled = false;
            thisView.Cursor = Cursors.Wait;
            // cmdJiSuan catches its own exceptions and returns early on a No answer, so the lines
            // below still run and the buttons are re-enabled on those paths.
            cmdJiSuan(1);

            fillCouncil();
            thisView.dg_zhys.AutoSizeRows(thisView.dg_zhys.Rows, 5);
            thisView.CmdJiSuan.IsEnabled = true;
            thisView.CmdHuiFu.IsEnabled = true;
            thisView.Cursor = null;
        }

        #region 处理控制单元格录入，限制单元格内容
        /// <summary>
        /// 开始编辑
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void fg_Council_BeginningEdit(object sender, CellEditEventArgs e)
        {
            #region
            var wg_Council = sender as C1FlexGrid;
            //定义变量
            if (e.Row < wg_Council.Rows.Count && e.Row >= 0)
            {
                if (e.Column < wg_Council.Columns.Count && e.Column >= 0)
                {
                    //取出单元格中的内容
                    string _col = wg_Council.Columns[e.Column].BoundPropertyName;
                    // Only columns bound to MDrate and ShuSRate accept edits; every other column
                    // cancels the edit.
                    switch (_col)
                    {
                        case "MDrate":
                        case "ShuSRate":
                            break;
                        default:
                            e.Cancel = true;
                            break;
                    }
                }
            }
            #endregion
        }

        #endregion

        #region  功能事件代码块
        /// <summary>
        /// 恢复已处理为上传价的定额
        /// </summary>
        /// <param name="_intLx"></param>
        void cmdJiSuan(int _intLx)
        {
            #region
            // The rates are re-read here, so a restore divides by whatever the text boxes hold
            // now. If they changed since the apply, the quantities will not return to their start:
            // applied at 10, then restored at 20, a quantity goes 1.0 → 0.9 → 1.125.
            KRGRate = thisView.TextKRG.Text.StringToDecimal();
            KJbjRate = thisView.TextKJBJ.Text.StringToDecimal();
            KSpjXRate = thisView.TextKSPJX.Text.StringToDecimal();
            KCzjxRate = thisView.TextKCZJX.Text.StringToDecimal();
            #endregion

            #region
            try
            {
                // The new batch goes into the Fbfx view model's cmd and into the UndoRedo field,
                // so both refer to the same object.
                thisView.gongchengView.vm.fbfx.vm.cmd = new UndoRedoData();
                UndoRedo = thisView.gongchengView.vm.fbfx.vm.cmd;
                int jd = 0;
                // An empty grid gives a step of 0 instead of a division by zero.
                int jdjg = thisView.dg_zhys.Rows.Count > 0 ? 100 / thisView.dg_zhys.Rows.Count : 0;

                #region 处理重复操作的情况
                // Before anything is modified, asks for confirmation if any marked item has a
                // non-empty Zybj lacking 上传价. Answering No returns with all data unchanged.
                if (ZhysItems.Any(h => h.Data.IsSpt && !string.IsNullOrEmpty(h.Data.Zybj) && !h.Data.Zybj.Contains("上传价")))
                {
                    if (MessageBox.Show("所选的定额存在已经修改的上传价，是否将上传价修改为报价", "消息提示", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No) return;
                }
                #endregion

                #region 初始化变量
                // bIsSptDeal records whether at least one row was restored; when it stays false,
                // the batch is neither saved nor recalculated.
                bool bIsSptDeal = false;
                string strTmpMc = string.Empty, strTmpMc1 = string.Empty, strTmpMc2 = string.Empty, strSptText = string.Empty, strBjText = string.Empty, strCommonText = string.Empty;
                decimal spt_MD = 0, spt_ShuS = 0;

                List<CostItem3> ListDjSptDeal = new List<CostItem3>(); //临时变量，用于处理上传定额联动部分
                #endregion

                #region 循环处理
                for (int i = 0; i < thisView.dg_zhys.Rows.Count; i++)
                {
                    var temp = thisView.dg_zhys.Rows[i].DataItem as DropdownItem;
                    // Unlike the apply path, restore ignores IsSelected: every marked row in the
                    // grid is restored.
                    if (temp.Data.IsSpt && temp.Data.Fbcch == 0)  //已作为上传价处理的非分部存储行才进行恢复
                    {
                        #region 当指定子目为上传价
                        bIsSptDeal = true;
                        ListDjSptDeal.Add(temp.Data); //上传定额需要对其进行联动，因此将需要处理的定额加到一个临时集合中
                        //先处理父
                        strTmpMc = BeldeDor.WPF.ZaoJia.Common.HardwareInfo.MingChengChuLi(temp.Data.Bh);

                        //查找要修改的项目
                        foreach (var item in thisView.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicDezc.Where(p => p.Ysid == temp.Data.Ysid && (p.Mc.IndexOf("预算价", StringComparison.Ordinal) >= 0 || p.Mc.IndexOf("预算报价", StringComparison.Ordinal) >= 0) && p.PbLb == 1 && p.RcjLb == 2 && p.PbParent == null))
                        {
                            // Each parent price entry (RcjLb 2, no PbParent) gets IsChaiFen set
                            // back to true, which makes it match the apply filter again, and loses
                            // all five price suffixes.
                            UndoRedo.AddData(item);
                            item.IsChaiFen = true;
                            strTmpMc2 = item.Mc;
                            strTmpMc2 = strTmpMc2.Replace("(上传价)", "");
                            strTmpMc2 = strTmpMc2.Replace("(报价)", "");
                            strTmpMc2 = strTmpMc2.Replace("(输入价)", "");
                            strTmpMc2 = strTmpMc2.Replace("(不含税价)", "");
                            strTmpMc2 = strTmpMc2.Replace("(含税价)", "");
                            item.Mc = strTmpMc2;
                        }

                        //工程预算价->父
                        foreach (var item in thisView.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicDezc.Where(h => h.Ysid == temp.Data.Ysid && h.RcjLb == 1 && h.PbParent == null))
                        {
                            UndoRedo.AddData(item);
                            // A rate of 100 made the apply factor zero, so the quantity cannot be
                            // divided back and is reset to Desl; an _intLx of 2 also forces that
                            // reset. Otherwise the apply is reversed: at rate 10, Sl 0.9 becomes
                            // 0.9 / 0.9 = 1.0.
                            if (KRGRate == 100 || _intLx == 2)
                            {
                                item.Sl = item.Desl;
                            }
                            else
                            {
                                item.Sl = item.Sl / (1 - KRGRate / 100);
                            }
                        }

                        //工程预算抄书价  父
                        foreach (var item in thisView.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicDezc.Where(h => h.Ysid == temp.Data.Ysid && h.RcjLb == 3 && h.PbParent == null && (h.Mc.IndexOf("大型机械使用费") >= 0 || h.Mc.IndexOf("企业管理费") >= 0)))
                        {
                            // Same reversal using KJbjRate, for the RcjLb 3 fee entries named
                            // 大型机械使用费 or 企业管理费.
                            UndoRedo.AddData(item);
                            if (KJbjRate == 100 || _intLx == 2)
                            {
                                item.Sl = item.Desl;
                            }
                            else
                            {
                                item.Sl = item.Sl / (1 - KJbjRate / 100);
                            }
                        }

                        // The apply scaled 设备 and main-material entries only in tax-excluded mode
                        // and stored that mode in IsBengsong, so the same flag decides whether to
                        // reverse them.
                        if (temp.Data.IsBengsong)
                        {
                            foreach (var item in thisView.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicDezc.Where(h => h.Ysid == temp.Data.Ysid && h.RcjLb == 3 && h.PbParent == null && h.Mc.IndexOf("设备") >= 0))
                            {
                                UndoRedo.AddData(item);
                                if (KSpjXRate == 100 || _intLx == 2)
                                {
                                    item.Sl = item.Desl;
                                }
                                else
                                {
                                    item.Sl = item.Sl / (1 - KSpjXRate / 100);
                                }
                            }
                            foreach (var item in thisView.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicDezc.Where(h => h.Ysid == temp.Data.Ysid && h.RcjLb == 3 && h.PbParent == null && ((h.Mc.IndexOf("主材费") >= 0 && h.Mc.IndexOf(StringTable.StringLookup.GetString(174616)) < 0) || h.Mc.IndexOf("主要材料费") >= 0)))
                            {
                                // Names that contain the looked-up string are excluded even if
                                // they contain 主材费, matching the filter in AdjustRow.
                                UndoRedo.AddData(item);
                                if (KCzjxRate == 100 || _intLx == 2)
                                {
                                    item.Sl = item.Desl;
                                }
                                else
                                {
                                    item.Sl = item.Sl / (1 - KCzjxRate / 100);
                                }
                            }
                        }

                        //处理部分
                        foreach (var item in thisView.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicDezc.Where(h => (h.Mc.IndexOf("预算价") >= 0 || h.Mc.IndexOf("预算报价") >= 0 || h.Mc.IndexOf("预算金价") >= 0) && h.PbLb == 1 && h.Ysid == temp.Data.Ysid && (h.PbParent != null) && h.RcjLb == 2))
                        {
                            // Child price entries (those with a PbParent) also match 预算金价. Each
                            // one is renamed, then the resource entries sharing its PbParent are
                            // reversed, mirroring the child half of AdjustRow.
                            UndoRedo.AddData(item);
                            item.IsChaiFen = true;
                            item.Mc = item.Mc.Replace("(上传价)", "");
                            item.Mc = item.Mc.Replace("(不含税价)", "");
                            item.Mc = item.Mc.Replace("(含税价)", "");
                            item.Mc = item.Mc.Replace("(输入价)", "");
                            item.Mc = item.Mc.Replace("(报价)", "");
                            //处理分部分项项目
                            foreach (var item2 in thisView.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicDezc.Where(h => h.Ysid == temp.Data.Ysid && h.RcjLb == 1 && (h.PbParent == item.PbParent)))
                            {
                                UndoRedo.AddData(item2);
                                if (KRGRate == 100 || _intLx == 2)
                                {
                                    item2.Sl = item2.Desl;
                                }
                                else
                                {
                                    item2.Sl = item2.Sl / (1 - KRGRate / 100);
                                }
                            }
                            foreach (var item2 in thisView.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicDezc.Where(h => h.Ysid == temp.Data.Ysid && h.RcjLb == 3 && h.PbParent == item.PbParent && (h.Mc.IndexOf("大型机械使用费") >= 0 || h.Mc.IndexOf("企业管理费") >= 0)))
                            {
                                UndoRedo.AddData(item2);
                                if (KJbjRate == 100 || _intLx == 2)
                                {
                                    item2.Sl = item2.Desl;
                                }
                                else
                                {
                                    item2.Sl = item2.Sl / (1 - KJbjRate / 100);
                                }
                            }

                            if (temp.Data.IsBengsong)
                            {
                                foreach (var item2 in thisView.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicDezc.Where(h => h.Ysid == temp.Data.Ysid && h.RcjLb == 3 && h.PbParent == item.PbParent && h.Mc.IndexOf("设备") >= 0))
                                {
                                    UndoRedo.AddData(item2);
                                    if (KSpjXRate == 100 || _intLx == 2)
                                    {
                                        item2.Sl = item2.Desl;
                                    }
                                    else
                                    {
                                        item2.Sl = item2.Sl / (1 - KSpjXRate / 100);
                                    }
                                }
                                foreach (var item2 in thisView.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicDezc.Where(h => h.Ysid == temp.Data.Ysid && h.RcjLb == 3 && h.PbParent == item.PbParent && ((h.Mc.IndexOf("主材费") >= 0 && h.Mc.IndexOf(StringTable.StringLookup.GetString(174616)) < 0) || h.Mc.IndexOf("主要材料费") >= 0)))
                                {
                                    UndoRedo.AddData(item2);
                                    if (KCzjxRate == 100 || _intLx == 2)
                                    {
                                        item2.Sl = item2.Desl;
                                    }
                                    else
                                    {
                                        item2.Sl = item2.Sl / (1 - KCzjxRate / 100);
                                    }
                                }
                            }
                        }

                        //处理定额分析
                        UndoRedo.AddData(temp.Data);
                        // The collection is chosen by the view's intLx, not the _intLx parameter.
                        // Each item with the same Ysid loses its suffixes, takes Zhmc as its Mc,
                        // and has IsSpt, IsBengsong and Tzbz cleared.
                        foreach (var z in (thisView.intLx == 2 ? thisView.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicDjCsxm : thisView.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicFbfx).Where(h => h.Ysid == temp.Data.Ysid))
                        {
                            z.Zhmc = z.Zhmc.Replace("(上传价)", "");
                            z.Zhmc = z.Zhmc.Replace("(不含税价)", "");
                            z.Zhmc = z.Zhmc.Replace("(含税价)", "");
                            z.Zhmc = z.Zhmc.Replace("(输入价)", "");
                            z.Zhmc = z.Zhmc.Replace("(报价)", "");
                            z.Mc = z.Zhmc;
                            z.IsSpt = false;
                            z.IsBengsong = false;
                            z.Tzbz = "";
                        }
                        // The restored item is then passed to GcDataArrange.ChuliDezc together
                        // with the project and section data.
                        GcDataArrange.ChuliDezc(thisView.gongchengView.vm.xmProject_Data, thisView.gongchengView.vm.Dwgc_property, temp.Data);
                        #endregion
                    }
                    jd += jdjg;
                }
                // bIsSptDeal is false only when no row qualified, so no data was modified and the
                // batch is not pushed.
                if (!bIsSptDeal)
                {
                    MessageBox.Show("所选的定额没有存在材估分析，若要修改请先进行强制整编！", "消息提示", MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }

                // The batch is closed with SaveNewState and inserted into the section's undo list
                // as one labelled entry. Then gDicIsCal is set and CalAll recomputes the whole
                // section.
                UndoRedo.SaveNewState();
                thisView.gongchengView.vm.Dwgc_property.ur.InsertInUnDoRedo(UndoRedo, "批量上传价操作");
                thisView.gongchengView.vm.Dwgc_property.dwgc_data.gDicIsCal = true;
                thisView.gongchengView.vm.xmProject_Data.cal.CalAll(thisView.gongchengView.vm.Dwgc_property.GcGuid, false, true);  //批量替换之后要进行一次整体的计算，以刷新taskpane显示的数据
                MessageBox.Show("指定供应商相关数据批量上传完成！！", "消息提示", MessageBoxButton.OK, MessageBoxImage.Information);
                #endregion
            }
            catch (Exception ex)
            {
                // An exception ends the loop midway: entries changed before it keep their new
                // values, and the batch is not pushed to the undo list.
                MessageBox.Show("操作过程中出现错误：" + ex.Message + "，请联系管理员检查后处理！", "消息提示", MessageBoxButton.OK, MessageBoxImage.Information);
            }
            #endregion
        }

        /// <summary>
        /// Clears each row's IsSelected; the underlying data items are not touched.
        /// </summary>
        private void CmdClear_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (ZhysItems.Count == 0) return;
            foreach (DropdownItem item in ZhysItems)
            {
                item.IsSelected = false;
            }
        }

        /// <summary>
        /// Apply handler. Each selected row not yet marked gets its price entries renamed, its
        /// quantities scaled through AdjustRow and its IsSpt flag set, all in one undo batch.
        /// </summary>
        private void CmdJiSuan_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Stops before any state change when no row is ticked. This also covers an empty list,
            // since All is true on an empty sequence.
            if (ZhysItems.All(h => h.IsSelected == false))
            {
                MessageBox.Show("没有选中任何工料机！", "消息提示", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            #region
            // These fields must be set before the loop, because AdjustRow reads them rather than
            // taking them as parameters.
            IsBs = thisView.CheckBS.IsChecked == true;
            KRGRate = thisView.TextKRG.Text.StringToDecimal();
            KJbjRate = thisView.TextKJBJ.Text.StringToDecimal();
            KSpjXRate = thisView.TextKSPJX.Text.StringToDecimal();
            KCzjxRate = thisView.TextKCZJX.Text.StringToDecimal();
            #endregion

            #region 界面控制
            thisView.CmdJiSuan.IsEnabled = false;
            thisView.CmdHuiFu.IsEnabled = false;
            thisView.Cursor = Cursors.Wait;
            #endregion

            #region
            try
            {
                int jd = 0;  //进度条
                int jdjg = 0;
                // Integer step per processed row; for example, 3 rows give 33.
                jdjg = 100 / thisView.dg_zhys.Rows.Count;

                //存储已经处理的定额
                List<CostItem3> ListDjSptDeal = new List<CostItem3>();

                // Unlike the restore path, this batch is held only in the UndoRedo field.
                UndoRedo = new UndoRedoData();
                for (int i = 0; i < thisView.dg_zhys.Rows.Count; i++)
                {
                    var temp = thisView.dg_zhys.Rows[i].DataItem as DropdownItem;
                    // Rows already marked are skipped, so applying twice does not shrink
                    // quantities twice. Rows whose Fbcch is not 0 are skipped even though
                    // fillCouncil lists them.
                    if (temp.IsSelected && temp.Data.IsSpt == false && temp.Data.Fbcch == 0) //非上传价定额才处理
                    {
                        ListDjSptDeal.Add(temp.Data);

                        UndoRedo.AddData(temp.Data);
                        #region 一些定义
                        string strTmpMc = string.Empty, strSptText = string.Empty, strBjText = string.Empty, strTmpMc1 = string.Empty, Text = string.Empty, strTmpMc3 = string.Empty, strTmpMc4 = string.Empty;
                        strSptText = "";
                        strBjText = "";
                        // When the item has no resource entries, the maximum ID is taken as 0.
                        int rcjIDTmp = temp.Data.ListRcj.Select(p => p.RcjID).DefaultIfEmpty().Max();       //取出当前定额人材机的最大ID
                        int ysid = temp.Data.Ysid;
                        #endregion
                        #region 当做报价进行处理
                        strTmpMc = BeldeDor.WPF.ZaoJia.Common.HardwareInfo.MingChengChuLi(temp.Data.Bh);

                        foreach (var item in thisView.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicDezc.Where(
                            h => (h.Mc.IndexOf("预算价", StringComparison.Ordinal) >= 0 || h.Mc.IndexOf("预算报价", StringComparison.Ordinal) >= 0)
                                && h.PbLb == 1 && h.Ysid == temp.Data.Ysid && (h.PbParent == null) && h.IsChaiFen && h.RcjLb == 2))
                        {
                            // Only parent price entries still flagged IsChaiFen are renamed, and
                            // clearing the flag keeps them from matching again. Old suffixes are
                            // stripped first, so a name ending in (报价) ends in (上传价)(含税价)
                            // afterwards when IsBs is false.
                            UndoRedo.AddData(item);
                            item.IsChaiFen = false;
                            strTmpMc3 = item.Mc;
                            strTmpMc3 = strTmpMc3.Replace("(上传价)", "");
                            strTmpMc3 = strTmpMc3.Replace("(报价)", "");
                            strTmpMc3 = strTmpMc3.Replace("(输入价)", "");
                            strTmpMc3 = strTmpMc3.Replace("(不含税价)", "");
                            strTmpMc3 = strTmpMc3.Replace("(含税价)", "");
                            strTmpMc3 += "(上传价)" + (IsBs ? "(不含税价)" : "(含税价)");
                            item.Mc = strTmpMc3;
                        }

                        // Runs after the parent entries are renamed and before the row's own names
                        // change; it may return without scaling anything.
                        AdjustRow(temp);

                        // The row's Zhmc gets the same strip-then-append treatment and is copied
                        // into Mc, so both names carry the mark.
                        strTmpMc4 = temp.Data.Zhmc;
                        strTmpMc4 = strTmpMc4.Replace("(上传价)", "");
                        strTmpMc4 = strTmpMc4.Replace("(不含税价)", "");
                        strTmpMc4 = strTmpMc4.Replace("(含税价)", "");
                        strTmpMc4 = strTmpMc4.Replace("(输入价)", "");
                        strTmpMc4 = strTmpMc4.Replace("(报价)", "");
                        strTmpMc4 += "(上传价)" + (IsBs ? "(不含税价)" : "(含税价)");
                        temp.Data.Zhmc = strTmpMc4;
                        temp.Data.Mc = strTmpMc4;
                        //上传价
                        temp.Data.IsSpt = true;
                        // Stores the tax mode used; the restore path reads it to decide whether 设备
                        // and main-material quantities need reversing.
                        temp.Data.IsBengsong = IsBs;
                        #endregion
                        jd += jdjg;
                    }
                }

                // Also reached when no row qualified; the batch is then still saved and inserted,
                // and a full recalculation runs.
                UndoRedo.SaveNewState();
                thisView.gongchengView.vm.Dwgc_property.ur.InsertInUnDoRedo(UndoRedo, "批量上传价操作");
                thisView.gongchengView.vm.Dwgc_property.dwgc_data.gDicIsCal = true;
                thisView.gongchengView.vm.xmProject_Data.cal.CalAll(thisView.gongchengView.vm.Dwgc_property.GcGuid, false, true);  //批量替换之后要进行一次整体的计算，以刷新taskpane显示的数据
                // Rebuilding the list also clears every IsSelected flag.
                fillCouncil();
                MessageBox.Show("供应商相关数据批量添加完成,其中取费修改采用替换式！！", "消息提示", MessageBoxButton.OK, MessageBoxImage.Information);
            }
            catch (Exception ex)
            {
                // As in the restore path, rows changed before the exception stay changed and the
                // batch is not pushed.
                MessageBox.Show("操作过程中出现错误：" + ex.Message + "，请联系管理员检查后处理！", "消息提示", MessageBoxButton.OK, MessageBoxImage.Information);
            }
            #endregion

            #region 恢复操作
            // Runs after either the try block or its catch, so every path that passes the
            // selection check re-enables the buttons and resets the cursor.
            thisView.dg_zhys.AutoSizeRows(thisView.dg_zhys.Rows, 5);
            thisView.CmdJiSuan.IsEnabled = true;
            thisView.CmdHuiFu.IsEnabled = true;
            thisView.Cursor = null;
            #endregion
        }

        /// <summary>
        /// 按费率调整定额父节点及子节点的人材机数量
        /// </summary>
        private void AdjustRow(DropdownItem temp)
        {
            // Returns when Zybj already contains 上传价, unless the processed Bh equals the looked-up
            // string. Nothing below is then scaled or renamed, but the caller still marks the row
            // itself.
            if (temp.Data.Zybj.IndexOf("上传价", StringComparison.Ordinal) >= 0 && BeldeDor.WPF.ZaoJia.Common.HardwareInfo.MingChengChuLi(temp.Data.Bh) != StringTable.StringLookup.GetString(61798))
            {
                return;
            }

            //父节点
            foreach (var item in
              thisView.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicDezc.Where(h => h.Ysid == temp.Data.Ysid && h.RcjLb == 1 && h.PbParent == null)) //工程预算价（父）
            {
                UndoRedo.AddData(item);
                // Every RcjLb 1 parent entry is multiplied by (1 - KRGRate/100): Sl 2.5 at 20
                // becomes 2.0. A rate of 100 gives 0, which the restore path handles by resetting
                // to Desl.
                item.Sl = item.Sl * (1 - KRGRate / 100);
            }
            foreach (var item in
                thisView.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicDezc.Where(
                    h => h.Ysid == temp.Data.Ysid && h.RcjLb == 3 && h.PbParent == null && (h.Mc.IndexOf("大型机械使用费") >= 0 || h.Mc.IndexOf("企业管理费") >= 0))) //工程预算抄书价(父)
            {
                UndoRedo.AddData(item);
                // Parent fee entries named 大型机械使用费 or 企业管理费 shrink by KJbjRate.
                item.Sl = item.Sl * (1 - KJbjRate / 100);
            }
            // 设备 and main-material entries are reduced only in tax-excluded mode, and IsBengsong
            // later records that mode for the restore path.
            if (IsBs) //按不含税价 
            {
                foreach (var item in
                    thisView.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicDezc.Where(h => h.Ysid == temp.Data.Ysid && h.RcjLb == 3 && h.PbParent == null && h.Mc.IndexOf("设备") >= 0)) //工程预算抄书价(父)
                {
                    UndoRedo.AddData(item);
                    item.Sl = item.Sl * (1 - KSpjXRate / 100);
                }
                foreach (var item in
                    thisView.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicDezc.Where(
                        h => h.Ysid == temp.Data.Ysid && h.RcjLb == 3 && h.PbParent == null && ((h.Mc.IndexOf("主材费") >= 0 && h.Mc.IndexOf(StringTable.StringLookup.GetString(174616)) < 0) || h.Mc.IndexOf("主要材料费") >= 0))) //工程预算抄书价(父)
                {
                    UndoRedo.AddData(item);
                    item.Sl = item.Sl * (1 - KCzjxRate / 100);
                }
            }
            //子节点
            foreach (var item in
              thisView.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicDezc.Where(
                  h => (h.Mc.IndexOf("预算价") >= 0 || h.Mc.IndexOf("预算报价") >= 0 || h.Mc.IndexOf("预算金价") >= 0)
                      && h.PbLb == 1 && h.Ysid == temp.Data.Ysid
                      && (h.PbParent != null) && h.RcjLb == 2))
            {
                // Child price entries are renamed whatever their IsChaiFen value, unlike the
                // parents. They additionally drop a looked-up string before the same suffix is
                // appended.
                UndoRedo.AddData(item);
                item.IsChaiFen = false;
                item.Mc = item.Mc.Replace(StringTable.StringLookup.GetString(61810), "");
                item.Mc = item.Mc.Replace("(上传价)", "");
                item.Mc = item.Mc.Replace("(不含税价)", "");
                item.Mc = item.Mc.Replace("(含税价)", "");
                item.Mc = item.Mc.Replace("(输入价)", "");
                item.Mc = item.Mc.Replace("(报价)", "");
                item.Mc = item.Mc + "(上传价)" + (IsBs ? "(不含税价)" : "(含税价)");
                // Resource entries sharing the child's PbParent are scaled with the same rates as
                // the parent-level entries.
                foreach (var item2 in
                    thisView.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicDezc.Where(
                        h => h.Ysid == temp.Data.Ysid && h.RcjLb == 1 && (h.PbParent == item.PbParent))) //工程预算价（子）
                {
                    UndoRedo.AddData(item2);
                    item2.Sl = item2.Sl * (1 - KRGRate / 100);
                }
                foreach (var item2 in
                    thisView.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicDezc.Where(
                        h => h.Ysid == temp.Data.Ysid && h.RcjLb == 3 && (h.PbParent == item.PbParent) && (h.Mc.IndexOf("大型机械使用费") >= 0 || h.Mc.IndexOf("企业管理费") >= 0))) //工程预算抄书价(子)
                {
                    UndoRedo.AddData(item2);
                    item2.Sl = item2.Sl * (1 - KJbjRate / 100);
                }
                if (IsBs) //按不含税价 
                {
                    foreach (var item2 in
                        thisView.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicDezc.Where(h => h.Ysid == temp.Data.Ysid && h.RcjLb == 3 && (h.PbParent == item.PbParent) && h.Mc.IndexOf("设备") >= 0)) //工程预算抄书价(子)
                    {
                        UndoRedo.AddData(item2);
                        item2.Sl = item2.Sl * (1 - KSpjXRate / 100);
                    }
                    foreach (var item2 in
                        thisView.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicDezc.Where(
                            h => h.Ysid == temp.Data.Ysid && h.RcjLb == 3 && (h.PbParent == item.PbParent) && ((h.Mc.IndexOf("主材费") >= 0 && h.Mc.IndexOf(StringTable.StringLookup.GetString(174616)) < 0) || h.Mc.IndexOf("主要材料费") >= 0))) //工程预算抄书价(子)
                    {
                        UndoRedo.AddData(item2);
                        item2.Sl = item2.Sl * (1 - KCzjxRate / 100);
                    }
                }
            }
        }

        /// <summary>
        /// 删除规定名称的定额工程，并删除对应出现的相关修改工料机
        /// </summary>
        private void ShanChuZhys(CostItem3 _z)
        {
            // Passes the current UndoRedo field, which holds the batch created by the last apply
            // or restore. The item is then removed from Fbfx whatever ShanChuDYJL returns.
            if (thisView.gongchengView.vm.gcdataoperrate.ShanChuDYJL(thisView.gongchengView.vm.Dwgc_property, _z, UndoRedo))
            {

            }
            thisView.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicFbfx.Remove(_z);
        }

        /// <summary>
        /// 关闭界面
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CmdQuit_Click(object sender, System.Windows.RoutedEventArgs e)//关闭
        {
            thisView.Close();
        }

        /// <summary>
        /// 批量选定或处理当前窗口数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CmdAdd_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Ticks every grid row whose item shares a Ysid with a PbLb 1 entry named 预算价, 预算报价 or
            // 预算金价, and gives it the checkbox's tax mode. The query pairs every such entry with
            // every row, so a row matched by several entries is set several times with the same
            // values. An exception is swallowed, leaving the rows ticked so far.
            try
            {
                foreach (DropdownItem tmp in thisView.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicDezc
                               .Where(p => (p.Mc.IndexOf("预算价") >= 0 || p.Mc.IndexOf("预算报价") >= 0 || p.Mc.IndexOf("预算金价") >= 0) && p.PbLb == 1)
                            .SelectMany(item => thisView.dg_zhys.Rows, (item, r) => new { item, r })
                            .Select(@t => new { @t, Temp = @t.r.DataItem as DropdownItem })
                            .Where(s => s.@t.item.Ysid == s.Temp.Data.Ysid)
                            .Select(s => s.Temp))
                {
                    tmp.IsSelected = true;
                    tmp.IsBengsong = thisView.CheckBS.IsChecked == true;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 刷新当前界面中的定额数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void btnSpjs_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            //刷新数据
            fillCouncil();
        }

        /// <summary>
        /// Rebuilds ZhysItems from Fbfx when intLx is 1 or from DjCsxm when it is 2, skipping items
        /// whose Fbcch is -1; any other intLx leaves the list empty. Each wrapper copies its item's
        /// IsBengsong and starts unselected. Exceptions are swallowed, which can leave the list
        /// partly filled.
        /// </summary>
        private void fillCouncil()
        {
            try
            {
                if (ZhysItems != null) ZhysItems.Clear();
                if (thisView.intLx == 1)
                {
                    foreach (CostItem3 item in thisView.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicFbfx.Where(h => h.Fbcch != -1))
                    {
                        DropdownItem tmp = new DropdownItem();
                        tmp.IsBengsong = item.IsBengsong;
                        tmp.IsSelected = false;
                        tmp.Data = item;
                        ZhysItems.Add(tmp);
                    }
                }
                else if (thisView.intLx == 2)
                {
                    foreach (CostItem3 item in thisView.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicDjCsxm.Where(h => h.Fbcch != -1))
                    {
                        DropdownItem tmp = new DropdownItem();
                        tmp.IsBengsong = item.IsBengsong;
                        tmp.IsSelected = false;
                        tmp.Data = item;
                        ZhysItems.Add(tmp);
                    }
                }

                // Row 0, column 2 is selected only when the grid has rows.
                if (thisView.dg_zhys.Rows.Count > 0) thisView.dg_zhys.Select(0, 2);
                thisView.dg_zhys.AutoSizeRows(thisView.dg_zhys.Rows, 5);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Copies CheckBS into IsBs; an unchecked or indeterminate (null) box gives false.
        /// </summary>
        private void IsBs_Group()
        {
            try
            {
                if (thisView.CheckBS.IsChecked == true)
                {
                    IsBs = true;
                }
                else
                {
                    IsBs = false;
                }
            }
            catch (Exception)
            {
            }
        }

        #endregion

        #region 绑定属性定义
        /// <summary>
        /// Backing store for ZhysItems; the constructor assigns it through the property.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<DropdownItem> _zhysXz;
        public System.Collections.ObjectModel.ObservableCollection<DropdownItem> ZhysItems
        {
            get
            {
                return _zhysXz;
            }
            set
            {
                // Assigning the same instance does nothing; a different instance is stored and a
                // change notification is raised.
                if (_zhysXz == value)
                {
                    return;
                }
                _zhysXz = value;
                OnPropertyChanged("ZhysXz");
            }
        }
        #endregion
    }
}
