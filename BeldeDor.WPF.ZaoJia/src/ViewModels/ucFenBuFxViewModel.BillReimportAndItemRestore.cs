/*
 * Carries out commands for the cost-item grid: it applies bill changes from a bid XML file, puts
 * removed items back, toggles the IsZd flag down a branch, opens a quota query window and picks an
 * auxiliary tab for the selected cell. The editing commands share one pattern. They build an
 * UndoRedoData in the shared cmd field before changing anything, then change the lists under
 * Dwgc_property.dwgc_data.gZhys and recalculate. After that they call SaveNewState and push cmd
 * with InsertInUnDoRedo. The grid selection in DistributionView.dg_zhys and SelectedItem decide
 * which rows are touched. The short predicates at the end compare a record with the current
 * selection or project settings, for use as filters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using C1.WPF;
using System.Windows.Controls;
using Caliburn.Micro;
using System.Xml;

using ActiproSoftware.Windows.Controls.Docking;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using ActiproSoftware.Windows.Controls.Docking.Serialization;
using Ribbon = ActiproSoftware.Windows.Controls.Ribbon;

using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.UndoRedos;
using BeldeDor.WPF.ZaoJia.Models.GcDatas;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.GcZtb;

using System.Data;
using System.ComponentModel.Composition;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using Beldedor.CLPrice.Model;
using ActiproSoftware.Windows.Controls.Editors.Primitives;
using BeldeDor.WPF.ZaoJia.Views;
using C1.WPF.FlexGrid;
using System.Linq.Expressions;
using BeldeDor.WPF.ZaoJia.Views.Dropdowns;
namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public partial class ucFenBuFxViewModel : ModelBase, IDisposable
    {
        /// <summary>
        ///重复接受清单调整
        /// </summary>
        public void RepeatJieShouQdtz()
        {
            // Stops at once if SelZbFileGetData returns false, before any dialog is shown.
            if (!gongChengViewModel.SelZbFileGetData()) return;
            frmXuanZeZhBWJ frm = new frmXuanZeZhBWJ(frmXuanZeZhBWJ.m_ZbPath, frmXuanZeZhBWJ.m_ZbTempPath, gongChengViewModel.Dwgc_property);
            frm.Owner = gongChengViewModel.main.mainWindow;
            frm.ShowDialog();
            // An empty strDwgcbh means the dialog ended without a chosen unit project, so nothing
            // is changed.
            if (frm.strDwgcbh != "")
            {
                MessageBoxResult result = MessageBox.Show("确定要接受" + frmXuanZeZhBWJ.m_ZbPath + "中" + frm.strDwgcbh + "单位工程的清单调整吗？！点击是确定接受，点击否放弃本次操作。", "中标项目部_部署管理系统", MessageBoxButton.YesNo, MessageBoxImage.Question);

                if (result == MessageBoxResult.No) return;

                XmlDocument xmlDoc = new XmlDocument();
                // With no resolver, external references in the loaded XML are not fetched.
                xmlDoc.XmlResolver = null;
                xmlDoc.Load(frmXuanZeZhBWJ.m_ZbTempPath);
                // Only rows with Qdlb 0 from the item list and the measure list are snapshotted.
                // They are captured here, before JieShouQdtzMcFromZb changes them, so that undo
                // can restore them.
                List<CostItem3> list = gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicFbfx.Union(gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicDjCsxm).Where(m => m.Qdlb == 0).ToList();

                cmd = new UndoRedoData(list.ToArray(), Operate.Modify, true, NeedCal.No);
                ClsZhaoTouBiaoXML.JieShouQdtzMcFromZb(xmlDoc, frm.strDwgcbh, gongChengViewModel.Dwgc_property);
                cmd.SaveNewState();
                gongChengViewModel.Dwgc_property.ur.InsertInUnDoRedo(cmd, "分部分项接受定额及其它项目清单调整", "", HuanSuan.Yes);
            }
        }

        /// <summary>
        /// 增加合同人材机
        /// </summary>
        private void RestoreDeletedItems()
        {
            // Needs a selected row of at least 1, because the restored rows are inserted at
            // SelectedItem's position.
            if (DistributionView.dg_zhys.Selection.Row < 1) return;

            // Makes sure the restore list exists before the dialog opens.
            if (gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicDelHuiFu == null)
            {
                gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicDelHuiFu = new List<CostItem3>();
            }
            frmHuiFuDel frm = new frmHuiFuDel(DistributionView.gongchengView);
            frm.Owner = gongChengViewModel.main;
            frm.ShowDialog();
            // Works only when the dialog was confirmed and at least one entry is ticked; otherwise
            // no undo record is made.
            if (frm.m_bolOk && frm.vm.ZhysXz.Any(m => m.IsSelected))
            {
                cmd = new UndoRedoData();
                List<CostItem3> list = new List<CostItem3>();
                List<int> intYsidlist = new List<int>();
                foreach (DropdownItem item in frm.vm.ZhysXz.Where(m => m.IsSelected))
                {
                    // An item is restored only when HyJgRcj with the RENGONG constant returns
                    // true. The lambda does not use its element, and an empty ListRcj also passes
                    // All.
                    if (item.Data.ListRcj.All(m => ((item.Data.HyJgRcj(new List<string> { BeldeDor.WPF.ZaoJia.Common.Constant.RENGONG })))))
                    {
                        item.Data.Qdlb = 0;
                        // Insert at IndexOf(SelectedItem) places the restored item at the selected
                        // row and pushes the selected row down, so several items end up in
                        // selection order above it.
                        gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicFbfx.Insert(gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicFbfx.IndexOf(SelectedItem), item.Data);
                        gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicDezc.AddRange(item.Data.ListRcj);
                        // SetFL_FromQfid runs only when no gJjcxList entry has a JjffID equal to
                        // the item's Ysid.
                        if (gongChengViewModel.Dwgc_property.dwgc_data.gJjcx.gJjcxList.All(m => m.JjffID != item.Data.Ysid))
                        {
                            SetFL_FromQfid(item.Data);
                        }
                        cmd.AddData(item.Data, Operate.Add);
                        list.Add(item.Data);
                    }
                }
                // Runs once after all insertions and before any recalculation, so the calculations
                // below see the arranged parent and child rows.
                GcDataArrange.ChuliParentAndChildrenFbFx(gongChengViewModel.Dwgc_property);
                foreach (var item in list)
                {
                    // Collects the ids for CalDingEValue. A Fbcch 0 row adds its own Ysid. A row
                    // that IsLittleQd accepts adds the ids from CalQingDan, and any other row adds
                    // the ids from CalFenBu.
                    if (item.Fbcch == 0) intYsidlist.Add(item.Ysid);
                    else if (GcDataInitial.IsLittleQd(item, false)) intYsidlist.AddRange(gongChengViewModel.xmProject_Data.cal.CalQingDan(gongChengViewModel.Dwgc_property.GcGuid, item));
                    else intYsidlist.AddRange(gongChengViewModel.xmProject_Data.cal.CalFenBu(gongChengViewModel.Dwgc_property.GcGuid, item));
                }
                gongChengViewModel.xmProject_Data.cal.CalDingEValue(gongChengViewModel.Dwgc_property.GcGuid, intYsidlist);
                gongChengViewModel.Dwgc_property.dwgc_data.gDicIsCal = true;
                // The state is saved after recalculation, so redo restores the computed values as
                // well as the inserted rows.
                cmd.SaveNewState();
                gongChengViewModel.Dwgc_property.ur.InsertInUnDoRedo(cmd, "分部分项增加合同人材机", "", HuanSuan.Yes);
            }
        }

        /// <summary>
        /// Does nothing unless the IsFuBiao setting is on. Otherwise it maps the selected column to
        /// a tab of tabFZ.
        /// </summary>
        private void SelectTabForColumn()
        {
            if (!GlobalZaoJia.gSet.UserDef.Basic.IsFuBiao) return;
            if (SelectedItem == null) return;

            CostItem3 selZhys = (DistributionView.dg_zhys.Rows[DistributionView.dg_zhys.Selection.Row].DataItem as CostItem3);
            string dgName = (DistributionView.dg_zhys.Columns[DistributionView.dg_zhys.Selection.Column].BoundPropertyName);
            // The first matching branch wins, so DecFee, OtherFee and Rgf always give tab 4
            // whatever the row. Example: a Fbcch 0 row that IsLittleQd rejects, with column Jsf,
            // gives tab 2.
            if (dgName == "DecFee" || dgName == "OtherFee" || dgName == "Rgf")
            {
                gongChengViewModel.DivisionAuxView.tabFZ.SelectedIndex = 4;
            }
            else if (GcDataInitial.IsLittleQd(selZhys, false) && (dgName == "Rgf" || dgName == "Jsf"))
            {
                gongChengViewModel.DivisionAuxView.tabFZ.SelectedIndex = 5;
            }
            else if (selZhys.Fbcch == 0 && (dgName == "Rgf" || dgName == "Jsf" || dgName == "DecProfitFee"))
            {
                gongChengViewModel.DivisionAuxView.tabFZ.SelectedIndex = 2;
            }
            else if (selZhys.Fbcch == 0 && dgName == "FLZRenGongFee")
            {
                gongChengViewModel.DivisionAuxView.tabFZ.SelectedIndex = 0;
            }
        }

        public void chkzd_Click(object sender, RoutedEventArgs e)
        {
            // IsChecked.Value is read directly, so a three-state checkbox with no value would
            // throw here.
            bool value = (sender as CheckBox).IsChecked.Value;
            CostItem3 zhys = this.SelectedItem;
            // Setting the new value and then inverting it leaves IsZd at the opposite of the
            // checkbox. The UndoRedoData built below captures that state before the flag is
            // flipped back. Example: ticking the box records false, then sets true.
            zhys.IsZd = value;
            zhys.IsZd = !zhys.IsZd;
            // Runs only for rows whose Fbcch is not 0, -1 or 1.
            if (zhys.Fbcch != 0 && zhys.Fbcch != -1 && zhys.Fbcch != 1)
            {
                cmd = new UndoRedoData(zhys, Operate.Modify, false);
                zhys.IsZd = !zhys.IsZd;
                foreach (var item in GetAllDescendants(zhys))
                {
                    // Descendants with Fbcch 0 keep their own flag. Every other descendant is
                    // recorded, then given the parent's value.
                    if (item.Fbcch != 0)
                    {
                        if (cmd != null)
                        {
                            cmd.AddData(item, Operate.Modify, false, NeedCal.No);
                        }
                        item.IsZd = zhys.IsZd;
                    }
                }
                gongChengViewModel.Dwgc_property.dwgc_data.gDicIsCal = true;
                // One CalFenBuValue on the clicked row follows the changes to the whole branch.
                gongChengViewModel.xmProject_Data.cal.CalFenBuValue(gongChengViewModel.Dwgc_property.GcGuid, zhys);
                cmd.SaveNewState();
                gongChengViewModel.Dwgc_property.ur.InsertInUnDoRedo(cmd, "分部分项设置子目是否单独计税", "", HuanSuan.Yes);
            }
        }

        /// <summary>
        /// Maps a menu index to an action. Indexes 1, 3 and 4 open the query window with types 2, 3
        /// and 6, and index 2 adds a price-reduction row. Any other value does nothing.
        /// </summary>
        private void RunMenuAction(int a)
        {
            if (a == 1)
            {
                AddDESBRCJ(2);
            }
            if (a == 2)
            {   //降价
                if (SelectedItem == null) return;
                cmd = new UndoRedoData();

                // The new row goes just below the bottom of the current selection. It is recorded
                // in the cmd created just above.
                XinZengJL_YSS(DistributionView.dg_zhys.Selection.BottomRow + 1, 0);
                cmd.SaveNewState();
                gongChengViewModel.Dwgc_property.ur.InsertInUnDoRedo(cmd, "分部分项增加降价措施费", "", HuanSuan.Yes);
            }
            if (a == 3)
            {
                AddDESBRCJ(3);
            }
            if (a == 4)
            {
                AddDESBRCJ(6);
            }
        }

        public void AddDESBRCJ(int intLx)
        {
            try
            {
                if (SelectedItem == null) return;
                if (DistributionView.dg_zhys.Selection.Row < 0) return;
                // strdeid starts empty, so the Zybj lookup always runs first. The combo box
                // selection is the fallback, and the warning is shown only when both give nothing.
                string strdeid = string.Empty;
                if (strdeid == "") strdeid = GetDekID(SelectedItem.Zybj);
                if (strdeid == "")
                {
                    if (gongChengViewModel.QuotaView.CmbDEK.SelectedItem != null)
                        strdeid = FindDekIdByName(gongChengViewModel.QuotaView.CmbDEK.SelectedItem.ToString());
                }
                if (strdeid == "")
                {
                    MessageBox.Show("请选择定额库！", "中标项目部_部署管理系统", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }
                // Returns quietly when IsDeFileExist reports the library file is missing.
                if (!GcDataArrange.IsDeFileExist(strdeid))
                {
                    return;
                }
                // Commits any pending cell edit before the window opens.
                DistributionView.dg_zhys.FinishEditing(true);
                StandardQueryWindow frm = new BeldeDor.WPF.ZaoJia.Views.StandardQueryWindow(DistributionView.gongchengView);
                frm.Owner = gongChengViewModel.main;
                frm.m_IntQdLX = 1;
                frm.m_IntYSS = 1;
                frm.m_StrMCFilter = HardwareInfo.MingChengChuLi(SelectedItem.Bh);
                frm.m_StrDEKID = strdeid;
                frm.m_ChaXunLX = intLx;
                // Show is non-modal, so this method returns at once and the window carries out any
                // insertion.
                frm.Show();
            }
            catch (Exception ex)
            {
                // Any exception is written to the log and not rethrown.
                GlobalZaoJia.WriteLog("定额插入异常:" + ex.Message);
            }
        }

        private bool IsMatchingWorkType(Gzlx gzlx)
        {
            // Compares the work type's Jjff with a project setting found through two lookup keys
            // from the string table.
            return gzlx.Jjff == gongChengViewModel.Dwgc_property.GetValue(StringTable.StringLookup.GetString(23758), StringTable.StringLookup.GetString(63620));
        }

        private bool ContainsSearchKey(CostItem3 item)
        {
            // Substring match on Jsgs. It throws if Jsgs is null.
            return item.Jsgs.Contains(blankText);
        }

        private void AutoSizeJssRows()
        {
            foreach (var row in gongChengViewModel.DivisionAuxView.GongchengliangView.dg_Jss.Rows)
            {
                FlexGridExtension.AutoSizeRow(gongChengViewModel.DivisionAuxView.GongchengliangView.dg_Jss, row);
            }
        }

        private void CollapseQdTreeGroups()
        {
            if (gongChengViewModel.BillOfQuantitiesView != null)
            {
                gongChengViewModel.BillOfQuantitiesView.vm.QdTreeCollapseGroups();
            }
        }

        private bool IsSameZybjAsSelected(DeList deList)
        {
            // Uses the grid row number as an index into ListZhys, so it relies on the grid and the
            // list keeping the same order.
            return deList.Zybj == ListZhys[DistributionView.dg_zhys.Selection.Row].Zybj;
        }

        private bool IsSameDekAsCurrent(DeList deList)
        {
            return deList.DekMc == gongChengViewModel.Dwgc_property.DQDE;
        }

        private bool IsLinkedToSelectedYsid(CostItem3 item)
        {
            return item.Ysid_Gl == SelectedItem.Ysid;
        }

        private bool IsSameRcjAndYsid(CostItem dezc)
        {
            // Matches entries that belong to the selected row and use the resource chosen in
            // SelDjzc.
            return dezc.RcjID_pb == gongChengViewModel.DivisionAuxView.vm.SelDjzc.RcjID && dezc.Ysid == SelectedItem.Ysid;
        }

        private void RemoveDezcEntry(CostItem dezc)
        {
            gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicDezc.Remove(dezc);
        }

        private bool HasSelectedYsid(CostItem dezc)
        {
            return dezc.Ysid == SelectedItem.Ysid;
        }

        private bool MatchesQdxmKey(ZaoJia_Qd_Qdxm qdxm)
        {
            // && binds tighter than ||, so a record matches by QdID alone, or by a non-empty Code
            // together with equal Bh and Fbcch.
            return qdxm.QdID == SelectedItem.QdID || !string.IsNullOrEmpty(qdxm.Code) && qdxm.Code == SelectedItem.Code && qdxm.Qdbh == SelectedItem.Bh && qdxm.Fbcch == SelectedItem.Fbcch;
        }

        private bool MatchesQdxmByNameAndBh(ZaoJia_Qd_Qdxm qdxm)
        {
            // Fallback key that compares the number, the name and the level.
            return qdxm.Qdbh == SelectedItem.Bh && qdxm.Xmmc == SelectedItem.Mc && qdxm.Fbcch == SelectedItem.Fbcch;
        }

        private bool MatchesMobanTagYsid(CostItem3 item)
        {
            // Parses TxtCSQD's Tag again on every call. The Tag must hold an integer string, or
            // int.Parse throws.
            return item.Ysid == int.Parse(gongChengViewModel.DivisionAuxView.MobanGjView.TxtCSQD.Tag.ToString());
        }
    }
}
