/*
 * Adds and removes detail rows (CostItem records) under the selected budget line. The work happens
 * in the shared gDicDezc list, while the detail grid dg_djzc and the GetDezc list decide where
 * rows go. Both insert methods check the selection and walk grid rows upward from the chosen row
 * to find the section. They then build the record through Servalue_Dezc, insert it into gDicDezc,
 * run GcDataArrange.ChuliDezc, report the change to cmd when it is set, and raise gDicIsCal.
 * Deletion removes the chosen row together with the records matched by IsSameRcjAndYsid, marks the
 * selected line, recalculates, refreshes and reselects a grid row. Positions found in GetDezc are
 * used as dg_djzc row indexes, so both must list rows in the same order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Runtime.CompilerServices;
using C1.WPF.FlexGrid;
using C1.WPF.FlexGrid.CellFactories;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.GcDatas;
using BeldeDor.WPF.ZaoJia.Models.UndoRedos;
using ActiproSoftware.Windows.Controls;
using BeldeDor.WPF.ZaoJia.Views;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.ComponentModel.Composition;
using Beldedor.Lock;


namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    /// <summary>
    /// 工程分部分项视图模型
    /// </summary>
    public partial class ucFenBuFxViewModel : ModelBase, IDisposable
    {

        #region "添加构成改变的"

        /// <summary> 新增构件
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public CostItem XinZengJL_GJCL(CostItem dezcSel)
        {
            // Nothing is inserted without a selected line, or when the selection in dg_zhys is an
            // empty row.
            if (this.SelectedItem == null) { return null; }
            if (IsEmptyRowOfYss(DistributionView.dg_zhys.Selection.Row)) { return null; }

            // Only lines with Fbcch equal to 0 take detail rows, and a category-1 header (RcjID
            // -10) cannot anchor an insert.
            if (SelectedItem.Fbcch != 0) { return null; }
            if (dezcSel.RcjLb == 1 && dezcSel.RcjID == -10) { return null; }

            int gRow = -1;
            // gRow is the position of dezcSel in GetDezc and is used below as a row index into
            // dg_djzc; it is -1 when dezcSel is not listed.
            gRow = gongChengViewModel.DivisionAuxView.vm.GetDezc.IndexOf(dezcSel);
            //左下角不是主材
            if (dezcSel.RcjLb == 0)
            {
                // A category-0 anchor is accepted only when the row above it has a non-zero RcjLb;
                // at gRow 0, or under another category-0 row, the method returns null.
                if (gRow - 1 >= 0 && gongChengViewModel.DivisionAuxView.vm.GetDezc[gRow - 1].RcjLb != 0)
                {
                }
                else
                {
                    if (dezcSel.RcjLb == 0) { return null; }
                }
            }

            //父级
            if (dezcSel.RcjLb == 3 && dezcSel.IsFu)
            {
                // A category-3 row flagged IsFu cannot be an insert anchor.
                return null;
            }
           

            //判断插入的位置（4：插入不明确，插入是哪级）
            int SelLen = 0;
            // Row 0 has no row above it to fix a section, and -1 means dezcSel was not found, so
            // both cases end here.
            if (gRow < 1)
            {
                return null;
            }

            //取上一行
            CostItem GCDezc_Up = gongChengViewModel.DivisionAuxView.GongliaojiView.dg_djzc.Rows[gRow - 1].DataItem as CostItem;
            // SelLen 4 covers two cases: the row directly above is an expanded group row with PbLb
            // 1, or it is a visible level-2 group row of category 2. Either case produces an IsFu
            // category-2 row rather than a section row.
            if (GCDezc_Up.PbLb == 1 && !((GroupRow)gongChengViewModel.DivisionAuxView.GongliaojiView.dg_djzc.Rows[gRow - 1]).IsCollapsed)
            {
                SelLen = 4;//插入不明确，插入是哪级
            }
            if (((GroupRow)gongChengViewModel.DivisionAuxView.GongliaojiView.dg_djzc.Rows[gRow - 1]).Level == 2 && gongChengViewModel.DivisionAuxView.GongliaojiView.dg_djzc.Rows[gRow - 1].IsVisible == true)
            {
                if (GCDezc_Up.RcjLb == 2)
                {
                    SelLen = 4;//插入不明确，插入是哪级
                }
            }

            if (SelLen == 0)//从当前行开始往上找
            {
                // Walks upward from the row above the anchor. The nearest header (RcjID -10) sets
                // SelLen to its RcjLb of 1, 2 or 3, and a category-3 IsFu row sets 3. Example:
                // with the anchor at gRow 5, rows 4 and 3 ordinary and row 2 a header with RcjLb
                // 2, SelLen becomes 2 and the loop stops.
                for (int i = gRow - 1; i >= 0; i--)
                {
                    CostItem GCDezc = gongChengViewModel.DivisionAuxView.GongliaojiView.dg_djzc.Rows[i].DataItem as CostItem;
                    if (GCDezc != null)
                    {
                        if (GCDezc.RcjID == -10)
                        {
                            if (GCDezc.RcjLb == 1) { SelLen = 1; break; }
                            if (GCDezc.RcjLb == 2) { SelLen = 2; break; }
                            if (GCDezc.RcjLb == 3) { SelLen = 3; break; }
                        }
                    }
                    if (GCDezc != null)
                    {
                        if (GCDezc.RcjLb == 3 && GCDezc.IsFu) { SelLen = 3; break; }
                    }
                }
            }


            // With no header or IsFu row above, there is no section to insert into.
            if (SelLen == 0)
            {
                return null;
            }

            //新增
            CostItem dezc = this.Servalue_Dezc();
            dezc.RcjLbMx = 0;
            if (SelLen == 2)
            {
                dezc.RcjLb = 2;
                dezc.Bh = "GZSB";
            }
            else if (SelLen == 1)
            {
                dezc.RcjLb = 1;
                dezc.Bh = LabelCatalog.Lookup.GetString(108310);
            }
            else if (SelLen == 3)
            {
                dezc.RcjLb = 3;
                dezc.Bh = LabelCatalog.Lookup.GetString(108326);
            }
            else if (SelLen == 4)
            {
                dezc.RcjLb = 2;
                dezc.Bh = "GZSB";
                dezc.IsFu = true;
                // Links the new row to the nearest row above with PbLb 1 by copying that row's
                // RcjID into RcjID_pb.
                for (int i = gRow - 1; i >= 0; i--)
                {
                    CostItem pbDezc = gongChengViewModel.DivisionAuxView.GongliaojiView.dg_djzc.Rows[i].DataItem as CostItem;
                    if (pbDezc != null && pbDezc.PbLb == 1)
                    {
                        dezc.RcjID_pb = pbDezc.RcjID;
                        break;
                    }
                }
            }
            else
            {
                return null;
            }
            // When the anchor is a header, the row goes before the first gDicDezc item that
            // matches either of two tests. The first is a non-IsFu category-3 row whose Bh starts
            // with the header's Bh. The second is the category-0 row whose Id equals
            // SelectedItem.Ysid. With no match the row is appended; when the anchor is not a
            // header, the row goes directly before it.
            if (dezcSel.RcjID == -10)
            {

                CostItem dezcdown = gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicDezc.FirstOrDefault(m => (m.RcjLb == 3 && m.IsFu == false && m.Bh.StartsWith(dezcSel.Bh) && m.Bh.Length >= dezcSel.Bh.Length)
                || (m.RcjLb == 0 && m.Id == SelectedItem.Ysid));
                gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicDezc.Insert(dezcdown == null ? gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicDezc.Count : gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicDezc.IndexOf(dezcdown), dezc);
            }
            else
            {
                gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicDezc.Insert(gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicDezc.IndexOf(dezcSel), dezc);
            }

            // ChuliDezc runs after the insert so its arrangement includes the new row; gDicIsCal
            // then flags the data for recalculation.
            GcDataArrange.ChuliDezc(gongChengViewModel.xmProject_Data, gongChengViewModel.Dwgc_property, SelectedItem);


            if (this.cmd != null)
            {
                cmd.AddData(dezc, Operate.Add, false, NeedCal.mcal);
            }

            gongChengViewModel.Dwgc_property.dwgc_data.gDicIsCal = true;

            return dezc;
        }


        /// <summary> 新增构件市场
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public CostItem InsertDetailItem(CostItem dezcSel, bool iszc = true)
        {
            // Same guards as XinZengJL_GJCL, except that category-0 anchors are refused outright.
            if (this.SelectedItem == null) { return null; }
            if (IsEmptyRowOfYss(DistributionView.dg_zhys.Selection.Row)) { return null; }

            if (SelectedItem.Fbcch != 0) { return null; }
            if (dezcSel.RcjLb == 1 && dezcSel.RcjID == -10) { return null; }
            if (dezcSel.RcjLb == 0) { return null; }

            int SelLen = 0;

            int gRow = -1;
            gRow = gongChengViewModel.DivisionAuxView.vm.GetDezc.IndexOf(dezcSel);
            // Unlike the other insert, row 0 passes this check, but the scan below then finds
            // nothing, so SelLen stays 0 and null is returned.
            if (gRow < 0)
            {
                return null;
            }
            if (SelLen == 0)//从当前行开始往上找
            {
                // Same upward scan, but a category-3 IsFu row stops it without setting SelLen, so
                // an anchor below such a row is refused.
                for (int i = gRow - 1; i >= 0; i--)
                {
                    CostItem GCDezc = gongChengViewModel.DivisionAuxView.GongliaojiView.dg_djzc.Rows[i].DataItem as CostItem;
                    if (GCDezc != null)
                    {
                        if (GCDezc.RcjID == -10)
                        {
                            if (GCDezc.RcjLb == 1) { SelLen = 1; break; }
                            if (GCDezc.RcjLb == 2) { SelLen = 2; break; }
                            if (GCDezc.RcjLb == 3) { SelLen = 3; break; }
                        }
                    }
                    if (GCDezc != null)
                    {
                        if (GCDezc.RcjLb == 3 && GCDezc.IsFu) { break; }
                    }
                }
            }

            // Only a category-2 section accepts this kind of row.
            if (SelLen != 2) { return null; }

            //新增
            CostItem dezc = this.Servalue_Dezc();
            dezc.RcjLbMx = 0;

            dezc.RcjLb = 2;
            // Bh is SelectedItem.Bh.Left(1) followed by GZSB.
            dezc.Bh = SelectedItem.Bh.Left(1) + "GZSB";
            // Replaces the 0 set above: 1 when iszc is true, 2 otherwise; Mc, Dw, Sl and Bzqsl
            // come from Zhmc, Cgdw and Zhxs of the selected line.
            dezc.RcjLbMx = iszc == true ? 1 : 2;
            dezc.Mc = SelectedItem.Zhmc;
            dezc.Dw = SelectedItem.Cgdw;
            dezc.Sl = SelectedItem.Zhxs;
            dezc.Bzqsl = SelectedItem.Zhxs;


            // Placement follows the same rule as in XinZengJL_GJCL.
            if (dezcSel.RcjID == -10)
            {

                CostItem dezcdown = gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicDezc.FirstOrDefault(m => (m.RcjLb == 3 && m.IsFu == false && m.Bh.StartsWith(dezcSel.Bh) && m.Bh.Length >= dezcSel.Bh.Length)
                || (m.RcjLb == 0 && m.Id == SelectedItem.Ysid));
                gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicDezc.Insert(dezcdown == null ? gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicDezc.Count : gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicDezc.IndexOf(dezcdown), dezc);
            }
            else
            {
                gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicDezc.Insert(gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicDezc.IndexOf(dezcSel), dezc);
            }

            GcDataArrange.ChuliDezc(gongChengViewModel.xmProject_Data, gongChengViewModel.Dwgc_property, SelectedItem);


            if (this.cmd != null)
            {
                cmd.AddData(dezc, Operate.Add, false, NeedCal.mcal);
            }
            gongChengViewModel.Dwgc_property.dwgc_data.gDicIsCal = true;

            return dezc;

        }
        #endregion

        #region "删除构成改变的"


        /// <summary>
        /// 删除构件
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DeleteGLJ()
        {
            if (this.SelectedItem == null) { return; }
            if (IsEmptyRowOfYss(DistributionView.dg_zhys.Selection.Row)) { return; }

            if (SelectedItem.Fbcch != 0) { return; }
            if (gongChengViewModel.DivisionAuxView.vm.SelDjzc == null) { return; }
            // Header rows (RcjID -10) cannot be deleted.
            if (gongChengViewModel.DivisionAuxView.vm.SelDjzc.RcjID == -10) { return; }

            // The index is taken before removal so that the same position can be reselected
            // afterwards.
            int currentIndex = gongChengViewModel.DivisionAuxView.vm.GetDezc.IndexOf(gongChengViewModel.DivisionAuxView.vm.SelDjzc);

            // Only categories 1, 2 and 3 are removed; any other category falls through, but the
            // recalculation and refresh below still run.
            switch (gongChengViewModel.DivisionAuxView.vm.SelDjzc.RcjLb)
            {
                case 1:
                case 2:
                case 3:
                    RemoveSelectedItemWithChildren();
                    break;

                default:
                    break;
            }


            gongChengViewModel.Dwgc_property.dwgc_data.gDicIsCal = true;
            gongChengViewModel.xmProject_Data.cal.CalDingEValue(gongChengViewModel.Dwgc_property.GcGuid, SelectedItem);

            StrHasShow = "";

            XianShiGJCL();

            //删除后选中
            if (currentIndex > gongChengViewModel.DivisionAuxView.vm.GetDezc.Count - 1)
            {
                gongChengViewModel.DivisionAuxView.GongliaojiView.dg_djzc.Select(gongChengViewModel.DivisionAuxView.vm.GetDezc.Count - 1, gongChengViewModel.DivisionAuxView.GongliaojiView.dg_djzc.Columns["Bh"].Index);
                gongChengViewModel.DivisionAuxView.GongliaojiView.dg_djzc.ScrollIntoView(gongChengViewModel.DivisionAuxView.GongliaojiView.dg_djzc.Selection.Row, gongChengViewModel.DivisionAuxView.GongliaojiView.dg_djzc.Selection.Column, true);

            }
            else
            {
                gongChengViewModel.DivisionAuxView.GongliaojiView.dg_djzc.Select(currentIndex, gongChengViewModel.DivisionAuxView.GongliaojiView.dg_djzc.Columns["Bh"].Index);
                gongChengViewModel.DivisionAuxView.GongliaojiView.dg_djzc.ScrollIntoView(gongChengViewModel.DivisionAuxView.GongliaojiView.dg_djzc.Selection.Row, gongChengViewModel.DivisionAuxView.GongliaojiView.dg_djzc.Selection.Column, true);

            }


        }

        /// <summary>
        /// 删除选中的构件及其下属记录，并设置调正标志
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RemoveSelectedItemWithChildren()
        {
            // SelDjzc is reported to cmd before its related records. Those records are collected
            // with IsSameRcjAndYsid and materialised with ToList before RemoveDezcEntry runs on
            // each.
            if (this.cmd != null)
            {
                cmd.AddData(gongChengViewModel.DivisionAuxView.vm.SelDjzc, Operate.Remove, false, NeedCal.mcal);
            }
            List<CostItem> dczh = gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicDezc.Where(IsSameRcjAndYsid).ToList();
            if (this.cmd != null)
            {
                cmd.AddData(dczh.ToArray(), Operate.Remove, true, NeedCal.mcal);
            }

            dczh.ForEach(RemoveDezcEntry);

            // The selected row itself is removed after its related records.
            gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicDezc.Remove(gongChengViewModel.DivisionAuxView.vm.SelDjzc);
            if (this.cmd != null)
            {
                // SelectedItem is reported as modified before its Tzbz and Bh change.
                cmd.AddData(SelectedItem, Operate.Modify, false, NeedCal.bcal);
            }

            //设置调正标志
            SelectedItem.Tzbz = "4";
            // Every 4 is stripped from Bh and a single 4 appended, so repeated deletions keep one
            // trailing 4. "AB" becomes "AB4", "AB4" stays "AB4" and "A4B" becomes "AB4".
            SelectedItem.Bh = SelectedItem.Bh.Replace("4", "") + "4";

            // ChuliDezc reruns once all removals are done.
            GcDataArrange.ChuliDezc(gongChengViewModel.xmProject_Data, gongChengViewModel.Dwgc_property, SelectedItem);
        }
        #endregion




        #region "保存使用的"

        /// <summary>
        /// 新建构成记录，RcjID取当前最大值加1
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public CostItem Servalue_Dezc()
        {
            // Takes the largest RcjID among rows with the same Ysid and an RcjID of at least -1,
            // plus one, so headers at -10 are ignored; with no such rows the result is 1. Example:
            // RcjIDs 3, 7 and -10 give 8, and a lone -1 gives 0.
            int max = 1;//不存在时，取初始置为1
            var maxdezc = from tt in gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicDezc
                          where tt.Ysid == SelectedItem.Ysid && tt.RcjID >= -1
                          select tt;
            if (maxdezc.Any())
            {
                max = maxdezc.Select(m => m.RcjID).Max() + 1;
            }


            // The record is returned without being added to gDicDezc; the callers insert it
            // themselves.
            return new CostItem() { Ysid = SelectedItem.Ysid, RcjID = max };
        }
        #endregion

    }

}
