/*
 * Adds menu handlers for the grid of CostItem3 rows held in ListZhys. The handlers open a dialog
 * to view and edit a row's linked detail quantity, link two selected rows and can optionally
 * insert a matching DE_GJ rule into a database, clear the formulas of the selected rows, re-sort
 * the top-level rows, and open a batch replacement window. Handlers that change rows build a fresh
 * UndoRedoData in the shared cmd field and add rows before editing them. They then call
 * SaveNewState and pass cmd to ur.InsertInUnDoRedo. JianLiGuanLianMB finishes by calling
 * munMBGJDYZM_Click. Every handler catches exceptions, and only DingEPaiXu reports one.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;

using BeldeDor.WPF.ZaoJia;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.DbDatas;
using BeldeDor.WPF.ZaoJia.Models.GcDatas;
using BeldeDor.WPF.ZaoJia.Models.UndoRedos;
using BeldeDor.WPF.ZaoJia.Views;

using ActiproSoftware.Windows.Extensions;
using Caliburn.Micro;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    /// <summary>
    /// 分部分项 viewmodel
    /// </summary>
    public partial class ucFenBuFxViewModel : ModelBase, IDisposable
    {
        #region Methods

        #region 分部分项菜单

        public void munMergeGj_Click()
        {
        }

        public void munMergeYQBW_Click()
        {
        }

        /// <summary>
        /// 查看明细工程量(名细工程量调用依据)
        /// </summary>
        public void munMBGJDYZM_Click()
        {
            try
            {
                // Returns silently unless ListZhys has at least two rows, a row is selected, and
                // that row is top level (Fbcch 0).
                if (ListZhys.Count < 2) return;
                if (SelectedItem == null) return;
                if (SelectedItem.Fbcch != 0) return;
                decimal ceshiL1, ceshiL2;
                // ceshiL2 must start at zero because the unlinked branch below adds each detail
                // row's quantity into it.
                ceshiL2 = 0M;
                CostItem3 mZhys;
                int LngYsid;
                mZhys = SelectedItem;
                LngYsid = 0;
                var ckmbgj = new frmChaKanMBGJDYZM(DistributionView.gongchengView);
                //尝试初始化
                if (SelectedItem.Ysid_Gl != 0)
                {
                    // A nonzero Ysid_Gl means the row is already linked. The dialog opens in
                    // linked mode with the row's current Glxs and loads the detail quantities of
                    // the linked row, not of this row.
                    ckmbgj.vm.BolDanDuDE = true;
                    ckmbgj.vm.DblGLXS = SelectedItem.Glxs;
                    ckmbgj.vm.LngYSID = SelectedItem.Ysid;
                    LngYsid = SelectedItem.Ysid_Gl; //绑定到工料t加载明细工程量
                }
                else
                {
                    // An unlinked row opens the dialog on its own detail quantities, with
                    // coefficient zero and LngYSID zero.
                    ckmbgj.vm.BolDanDuDE = false;
                    ckmbgj.vm.DblGLXS = 0.0M;
                    ckmbgj.vm.LngYSID = 0;
                    LngYsid = SelectedItem.Ysid; //绑定自己
                }
                // LngYsid is zero only when the chosen id is zero, and then only the "no detail
                // quantity" message is shown.
                if (LngYsid != 0)
                {
                    ckmbgj.vm.LngYSID_GCL = LngYsid;
                    // The title suffix depends on whether Zybj contains '#'. A null Zybj throws
                    // here, and the catch ends the method.
                    if (SelectedItem.Zybj.Contains("#")) //用量位量
                        ckmbgj.vm.StrBiaoTi = SelectedItem.Bh + " " + SelectedItem.Zhmc + "（用量）";
                    else
                        ckmbgj.vm.StrBiaoTi = SelectedItem.Bh + " " + SelectedItem.Zhmc + "（工程量计算公式）";
                    ckmbgj.vm.IntQDLX = 1;
                    ckmbgj.Owner = gongChengViewModel.main;
                    // ShowDialog blocks, so every vm flag and value read below reflects the state
                    // after the dialog closed.
                    ckmbgj.ShowDialog();
                    if (ckmbgj.vm.BolEdit && ckmbgj.vm.BolOk)
                    {
                        // The target row is looked up by the id the dialog ended with, which may
                        // differ from the id passed in. The search covers both gDicFbfx and
                        // gDicDjCsxm, and Union drops duplicate entries.
                        var firstzhys = gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicFbfx.Union(gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicDjCsxm).FirstOrDefault(c => c.Ysid == ckmbgj.vm.LngYSID_GCL);
                        if (firstzhys != null)
                        {
                            // Adding the row to cmd before any edit captures its old state.
                            // SaveNewState further down records the new one.
                            cmd = new UndoRedoData();
                            cmd.AddData(firstzhys, Operate.Change);
                            if (ckmbgj.vm.BolDanDuDE == true)
                            {
                                // Ysid_Gl is stored back as its absolute value, so a negative link
                                // still resolves to its source row. If no source row is found, the
                                // method returns without recording cmd.
                                firstzhys.Ysid_Gl = Math.Abs(firstzhys.Ysid_Gl);
                                var sourcezhys = gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicFbfx.Union(gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicDjCsxm).FirstOrDefault(c => c.Ysid == firstzhys.Ysid_Gl);
                                if (sourcezhys == null) return;
                                // The source quantity is multiplied by its parent's Yssl only when
                                // the parent is a small list (IsLittleQd) with IsBzj set. In every
                                // other case the factor is 1. Example: source Yssl 20 under such a
                                // parent with Yssl 4 gives ceshiL2 = 80.
                                ceshiL1 = 1.0M;
                                CostItem3 par = null;
                                par = sourcezhys.Parent;
                                if (par != null)
                                {
                                    if (GcDataInitial.IsLittleQd(par) == true)
                                    {
                                        if (par.IsBzj== true)
                                            ceshiL1 = par.Yssl;
                                        else
                                            ceshiL1 = 1.0M;
                                    }
                                }
                                ceshiL2 = sourcezhys.Yssl * ceshiL1;
                                // The factor is reset before the same parent test is applied to
                                // the target row. This keeps the source's factor from carrying
                                // over.
                                ceshiL1 = 1.0M;
                                par = null;
                                par = firstzhys.Parent;
                                if (par != null)
                                {
                                    if (GcDataInitial.IsLittleQd(par) == true)
                                    {
                                        if (par.IsBzj == true)
                                            ceshiL1 = par.Yssl;
                                        else
                                            ceshiL1 = 1.0M;
                                    }
                                }
                                // A zero parent factor yields 0 instead of dividing by zero.
                                // Continuing the example: target factor 2 gives 40, Glxs 0.5 gives
                                // Yssl 20, and Zhxs 1.2 gives Cysl 24. Gcljss is then emptied.
                                ceshiL2 = ceshiL1 == 0M ? 0M : ceshiL2 / ceshiL1; //除以小清单或编制办工程量从定额工程量转换过来
                                firstzhys.Glxs = ckmbgj.vm.DblGLXS;
                                firstzhys.Yssl = ceshiL2 * firstzhys.Glxs;
                                firstzhys.Cysl = firstzhys.Yssl * firstzhys.Zhxs;
                                //置空计算过程
                                firstzhys.Gcljss = "";
                            }
                            else
                            {
                                // Unlinked mode sums every gDicMbGj entry sharing the target's
                                // Ysid. An entry with a positive Ysid_gl adds that row's Yssl × Xs
                                // × parent factor, and any other entry adds its Gcl directly.
                                ceshiL1 = 0M;
                                foreach (var item in gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicMbGj.Where(c => c.Ysid == firstzhys.Ysid))
                                {
                                    if (item.Ysid_gl > 0)
                                    {
                                        // Linked rows are searched only in ListZhys. An entry
                                        // whose row is not there adds nothing.
                                        var zhys1 = ListZhys.FirstOrDefault(c => c.Ysid == item.Ysid_gl);
                                        if (zhys1 != null)
                                        {
                                            ceshiL1 = 1.0M;
                                            CostItem3 par = null;
                                            par = zhys1.Parent;
                                            if (par != null)
                                            {
                                                if (GcDataInitial.IsLittleQd(par) == true)
                                                {
                                                    if (par.IsBzj == true)
                                                        ceshiL1 = par.Yssl;
                                                    else
                                                        ceshiL1 = 1.0M; //小清单绑定和分部分项转过来,绑定小清单时已经用"编制办工程量转定额工程量"公式处理
                                                }
                                            }
                                            // Example: a linked row with Yssl 10, Xs 0.3 and
                                            // factor 1 adds 3. An entry without a link whose Gcl
                                            // is 5 then brings ceshiL2 to 8.
                                            ceshiL2 += zhys1.Yssl * item.Xs * ceshiL1;
                                        }
                                    }
                                    else
                                        ceshiL2 += item.Gcl;
                                }
                                ceshiL1 = 1.0M;
                                CostItem3 par1 = null;
                                par1 = firstzhys.Parent;
                                if (par1 != null)
                                {
                                    if (GcDataInitial.IsLittleQd(par1) == true)
                                    {
                                        if (par1.IsBzj == true)
                                            ceshiL1 = par1.Yssl;
                                        else
                                            ceshiL1 = 1.0M;
                                    }
                                }
                                // The total is divided by the target's own parent factor, with 0
                                // when that factor is 0. Yssl takes the result directly, with no
                                // Glxs applied, and Cysl follows from Zhxs.
                                ceshiL2 = ceshiL1 == 0M ? 0M : ceshiL2 / ceshiL1; //除以小清单或编制办工程量从定额工程量转换过来
                                firstzhys.Yssl = ceshiL2;
                                firstzhys.Cysl = firstzhys.Yssl * firstzhys.Zhxs;
                                //置空计算过程
                                firstzhys.Gcljss = "";
                            }
                            cmd.SaveNewState();
                            gongChengViewModel.Dwgc_property.ur.InsertInUnDoRedo(cmd, "查看明细工程量修改单位数量", "", HuanSuan.Yuanshihuansuan);
                            // gDicIsCal is set before CalDingEValue recomputes values for the
                            // changed row.
                            gongChengViewModel.Dwgc_property.dwgc_data.gDicIsCal = true;
                            gongChengViewModel.xmProject_Data.cal.CalDingEValue(gongChengViewModel.Dwgc_property.GcGuid, firstzhys);
                        }
                        else
                        {
                            // When the dialog's id matches no row, nothing is recorded, but values
                            // are still recomputed for the originally selected row.
                            gongChengViewModel.Dwgc_property.dwgc_data.gDicIsCal = true;
                            gongChengViewModel.xmProject_Data.cal.CalDingEValue(gongChengViewModel.Dwgc_property.GcGuid, mZhys);
                        }
                    }
                }
                else
                {
                    MessageBox.Show("没有可关联的明细工程量", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
                }
            }
            catch (Exception ex)
            { }
        }

        /// <summary>
        /// 建立关联工程量
        /// </summary>
        public void JianLiGuanLianMB()
        {
            try
            {
                int LngYsidClrib, LngYsidyltz;
                int LngRowclrib;
                LngYsidyltz = 0;
                LngYsidClrib = 0;
                //关联工程量索引
                var LngRow_HNT = -1;
                LngRowclrib = -1;
                // Exactly two selected grid rows are required.
                if (DistributionView.dg_zhys.SelectedItems.Count != 2)
                {
                    MessageBox.Show("必须选择两项工程量关联", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }
                // Both rows must be top level (Fbcch 0), otherwise the same message is shown.
                foreach (CostItem3 l in DistributionView.dg_zhys.SelectedItems)
                {
                    if (l.Fbcch != 0)
                    {
                        MessageBox.Show("必须选择两项工程量关联", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
                        return;
                    }
                }
                // Rows are classified by Zhmc. A name containing "用量" goes to LngYsidClrib, the
                // row that receives the link. A name containing "材料" goes to LngYsidyltz, the row
                // being linked to. A name containing both words passes through both tests in turn.
                foreach (CostItem3 l in DistributionView.dg_zhys.SelectedItems) //找是哪一项是用量，哪一项是材料
                {
                    if (l.Zhmc.Contains("用量"))
                    {
                        if (LngYsidClrib > 0)
                        {
                            LngYsidyltz = LngYsidClrib;
                            LngRow_HNT = LngRowclrib;
                        }
                        LngYsidClrib = l.Ysid;
                        LngRowclrib = ListZhys.IndexOf(l);
                    }
                    if (l.Zhmc.Contains("材料"))
                    {
                        if (LngYsidyltz > 0)
                        {
                            LngYsidClrib = l.Ysid;
                            LngRowclrib = ListZhys.IndexOf(l);
                        }
                        else
                        {
                            LngYsidyltz = l.Ysid;
                            LngRow_HNT = ListZhys.IndexOf(l);
                        }
                    }
                }
                // If either role is still unassigned, selection order decides: the first selected
                // row is linked to and the second receives the link.
                if (LngYsidyltz == 0 || LngYsidClrib == 0)
                {
                    var zhys1 = DistributionView.dg_zhys.SelectedItems[0] as CostItem3;
                    var zhys2 = DistributionView.dg_zhys.SelectedItems[1] as CostItem3;
                    LngYsidyltz = zhys1.Ysid;
                    LngRow_HNT = ListZhys.IndexOf(zhys1);
                    LngYsidClrib = zhys2.Ysid;
                    LngRowclrib = ListZhys.IndexOf(zhys2);
                }
                cmd = new UndoRedoData();
                // Only the receiving row is added to cmd. It gets Ysid_Gl set to the other row's
                // id.
                cmd.AddData(ListZhys[LngRowclrib], Operate.Change);
                ListZhys[LngRowclrib].Ysid_Gl = LngYsidyltz;
                // Glxs is the ratio of the two Yssl values, rounded to 4 places, and 0 when the
                // other row's Yssl is 0. Example: 3 / 8 gives 0.375.
                if (ListZhys[LngRow_HNT].Yssl == 0)
                    ListZhys[LngRowclrib].Glxs = 0; //加不能约定被除数为0
                else
                    ListZhys[LngRowclrib].Glxs = (ListZhys[LngRowclrib].Yssl / ListZhys[LngRow_HNT].Yssl).Round(4);
                // The grid is redrawn and the receiving row is selected before cmd is recorded.
                DistributionView.dg_zhys.Invalidate();
                DistributionView.dg_zhys.Select(LngRowclrib, 0);
                cmd.SaveNewState();
                gongChengViewModel.Dwgc_property.ur.InsertInUnDoRedo(cmd, "修改工程量关联用量", "", HuanSuan.Yuanshihuansuan);
                // munMBGJDYZM_Click works from SelectedItem, not from the two rows found here, and
                // runs before the gDicMbGjExt update below.
                munMBGJDYZM_Click();
                //处理工料关联系数配置数据---删除后重建
                gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicMbGjExt.RemoveAll(c => c.Ysid == ListZhys[LngRow_HNT].Ysid);
                var mbgjSl1 = new ZaoJia_GC_MbgjSl();
                mbgjSl1.Ysid = ListZhys[LngRow_HNT].Ysid;
                // Mbbh is the receiving row's Bh passed through MingChengChuLi, and Sl is its new
                // Glxs.
                mbgjSl1.Mbbh = HardwareInfo.MingChengChuLi(ListZhys[LngRowclrib].Bh);
                mbgjSl1.Sl = ListZhys[LngRowclrib].Glxs;
                gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicMbGjExt.Add(mbgjSl1);//已经将数据保存到工程实例属性中
                // The database write happens only on Yes. The in-memory link and gDicMbGjExt entry
                // stay even if the steps below return early.
                MessageBoxResult mr1 = MessageBox.Show("是否保存到数据库定额?", "提示", MessageBoxButton.YesNo, MessageBoxImage.Question);
                if (mr1 == MessageBoxResult.Yes)
                {
                    // The database is chosen from GlobalZaoJia.gSet.DeData.DeList by
                    // IsSameDekAsCurrent. The same message is shown whether no entry matches or
                    // its file does not exist.
                    DeList mdeList1 = GlobalZaoJia.gSet.DeData.DeList.FirstOrDefault(IsSameDekAsCurrent);
                    if (mdeList1 == null)
                    {
                        MessageBox.Show("没有设置默认定额文件", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
                        return;
                    }
                    if (GcDataArrange.IsDeFileExist(mdeList1.DekId) == false)
                    {
                        MessageBox.Show("没有设置默认定额文件", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
                        return;
                    }

                    string StrMsg = InputBox.ShowInputBox("默认文件中已有该编号规则进行替换？\r\n输入一个说明:", "输入对话框", "");
                    // A blank or whitespace-only note is replaced by a default text. A null return
                    // from ShowInputBox throws at Trim.
                    if (StrMsg.Trim() == "") StrMsg = "没有说明";

                    // FName and FName01 hold the processed Bh of the receiving and linked-to rows.
                    // Cskz2 to Cskz5 hold name, unit, Zhdj and Glxs, Rules is fixed at 3, and Sm
                    // holds the note. Text values pass through EscapeSqlText, while numbers are
                    // appended with their default string form.
                    String strSQL = "Insert into DE_GJ(FName,Cskz2,Cskz3,Cskz4,Cskz5,FName01,Rules,Sm) Values(";
                    strSQL = strSQL + "'" + EscapeSqlText(HardwareInfo.MingChengChuLi(ListZhys[LngRowclrib].Bh)) + "'";
                    strSQL = strSQL + ",'" + EscapeSqlText(ListZhys[LngRowclrib].Zhmc) + "'";
                    strSQL = strSQL + ",'" + EscapeSqlText(ListZhys[LngRowclrib].Dw) + "'";
                    strSQL = strSQL + "," + ListZhys[LngRowclrib].Zhdj;
                    strSQL = strSQL + "," + ListZhys[LngRowclrib].Glxs;
                    strSQL = strSQL + ",'" + EscapeSqlText(HardwareInfo.MingChengChuLi(ListZhys[LngRow_HNT].Bh)) + "'";
                    strSQL = strSQL + ",3";
                    strSQL = strSQL + ",'" + EscapeSqlText(StrMsg) + "'";
                    strSQL = strSQL + ")";
                    // The statement is run against the database identified by the matched entry's
                    // DekId.
                    DbEntrance.getInstance().SetSqlUpdate(mdeList1.DekId, strSQL);
                }
            }
            catch (Exception ex)
            { }
        }

        /// <summary>
        /// SQL 文本中的单引号转义
        /// </summary>
        private static string EscapeSqlText(string value)
        {
            // Each single quote is doubled and null becomes an empty string. Example: a'b becomes
            // a''b.
            return value == null ? "" : value.Replace("'", "''");
        }

        /// <summary>
        /// 删除计算式
        /// </summary>
        public void ShanChuJSS()
        {
            try
            {
                MessageBoxResult mResult;
                mResult = MessageBox.Show("确定要删除当前选定工料的所有计算式吗?", "提示", MessageBoxButton.YesNo, MessageBoxImage.Question);
                // Only an explicit No cancels the clearing.
                if (mResult == MessageBoxResult.No)
                {
                    return;
                }
                cmd = new UndoRedoData();
                // Each selected row is added to cmd with NeedCal.CalFbfx before its ListGclJss is
                // cleared. The whole clearing is therefore stored as one cmd.
                foreach (CostItem3 zhys in DistributionView.dg_zhys.SelectedItems)
                {
                    cmd.AddData(zhys, Operate.Change, false, NeedCal.CalFbfx);
                    zhys.ListGclJss.Clear();
                }
                cmd.SaveNewState();
                gongChengViewModel.Dwgc_property.ur.InsertInUnDoRedo(cmd, "修改计算式", "", HuanSuan.Yuanshihuansuan);
                // The quoted "计算式" marker is stripped from StrHasShow before RefreshActiveTab
                // reloads the active tab.
                StrHasShow = StrHasShow.Replace("\"计算式\"", ""); //计算式替换成空
                RefreshActiveTab(); /*重新加载输入文本中的计算式*/
            }
            catch (Exception ex)
            { }
        }

        /// <summary>
        /// 对分部分项进行排序
        /// </summary>
		public void DingEPaiXu()
        {
            try
            {
                bool boldata;
                boldata = false;
                ObservableCollection<CostItem3> slist;
                // If any row is a small list per IsLittleQd, the user must confirm. Continuing
                // sets boldata, so CalFenBu runs after the re-sort.
                if (ListZhys.Any(c => GcDataInitial.IsLittleQd(c)))
                {
                    MessageBoxResult mr;
                    mr = MessageBox.Show("顶层分部分项重新排序之后可能带有清单的子项目(数据来源于工料机匹配)将被排到工程量清单之下,要继续操作吗??建议如果本页带有清单的转到工程量清单使用【关联任务】关联生成更为合超!", "提示", MessageBoxButton.YesNo, MessageBoxImage.Question);
                    if (mr == MessageBoxResult.No)
                    {
                        return;
                    }
                    boldata = true;
                }
                // ur.Clear() runs before reordering, and no cmd is built for this operation.
                gongChengViewModel.Dwgc_property.ur.Clear();
                slist = new ObservableCollection<CostItem3>();
                // Top-level rows are collected, sorted by Gclpx and then Ppxh, removed, and
                // appended at the end of ListZhys. Example: keys (2,5), (1,9), (1,3) end in the
                // order (1,3), (1,9), (2,5).
                foreach (CostItem3 zhys in ListZhys.Where(c => c.Fbcch == 0))
                {
                    slist.Add(zhys);
                }
                slist = slist.OrderBy(c => c.Gclpx).ThenBy(c => c.Ppxh).ToObservableCollection();
                ListZhys.RemoveAll(c => c.Fbcch == 0);
                ListZhys.AddRange(slist);
                // Parent and child links are rebuilt after the move, and gDicIsCal is set.
                GcDataArrange.ChuliParentAndChildrenFbFx(gongChengViewModel.Dwgc_property);
                gongChengViewModel.Dwgc_property.dwgc_data.gDicIsCal = true;
                if (boldata == true)
                {
                    gongChengViewModel.xmProject_Data.cal.CalFenBu(gongChengViewModel.Dwgc_property.GcGuid);
                }
            }
            catch (Exception ex)
            {
                // This is the only handler here that shows the exception message instead of
                // discarding it.
                MessageBox.Show("Dy出错了\r\n" + ex.Message + "\r\n紧急状态，请尽快联系维护系统的工程师.", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
            }
        }

        /// <summary>
        /// 批量替换说明
        /// </summary>
        public void PiLiangTiHuanZM()
        {
            try
            {
                // A null SelectedItem throws here, and the catch ends the method without a
                // message.
                if (SelectedItem.Fbcch != 0)
                {
                    MessageBox.Show("请选择顶层分部分项进行操作", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }
                MessageBoxResult mr;
                // The user must confirm with Yes before the window opens.
                mr = MessageBox.Show("批量替换说明功能：\r\n    根据当前的分部分项匹配【同组其他工程量】调整费用的项目,【请慎重使用！！】【是否继续】?", "提示", MessageBoxButton.YesNo, MessageBoxImage.Question);
                if (mr == MessageBoxResult.No)
                {
                    return;
                }
                // The window receives the source row's Ysid, a one-line description of Bh, Zybj,
                // Dw, Zhmc and Zhdj, and Zybj itself.
                var tihuanzm = new frmPiLiangTHZM(DistributionView.gongchengView);
                tihuanzm.vm.m_LngYSIDSrc = SelectedItem.Ysid;
                tihuanzm.vm.m_StrSource = SelectedItem.Bh + " 专业 " + SelectedItem.Zybj + " "
                    + SelectedItem.Dw + " " + SelectedItem.Zhmc + " 单价 " + SelectedItem.Zhdj;
                tihuanzm.vm.m_StrDYZY = SelectedItem.Zybj;
                tihuanzm.Owner = gongChengViewModel.main;
                // Show is not modal, so this method returns while the window is still open and
                // reads no result from it.
                tihuanzm.Show();
            }
            catch (Exception ex)
            { }
        }
        #endregion //End Of 分部分项菜单

        #endregion //End Of Methods
    }
}
