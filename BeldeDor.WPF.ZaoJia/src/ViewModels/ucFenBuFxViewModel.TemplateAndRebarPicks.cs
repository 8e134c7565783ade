/*
 * Double-clicking a row in the template grid or the rebar grid adds a linked row under the
 * selected item of the division grid. Each handler runs in the same order: check the selections
 * and the quota file, remove rows the item already links to, add a blank row, fill it from the
 * chosen code, scale its quantity, optionally move it, then recalculate. All of them share
 * SelectedItem, the grids of the auxiliary view, the gZhys collections, the undo command cmd and
 * the gDicIsCal flag. DeleteZdyMb marks a user-defined template as deleted in the quota database.
 * JiSuanGCL recomputes one row's quantity and passes the change to dependent rows, list rows or
 * division totals.
 */
using BeldeDor.WPF.ZaoJia.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Models.DbDatas;
using BeldeDor.WPF.ZaoJia.Models.UndoRedos;
using BeldeDor.WPF.ZaoJia.Models.GcDatas;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.ViewModels;
using BeldeDor.WPF.ZaoJia.Views;
using System.Runtime.CompilerServices;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    /// <summary>
    /// 分布分项界面后台类
    /// </summary>
    public partial class ucFenBuFxViewModel : ModelBase, IDisposable
    {
        // The prompt texts stand in the application resources (App.xaml).
        private object FindResource(object resourceKey) => Application.Current.FindResource(resourceKey);

        #region 界面右上侧----模板工料
        /// <summary>
        /// 选中模板双击，根据选中的子目行,添加模板分析或者分部分项数据
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DblClickMoBan(bool BolDanChuBZ = true)  //控制是否调用单纯刷新表格值（不含模板）的语句
        {
            // The three guards need a row selected in the division grid, a current item and a row
            // selected in the template grid; if any is missing the handler does nothing.
            if (DistributionView.dg_zhys.Selection.Row < 0) return;    //未选择子目数据
            if (SelectedItem == null) return;                       //选中的子目数据
            if (gongChengViewModel.DivisionAuxView.MobanGjView.dg_mb.Selection.Row < 0) return;

            // The quota library id comes from the Zybj of the analysis view's selected item; an
            // empty id or a missing quota file stops the handler before any data changes.
            string DekID = GetDekID(gongChengViewModel.DivisionAnalysisView.vm.SelectedItem.Zybj);
            if (DekID == "") return;
            if (!GcDataArrange.IsDeFileExist(DekID)) return;
            CostItem3 result = null;     //提取模板与第1项措施项目的子目
            if (gongChengViewModel.DivisionAuxView.MobanGjView.OptCSXM.IsChecked == true)
            {
                if (gongChengViewModel.DivisionAuxView.MobanGjView.TxtCSQD.Tag == null || string.IsNullOrEmpty(gongChengViewModel.DivisionAuxView.MobanGjView.TxtCSQD.Tag.ToString()))
                {
                    MessageBox.Show("请先选中清单", FindResource("Tip").ToString(), MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }
                // In measure-item mode the new row must go after the first measure item whose Qdlb
                // equals HardwareInfo.IsQingdan and whose Cxh is 1; if there is none, a message is
                // shown and nothing changes.
                result = gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicDjCsxm.FirstOrDefault(x => x.Qdlb == HardwareInfo.IsQingdan && x.Cxh == 1);
                if (result == null)
                {
                    MessageBox.Show("分布分项中找不到相应的清单信息", FindResource("Tip").ToString(), MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }
            }
  
            // Rows already linked to this item and matching a template grid row are deleted first,
            // so a second double-click replaces the earlier template instead of stacking it.
            RemoveLinkedItems(SelectedItem.Ysid);
            int intRowSel = DistributionView.dg_zhys.Selection.Row;
            int intModePos = gongChengViewModel.DivisionAuxView.MobanGjView.dg_mb.Selection.Row;
            // The quantity and Ysid of the original item are read before the insert, because later
            // lines write their values onto the new row.
            decimal rlYsyssl = SelectedItem.Yssl;
            int LngYSID_GL = SelectedItem.Ysid;
            ZaoJia_De_Mbgj kmdemb = (gongChengViewModel.DivisionAuxView.MobanGjView.dg_mb.Rows[intModePos].DataItem as ZaoJia_De_Mbgj);
            if (kmdemb == null)
            {
                return;
            }
            string mbbh = kmdemb.Debh;
            decimal sl = kmdemb.Sl;

            //删除该子目原有的模板数量记录
            List<ZaoJia_GC_MbgjSl> lstTemp = gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicMbGjExt.Where(m => m.Ysid == LngYSID_GL).ToList();
            // Every gDicMbGjExt record for this Ysid is removed before one new record is added, so
            // the collection keeps exactly one template record per item.
            lstTemp.ForEach(m => gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicMbGjExt.Remove(m));

            ZaoJia_GC_MbgjSl mbgj = new ZaoJia_GC_MbgjSl { Ysid = LngYSID_GL, Mbbh = mbbh, Sl = sl };

            gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicMbGjExt.Add(mbgj);

            // A blank row is added just below the selected grid row and then filled by ShuaXinYSS.
            XinZengJL_YSS(intRowSel + 1,0);
            // Template quantity is the item quantity times the template coefficient, e.g. Yssl 20
            // with Sl 0.5 gives 10.
            SelectedItem.Yssl = rlYsyssl * sl;
            

            ShuaXinYSS(mbbh, gongChengViewModel.DivisionAnalysisView.dg_zhys.Selection.Row, BolDanChuBZ, DekID);
            // The scaled quantity is set again after ShuaXinYSS, so the row ends with it whatever
            // the refresh wrote.
            SelectedItem.Yssl = rlYsyssl * sl;
            // Ysid_Gl and Glxs record the owner item and the coefficient; RemoveLinkedItems later
            // finds linked rows by these two values.
            SelectedItem.Ysid_Gl = LngYSID_GL;
            SelectedItem.Glxs = sl;
            // Cysl is the quantity times Zhxs, e.g. 10 × 1.2 = 12; Gcljss is cleared because the
            // quantity now comes from the link, not from a formula.
            SelectedItem.Cysl = SelectedItem.Yssl * SelectedItem.Zhxs;
            SelectedItem.Gcljss = "";
           

            if (gongChengViewModel.DivisionAuxView.MobanGjView.OptCSXM.IsChecked == true)
            {
                // The row becomes a measure item (Qdlb 1), goes right after the found list item in
                // gDicDjCsxm and leaves gDicFbfx; then the parent and child links are rebuilt for
                // both lists.
                SelectedItem.Qdlb = 1;
                gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicDjCsxm.Insert(gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicDjCsxm.IndexOf(result) + 1, SelectedItem);
                gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicFbfx.Remove(SelectedItem);
                GcDataArrange.ChuliParentAndChildrenZhys(gongChengViewModel.Dwgc_property);
            }

            // The original grid row index is selected again, and the gDicIsCal flag is set before
            // the quota values of the current item are recalculated.
            DistributionView.dg_zhys.Select(intRowSel, DistributionView.dg_zhys.Selection.Column);
            gongChengViewModel.Dwgc_property.dwgc_data.gDicIsCal = true;

            gongChengViewModel.xmProject_Data.cal.CalDingEValue(gongChengViewModel.Dwgc_property.GcGuid, SelectedItem);
            StrHasShow = "";
        }
        #endregion

        #region 界面右下侧----钢筋工料
        /// <summary>
        /// 选中钢筋双击，添加分布分项下的工料信息
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DblClickGangJin(bool BolHasSelected = false, bool BolDanChuBZ = true)  //控制是否调用单纯刷新表格值（不含模板）的语句
        {
            #region  通过双击钢筋行数据，在分布分项数据表中的选中子目下插入钢筋数据
            if (DistributionView.dg_zhys.Selection.Row < 0) return;    //未选择子目数据
            if (SelectedItem == null) return;                       //选中的子目数据
            if (gongChengViewModel.DivisionAuxView.MobanGjView.dg_gj.Selection.Row < 0) return;
            string DekID = GetDekID(gongChengViewModel.DivisionAnalysisView.vm.SelectedItem.Zybj);
            if (DekID == "") return;
            if (!GcDataArrange.IsDeFileExist(DekID)) return;
            CostItem3 result = null;
            if (gongChengViewModel.DivisionAuxView.MobanGjView.OptCSXM.IsChecked == true)
            {
                if (gongChengViewModel.DivisionAuxView.MobanGjView.TxtCSQD.Tag == null || string.IsNullOrEmpty(gongChengViewModel.DivisionAuxView.MobanGjView.TxtCSQD.Tag.ToString()))
                {
                    MessageBox.Show(FindResource("Select_Qingdan").ToString(), this.FindResource("Tip").ToString(), MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }
                // For rebars the target list item is searched in gDicFbfx with
                // MatchesMobanTagYsid, not in the measure list as for templates.
                result = gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(MatchesMobanTagYsid);
                if (result == null)
                {
                    MessageBox.Show(FindResource("NotFind_Qingdan").ToString(), this.FindResource("Tip").ToString(), MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }
            }
            // Rebar rows already linked to this item and matching a rebar grid row are deleted
            // before the new one is added.
            RemoveLinkedRebars(SelectedItem.Ysid);
            //步骤1：先获取表格行数据（在添加一条行数据后，获取行数据可能会变，导致双击的行数据变了），再添加一条空数据
            int intRowGj = gongChengViewModel.DivisionAuxView.MobanGjView.dg_gj.Selection.Row;
            // The rebar row is read before XinZengJL_YSS, because adding a row can change which
            // grid row is selected.
            ZaoJia_De_Mbgj demb = (gongChengViewModel.DivisionAuxView.MobanGjView.dg_gj.Rows[intRowGj].DataItem as ZaoJia_De_Mbgj);
            if (demb == null) return;
            int intRow = DistributionView.dg_zhys.Selection.Row;
            // zhys keeps the original item so it can be selected and recalculated after the new
            // row has moved.
            CostItem3 zhys = SelectedItem;        //后面多处用到，所以单独保存下来
            decimal rlYsyssl = SelectedItem.Yssl;      //后面多处用到，所以单独保存下来
            int rlYsid = SelectedItem.Ysid;            //后面多处用到，所以单独保存下来
            string strDebh = demb.Debh;
            decimal decSl = demb.Sl;
            int intColMax = DistributionView.dg_zhys.Selection.Column;
            XinZengJL_YSS(intRow + 1,0);
            #endregion
            #region  步骤2：复制模板实体信息
            // Same scaling as for templates: for example, Yssl 8 with a rebar coefficient of 0.25
            // gives 2.
            SelectedItem.Yssl = rlYsyssl * decSl;
            ShuaXinYSS(strDebh, gongChengViewModel.DivisionAnalysisView.dg_zhys.Selection.Row, BolDanChuBZ, DekID);
            SelectedItem.Yssl = rlYsyssl * decSl;

            SelectedItem.Ysid_Gl = rlYsid;
            SelectedItem.Glxs = decSl;
            SelectedItem.Cysl = SelectedItem.Yssl * SelectedItem.Zhxs;
            SelectedItem.Gcljss = "";
            #endregion
            #region  步骤3：清单则移动位置
            if (gongChengViewModel.DivisionAuxView.MobanGjView.OptCSXM.IsChecked == true)
            {
                CostItem3 rls = SelectedItem;
                // The row is removed before IndexOf(result) runs, so the index fits the shortened
                // list and the row lands right after the list item.
                gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicFbfx.Remove(SelectedItem);
                gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicFbfx.Insert(gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicFbfx.IndexOf(result) + 1, rls);
                GcDataArrange.ChuliParentAndChildrenZhys(gongChengViewModel.Dwgc_property);
            }
            #endregion
            // The original item is found by its new index, because the move may have shifted rows.
            DistributionView.dg_zhys.Select(gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicFbfx.IndexOf(zhys), intColMax);
            gongChengViewModel.Dwgc_property.dwgc_data.gDicIsCal = true;
            gongChengViewModel.xmProject_Data.cal.CalDingEValue(gongChengViewModel.Dwgc_property.GcGuid, zhys);
        }
        #endregion

        #region 删除子目已关联的模板/钢筋工料
        /// <summary>
        /// 双击模板工料前，删除选中子目已关联的模板工料
        /// </summary>
        /// <param name="intysid"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void RemoveLinkedItems(int intysid)
        {
            // Nothing is removed unless the Ysid belongs to an item in gDicFbfx or gDicDjCsxm.
            CostItem3 selItem = gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicFbfx
                .Union(gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicDjCsxm)
                .FirstOrDefault(zhys => zhys.Ysid == intysid);
            if (selItem == null) return;

            // Template records are matched on the absolute Ysid, so records stored with either
            // sign are removed.
            List<ZaoJia_GC_Mbgj> listmodle = gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicMbGj.Where(m => Math.Abs(m.Ysid) == intysid).ToList();
            listmodle.ForEach(m => gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicMbGj.Remove(m));

            // allZhys is a deferred Union, so each later query reads the three lists as they are
            // at that moment, including rows removed in earlier passes of the loop.
            IEnumerable<CostItem3> allZhys = gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicFbfx
                .Union(gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicZjCsxm)
                .Union(gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicDjCsxm);
            // Linked rows are listed with ToList, so removing rows inside the loop does not
            // disturb the foreach.
            List<CostItem3> lstLinked = allZhys.Where(zhys => Math.Abs(zhys.Ysid_Gl) == intysid).ToList();
            string qdmbbh = string.Empty;
            foreach (CostItem3 rls in lstLinked)
            {
                // A linked row is deleted only if its processed Bh equals a template row's Debh
                // and its Glxs equals that row's Sl, so rows whose template is no longer in the
                // grid stay.
                qdmbbh = HardwareInfo.MingChengChuLi(rls.Bh);
                foreach (Row row in gongChengViewModel.DivisionAuxView.MobanGjView.dg_mb.Rows)
                {
                    ZaoJia_De_Mbgj modle = row.DataItem as ZaoJia_De_Mbgj;
                    if (qdmbbh == modle.Debh && rls.Glxs == modle.Sl)
                    {
                        // When an undo command is active, the row is recorded in it before
                        // deletion so the change can be undone.
                        if (cmd != null)
                        {
                            cmd.AddData(rls, Operate.Qingdan_Sum, false, NeedCal.None);
                        }
                        gongChengViewModel.gcdataoperrate.ShanChuDYJL(gongChengViewModel.Dwgc_property, rls, cmd);
                        // Every row sharing the linked row's Ysid is collected, and CalDingE
                        // returns the ids whose values must be recalculated after removal.
                        List<CostItem3> lstgc = allZhys.Where(m => m.Ysid == rls.Ysid).ToList();
                        List<int> lstIDMb = new List<int>();
                        lstIDMb = gongChengViewModel.xmProject_Data.cal.CalDingE(gongChengViewModel.Dwgc_property.GcGuid, lstgc);
                        // The rows are removed from gDicFbfx and gDicDjCsxm, the tree is rebuilt,
                        // and then the returned ids are recalculated.
                        lstgc.ForEach(m => gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicFbfx.Remove(m));
                        lstgc.ForEach(m => gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicDjCsxm.Remove(m));
                        GcDataArrange.ChuliParentAndChildrenZhys(gongChengViewModel.Dwgc_property);
                        gongChengViewModel.xmProject_Data.cal.CalDingEValue(gongChengViewModel.Dwgc_property.GcGuid, lstIDMb);
                    }
                }
            }
        }

        /// <summary>
        /// 双击钢筋工料前，删除选中子目已关联的钢筋工料
        /// </summary>
        /// <param name="intysid"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void RemoveLinkedRebars(int intysid)
        {
            // An item with Ysid 0 cannot own linked rebars, so a message from the string table is
            // shown and nothing is removed.
            if (intysid == 0)
            {
                MessageBox.Show(StringTable.StringLookup.GetString(131582), FindResource("Tip").ToString(), MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }

            IEnumerable<CostItem3> allZhys = gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicFbfx
                .Union(gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicZjCsxm)
                .Union(gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicDjCsxm);
            // Same matching as RemoveLinkedItems, but linked rows are compared against the rebar
            // grid instead of the template grid.
            List<CostItem3> lstLinked = allZhys.Where(zhys => Math.Abs(zhys.Ysid_Gl) == intysid).ToList();
            string gjbh = string.Empty;
            foreach (CostItem3 rls in lstLinked)
            {
                gjbh = HardwareInfo.MingChengChuLi(rls.Bh);
                foreach (Row row in gongChengViewModel.DivisionAuxView.MobanGjView.dg_gj.Rows)
                {
                    ZaoJia_De_Mbgj degj = row.DataItem as ZaoJia_De_Mbgj;
                    // The rebar grid row must match both code and coefficient before the linked
                    // row and its same-Ysid rows are deleted and recalculated.
                    if (gjbh == degj.Debh && rls.Glxs == degj.Sl)
                    {
                        if (cmd != null)
                        {
                            cmd.AddData(rls, Operate.Qingdan_Sum, false, NeedCal.None);
                        }
                        gongChengViewModel.gcdataoperrate.ShanChuDYJL(gongChengViewModel.Dwgc_property, rls, cmd);
                        List<CostItem3> lstgc = allZhys.Where(m => m.Ysid == rls.Ysid).ToList();
                        List<int> lstIDMb = new List<int>();
                        lstIDMb = gongChengViewModel.xmProject_Data.cal.CalDingE(gongChengViewModel.Dwgc_property.GcGuid, lstgc);
                        lstgc.ForEach(m => gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicFbfx.Remove(m));
                        lstgc.ForEach(m => gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicDjCsxm.Remove(m));
                        GcDataArrange.ChuliParentAndChildrenZhys(gongChengViewModel.Dwgc_property);
                        gongChengViewModel.xmProject_Data.cal.CalDingEValue(gongChengViewModel.Dwgc_property.GcGuid, lstIDMb);
                    }
                }
            }
        }
        #endregion

        #region 删除行数据不能删除系统的定额
        /// <summary>
        /// 删除自定义模板：在定额库中将其标记为已删除
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DeleteZdyMb()
        {
            // Needs a template row to be selected and a quota file for the current library;
            // otherwise nothing is deleted.
            if (gongChengViewModel.DivisionAuxView.MobanGjView.dg_mb.Selection.Row < 0) return; //如果没有选中单元格，则返回
            string DekID = GetDekID(gongChengViewModel.DivisionAnalysisView.vm.SelectedItem.Zybj);
            if (DekID == "") return;
            if (!GcDataArrange.IsDeFileExist(DekID)) return;
            int intRow = gongChengViewModel.DivisionAuxView.MobanGjView.dg_mb.Selection.Row;
            ZaoJia_De_Mbgj demb = (gongChengViewModel.DivisionAuxView.MobanGjView.dg_mb.Rows[intRow].DataItem as ZaoJia_De_Mbgj);
            if (demb == null) return;
            // Built-in templates (IsSys) cannot be deleted; only user-defined ones get to the
            // database update.
            if (demb.IsSys)
            {
                MessageBox.Show("系统定额不能删除!", FindResource("Tip").ToString(), MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }
            var strSql = string.Empty;
            // The row is not deleted from the table; IS_SYSDEL is set to '1' on the row matched by
            // the two codes, the quantity and the remark, and text values pass through
            // EscapeSqlText.
            strSql = "UPDATE ZAOJIA_DE_MBGJ SET  IS_SYSDEL = '1' ";
            strSql += " WHERE ";
            strSql += " DEBH = '" + EscapeSqlText(demb.Debh_hnt) + "'";
            strSql += " AND DEBH_HNT = '" + EscapeSqlText(demb.Debh) + "'";
            strSql += " AND SL = '" + demb.Sl + "'";
            strSql += " AND BZ='" + EscapeSqlText(demb.Bz) + "' ";
            // The grid row is removed only when the update reports success, so the grid and the
            // database stay the same.
            if (DbEntrance.getInstance().SetSqlUpdate(DekID, strSql))
            {
                gongChengViewModel.DivisionAuxView.MobanGjView.dg_mb.Rows.Remove(gongChengViewModel.DivisionAuxView.MobanGjView.dg_mb.Rows[intRow]);
            }
        }
        #endregion

        #region 计算工程量
        /// <summary>
        /// 重新计算工程量，总造价
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void JiSuanGCL()
        {
            // With no current item there is nothing to recalculate.
            if (SelectedItem == null) return;
            //保存原来的工程量
            decimal decOld = SelectedItem.Yssl;
            // CalGcljss recomputes Yssl from the quantity formula; decOld keeps the earlier value
            // so the change can be passed on.
            gongChengViewModel.xmProject_Data.cal.CalGcljss(gongChengViewModel.Dwgc_property.GcGuid, SelectedItem);
            gongChengViewModel.Dwgc_property.dwgc_data.gDicIsCal = true;
            // For Zybj "D.2" or Fbcch -1, only the formula result and the gDicIsCal flag are
            // applied; no other rows are updated.
            if (SelectedItem.Zybj == "D.2" || SelectedItem.Fbcch == -1)
            {
                return;
            }
            decimal decNew = SelectedItem.Yssl;
            // For a row with Fbcch 0, the new quantity goes through UpdateGclByYsid to rows linked
            // by Ysid, and then the row's quota values are recalculated.
            if (SelectedItem.Fbcch == 0)
            {
                UpdateGclByYsid(SelectedItem.Ysid, SelectedItem.Yssl, SelectedItem.Bh, false, true);
                gongChengViewModel.xmProject_Data.cal.CalDingEValue(gongChengViewModel.Dwgc_property.GcGuid, SelectedItem);
            }
            //如果是清单子目行计算人材机
            #region 清单行人材机计算
            if (GcDataInitial.IsLittleQd(SelectedItem, false) && SelectedItem.IsBzj == false && (GlobalZaoJia.gSet.UserDef.Basic.IsQdDeGclRelate || DistributionView.dg_zhys.Columns["gcljss"].Visible))  //是清单子目行,且绑定工程量发生变化
            {
                //如果清单行绑定了工程量子目
                if (DistributionView.dg_zhys.Columns["gcljss"].Visible)
                {
                    // When the gcljss column is visible, zeros are passed instead of the old and
                    // new quantities.
                    ApplyQuantityChange(DistributionView.dg_zhys.Selection.Row, 0, 0, false);
                }
                else
                {
                    // Otherwise the old and new quantities are passed, e.g. 10 and 12, so
                    // ApplyQuantityChange can adjust the list's child rows to match.
                    ApplyQuantityChange(DistributionView.dg_zhys.Selection.Row, decOld, decNew, false);
                }
            }
            #endregion

            #region 计算人材机dbl_clfjg的值
            // List rows also get their list values recalculated, whether or not their quantity
            // change was passed to child rows.
            if (GcDataInitial.IsLittleQd(SelectedItem, false))
            {
                gongChengViewModel.xmProject_Data.cal.CalQingDanValue(gongChengViewModel.Dwgc_property.GcGuid, SelectedItem);
            }
            #endregion

            #region 利用分布计算
            // A division node (Fbcch above 0 and not a list row) has its totals recalculated from
            // the rows below it.
            if (SelectedItem.Fbcch > 0 && !GcDataInitial.IsLittleQd(SelectedItem, false))    //是分部节点行
            {
                gongChengViewModel.xmProject_Data.cal.CalFenBuValue(gongChengViewModel.Dwgc_property.GcGuid, SelectedItem);
            }
            #endregion
        }
        #endregion

    }
}
