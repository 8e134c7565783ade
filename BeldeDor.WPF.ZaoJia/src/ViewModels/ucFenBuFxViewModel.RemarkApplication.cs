/*
 * Applies a quota remark to the selected quota item by rewriting quantities in the auxiliary
 * view's detail grid and then recalculating the item. ApplyRemark can first reset quantities and
 * tag the item's code and name with the remark. It then loads the remark's cost entries and walks
 * them. Each entry goes to the labour, material or machine section of the grid, chosen by
 * RenCaiJiPuanDuan and found by that section's header row. Coefficient entries whose code contains
 * "ZJR" call ApplyRemark again with BolDieJia true and IntBZXH 100, which skips both the reset and
 * the tagging. Changed rows are first recorded in cmd when it is set, and a pass that reaches the
 * end sets gDicIsCal, calls CalDingEValue and refreshes the note selection.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.DbDatas;
using System.Windows;
using C1.WPF;
using System.Windows.Controls;
using BeldeDor.WPF.ZaoJia.Models.UndoRedos;
using BeldeDor.WPF.ZaoJia.Views.Fzxs;
using System.Globalization;
using Newtonsoft.Json;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public partial class ucFenBuFxViewModel : ModelBase, IDisposable
    {
        // This piece names the unit project, its project and the auxiliary view as the owning view model holds them.
        private ZaoJia_Property Dwgc_property => gongChengViewModel.Dwgc_property;
        private XmProject_Data xmProject_Data => gongChengViewModel.xmProject_Data;
        /// <summary>
        /// The lookups below read the remark list from this view's vm.GetBz and edit rows of its
        /// GongliaojiView.dg_djzc grid, whose DataItem values are read as CostItem rows.
        /// </summary>
        private Views.ucFuZhuView ucfbfxfz => gongChengViewModel.DivisionAuxView;

        #region 施加备注系数
        /// <summary>
        /// 施加备注系数
        /// </summary>
        public void ApplyRemark(string StrBZBH, decimal dblBeiZhuXS, bool BolDieJia, int IntBZXH)
        {
            // When BolDieJia is false the remark replaces rather than stacks, because quantities
            // are reset before anything new is applied; nested calls pass true, so an inner remark
            // keeps what the outer one changed.
            if (!BolDieJia)
            {
                // Only the selected item's ListRcj rows with RcjID -10 are reset, and they are
                // recorded in cmd before Sl is overwritten.
                List<CostItem> rcjArr = SelectedItem.ListRcj.Where(m => m.RcjID == -10).ToList();
                // cmd may be null; every change in this method is then made without being
                // recorded.
                if (cmd != null) cmd.AddData(rcjArr.ToArray(), Operate.Update_Data, true);
                foreach (CostItem item in rcjArr)
                {
                    // A row at Sl 12 with Bzqsl 10 goes back to 10.
                    item.Sl = item.Bzqsl;
                }
                // gDicIsCal is raised before CalDingEValue so the item is recomputed from the
                // reset quantities; StrHasShow is then cleared and XianShiGJCL is called.
                Dwgc_property.dwgc_data.gDicIsCal = true;
                xmProject_Data.cal.CalDingEValue(Dwgc_property.GcGuid, SelectedItem);
                StrHasShow = "";
                XianShiGJCL();
            }

            // An empty remark code, or a remark number of zero or less, only strips the marker
            // from StrHasShow and refreshes the note selection in the final else branch.
            if (StrBZBH != "" && IntBZXH > 0)
            {
                // The remark is matched by name in the auxiliary list, and its DekID picks the
                // library to search; with no match the library comes from GetDekID on the item's
                // Zybj.
                DeBzItem BzX = ucfbfxfz.vm.GetBz.FirstOrDefault(m => m.DeBz.BzMc == StrBZBH);
                string strTemp = string.Empty;
                if (BzX == null)
                    strTemp = GetDekID(SelectedItem.Zybj);
                else
                    strTemp = BzX.DeBz.DekID;
                // GetBzf returns this remark's cost entries in that library; each entry's Bh, Lb,
                // Sl and XBh drive the edits below.
                List<ZaoJia_De_Bzf> zc = DbEntrance.getInstance().GetBzf(strTemp, StrBZBH);

                // With no entries the user is warned and the call ends without recalculating or
                // touching StrHasShow.
                if (!zc.Any())
                    MessageBox.Show("没有找到定额的备注费用项目:", "提示", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                else
                {
                    // Only top-level calls (IntBZXH below 100) tag the item; nested calls pass
                    // 100, so the code and name are not tagged again.
                    if (IntBZXH < 100)
                    {
                        // A remark missing from the auxiliary list ends the call here, with no
                        // recalculation beyond the optional reset.
                        if (BzX == null)
                            return;
                        // Example: remark 3 with coefficient 1.5 appends "[3X1.5" to Bh, while
                        // coefficient 1 appends only "[3". GetSubItemCoefficient later reads this
                        // tagged Bh.
                        SelectedItem.Bh += "[" + IntBZXH + (dblBeiZhuXS == 1 ? "" : "X" + dblBeiZhuXS);
                        // With the IsBeiZhuEdit user setting on and a non-empty ThMc, the remark
                        // text is appended inside 【】 to Zhmc, and Mc is set to that same combined
                        // name.
                        if (GlobalZaoJia.gSet.UserDef.Basic.IsBeiZhuEdit && !String.IsNullOrEmpty(BzX.DeBz.ThMc))
                        {
                            SelectedItem.Zhmc = SelectedItem.Zhmc + "【" + BzX.DeBz.ThMc + "】";
                            SelectedItem.Mc = SelectedItem.Zhmc;
                        }
                    }
                    // XianShiGJCL is called after tagging and before the grid rows are walked.
                    XianShiGJCL();
                    // Entries are applied in the order GetBzf returns them, so each one works on
                    // quantities already changed by the entries before it.
                    foreach (var item in zc)
                    {
                        // A coefficient entry whose code contains "ZJR" is not applied directly.
                        // GetSubItemCoefficient derives a coefficient from the item's tagged Bh
                        // and the entry code. A non-zero result applies the remark named by XBh
                        // recursively, and a zero result skips the entry.
                        if (item.Bh.IndexOf("ZJR", StringComparison.Ordinal) >= 0 && item.Lb == "系数")
                        {
                            decimal djpf = 0;
                            djpf = GetSubItemCoefficient(SelectedItem.Bh, item.Bh);
                            if (djpf != 0)
                                ApplyRemark(item.XBh, djpf, true, 100);
                            continue;

                        }
                        else if (item.Bh == "FQR")
                        {
                            // Rows are read through the grid's DataItem, keeping CostItem rows
                            // with IsFu set and RcjLb 0, wherever they sit in the grid.
                            foreach (CostItem gj in ucfbfxfz.GongliaojiView.dg_djzc.Rows.Select(m => m.DataItem).OfType<CostItem>().Where(m => m.IsFu).Where(m => m.RcjLb == 0))
                            {
                                if (cmd != null) cmd.AddData(gj, Operate.Update_Data, false);
                                // An Lb other than these three leaves Sl unchanged, though the row
                                // has already been recorded in cmd.
                                switch (item.Lb)
                                {
                                    case "常数":
                                        // 常数 multiplies: Sl 10, entry 2 and coefficient 1.5 give
                                        // 30, rounded to the PreZCSl precision setting.
                                        gj.Sl = (gj.Sl * item.Sl * dblBeiZhuXS).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCSl);
                                        break;
                                    case "系数":
                                        // 系数 treats the entry as a percentage: Sl 10, entry 20 and
                                        // coefficient 1.5 give 10 × (1 + 0.2 × 1.5) = 13.
                                        gj.Sl = (gj.Sl * (1 + item.Sl / 100 * dblBeiZhuXS)).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCSl);
                                        break;
                                    case "幂次方":
                                        // 幂次方 multiplies by the entry raised to the coefficient.
                                        // Both values go through invariant-culture strings to
                                        // double: Sl 10, entry 2 and coefficient 3 give 80.
                                        gj.Sl *= (decimal)Math.Pow(double.Parse(item.Sl.ToString(CultureInfo.InvariantCulture), CultureInfo.InvariantCulture), double.Parse(dblBeiZhuXS.ToString(CultureInfo.InvariantCulture), CultureInfo.InvariantCulture));
                                        gj.Sl = gj.Sl.Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCSl);
                                        break;
                                }
                            }
                            // This branch clears StrHasShow outright, then refreshes the note
                            // selection and recalculates, the reverse of the order used at the end
                            // of the method.
                            StrHasShow = "";
                            RefreshNoteSelection();
                            Dwgc_property.dwgc_data.gDicIsCal = true;
                            xmProject_Data.cal.CalDingEValue(Dwgc_property.GcGuid, SelectedItem);
                            return;
                        }


                        // RenCaiJiPuanDuan sorts the entry: 1 edits the section under the "fz"
                        // row, 2 and 4 the "cl" section, and 3 the "jx" section. Any other value
                        // leaves the entry unapplied.
                        switch (RenCaiJiPuanDuan(item))
                        {
                            case 1:
                                // FindRow locates the section header; a negative index means the
                                // grid has no such section, and the entry is skipped.
                                int index = ucfbfxfz.GongliaojiView.dg_djzc.FindRow("fz", 0, "RcjID", false);
                                if (index >= 0)
                                {
                                    #region -- 备注费用中的分子 --
                                    // For "增加", at most the first row after the header changes,
                                    // and only if its RcjLb is 1. The other kinds walk rows while
                                    // RcjLb stays 1. The break after this block skips the code
                                    // matching below.
                                    if (item.Bh == "FQR")
                                    {
                                        switch (item.Lb)
                                        {
                                            case "增加":
                                                int i = index + 1;
                                                while (i < ucfbfxfz.GongliaojiView.dg_djzc.Rows.Count)
                                                {
                                                    var row = (ucfbfxfz.GongliaojiView.dg_djzc.Rows[i].DataItem as CostItem);
                                                    if (row.RcjLb != 1)
                                                        break;
                                                    if (cmd != null) cmd.AddData(row, Operate.Update_Data, false);
                                                    row.Sl = (row.Sl + item.Sl * dblBeiZhuXS).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCSl);
                                                    break;
                                                }
                                                break;
                                            case "系数":
                                                for (int j = index + 1; j < ucfbfxfz.GongliaojiView.dg_djzc.Rows.Count; j++)
                                                {
                                                    var row = (ucfbfxfz.GongliaojiView.dg_djzc.Rows[j].DataItem as CostItem);
                                                    if (row.RcjLb != 1)
                                                        break;
                                                    if (cmd != null) cmd.AddData(row, Operate.Update_Data, false);
                                                    row.Sl = (row.Sl * (1 + item.Sl / 100 * dblBeiZhuXS)).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCSl);
                                                }
                                                break;
                                            default:
                                                for (int j = index + 1; j < ucfbfxfz.GongliaojiView.dg_djzc.Rows.Count; j++)
                                                {
                                                    var row = (ucfbfxfz.GongliaojiView.dg_djzc.Rows[j].DataItem as CostItem);

                                                    if (row.RcjLb != 1)
                                                        break;
                                                    if (cmd != null) cmd.AddData(row, Operate.Update_Data, false);
                                                    row.Sl = (row.Sl * item.Sl * dblBeiZhuXS).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCSl);
                                                }
                                                break;
                                        }
                                        break;
                                    }
                                    #endregion

                                    //添加人材机
                                    bool hasam = false;
                                    // Rows are scanned from the header down to the first RcjID -10
                                    // row. Each row whose Bh equals the entry code is selected in
                                    // the grid, recorded and adjusted, and hasam notes that a
                                    // match was found.
                                    for (int i = index + 1; i < ucfbfxfz.GongliaojiView.dg_djzc.Rows.Count; i++)
                                    {
                                        var row = (ucfbfxfz.GongliaojiView.dg_djzc.Rows[i].DataItem as CostItem);
                                        if (row.RcjID == -10) // RcjID为-10是人材机合计行
                                            break;
                                        #region --查找备注项目的选择行--
                                        if (row.Bh == item.Bh)
                                        {
                                            ucfbfxfz.GongliaojiView.dg_djzc.Select(i, ucfbfxfz.GongliaojiView.dg_djzc.Columns["Bh"].Index);
                                            hasam = true;
                                            if (cmd != null) cmd.AddData(row, Operate.Update_Data, false);
                                            switch (item.Lb)
                                            {
                                                case "常数":
                                                    row.Sl = (row.Sl * item.Sl * dblBeiZhuXS).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCSl);
                                                    break;
                                                case "系数":
                                                    row.Sl = (row.Sl * (1 + item.Sl / 100 * dblBeiZhuXS)).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCSl);
                                                    break;
                                                case "替换":
                                                    // 替换 sets the quantity outright, whatever Sl was:
                                                    // entry 0.5 with coefficient 2 gives 1. 增加 instead
                                                    // adds that product to the current Sl.
                                                    row.Sl = (item.Sl * dblBeiZhuXS).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCSl);
                                                    break;
                                                case "增加":
                                                    row.Sl = (row.Sl + item.Sl * dblBeiZhuXS).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCSl);
                                                    break;
                                            }
                                        }
                                        #endregion
                                    }
                                    //没有包含这个人材机
                                    if (!hasam)
                                    {
                                        // With no match, only replace and add entries create a
                                        // row. XinZengJL_GJCL is given the first row after the
                                        // header and returns the new row, ShuaXinRG fills it for
                                        // the entry code, and its Sl becomes entry × coefficient.
                                        // Other kinds are dropped.
                                        if (item.Lb == "替换" || item.Lb == "增加")
                                        {
                                            CostItem preItem = ucfbfxfz.GongliaojiView.dg_djzc.Rows[index + 1].DataItem as CostItem;
                                            CostItem r = XinZengJL_GJCL(preItem);
                                            ShuaXinRG(r, item.Bh);
                                            r.Sl = (item.Sl * dblBeiZhuXS).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCSl);
                                        }
                                    }
                                }

                                break;
                            case 2:
                            case 4:
                                // Cases 2 and 4 share the section under the "cl" row.
                                int row2 = ucfbfxfz.GongliaojiView.dg_djzc.FindRow("cl", 0, "RcjID", false);
                                if (row2 >= 0)
                                {
                                    // An "FQP" entry multiplies plain rows. The walk stops at the
                                    // first row whose RcjLb is not 2. It skips IsFu rows, rows
                                    // with a PbParent, rows with a non-zero RcjLbMx, and rows
                                    // measured in kg or m3.
                                    if (item.Bh == "FQP")
                                    {
                                        for (int i = row2 + 1; i < ucfbfxfz.GongliaojiView.dg_djzc.Rows.Count; i++)
                                        {
                                            var row = (ucfbfxfz.GongliaojiView.dg_djzc.Rows[i].DataItem as CostItem);
                                            if (row.RcjLb != 2)
                                                break;
                                            if (row.IsFu || row.PbParent != null) continue;
                                            if (row.RcjLbMx != 0
                                                || row.Dw == "kg" || row.Dw == "m3")
                                                continue;
                                            if (cmd != null) cmd.AddData(row, Operate.Update_Data, false);
                                            // Example: Sl 8, entry 1.1 and coefficient 1 give 8.8.
                                            row.Sl = (row.Sl * item.Sl * dblBeiZhuXS).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCSl);
                                        }
                                    }
                                    else
                                    {
                                        bool hasam = false;
                                        decimal _parentXHL;
                                        // Unlike the labour walk, this one skips RcjID -10 rows
                                        // instead of stopping at them, so it runs to the last row
                                        // of the grid.
                                        for (int i = row2 + 1; i < ucfbfxfz.GongliaojiView.dg_djzc.Rows.Count; i++)
                                        {
                                            var row = (ucfbfxfz.GongliaojiView.dg_djzc.Rows[i].DataItem as CostItem);
                                            if (row.RcjID == -10)// RcjID为-10是人材机合计行
                                                continue;
                                            #region -- 最终扣刷数量执行的地方 --
                                            // A row with the exact code and no PbParent is a
                                            // direct match. Rows matched only by code prefix, or
                                            // with the exact code under a PbParent, take the next
                                            // branch.
                                            if (row.Bh == item.Bh && row.PbParent == null)
                                            {
                                                ucfbfxfz.GongliaojiView.dg_djzc.Select(i, ucfbfxfz.GongliaojiView.dg_djzc.Columns["Bh"].Index);
                                                hasam = true;
                                                if (cmd != null) cmd.AddData(row, Operate.Update_Data, false);
                                                switch (item.Lb)
                                                {
                                                    case "常数":
                                                        row.Sl = (row.Sl * item.Sl * dblBeiZhuXS).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCSl);
                                                        break;
                                                    case "系数":
                                                        row.Sl = (row.Sl * (1 + item.Sl / 100 * dblBeiZhuXS)).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCSl);
                                                        break;
                                                    case "替换":
                                                        row.Sl = (item.Sl * dblBeiZhuXS).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCSl);
                                                        break;
                                                    case "增加":
                                                        row.Sl = (row.Sl + item.Sl * dblBeiZhuXS).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCSl);
                                                        break;
                                                    // 子辅材替换 moves the parent's quantity onto rows coded
                                                    // XBh. The parent drops to 0, and each XBh row with
                                                    // Bzqsl 0 gets parent × entry × coefficient, for
                                                    // example 5 × 0.8 × 1 = 4.
                                                    case "子辅材替换":
                                                        _parentXHL = row.Sl;
                                                        // hasam is reused here to note whether any XBh row
                                                        // was found.
                                                        hasam = false;
                                                        row.Sl = 0;
                                                        for (int j = row2 + 1; j < ucfbfxfz.GongliaojiView.dg_djzc.Rows.Count; j++)
                                                        {
                                                            CostItem row1 = (ucfbfxfz.GongliaojiView.dg_djzc.Rows[j].DataItem as CostItem);
                                                            // Rows with a non-zero Bzqsl are passed over, and
                                                            // the search covers every row after the header,
                                                            // other sections included.
                                                            if (row1.Bh != item.XBh || row1.Bzqsl != 0)
                                                                continue;
                                                            hasam = true;
                                                            ucfbfxfz.GongliaojiView.dg_djzc.Select(j, ucfbfxfz.GongliaojiView.dg_djzc.Columns["Bh"].Index);
                                                            if (cmd != null) cmd.AddData(row1, Operate.Update_Data, false);
                                                            row1.Sl = (_parentXHL * item.Sl * dblBeiZhuXS).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCSl);
                                                        }
                                                        if (!hasam)
                                                        {
                                                            // With no XBh row, a new one is made from the row
                                                            // currently selected in the grid, which at this
                                                            // point is the parent row selected above; ShuaXinCL
                                                            // fills it for XBh.
                                                            CostItem oldrow = ucfbfxfz.GongliaojiView.dg_djzc.Rows[ucfbfxfz.GongliaojiView.dg_djzc.Selection.Row].DataItem as CostItem;
                                                            CostItem newrow = XinZengJL_GJCL(oldrow);
                                                            ShuaXinCL(newrow, item.XBh);
                                                            newrow.Sl = (_parentXHL * item.Sl * dblBeiZhuXS).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCSl);
                                                            hasam = true;
                                                        }
                                                        break;
                                                }
                                                // After a 子辅材替换 the scan stops, so only the first
                                                // exact match is split.
                                                if (item.Lb == "子辅材替换")
                                                    break;
                                            }
                                            #endregion
                                            else if (row.Bh.Length >= item.Bh.Length && row.Bh.Substring(0, item.Bh.Length) == item.Bh || row.Bh == item.Bh && row.PbParent != null)// 找到了备注的项目只有一部分
                                            {
                                                ucfbfxfz.GongliaojiView.dg_djzc.Select(i, ucfbfxfz.GongliaojiView.dg_djzc.Columns["Bh"].Index);
                                                if (cmd != null) cmd.AddData(row, Operate.Update_Data, false);
                                                // 系数 has no case here, so a prefix-only match leaves
                                                // a percentage entry's quantity unchanged and does
                                                // not set hasam, although the row is still selected
                                                // and recorded.
                                                switch (item.Lb)
                                                {
                                                    case "常数":
                                                        row.Sl = (row.Sl * item.Sl * dblBeiZhuXS).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCSl);
                                                        hasam = true;//有相同的就不添加
                                                        break;
                                                    case "替换":
                                                        row.Sl = (item.Sl * dblBeiZhuXS).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCSl);
                                                        hasam = true;
                                                        break;
                                                    case "增加":
                                                        row.Sl = (row.Sl + item.Sl * dblBeiZhuXS).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCSl);
                                                        hasam = true;
                                                        break;
                                                    // The two fee entries do not change Sl. They clear
                                                    // IsChaiFen and append a bracketed tag to Mc, and
                                                    // the IndexOf check keeps the tag from being added
                                                    // twice.
                                                    case "折旧费用":
                                                        row.IsChaiFen = false;
                                                        if (row.Mc.IndexOf("[人工机械台班费]", StringComparison.Ordinal) < 0)
                                                            row.Mc = row.Mc + "[人工机械台班费]";
                                                        hasam = true;
                                                        break;
                                                    case "大修理费用":
                                                        row.IsChaiFen = false;
                                                        if (row.Mc.IndexOf("[设计报废不计算折旧机械费]", StringComparison.Ordinal) < 0)
                                                            row.Mc = row.Mc + "[设计报废不计算折旧机械费]";
                                                        hasam = true;
                                                        break;
                                                }
                                            }
                                        }
                                        //没有包含这个人材机
                                        if (!hasam)
                                        {
                                            // The same fallback as for labour, but the new row is
                                            // built from the first row after the "cl" header and
                                            // filled by ShuaXinCL.
                                            if (item.Lb == "替换" || item.Lb == "增加")
                                            {
                                                CostItem preItem = ucfbfxfz.GongliaojiView.dg_djzc.Rows[row2 + 1].DataItem as CostItem;
                                                CostItem r = XinZengJL_GJCL(preItem);
                                                ShuaXinCL(r, item.Bh);
                                                r.Sl = (item.Sl * dblBeiZhuXS).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCSl);
                                            }
                                        }
                                    }
                                }
                                break;
                            case 3:
                                // Case 3 works on the section under the "jx" row.
                                int row3 = ucfbfxfz.GongliaojiView.dg_djzc.FindRow("jx", 0, "RcjID", false);
                                if (row3 >= 0)
                                {
                                    // An "FQM" entry scales plain machine rows, walking while
                                    // RcjLb is 3 and using the same skips as "FQP".
                                    if (item.Bh == "FQM")
                                    {
                                        switch (item.Lb)
                                        {
                                            case "常数":
                                                for (int i = row3 + 1; i < ucfbfxfz.GongliaojiView.dg_djzc.Rows.Count; i++)
                                                {
                                                    var row = (ucfbfxfz.GongliaojiView.dg_djzc.Rows[i].DataItem as CostItem);
                                                    if (row.RcjLb != 3)
                                                        break;
                                                    if (row.IsFu || row.PbParent != null) continue;
                                                    if (row.RcjLbMx != 0
                                                        || row.Dw == "kg" || row.Dw == "m3")
                                                        continue;
                                                    // For 常数, a non-empty XBh spares rows whose Bh
                                                    // starts with it, and rows coded shorter than the
                                                    // entry code are also left out; for example, XBh "A"
                                                    // spares a row coded "A12".
                                                    if (row.Bh.Length >= item.Bh.Length && (string.IsNullOrEmpty(item.XBh) || !row.Bh.StartsWith(item.XBh, StringComparison.Ordinal)))// 找到了备注的项目只有一部分
                                                    {
                                                        if (cmd != null) cmd.AddData(row, Operate.Update_Data, false);
                                                        row.Sl = (row.Sl * item.Sl * dblBeiZhuXS).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCSl);
                                                    }
                                                }
                                                break;
                                            default:
                                                // Any other Lb multiplies every plain row, with no
                                                // XBh exclusion and no length check.
                                                for (int i = row3 + 1; i < ucfbfxfz.GongliaojiView.dg_djzc.Rows.Count; i++)
                                                {
                                                    var row = (ucfbfxfz.GongliaojiView.dg_djzc.Rows[i].DataItem as CostItem);

                                                    if (row.RcjLb != 3)
                                                        break;
                                                    if (row.IsFu || row.PbParent != null) continue;
                                                    if (row.RcjLbMx != 0
                                                        || row.Dw == "kg" || row.Dw == "m3")
                                                        continue;
                                                    if (cmd != null) cmd.AddData(row, Operate.Update_Data, false);
                                                    row.Sl = (row.Sl * item.Sl * dblBeiZhuXS).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCSl);
                                                }
                                                break;
                                        }
                                    }
                                    else
                                    {
                                        //添加人材机
                                        bool jxf = false;
                                        decimal jxgif;
                                        // As in the material walk, RcjID -10 rows are skipped and
                                        // the scan runs to the end of the grid.
                                        for (int jx4i = row3 + 1; jx4i < ucfbfxfz.GongliaojiView.dg_djzc.Rows.Count; jx4i++)
                                        {
                                            var row = (ucfbfxfz.GongliaojiView.dg_djzc.Rows[jx4i].DataItem as CostItem);
                                            if (row.RcjID == -10) // RcjID为-10是人材机合计行
                                                continue;
                                            #region -- 匹配定额选中并计算的地方 --
                                            if (row.Bh == item.Bh)
                                            {
                                                ucfbfxfz.GongliaojiView.dg_djzc.Select(jx4i, ucfbfxfz.GongliaojiView.dg_djzc.Columns["Bh"].Index);
                                                jxf = true;
                                                if (cmd != null) cmd.AddData(row, Operate.Update_Data, false);
                                                switch (item.Lb)
                                                {
                                                    case "常数":
                                                        row.Sl = (row.Sl * item.Sl * dblBeiZhuXS).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCSl);
                                                        break;
                                                    case "系数":
                                                        row.Sl = (row.Sl * (1 + item.Sl / 100 * dblBeiZhuXS)).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCSl);
                                                        break;
                                                    case "替换":
                                                        row.Sl = (item.Sl * dblBeiZhuXS).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCSl);
                                                        break;
                                                    case "增加":
                                                        row.Sl = (row.Sl + item.Sl * dblBeiZhuXS).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCSl);
                                                        break;
                                                    // The same split as for materials: jxgif keeps the
                                                    // parent quantity and the parent is set to 0. XBh
                                                    // rows with Bzqsl 0 receive jxgif × entry ×
                                                    // coefficient, and ShuaXinJX fills a new row when
                                                    // none exists.
                                                    case "子辅材替换":
                                                        jxgif = row.Sl;
                                                        jxf = false;
                                                        row.Sl = 0;
                                                        for (int jx4j = row3 + 1; jx4j < ucfbfxfz.GongliaojiView.dg_djzc.Rows.Count; jx4j++)
                                                        {
                                                            CostItem row1 = (ucfbfxfz.GongliaojiView.dg_djzc.Rows[jx4j].DataItem as CostItem);
                                                            if (row1.Bh == item.XBh && row1.Bzqsl == 0)
                                                            {
                                                                jxf = true;
                                                                ucfbfxfz.GongliaojiView.dg_djzc.Select(jx4j, ucfbfxfz.GongliaojiView.dg_djzc.Columns["Bh"].Index);
                                                                if (cmd != null) cmd.AddData(row1, Operate.Update_Data, false);
                                                                row1.Sl = (jxgif * item.Sl * dblBeiZhuXS).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCSl);
                                                            }
                                                        }
                                                        if (!jxf)
                                                        {
                                                            CostItem oldrow = ucfbfxfz.GongliaojiView.dg_djzc.Rows[ucfbfxfz.GongliaojiView.dg_djzc.Selection.Row].DataItem as CostItem;
                                                            CostItem newrow = XinZengJL_GJCL(oldrow);
                                                            ShuaXinJX(newrow, item.XBh);
                                                            newrow.Sl = (jxgif * item.Sl * dblBeiZhuXS).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCSl);
                                                            jxf = true;
                                                        }
                                                        break;
                                                }
                                                // The scan stops after the first split, as in the
                                                // material section.
                                                if (item.Lb == "子辅材替换")
                                                    break;
                                            }
                                            #endregion
                                        }
                                        //没有包含这个人材机
                                        if (!jxf)
                                        {
                                            // The fallback for unmatched replace and add entries,
                                            // based on the first row after the "jx" header.
                                            if (item.Lb == "替换" || item.Lb == "增加")
                                            {
                                                CostItem preItem = ucfbfxfz.GongliaojiView.dg_djzc.Rows[row3 + 1].DataItem as CostItem;
                                                CostItem r = XinZengJL_GJCL(preItem);
                                                ShuaXinJX(r, item.Bh);
                                                r.Sl = (item.Sl * dblBeiZhuXS).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCSl);
                                            }
                                        }
                                    }
                                }
                                break;
                        }
                    }

                    // Recalculates once after all entries; any nested call has already
                    // recalculated for its own entries.
                    Dwgc_property.dwgc_data.gDicIsCal = true;
                    xmProject_Data.cal.CalDingEValue(Dwgc_property.GcGuid, SelectedItem);

                    // The marker is removed from StrHasShow before RefreshNoteSelection, and
                    // StrHasShow is then cleared entirely.
                    StrHasShow = StrHasShow.Replace("MzJwDQAdgYwIgchxEV", "");
                    RefreshNoteSelection();
                    StrHasShow = "";
                }
            }
            else
            {
                // No remark was applied, so only the marker is stripped and the note selection
                // refreshed; quantities stay as the optional reset left them.
                StrHasShow = StrHasShow.Replace("MzJwDQAdgYwIgchxEV", "");
                RefreshNoteSelection();
            }
        }
        #endregion

    }
}
