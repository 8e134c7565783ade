/*
 * Implements menu actions on the current row of the division view: attaching or detaching a
 * resource row's name to the row's parent, replacing a resource through the standard query window,
 * toggling a price lock, and filling a row from a chosen list entry. The first four actions read
 * the resource selection from gongChengViewModel.DivisionAuxView.vm.SelDjzc and the current row
 * from SelectedItem. Each edits the row or its parent, sets gDicIsCal and calls
 * xmProject_Data.cal.CalDingEValue to recompute. The detach and replace actions create this.cmd
 * before editing, then call SaveNewState and InsertInUnDoRedo after recalculating, so the undo
 * entry holds the recomputed values. AddOneQd adds its records to whatever this.cmd already holds,
 * and lock state is kept in the shared gDicRcjLock list alongside each row's IsLock flag.
 */
#pragma warning disable 1591

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using BeldeDor.WPF.ZaoJia.GcDatas;
    using BeldeDor.WPF.ZaoJia.Models;
    using BeldeDor.WPF.ZaoJia.Models.DbDatas;
    using BeldeDor.WPF.ZaoJia.Models.GcDatas;
    using BeldeDor.WPF.ZaoJia.Models.UndoRedos;
    using BeldeDor.WPF.ZaoJia.Views;

    public partial class ucFenBuFxViewModel : ModelBase, IDisposable
    {
        /// <summary>
        ///    清单名称挂接 
        /// </summary>
        public void mun_QdName_Click()
        {
            // The selection is read once, so every check and the dialog below use the same
            // resource row; null means nothing is selected, and the user is told before returning.
            CostItem selDjzc = this.gongChengViewModel.DivisionAuxView.vm.SelDjzc;
            if (selDjzc == null)
            {
                MessageBox.Show("请先选择人材机再进行挂接清单!", "cost.example　客服热线：000-000-0000", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }
            
            // Rows whose RcjID is -10 are turned away before the category check.
            if (selDjzc.RcjID == -10)
            {
                MessageBox.Show("提示：" + "暂估价不能挂接！", "cost.example　客服热线：000-000-0000", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }

            // Only rows with RcjLb equal to 2 go on to the dialog.
            if (selDjzc.RcjLb != 2)
            {
                MessageBox.Show("提示：" + "暂估价不能挂接！", "cost.example　客服热线：000-000-0000", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }

            // The dialog is offered only when the current row has a parent that passes
            // IsLittleQd(parent, false); a top-level row, or any other parent, gets the message in
            // the else branch.
            if (this.SelectedItem.Parent != null
                && GcDataInitial.IsLittleQd(this.SelectedItem.Parent, false))
            {
                // **** 查询零星 **** start
                frmZhuCaiQQDMCView frm =
                    new frmZhuCaiQQDMCView(selDjzc, this.gongChengViewModel);
                // Setting Owner keeps the dialog modal over the main window while it is open.
                frm.Owner = this.gongChengViewModel.main;
                // The dialog's result is not read, so the rebuild and recalculation below run
                // however the dialog was closed.
                frm.ShowDialog();

                // ChuliDezc rebuilds from the row after the dialog may have changed it, so the
                // recalculation that follows works on current data.
                GcDataArrange.ChuliDezc(
                    this.gongChengViewModel.xmProject_Data,
                    this.gongChengViewModel.Dwgc_property,
                    this.SelectedItem);
                // The flag is set before CalDingEValue, which recomputes only the selected row
                // within the unit project identified by GcDataArrange's GcGuid.
                this.gongChengViewModel.Dwgc_property.dwgc_data.gDicIsCal = true;
                this.gongChengViewModel.xmProject_Data.cal.CalDingEValue(this.gongChengViewModel.Dwgc_property.GcGuid, this.SelectedItem);
                // **** 查询零星 **** end

                this.StrHasShow = "";
                // StrHasShow is cleared first, then the active tab is redrawn to show the new
                // values.
                this.RefreshActiveTab();
            }
            else
            {
                MessageBox.Show("整条记录不是零星综合项目，该功能不可用！", "cost.example　客服热线：000-000-0000", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
        }

        /// <summary>
        ///    清单名称去除挂接 
        /// </summary>
        public void mun_QdNameQuZC_Click()
        {
            // Same guards as the attach action, but each failure returns without a message.
            if (this.gongChengViewModel.DivisionAuxView.vm.SelDjzc == null)
            {
                return;
            }
            
            if (this.gongChengViewModel.DivisionAuxView.vm.SelDjzc.RcjID == -10)
            {
                return;
            }
            
            if (this.gongChengViewModel.DivisionAuxView.vm.SelDjzc.RcjLb != 2)
            {
                return;
            }

            //同一个材料不能同时是主材和副材的条目列表名称挂载或者去除挂载均改为主材的优先级高于副材的
            if (this.gongChengViewModel.DivisionAuxView.vm.SelDjzc.RcjLbMx != 1)
            {

                // Each GetDezc row with RcjLb 2 and RcjLbMx 1 gets its Pbpzmc cell selected in
                // dg_djzc; the column is looked up by name, so renaming that column breaks this
                // step.
                for (int i = 0; i < this.gongChengViewModel.DivisionAuxView.vm.GetDezc.Count; i++)
                {
                    if ((this.gongChengViewModel.DivisionAuxView.vm.GetDezc[i]).RcjLb == 2 && (this.gongChengViewModel.DivisionAuxView.vm.GetDezc[i]).RcjLbMx == 1)
                    {
                        this.gongChengViewModel.DivisionAuxView.GongliaojiView.dg_djzc.Select(i, 
                                                                            gongChengViewModel.DivisionAuxView.GongliaojiView.dg_djzc.Columns["Pbpzmc"].Index); 
                    }
                }
            }
            // A main material selected directly goes on as it is. Reaching the check below with
            // another material means no main-material row was found to move the selection to.
            if (this.gongChengViewModel.DivisionAuxView.vm.SelDjzc.RcjLbMx != 1)
            {
                // Only a row with RcjLbMx 1 passes; any other row stops here with a message.
                MessageBox.Show("该材料只允许有一个主材", "cost.example　客服热线：000-000-0000", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }


            // Same parent check as attaching, except that a failing row is left unchanged with no
            // message.
            if (this.SelectedItem.Parent != null
                && GcDataInitial.IsLittleQd(this.SelectedItem.Parent, false))
            {
                // **** 查询零星 **** start
                if (gongChengViewModel.DivisionAuxView.vm.SelDjzc.Mc != "")
                {
                    // 创建撤销点
                    this.cmd = new UndoRedoData(
                            this.SelectedItem,
                            Operate.Update,
                            false,
                            NeedCal.No);
                    
                    // Worked example: with parent Qdtz "A" and selected Mc "B", Qdtz becomes
                    // "A+B"; an empty Qdtz gives "+B".
                    this.SelectedItem.Parent.Qdtz = this.SelectedItem.Parent.Qdtz + "+" + gongChengViewModel.DivisionAuxView.vm.SelDjzc.Mc;
                    // Zhmc is reset to the plain Mc first, so the line below rebuilds it from
                    // scratch instead of appending again; with parent Mc "X" and Qdtz "A+B" it
                    // becomes "X+A+B".
                    this.SelectedItem.Parent.Zhmc = this.SelectedItem.Parent.Mc;

                    if (this.SelectedItem.Parent.Qdtz.Trim() != "")
                    {
                        this.SelectedItem.Parent.Zhmc = this.SelectedItem.Parent.Mc + "+" + this.SelectedItem.Parent.Qdtz;
                    }
                    // The mark set here and in Bh is what flags the row as adjusted.
                    SelectedItem.Tzbz = "调";
                    // Replace strips every existing mark before one is appended, so repeated runs
                    // keep exactly one trailing mark; "01调02" becomes "0102调".
                    this.SelectedItem.Bh = this.SelectedItem.Bh.Replace("调", "") + "调";
                    // ChuliDezc and CalDingEValue run before SaveNewState, so the saved
                    // after-state includes the recomputed values.
                    GcDataArrange.ChuliDezc(
                        this.gongChengViewModel.xmProject_Data,
                        this.gongChengViewModel.Dwgc_property,
                        this.SelectedItem);
                    this.gongChengViewModel.Dwgc_property.dwgc_data.gDicIsCal = true;

                    this.gongChengViewModel.xmProject_Data.cal.CalDingEValue(this.gongChengViewModel.Dwgc_property.GcGuid, this.SelectedItem);

                    // The undo record was built before Qdtz, Zhmc, Tzbz and Bh changed, so undo
                    // restores those values.
                    this.cmd.SaveNewState();
                    
                    // 保存状态
                    this.gongChengViewModel.Dwgc_property.ur.InsertInUnDoRedo(
                        this.cmd,
                        "更改清单名称",
                        "",
                        HuanSuan.NoHuanSuan);
                    
                    // **** 查询零星 **** end

                    this.StrHasShow = "";
                    // The view is refreshed only when a change was made; rows with an empty Mc
                    // skip both the edit and the refresh.
                    this.XianShiGJCL();
                }
            }
        }

        /// <summary>
        ///    辅助材料
        /// </summary>
        public void FBHSClick()
        {
            // A null selection or an RcjID of -10 ends the replacement silently, before any
            // database lookup.
            if (this.gongChengViewModel.DivisionAuxView.vm.SelDjzc == null)
            {
                return;
            }
            
            if (this.gongChengViewModel.DivisionAuxView.vm.SelDjzc.RcjID == -10)
            {
                return;
            }

            string strRcjDEKID = string.Empty;

            // The library ID is taken from the row's Zybj first; when that yields an empty string,
            // the unit project's Dwmc value (default "") is used to look it up by name.
            strRcjDEKID = this.GetDekID( this.SelectedItem.Zybj );
            if ( strRcjDEKID == "" )
            {
                // 定额名称获取
                strRcjDEKID = 
                    GcDataArrange.GetDekIDbyMc( 
                    this.gongChengViewModel.Dwgc_property.GetValue( "Dwmc", "" ));
            }
            
            // An empty result from both lookups stops the action with a warning, before any
            // library-file check.
            if (strRcjDEKID == "" )
            {
                MessageBox.Show("定额删除，无法进行辅助人材机替换！", "cost.example　客服热线：000-000-0000", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }
            
            // Even with a known ID, the replacement needs the library file to exist; without it
            // the query window cannot be filled.
            if (GcDataArrange.IsDeFileExist(strRcjDEKID) == false)
            {
                // 定额库不存在，不能替换
                MessageBox.Show("定额库不存在，无法进行辅助人材机替换！", "cost.example　客服热线：000-000-0000", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }

            // The window is built with the division view and owned by the main window, so it opens
            // modally.
            StandardQueryWindow bzkFrm = new StandardQueryWindow(this.DistributionView.gongchengView);
            bzkFrm.Owner = this.gongChengViewModel.main;

            // 1:人工 2:材料 3:机械
            switch (gongChengViewModel.DivisionAuxView.vm.SelDjzc.RcjLb)
            {
                case 1:
                    bzkFrm.m_ChaXunLX = 3;
                    break;
                case 2:
                    if (this.gongChengViewModel.DivisionAuxView.vm.SelDjzc.PbLb == 1)
                    {
                        bzkFrm.m_ChaXunLX = 5;
                    }
                    else
                    {
                        if ( this.gongChengViewModel.DivisionAuxView.vm.SelDjzc.IsFu == true )
                        {
                            bzkFrm.m_ChaXunLX = 3;
                        }
                        else
                        {
                            bzkFrm.m_ChaXunLX = 3;
                        }
                    }
                    break;
                case 3:
                    bzkFrm.m_ChaXunLX = 4;
                    break;
            }
            
            // The list is filtered by the selected row's Bh; the name box is cleared and the
            // search runs before ShowDialog, so the list is already filled when the window opens.
            bzkFrm.m_StrMCFilter = this.gongChengViewModel.DivisionAuxView.vm.SelDjzc.Bh;
            bzkFrm.m_StrDEKID = strRcjDEKID;
            bzkFrm.m_IntQdLX = 1;
            bzkFrm.m_IntYSS = 2;
            bzkFrm.TextMC.Text = "";
            bzkFrm.vm.BtnSearch();
            bzkFrm.ShowDialog();
            // Changes are applied only when the window reports m_BolOK; any other close leaves the
            // data and undo history untouched.
            if (bzkFrm.m_BolOK == true)
            {
                // A fresh record replaces any earlier this.cmd before the ShuaXin methods run;
                // SaveNewState and InsertInUnDoRedo below complete it.
                this.cmd = new UndoRedoData();
                
                // 1:人工 2:材料 3:机械
                switch (this.gongChengViewModel.DivisionAuxView.vm.SelDjzc.RcjLb)
                {
                    case 1:
                        this.ShuaXinRG(
                            gongChengViewModel.DivisionAuxView.vm.SelDjzc,
                            bzkFrm.m_StrReturn);
                        break;
                    case 2:
                        string strqdname = string.Empty;
                        if (this.gongChengViewModel.DivisionAuxView.vm.SelDjzc.PbLb == 1)
                        {
                            // Substring(0, 3) needs a return string of at least three characters;
                            // a value starting with "TJJ" skips the replacement in this branch,
                            // but the marking and recalculation after the switch still run.
                            if (bzkFrm.m_StrReturn.Substring(0, 3) != "TJJ")
                            {
                                // The old Mc is captured before ShuaXinCL changes it, so the old
                                // name can be swapped for the new one in the row's own Mc and
                                // Zhmc; old "A" and new "B" turn "A pipe" into "B pipe".
                                strqdname = this.gongChengViewModel.DivisionAuxView.vm.SelDjzc.Mc;
                                this.ShuaXinCL(
                                    gongChengViewModel.DivisionAuxView.vm.SelDjzc,
                                    bzkFrm.m_StrReturn,
                                    bzkFrm.m_RcjMxReturn);
                                // An empty old name is skipped because string.Replace throws
                                // ArgumentException when the value to find is empty.
                                if (strqdname != "")
                                {
                                    this.SelectedItem.Mc = this.SelectedItem.Mc.Replace(strqdname,this.gongChengViewModel.DivisionAuxView.vm.SelDjzc.Mc);
                                    this.SelectedItem.Zhmc = this.SelectedItem.Zhmc.Replace(strqdname, this.gongChengViewModel.DivisionAuxView.vm.SelDjzc.Mc);
                                }
                            }
                        }
                        else if (this.gongChengViewModel.DivisionAuxView.vm.SelDjzc.IsFu == true)
                        {
                            // Rows flagged IsFu are replaced without the "TJJ" test and without
                            // renaming the current row.
                            this.ShuaXinCL(
                                gongChengViewModel.DivisionAuxView.vm.SelDjzc,
                                bzkFrm.m_StrReturn,
                                bzkFrm.m_RcjMxReturn);
                        }
                        else
                        {
                            // Same path as the PbLb 1 branch: rows with other PbLb values that are
                            // not IsFu also rename the current row after replacement.
                            if (bzkFrm.m_StrReturn.Substring(0, 3) != "TJJ")
                            {
                                strqdname = this.gongChengViewModel.DivisionAuxView.vm.SelDjzc.Mc;
                                this.ShuaXinCL(
                                    gongChengViewModel.DivisionAuxView.vm.SelDjzc,
                                    bzkFrm.m_StrReturn,
                                    bzkFrm.m_RcjMxReturn);
                                if (strqdname != "")
                                {
                                    this.SelectedItem.Mc = this.SelectedItem.Mc.Replace(strqdname, this.gongChengViewModel.DivisionAuxView.vm.SelDjzc.Mc);
                                    this.SelectedItem.Zhmc = this.SelectedItem.Zhmc.Replace(strqdname, this.gongChengViewModel.DivisionAuxView.vm.SelDjzc.Mc);
                                }
                            }
                        }
                        break;
                    case 3:
                        this.ShuaXinJX(
                            gongChengViewModel.DivisionAuxView.vm.SelDjzc,
                            bzkFrm.m_StrReturn);
                        break;
                }
                // Every confirmed replacement marks the row the same way as detaching does,
                // whichever RcjLb branch ran.
                SelectedItem.Tzbz = "调";
                this.SelectedItem.Bh = this.SelectedItem.Bh.Replace("调", "") + "调";
                this.gongChengViewModel.Dwgc_property.dwgc_data.gDicIsCal = true;

                // The recalculation runs before SaveNewState, so the undo entry keeps the
                // recomputed state.
                this.gongChengViewModel.xmProject_Data.cal.CalDingEValue(this.gongChengViewModel.Dwgc_property.GcGuid, this.SelectedItem);
                
                this.cmd.SaveNewState();
                
                // 保存状态
                this.gongChengViewModel.Dwgc_property.ur.InsertInUnDoRedo(
                    this.cmd,
                    "辅助替换",
                    "",
                    HuanSuan.NoHuanSuan);

                this.StrHasShow = "";
                // XianShiGJCL redraws the view after StrHasShow is cleared.
                this.XianShiGJCL();
            }
        }

        /// <summary>
        /// Toggles the price lock on the selected resource row and recomputes the affected rows;
        /// running it twice returns the row to its starting state.
        /// </summary>
        public void LockRcjDj()
        {
            // A null selection, an RcjID of -10 and rows flagged IsChaiFen all leave the lock
            // unchanged.
            if (this.gongChengViewModel.DivisionAuxView.vm.SelDjzc == null)
            {
                return;
            }
            
            if (this.gongChengViewModel.DivisionAuxView.vm.SelDjzc.RcjID == -10)
            {
                return;
            }
            
            if (this.gongChengViewModel.DivisionAuxView.vm.SelDjzc.IsChaiFen)
            {
                return;
            }

            CostItem rcjDezc = this.gongChengViewModel.DivisionAuxView.vm.SelDjzc;
            // The new state is the inverse of IsLock, so the same action both locks and unlocks.
            bool lockflag = !rcjDezc.IsLock;
            // The shared lock list is updated first, then the row's own flag, so the two stay in
            // step after each toggle.
            this.SetRcjLock(rcjDezc, lockflag);
            rcjDezc.IsLock = lockflag;
            // The change is pushed into the summary records using the cmdRcjHz field as the undo
            // target, not this.cmd.
            GcDataArrange.UpdateRcjHzXxjFromDezc(
                this.gongChengViewModel.xmProject_Data,
                this.gongChengViewModel.Dwgc_property,
                rcjDezc,
                cmdRcjHz);
            // The row's own Ysid is listed first, followed by the IDs GetRcjRelateYsid returns for
            // the unit project; duplicates are not removed before CalDingEValue.
            List<int> ysids = new List<int>();
            ysids.Add(rcjDezc.Ysid);
            ysids.AddRange(
                this.gongChengViewModel.xmProject_Data.cal.GetRcjRelateYsid(
                this.gongChengViewModel.Dwgc_property));
            this.gongChengViewModel.xmProject_Data.cal.CalDingEValue(this.gongChengViewModel.Dwgc_property.GcGuid, ysids);

            // The recalculation flag is set after CalDingEValue has already run.
            this.gongChengViewModel.Dwgc_property.dwgc_data.gDicIsCal = true;
        }

        /// <summary>
        /// 处理人材机锁定功能,更改人材机锁定记录缓存
        /// </summary>
        /// <param name="rcjDezc">操作的人材机记录</param>
        /// <param name="lockflag">操作类型：true 锁定 false 解锁</param>
        private void SetRcjLock(CostItem rcjDezc, bool lockflag)
        {
            // A record matches only when all eight fields Bh, Mc, Dw, Dej, Xxj, Hsdj, Csdj and
            // Sjfl equal the row's values; IsChaiFen, RcjLb and RcjLbMx are stored but not
            // compared, and FirstOrDefault returns the first match or null.
            RcjRecord localRcjDezc = this.gongChengViewModel.Dwgc_property.dwgc_data.gGchz.gDicRcjLock.FirstOrDefault(i =>
                                                                                                              i.Bh == rcjDezc.Bh &&

                                                                                                              (i.Mc == rcjDezc.Mc) &&

                                                                                                              (i.Dw == rcjDezc.Dw) &&

                                                                                                              (i.Dej == rcjDezc.Dej) &&

                                                                                                              (i.Xxj == rcjDezc.Xxj) &&
                                                                                                              (i.Hsdj == rcjDezc.Hsdj) &&

                                                                                                              (i.Csdj == rcjDezc.Csdj) &&
                                                                                                              (i.Sjfl == rcjDezc.Sjfl));
            if (lockflag)
            {
                // Locking adds a record only when no match exists, so locking twice never stores a
                // duplicate.
                if (localRcjDezc == null)
                {
                    this.gongChengViewModel.Dwgc_property.dwgc_data.gGchz.gDicRcjLock.Add(new RcjRecord() {
                                                                       Bh = rcjDezc.Bh,
                                                                       Mc = rcjDezc.Mc,
                                                                       Dw = rcjDezc.Dw,
                                                                       Dej = rcjDezc.Dej,
                                                                       Xxj = rcjDezc.Xxj,
                                                                       Hsdj = rcjDezc.Hsdj,
                                                                       Csdj = rcjDezc.Csdj,
                                                                       Sjfl = rcjDezc.Sjfl,
                                                                       IsChaiFen = rcjDezc.IsChaiFen,
                                                                       RcjLb = rcjDezc.RcjLb,
                                                                       RcjLbMx = rcjDezc.RcjLbMx
                                                                   });
                }
            }
            else
            {
                // Unlocking without a match does nothing, and only the first matching record is
                // removed.
                if (localRcjDezc != null)
                {
                    this.gongChengViewModel.Dwgc_property.dwgc_data.gGchz.gDicRcjLock.Remove(localRcjDezc);
                }
            }
        }

        #region 增加(减)清单

        /// <summary>
        /// 清单数据增加方法
        /// </summary>
        /// <param name="result">增加选择的清单数据</param>
        /// <param name="Row">当前行</param>
        /// <param name="strQdGf">清单规范</param>
        /// <param name="Iscs">是否冲数</param>
        public void AddOneQd(ZaoJia_Qd_Qdxm result, int Row, string strQdGf = "", int Iscs = 0)
        {
            // The row's DataItem is cast directly, so any item that is not a CostItem3 throws
            // InvalidCastException; a null item leaves everything unchanged.
            CostItem3 qdRow =
                (CostItem3)this.DistributionView.dg_zhys.Rows[Row].DataItem;

            if (qdRow == null)
            {
                return;
            }

            // 删除定额的子联系
            if (!this.gongChengViewModel.gcdataoperrate.ShanChuDYJL_wgcl(
                this.gongChengViewModel.Dwgc_property,
                qdRow,
                this.cmd))
            {
                // When ShanChuDYJL_wgcl returns false, the method stops before quantities are
                // cleared or any field is written.
                return;
            }

            // 清空工程量
            this.QingKongRowOfYss(Row);

            // 设置单位
            string[] twod = result.Dw.Split('\\');
            string str = string.Empty;

            // A Dw holding backslashes offers its parts in a chooser; "m\m2" gives two options,
            // with the first preselected.
            if (twod.Length > 1)
            {
                QDAddView addComboxView = new QDAddView();
                addComboxView.Cb.ItemsSource = result.Dw.Split('\\');
                addComboxView.Cb.SelectedIndex = 0;

                if (addComboxView.Cb.Items.Count == 1)
                    addComboxView.Cb.IsEnabled = false;

                addComboxView.Owner = this.gongChengViewModel.main;
                // Cancelling the chooser returns after the relations were deleted and the
                // quantities cleared, so the row keeps those changes but no new entry.
                if (addComboxView.ShowDialog() == false)
                {
                    return;
                }

                str = addComboxView.Cb.SelectedItem.ToString();
            }
            else
            {
                // A Dw without a backslash is used as it is, with no dialog.
                str = result.Dw;
            }

            // 增加一个清单
            qdRow.Bh = result.Qdbh;
            // Mc and Zhmc both start as the entry's Xmmc; Cgdw starts equal to Dw until a prefix
            // below changes it.
            qdRow.Mc = result.Xmmc;
            qdRow.Zhmc = result.Xmmc;
            qdRow.Dw = str;
            qdRow.Cgdw = str;
            qdRow.QdJsgz = result.Jsgz;
            qdRow.Fbcch = result.Fbcch;

            qdRow.NewFbcch = result.Fbcch;
            qdRow.QdID = result.QdID;
            // Qdlb is reset to 0 for every entry added here.
            qdRow.Qdlb = 0;
            qdRow.Code = result.Code;
            // Rows whose Zybj is "D" have QdtzEnable switched off; all others have it switched on.
            if (qdRow.Zybj == "D")
            {
                // 定额行不能修改清单特征
                qdRow.QdtzEnable = false;
            }
            else
            {
                qdRow.QdtzEnable = true;
            }

            //双单位类别判断
            if (qdRow.Dw.Length >= 2 && qdRow.Dw.Substring(0, 2) == "乘以")
            {
                // The length tests guard each Substring; "乘以t" gives Cgdw "t" and Zhxs 10, and the
                // four prefixes differ at their start, so at most one branch applies.
                qdRow.Cgdw = qdRow.Dw.Substring(2, qdRow.Dw.Length - 2);
                qdRow.Zhxs = 10;
            }

            if (qdRow.Dw.Length >= 3 && qdRow.Dw.Substring(0, 3) == "乘十万")
            {
                qdRow.Cgdw = qdRow.Dw.Substring(3, qdRow.Dw.Length - 3);
                qdRow.Zhxs = 100;
            }

            if (qdRow.Dw.Length >= 4 && qdRow.Dw.Substring(0, 4) == "自乘以千")
            {
                qdRow.Cgdw = qdRow.Dw.Substring(4, qdRow.Dw.Length - 4);
                qdRow.Zhxs = 1000;
            }

            if (qdRow.Dw.Length >= 5 && qdRow.Dw.Substring(0, 5) == "扩大一万倍")
            {
                qdRow.Cgdw = qdRow.Dw.Substring(5, qdRow.Dw.Length - 5);
                qdRow.Zhxs = 10000;
            }

            // 添加定额记录
            if (result.Fbcch >= 3)
            {
                // 性状
                List<ListItemEntry> listQdtz =
                    DbEntrance.getInstance().GetQdXmtz<ListItemEntry>(strQdGf, result.Qdbh, Iscs, false);

                // Only entries whose Fbcch is 3 or more load these extra rows; each is given the
                // row's Ysid so it belongs to that row before it joins gDicQdtz.
                if (listQdtz.Any())
                {
                    foreach (var item in listQdtz)
                    {
                        item.Ysid = qdRow.Ysid;
                    }

                    this.gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicQdtz.AddRange(
                        listQdtz);

                    // The added rows go into the undo record only when this.cmd exists; otherwise
                    // they are added with no undo entry.
                    if (this.cmd != null)
                    {
                        this.cmd.AddData(
                            listQdtz.ToArray(),
                            Operate.Add,
                            true,
                            NeedCal.None);
                    }
                }

                // 工作内容
                List<WorkContentEntry> listQdgznr =
                    DbEntrance.getInstance().GetQdGznr<WorkContentEntry>(strQdGf, result.Qdbh, Iscs, false);

                // Work-content rows follow the same steps as the Qdtz rows: Ysid is set, they are
                // added to gDicQdGznr, and recorded when this.cmd exists.
                if (listQdgznr.Any())
                {
                    foreach (var item in listQdgznr)
                    {
                        item.Ysid = qdRow.Ysid;
                    }

                    this.gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicQdGznr.AddRange(
                        listQdgznr);

                    if (this.cmd != null)
                    {
                        this.cmd.AddData(
                            listQdgznr.ToArray(),
                            Operate.Add,
                            true,
                            NeedCal.None);
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Returns whatever GcFuctionHelper.SupplyQD_BH reports for the given qdbh, with no checks
        /// of its own.
        /// </summary>
        private bool CheckSupplyQdBh(string qdbh)
        {
            return GcFuctionHelper.SupplyQD_BH(qdbh);
        }
    }
}
#pragma warning restore 1591
