/*
 * Commits the end of a cell edit in the division-analysis grid of CostItem rows to the project's
 * cost data. It first checks a one-shot edit flag, the row and column bounds, the placeholder text
 * and the auxiliary view's selected row, then switches on the edited column's bound property name.
 * Most branches add SelectedItem to the undo command cmd, mark SelectedItem with Tzbz "Z" and a
 * trailing "Z" on Bh, set gDicIsCal and call CalDingEValue, then sync prices and refresh the group
 * row. Price columns instead record into cmdRcjHz, save it themselves and return, while the other
 * handled columns fall through to the shared save of cmd at the end.
 */
using C1.WPF.FlexGrid;
using Caliburn.Micro;
using BeldeDor.WPF.ConvertData;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.GcDatas;
using BeldeDor.WPF.ZaoJia.Models.UndoRedos;
using BeldeDor.WPF.ZaoJia.Views;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    /// <summary>
    /// 分部分析ViewModel
    /// </summary>
    public partial class ucFenBuFxViewModel : ModelBase, IDisposable
    {
        /// <summary>
        /// Grid CellEditEnded handler: sender must be the C1FlexGrid whose rows carry CostItem data
        /// items.
        /// </summary>
        public void dg_djzc_CellEditEnded(object sender, CellEditEventArgs e)
        {
            // Undo entry label, set by each handled branch and passed to InsertInUnDoRedo.
            string culturename = string.Empty;
            // One-shot guard: when the flag is already false the edit is cancelled, so only a flag
            // set elsewhere lets the rest run.
            if (false == IsNeedCallEdit)
            {
                e.Cancel = true;
                return;
            }
            // The flag is cleared here on both this view model and the auxiliary view model,
            // before any early return below, so every later return leaves it cleared.
            IsNeedCallEdit = false;
            gongChengViewModel.DivisionAuxView.vm.IsNeedCallEdit = false;

            C1FlexGrid dg = sender as C1FlexGrid;
            if (e.Row >= dg.Rows.Count || e.Row < 0) return;
            if (e.Column >= dg.Columns.Count || e.Column < 0) return;

            // A cell still showing blankText means nothing was entered, so nothing is recorded.
            if (String.Equals(Convert.ToString(dg[e.Row, e.Column]), blankText))
            {
                return;
            }

            // Without a selected row in the auxiliary view, or when that row's RcjID is -10, the
            // edit is ignored.
            if (gongChengViewModel.DivisionAuxView.vm.SelDjzc == null) return;
            if (gongChengViewModel.DivisionAuxView.vm.SelDjzc.RcjID == -10) return;

            CostItem dez = dg.Rows[e.Row].DataItem as CostItem;
            if (dez == null) return;

            string strColBanding = dg.Columns[e.Column].BoundPropertyName;

            switch (strColBanding)
            {
                // If RefreshByType rejects the new Bh, the cell is reset to blankText, the edit is
                // cancelled and nothing goes into undo.
                case "Bh":
                    if (dez.Bh == blankText) return;
                    if (false == RefreshByType(dez, dez.Bh))
                    {
                        dez.Bh = blankText;
                        e.Cancel = true;
                        return;
                    }
                    culturename = "子目修改";

                    //子目修改后其子目类型变成 子目换算
                    cmd.AddData(SelectedItem, Operate.Modify, false);
                    // Replace removes every "Z" before one is appended, so "A12" and "A12Z" both
                    // become "A12Z", while "Z3" becomes "3Z"; the same step recurs in each branch.
                    SelectedItem.Tzbz = "Z";
                    SelectedItem.Bh = SelectedItem.Bh.Replace("Z", "") + "Z";

                    // gDicIsCal is set before CalDingEValue in every branch, so the calculation
                    // runs with the flag already on.
                    gongChengViewModel.Dwgc_property.dwgc_data.gDicIsCal = true;
                    gongChengViewModel.xmProject_Data.cal.CalDingEValue(gongChengViewModel.Dwgc_property.GcGuid, SelectedItem);

                    // Removing this marker from StrHasShow happens before XianShiGJCL, which only
                    // this branch calls.
                    StrHasShow = StrHasShow.Replace("ChaRcjHzFromDezc", "");
                    XianShiGJCL();
                    break;
                case "Mc":
                    if (dez.Mc == blankText) return;
                    InsertMaterialMemory();
                    culturename = "子目修改";

                    cmd.AddData(SelectedItem, Operate.Modify, false);

                    // The changed row is pushed into the summary before the quantity is recomputed
                    // from it.
                    GcDataArrange.TZRcjHzFromDezc(gongChengViewModel.xmProject_Data, gongChengViewModel.Dwgc_property, dez);
                    decimal tmpdecnum = 0;
                    // When RcjLbMx is 0, the quantity is recomputed only if PbLb is not 3 and Dw
                    // is none of the listed units. A zero result leaves Sl and Bzqsl unchanged,
                    // and a nonzero one overwrites both.
                    if (dez.RcjLbMx == 0)
                    {
                        if (dez.PbLb != 3 && dez.Dw != "换"
                            && dez.Dw != "浅" && dez.Dw != "深" && dez.Dw != "小时"
                            && dez.Dw != "两端机械" && dez.Dw != "一端机械")
                        {
                            tmpdecnum = ComputeDimensionScale(blankText, dez);
                            if (tmpdecnum != 0)
                            {
                                dez.Sl = tmpdecnum;
                                dez.Bzqsl = tmpdecnum;
                            }
                        }
                    }
                    else
                    {
                        // For other RcjLbMx values Sl is never changed; a nonzero computed value
                        // that differs from Sl only shows a warning box.
                        tmpdecnum = ComputeDimensionScale(blankText, dez);
                        if (tmpdecnum != 0 && tmpdecnum != dez.Sl)
                        {
                            System.Windows.MessageBox.Show("分布分析的定额含量不等于人材机汇总的定额含量，可能会导致工程的人材机汇总数与分布分析的定额含量计算不同步", "警告", MessageBoxButton.OK, MessageBoxImage.Information);
                        }
                    }

                    // Only when RcjLbMx is 0 are dez and SelectedItem both marked with Tzbz "Z".
                    if (dez.RcjLbMx == 0)
                    {
                        dez.Tzbz = "Z";
                        SelectedItem.Tzbz = "Z";
                        SelectedItem.Bh = SelectedItem.Bh.Replace("Z", "") + "Z";
                    }

                    // A locked row is re-locked after the change through SetRcjLock.
                    if (dez.IsLock == true)
                    {//如果为更改锁定的话
                        SetRcjLock(dez, true);
                    }

                    gongChengViewModel.Dwgc_property.dwgc_data.gDicIsCal = true;
                    gongChengViewModel.xmProject_Data.cal.CalDingEValue(gongChengViewModel.Dwgc_property.GcGuid, SelectedItem);
                    // Prices are synced only from the auxiliary rows whose RcjLbMx is 0, after the
                    // recalculation so the values are current.
                    SyncSubItemPrices(SelectedItem, gongChengViewModel.DivisionAuxView.vm.GetDezc.Where(o => o.RcjLbMx == 0).ToList());
                    RefreshGroupRow(dez);
                    break;
                case "Dw":
                    if (dez.Dw == blankText) return;
                    culturename = "子目修改";

                    cmd.AddData(SelectedItem, Operate.Modify, false);
                    GcDataArrange.TZRcjHzFromDezc(gongChengViewModel.xmProject_Data, gongChengViewModel.Dwgc_property, dez);
                    SelectedItem.Tzbz = "Z";
                    SelectedItem.Bh = SelectedItem.Bh.Replace("Z", "") + "Z";

                    if (dez.IsLock == true)
                    {//如果为更改锁定的话
                        SetRcjLock(dez, true);
                    }

                    gongChengViewModel.Dwgc_property.dwgc_data.gDicIsCal = true;
                    gongChengViewModel.xmProject_Data.cal.CalDingEValue(gongChengViewModel.Dwgc_property.GcGuid, SelectedItem);
                    SyncSubItemPrices(SelectedItem, gongChengViewModel.DivisionAuxView.vm.GetDezc.Where(o => o.RcjLbMx == 0).ToList());
                    RefreshGroupRow(dez);
                    break;
                // The blank check in this branch reads Dej's invariant-culture text.
                case "RcjID":
                    if (dez.Dej.ToString(CultureInfo.InvariantCulture) == blankText) return;
                    culturename = "子目修改";

                    cmd.AddData(SelectedItem, Operate.Modify, false);

                    SelectedItem.Tzbz = "Z";
                    SelectedItem.Bh = SelectedItem.Bh.Replace("Z", "") + "Z";

                    // When IsExistRcjHz reports no summary entry for this row, its prices are
                    // initialised first and then pushed into the summary; an existing entry is
                    // left as it is.
                    if (GcDataArrange.IsExistRcjHz(gongChengViewModel.Dwgc_property, dez) == false)
                    {
                        GcDataArrange.InitialDezcXxjCsjHsj(dez);
                        GcDataArrange.TZRcjHzFromDezc(gongChengViewModel.xmProject_Data, gongChengViewModel.Dwgc_property, dez);
                    }

                    if (dez.IsLock == true)
                    {//如果为更改锁定的话
                        SetRcjLock(dez, true);
                    }

                    gongChengViewModel.Dwgc_property.dwgc_data.gDicIsCal = true;
                    gongChengViewModel.xmProject_Data.cal.CalDingEValue(gongChengViewModel.Dwgc_property.GcGuid, SelectedItem);
                    SyncSubItemPrices(SelectedItem, gongChengViewModel.DivisionAuxView.vm.GetDezc.Where(o => o.RcjLbMx == 0).ToList());
                    RefreshGroupRow(dez);
                    break;
                case "XiShu":
                    if (dez.XiShu.ToString(CultureInfo.InvariantCulture) == blankText) return;
                    culturename = "子目修改";

                    cmd.AddData(SelectedItem, Operate.Modify, false);

                    SelectedItem.Tzbz = "Z";
                    SelectedItem.Bh = SelectedItem.Bh.Replace("Z", "") + "Z";

                    gongChengViewModel.Dwgc_property.dwgc_data.gDicIsCal = true;
                    gongChengViewModel.xmProject_Data.cal.CalDingEValue(gongChengViewModel.Dwgc_property.GcGuid, SelectedItem);
                    SyncSubItemPrices(SelectedItem, gongChengViewModel.DivisionAuxView.vm.GetDezc.Where(o => o.RcjLbMx == 0).ToList());
                    RefreshGroupRow(dez);
                    break;
                case "Sl":
                    if (dez.Sl.ToString(CultureInfo.InvariantCulture) == blankText) return;
                    // Bzqsl is kept equal to the newly entered Sl before the change is recorded.
                    dez.Bzqsl = dez.Sl;
                    culturename = "子目修改";

                    cmd.AddData(SelectedItem, Operate.Modify, false);

                    SelectedItem.Tzbz = "Z";
                    SelectedItem.Bh = SelectedItem.Bh.Replace("Z", "") + "Z";

                    gongChengViewModel.Dwgc_property.dwgc_data.gDicIsCal = true;
                    gongChengViewModel.xmProject_Data.cal.CalDingEValue(gongChengViewModel.Dwgc_property.GcGuid, SelectedItem);
                    SyncSubItemPrices(SelectedItem, gongChengViewModel.DivisionAuxView.vm.GetDezc.Where(o => o.RcjLbMx == 0).ToList());
                    RefreshGroupRow(dez);
                    break;
                case "RcjLbMx":
                    if (dez.RcjLbMx.ToString(CultureInfo.InvariantCulture) == blankText) return;
                    culturename = "子目修改";

                    cmd.AddData(SelectedItem, Operate.Modify, false);

                    SelectedItem.Tzbz = "Z";
                    SelectedItem.Bh = SelectedItem.Bh.Replace("Z", "") + "Z";

                    gongChengViewModel.Dwgc_property.dwgc_data.gDicIsCal = true;
                    gongChengViewModel.xmProject_Data.cal.CalDingEValue(gongChengViewModel.Dwgc_property.GcGuid, SelectedItem);
                    SyncSubItemPrices(SelectedItem, gongChengViewModel.DivisionAuxView.vm.GetDezc.Where(o => o.RcjLbMx == 0).ToList());
                    RefreshGroupRow(dez);
                    // The edited cell is selected again after the refresh.
                    dg.Select(e.Row, e.Column);
                    break;
                // Four price columns share one path. The last argument to UpdateOneDezcYgzdj is 0
                // for Xxj, 1 for Hsdj, 2 for Csdj and 3 for Sjfl, and only the block for the
                // edited column runs.
                case "Xxj":
                case "Hsdj":
                case "Csdj":
                case "Sjfl":
                    if (strColBanding == "Xxj")
                    {
                        if (dez.Xxj.ToString(CultureInfo.InvariantCulture) == blankText) return;
                        GcDataArrange.UpdateOneDezcYgzdj(gongChengViewModel.xmProject_Data, gongChengViewModel.Dwgc_property, dez, 0);
                        culturename = "修改人材机汇总单价";
                    }
                    if (strColBanding == "Hsdj")
                    {
                        if (dez.Hsdj.ToString(CultureInfo.InvariantCulture) == blankText) return;
                        GcDataArrange.UpdateOneDezcYgzdj(gongChengViewModel.xmProject_Data, gongChengViewModel.Dwgc_property, dez, 1);
                        culturename = "修改人材机汇总单价";
                    }
                    if (strColBanding == "Csdj")
                    {
                        if (dez.Csdj.ToString(CultureInfo.InvariantCulture) == blankText) return;
                        GcDataArrange.UpdateOneDezcYgzdj(gongChengViewModel.xmProject_Data, gongChengViewModel.Dwgc_property, dez, 2);
                        culturename = "修改人材机汇总单价";
                    }
                    if (strColBanding == "Sjfl")
                    {
                        if (dez.Sjfl.ToString(CultureInfo.InvariantCulture) == blankText) return;
                        GcDataArrange.UpdateOneDezcYgzdj(gongChengViewModel.xmProject_Data, gongChengViewModel.Dwgc_property, dez, 3);
                        culturename = "修改人材机汇总单价";
                    }

                    // Price edits go into cmdRcjHz, not cmd, and it is filled after
                    // UpdateOneDezcYgzdj has already run.
                    cmdRcjHz.AddData(ObjType.Dezc, SelectedItem, false, null, Operate.Modify);

                    SelectedItem.Tzbz = "Z";
                    SelectedItem.Bh = SelectedItem.Bh.Replace("Z", "") + "Z";
                    // cmdRcjHz is passed along so the update from this row into the summary can be
                    // recorded in the same undo step.
                    GcDataArrange.UpdateRcjHzXxjFromDezc(gongChengViewModel.xmProject_Data, gongChengViewModel.Dwgc_property, dez, cmdRcjHz);

                    gongChengViewModel.Dwgc_property.dwgc_data.gDicIsCal = true;
                    // Recalculation covers this row's Ysid plus every Ysid that GetRcjRelateYsid
                    // returns, so rows that share the changed price are recomputed too.
                    List<int> change = new List<int>();
                    change.Add(dez.Ysid);
                    change.AddRange(gongChengViewModel.xmProject_Data.cal.GetRcjRelateYsid(gongChengViewModel.Dwgc_property));   // 获取换算修改的人材机关联的定额
                    gongChengViewModel.xmProject_Data.cal.CalDingEValue(gongChengViewModel.Dwgc_property.GcGuid, change);       // 计算

                    StrHasShow = StrHasShow.Replace("ChaRcjHzFromDezc", "");

                    // SaveNewState is called after all changes and before the command goes into
                    // the undo/redo list.
                    cmdRcjHz.SaveNewState();
                    gongChengViewModel.Dwgc_property.ur.InsertInUnDoRedo(cmdRcjHz, culturename, "", HuanSuan.HmAndJS);

                    SyncSubItemPrices(SelectedItem, gongChengViewModel.DivisionAuxView.vm.GetDezc.Where(o => o.RcjLbMx == 0).ToList());

                    RefreshGroupRow(dez);
                    // The grid is redrawn and the method returns, so the shared cmd save at the
                    // end is skipped for price edits.
                    DistributionView.dg_zhys.Invalidate();
                    return;
                // Other columns record nothing; the edit flag stays cleared.
                default:
                    return;
            }

            // 撤销用
            StrHasShow = StrHasShow.Replace("ChaRcjHzFromDezc", "");
            // cmd was given SelectedItem before the changes, and SaveNewState runs after them.
            // Only then is it inserted as one undo entry labelled by culturename.
            cmd.SaveNewState();
            gongChengViewModel.Dwgc_property.ur.InsertInUnDoRedo(cmd, culturename, "", HuanSuan.HmAndJS);
        }
    }
}
