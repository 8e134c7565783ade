/*
 * Handles the end of a cell edit in the dg_zhys C1FlexGrid, whose rows are bound to CostItem3
 * items. It takes the bound property name of the edited column, compares the new value with
 * blankText, and runs follow-up work for that column: syncing related fields, validating input,
 * asking the user to confirm, and recalculating through gongChengViewModel.xmProject_Data.cal.
 * Edits that equal blankText or fail validation return early, often after writing blankText back
 * to the property, and leave no undo entry. Edits that reach the end of the switch save the shared
 * cmd command's new state and push it into the unit's undo/redo list with a text label. The
 * handler is gated by IsNeedCallEdit and shares blankText, StrHasShow and cmd with other members
 * of the partial class.
 */
namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    using C1.WPF.FlexGrid;
    using Common.Extensions;
    using BeldeDor.WPF.ZaoJia.Common;
    using BeldeDor.WPF.ZaoJia.GcDatas;
    using BeldeDor.WPF.ZaoJia.Models;
    using BeldeDor.WPF.ZaoJia.Models.GcDatas;
    using BeldeDor.WPF.ZaoJia.Models.UndoRedos;
    using BeldeDor.WPF.ZaoJia.Views;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Globalization;
    using System.Linq;
    using System.Text;
    using System.Windows;
    using System.Windows.Controls;

    public partial class ucFenBuFxViewModel : ModelBase, IDisposable
    {
        /// <summary>
        /// Dispatches one finished grid edit by column, then records the edit for undo. blankText
        /// is treated as the value from before the edit: each case compares the new value with it,
        /// and several cases write it back on rejection.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void dg_zhys_CellEditEnded(object sender, CellEditEventArgs e)
        {
            // The undo label stays empty for cases that never assign one, such as KzjDj, and is
            // then recorded empty.
            string undorediosexplain = string.Empty;
            // IsNeedCallEdit works as a one-shot gate: when it is not set, the edit is cancelled
            // and nothing else runs.
            if (!IsNeedCallEdit)
            {
                e.Cancel = true;
                return;
            }
            // The flag is cleared before any other check, so a second end-edit event will be
            // cancelled unless other code sets the flag again.
            IsNeedCallEdit = false;

            C1FlexGrid Sender = sender as C1FlexGrid;
            // Row and column indexes outside the grid end the handler without cancelling the edit
            // and without recording undo.
            if (e.Row >= Sender.Rows.Count ||
                e.Row < 0)
            {
                return;
            }
            if (e.Column >= Sender.Columns.Count ||
                e.Column < 0)
            {
                return;
            }
            #region
            // Rows whose DataItem is not a CostItem3 are ignored.
            var pd = Sender.Rows[e.Row].DataItem as CostItem3;
            if (pd == null) return;
            // The switch keys on the bound property name, so its case labels must match CostItem3
            // property names exactly, including "_cgdw" and "cysl".
            var columnName = Sender.Columns[e.Column].BoundPropertyName;
            switch (columnName)
            {
                case "Xh":
                    // An unchanged value ends the handler here, so no undo entry is pushed for it.
                    // The same test opens every case below.
                    if (pd.Xh == blankText)
                    {
                        return;
                    }
                    undorediosexplain = "修改项号";
                    break;
                case "Bh":
                    if (pd.Bh == blankText)
                    {
                        return;
                    }
                    // The edited cell is repainted before ShuaXinYSS runs. ShuaXinYSS receives the
                    // grid's selected row rather than e.Row.
                    Sender.Invalidate(new CellRange(e.Row, e.Column));
                    // When ShuaXinYSS returns false, the old code is written back from blankText
                    // and the handler returns without recalculating or recording undo.
                    if (!this.ShuaXinYSS(pd.Bh, DistributionView.dg_zhys.Selection.Row, true, ""))
                    {
                        pd.Bh = Convert.ToString(blankText);
                        return;
                    }
                    // When Fbcch is 0 and Yssl is non-zero, ShanChuGLDE runs for the item's Ysid
                    // before UpdateGclByYsid reapplies the quantity under the new code.
                    if (pd.Fbcch == 0 && pd.Yssl != 0)
                    {
                        ShanChuGLDE(pd.Ysid);
                        UpdateGclByYsid(pd.Ysid, pd.Yssl, pd.Bh, true, false);
                    }
                    
                    // The gDicIsCal flag is set before CalDingEValue recalculates this item. The
                    // row is then resized, StrHasShow is cleared and the active tab is refreshed.
                    gongChengViewModel.Dwgc_property.dwgc_data.gDicIsCal = true;
                    gongChengViewModel.xmProject_Data.cal.CalDingEValue(gongChengViewModel.Dwgc_property.GcGuid, pd);
                    DistributionView.dg_zhys.AutoSizeRow(DistributionView.dg_zhys.Selection.Row);
                    StrHasShow = "";
                    RefreshActiveTab();
                    undorediosexplain = "修改定额编号";
                    break;
                case "Zhmc":
                    if (pd.Zhmc == blankText)
                    {
                        return;
                    }
                    string mc = string.Empty;
                    string qdtz = string.Empty;
                    // ModifyDistribution runs only when Zybj contains one lookup string and Zmlb
                    // equals another. It receives the new Zhmc.
                    if (pd.Zybj.IndexOf(StringTable.StringLookup.GetString(102154), StringComparison.Ordinal) >= 0 &&
                        pd.Zmlb == StringTable.StringLookup.GetString(78880))
                    {
                        ModifyDistribution(pd.Bh, pd.Zhmc);
                    }
                    // For items that IsLittleQd accepts, Zhmc is split into Mc and Qdtz. A missing
                    // name part shows one warning; the warning for a missing Qdtz part appears
                    // only when the name part is present. Other items copy Zhmc into Mc unchanged.
                    if (GcDataInitial.IsLittleQd(pd,false))
                    {
                        SplitNameAndSuffix(pd.Zhmc, ref mc, ref qdtz);
                        pd.Mc = mc;
                        pd.Qdtz = qdtz;

                        StrHasShow = StrHasShow.Replace(StringTable.StringLookup.GetString(92442), "");
                        RefreshActiveTab();
                        if (mc.Trim() == "")
                        {
                            MessageBox.Show(StringTable.StringLookup.GetString(122362), StringTable.StringLookup.GetString(13110),
                                               MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        }
                        else
                        {
                            if (qdtz.Trim() == "")
                            {
                                MessageBox.Show(StringTable.StringLookup.GetString(122442), StringTable.StringLookup.GetString(13110),
                                                   MessageBoxButton.OK, MessageBoxImage.Asterisk);
                            }
                        }
                    }
                    else
                    {
                        pd.Mc = pd.Zhmc;
                    }
                    // When Fbcch is 0 and Bh is blank, the user is asked to confirm. Otherwise
                    // AddDemcEntry receives the code, Zybj and the new name.
                    if (pd.Fbcch == 0)
                    {
                        if (pd.Bh.Trim() == "")
                        {

                            if (MessageBox.Show(StringTable.StringLookup.GetString(122518), StringTable.StringLookup.GetString(13110),
                                                  MessageBoxButton.YesNo, MessageBoxImage.Question) ==
                                  MessageBoxResult.Yes)
                            {
                                // Only when ShanChuDYJL_wgcl succeeds does the item become Fbcch
                                // 2. The parent/child layout is then rebuilt, the grid repainted
                                // and the item recalculated with CalFenBuValue.
                                if (gongChengViewModel.gcdataoperrate.ShanChuDYJL_wgcl(gongChengViewModel.Dwgc_property, pd, cmd))
                                {
                                    pd.Fbcch = 2;

                                    BeldeDor.WPF.ZaoJia.Models.GcDatas.GcDataArrange.ChuliParentAndChildrenFbFx(gongChengViewModel.Dwgc_property);

                                    DistributionView.dg_zhys.Invalidate();
                                    gongChengViewModel.Dwgc_property.dwgc_data.gDicIsCal = true;
                                    gongChengViewModel.xmProject_Data.cal.CalFenBuValue(gongChengViewModel.Dwgc_property.GcGuid, pd);
                                }
                            }
                        }
                        else
                        {
                            AddDemcEntry(pd.Bh, pd.Zybj, pd.Zhmc);
                        }
                    }
                    // Fbcch is tested again because the block above may have changed it to 2. An
                    // item converted there skips the deletion below.
                    if (pd.Fbcch == 0)
                    {
                        if (pd.Zmlb == StringTable.StringLookup.GetString(70732))
                        {
                            // The item is added to cmd as an Update before DeleteSelectedItem
                            // runs, so the command already holds it when state is saved at the end
                            // of the handler.
                            cmd.AddData(pd, Operate.Update);
                            DeleteSelectedItem(false);
                        }
                    }
                    DistributionView.dg_zhys.AutoSizeRow(DistributionView.dg_zhys.Selection.Row);
                    undorediosexplain = "修改子目名称";
                    break;
                case "Mc":
                    if (pd.Mc == blankText)
                    {
                        return;
                    }
                    var tmpMc = string.Empty;
                    var qdtz2 = string.Empty;
                    if (pd.Zybj.IndexOf(StringTable.StringLookup.GetString(102154), StringComparison.Ordinal) >= 0 &&
                        pd.Zmlb == StringTable.StringLookup.GetString(78880))
                    {
                        ModifyDistribution(pd.Bh, pd.Mc);
                    }
                    // Editing Mc mirrors the Zhmc case in the opposite direction. Items that
                    // IsLittleQd rejects copy Mc into Zhmc, while accepted items keep their own
                    // Zhmc.
                    if (!GcDataInitial.IsLittleQd(pd,false))
                    {
                        pd.Zhmc = pd.Mc;
                    }

                    // The steps below repeat the Zhmc case: confirm and convert when Bh is blank,
                    // otherwise AddDemcEntry with Zhmc. Fbcch is then re-tested for the Zmlb
                    // deletion.
                    if (pd.Fbcch == 0)
                    {
                        if (pd.Bh.Trim() == "")
                        {
                            if (MessageBox.Show(StringTable.StringLookup.GetString(122518), StringTable.StringLookup.GetString(13110),
                                                  MessageBoxButton.YesNo, MessageBoxImage.Question) ==
                                  MessageBoxResult.Yes)
                            {
                                if (gongChengViewModel.gcdataoperrate.ShanChuDYJL_wgcl(gongChengViewModel.Dwgc_property, pd, cmd))
                                {
                                    pd.Fbcch = 2;

                                    BeldeDor.WPF.ZaoJia.Models.GcDatas.GcDataArrange.ChuliParentAndChildrenFbFx(gongChengViewModel.Dwgc_property);

                                    DistributionView.dg_zhys.Invalidate();
                                    gongChengViewModel.Dwgc_property.dwgc_data.gDicIsCal = true;
                                    gongChengViewModel.xmProject_Data.cal.CalFenBuValue(gongChengViewModel.Dwgc_property.GcGuid, pd);
                                }
                            }
                        }
                        else
                        {
                            AddDemcEntry(pd.Bh, pd.Zybj, pd.Zhmc);
                        }
                    }

                    if (pd.Fbcch == 0)
                    {
                        if (pd.Zmlb == StringTable.StringLookup.GetString(70732))
                        {
                            cmd.AddData(pd, Operate.Update);
                            DeleteSelectedItem(false);
                        }
                    }
                    DistributionView.dg_zhys.AutoSizeRow(DistributionView.dg_zhys.Selection.Row);
                    undorediosexplain = "修改子目名称";
                    break;
                case "Dw":
                    if (pd.Dw == blankText)
                    {
                        return;
                    }
                    // Start from the defaults of Zhxs 1, Cgdw equal to Dw and Yssl equal to Cysl.
                    // The prefix checks below may then override them.
                    pd.Zhxs = 1;
                    pd.Cgdw = pd.Dw;
                    pd.Yssl = pd.Cysl;
                    // Each prefix check strips its prefix from Dw into Cgdw and divides Cysl by
                    // the matching factor. For example, with Cysl 250 and a matching 2-character
                    // prefix, Zhxs becomes 10 and Yssl becomes 25.
                    if (pd.Dw.Length >= 2 && pd.Dw.Substring(0, 2) == StringTable.StringLookup.GetString(52316))
                    {
                        pd.Cgdw = pd.Dw.Substring(2, pd.Dw.Length - 2);
                        pd.Zhxs = 10;
                        pd.Yssl = pd.Cysl / pd.Zhxs;
                    }
                    // The checks run in order of prefix length, and every match overwrites the
                    // results of earlier ones. When Dw matches both a shorter and a longer prefix,
                    // the longer prefix's factor wins.
                    if (pd.Dw.Length >= 3 && pd.Dw.Substring(0, 3) == StringTable.StringLookup.GetString(61438))
                    {
                        pd.Cgdw = pd.Dw.Substring(3, pd.Dw.Length - 3);
                        pd.Zhxs = 100;
                        pd.Yssl = pd.Cysl / pd.Zhxs;
                    }
                    if (pd.Dw.Length >= 4 && pd.Dw.Substring(0, 4) == StringTable.StringLookup.GetString(53670))
                    {
                        pd.Cgdw = pd.Dw.Substring(4, pd.Dw.Length - 4);
                        pd.Zhxs = 1000;
                        pd.Yssl = pd.Cysl / pd.Zhxs;
                    }
                    if (pd.Dw.Length >= 5 && pd.Dw.Substring(0, 5) == StringTable.StringLookup.GetString(70754))
                    {
                        pd.Cgdw = pd.Dw.Substring(5, pd.Dw.Length - 5);
                        pd.Zhxs = 10000;
                        pd.Yssl = pd.Cysl / pd.Zhxs;
                    }
                    if (pd.Fbcch == 0)
                    {
                        if (pd.Zmlb == StringTable.StringLookup.GetString(70732))
                        {
                            cmd.AddData(pd, Operate.Update);
                            DeleteSelectedItem(false);
                        }
                    }
                    undorediosexplain = "修改单位2";
                    // CalculateItemValue runs after the Zmlb deletion check and after the undo
                    // label is set.
                    CalculateItemValue(pd);
                    break;
                case "_cgdw":
                    if (pd.Cgdw == blankText)
                    {
                        return;
                    }
                    // Dw is rebuilt by prefixing the factor's text to Cgdw. For example, Zhxs 100
                    // with Cgdw "m" gives "100m", while Zhxs 1 leaves Cgdw unchanged.
                    pd.Dw = pd.Zhxs == 1 ? pd.Cgdw : pd.Zhxs + pd.Cgdw;
                    if (pd.Fbcch == 0)
                    {
                        if (pd.Zmlb == StringTable.StringLookup.GetString(70732))
                        {
                            cmd.AddData(pd, Operate.Update);
                            DeleteSelectedItem(false);
                        }
                    }
                    undorediosexplain = "修改子目单位";
                    break;
                case "cysl":
                    // Numeric columns are formatted with the invariant culture before the
                    // comparison, so the test does not depend on the user's decimal separator.
                    if (pd.Cysl.ToString(CultureInfo.InvariantCulture) == blankText)
                    {
                        return;
                    }
                    // Quantity edits are delegated to ApplyCellEdit. A false result ends the
                    // handler without recording undo.
                    if (!ApplyCellEdit(pd, columnName, e.Row))
                    {
                        return;
                    }
                    undorediosexplain = "修改产量工程量";
                    break;
                case "Yssl":
                    if (pd.Yssl.ToString(CultureInfo.InvariantCulture) == blankText)
                    {
                        return;
                    }
                    if (!ApplyCellEdit(pd, columnName, e.Row))
                    {
                        return;
                    }
                    undorediosexplain = "修改预算工程量";
                    break;
                case "Gcljss":
                    if (pd.Gcljss == blankText)
                    {
                        return;
                    }
                    if (!ApplyCellEdit(pd, columnName, e.Row))
                    {
                        return;
                    }
                    undorediosexplain = "修改参考工程量";
                    break;
                case "Zhdj":
                    if (pd.Zhdj.ToString(CultureInfo.InvariantCulture) == blankText)
                    {
                        return;
                    }
                    // Items with Fbcch above 0 branch on their children: at least one child with
                    // Zhxh "3", or no children at all. Other items with children skip straight to
                    // recalculation.
                    if (pd.Fbcch > 0)
                    {
                        if (pd.Children.Any(pve => pve.Zhxh == "3"))
                        {
                            // blankText is parsed as the old price. Only a positive old price
                            // triggers the offer to spread the new price through the frmZhHDJFT
                            // dialog.
                            if (MathExtension.StringToDecimal(blankText) > decimal.Zero)
                            {
                                if (MessageBox.Show(StringTable.StringLookup.GetString(122676), StringTable.StringLookup.GetString(13110),
                                                   MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                                {
                                    frmZhHDJFT dic = new frmZhHDJFT();
                                    dic.Owner = DistributionView.gongchengView.vm.main;
                                    dic.ShowDialog();
                                    // When the dialog is not confirmed, the old price is restored
                                    // and the edit is cancelled. When it is confirmed,
                                    // ChangeUnitPrice receives the old and new prices, the chosen
                                    // m_intLx and the dialog's m_ListSet flags.
                                    if (!dic.m_bolOk)
                                    {
                                        pd.Zhdj = MathExtension.StringToDecimal(blankText);
                                        e.Cancel = true;
                                        return;
                                    }
                                    List<bool> inParam = new List<bool>();
                                    int intLx = dic.m_intLx;
                                    inParam.AddRange(dic.m_ListSet);
                                    this.ChangeUnitPrice(pd, MathExtension.StringToDecimal(blankText), pd.Zhdj,
                                                                intLx, inParam);

                                }
                            }
                            else
                            {
                                // The three-way prompt handles the change as follows. Yes inserts
                                // an entry below the row through AddTruncatedQdEntry, No runs
                                // InsertJdde_Click and returns without recording undo, and Cancel
                                // falls through to recalculation.
                                MessageBoxResult result = MessageBox.Show(StringTable.StringLookup.GetString(122712), StringTable.StringLookup.GetString(13110),
                                                   MessageBoxButton.YesNoCancel, MessageBoxImage.Question);
                                if (result == MessageBoxResult.Yes)
                                {
                                    AddTruncatedQdEntry(e.Row + 1, pd.Mc, pd.Dw, pd.Yssl, pd.Zhdj);
                                }
                                if (result == MessageBoxResult.No)
                                {
                                    InsertJdde_Click();
                                    return;
                                }
                            }
                                                 
                        }
                        else if (pd.Children.Count == 0)
                        {
                            // Jsgs is cleared before the check. The prompt appears only when Dw
                            // lacks a lookup string and no item from GetAncestorItems has an empty
                            // Jsgs with Zhxh "3". The short-circuit means neither case shows a
                            // message box.
                            List<CostItem3> childIsEntityQds = GetAncestorItems(pd);
                            pd.Jsgs = "";
                            if (!pd.Dw.Contains(StringTable.StringLookup.GetString(79278)) &&
                                !childIsEntityQds.Any(pr => string.IsNullOrEmpty(pr.Jsgs) && pr.Zhxh == "3") &&
                                MessageBox.Show(StringTable.StringLookup.GetString(122824), StringTable.StringLookup.GetString(13110),
                                        MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                            {
                                AddTruncatedQdEntry(e.Row + 1, pd.Zhmc, pd.Dw, pd.Yssl, pd.Zhdj);
                            }
                            else
                            {
                                // Without an inserted entry, the total is computed directly and
                                // rounded to 2 decimals. For example, Yssl 2.5 × Zhdj 10.333 =
                                // 25.8325, which becomes 25.83. UpdateJsgsText runs afterwards.
                                pd.Zhhj = BeldeDor.WPF.ZaoJia.Common.Extensions.MathExtension.Round(pd.Yssl * pd.Zhdj, 2);
                                UpdateJsgsText(pd);
                            }
                        }
                    }
                    else if (pd.Fbcch == 0 && pd.Zmlb == StringTable.StringLookup.GetString(70732))
                    {

                        // For an item with Fbcch 0 and the matching Zmlb, the item is added to cmd
                        // first. The price is then copied into Fcjj and both DeZc fields are
                        // zeroed, before a notice when gDicRcjHz holds the same Ysid and before
                        // the deletion.
                        cmd.AddData(pd, Operate.Update);

                        pd.Fcjj = pd.Zhdj;
                        pd.DeZcDj = decimal.Zero;
                        pd.DeZcHj = decimal.Zero;
                        if (gongChengViewModel.Dwgc_property.dwgc_data.gGchz.gDicRcjHz.FirstOrDefault(rcj => rcj.Ysid == pd.Ysid) != null)
                        {
                            MessageBox.Show(StringTable.StringLookup.GetString(122866),
                                            StringTable.StringLookup.GetString(13110), MessageBoxButton.OK,
                                            MessageBoxImage.Asterisk);
                        }
                        DeleteSelectedItem(false);
                    }
                    else
                    {
                        // Any other item, including one with Fbcch 0 and another Zmlb, gets a
                        // message, has its old price restored and records no undo.
                        MessageBox.Show(StringTable.StringLookup.GetString(122936), StringTable.StringLookup.GetString(13110),
                                            MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        pd.Zhdj = MathExtension.StringToDecimal(blankText);
                        return;
                    }
                    // The recalculation routine is chosen in order: CalDingEValue for Fbcch 0,
                    // CalQingDanValue for items IsLittleQd accepts, and CalFenBuValue for other
                    // items with Fbcch above 0.
                    if (pd.Fbcch == 0)
                    {
                        gongChengViewModel.xmProject_Data.cal.CalDingEValue(gongChengViewModel.Dwgc_property.GcGuid, pd);
                    }
                    else if (GcDataInitial.IsLittleQd(pd,false))
                    {
                        gongChengViewModel.xmProject_Data.cal.CalQingDanValue(gongChengViewModel.Dwgc_property.GcGuid, pd);
                    }
                    else if (pd.Fbcch > 0)
                    {
                        gongChengViewModel.xmProject_Data.cal.CalFenBuValue(gongChengViewModel.Dwgc_property.GcGuid, pd);
                    }
                    gongChengViewModel.Dwgc_property.dwgc_data.gDicIsCal = true;
                    undorediosexplain = "修改单价";
                    break;
                case "DeZcDj":
                    if (pd.DeZcDj.ToString(CultureInfo.InvariantCulture) == blankText)
                    {
                        return;
                    }
                    // ApplyPriceDirect receives the new unit price. Recalculation then follows the
                    // same Fbcch / IsLittleQd order as the Zhdj case, and StrHasShow is cleared
                    // before the tab refresh.
                    ApplyPriceDirect(pd.DeZcDj);
                    if (pd.Fbcch == 0)
                    {
                        gongChengViewModel.xmProject_Data.cal.CalDingEValue(gongChengViewModel.Dwgc_property.GcGuid, pd);
                    }
                    else if (GcDataInitial.IsLittleQd(pd,false))
                    {
                        gongChengViewModel.xmProject_Data.cal.CalQingDanValue(gongChengViewModel.Dwgc_property.GcGuid, pd);
                    }
                    else if (pd.Fbcch > 0)
                    {
                        gongChengViewModel.xmProject_Data.cal.CalFenBuValue(gongChengViewModel.Dwgc_property.GcGuid, pd);
                    }
                    gongChengViewModel.Dwgc_property.dwgc_data.gDicIsCal = true;
                    StrHasShow = "";
                    RefreshActiveTab();
                    undorediosexplain = "修改单人材机主材单价";
                    break;
                case "DeZcHj":
                    if (pd.DeZcHj.ToString(CultureInfo.InvariantCulture) == blankText)
                    {
                        return;
                    }
                    // ApplyPriceToRows receives the new total. The same recalculation order and
                    // tab refresh follow.
                    ApplyPriceToRows(pd.DeZcHj);
                    if (pd.Fbcch == 0)
                    {
                        gongChengViewModel.xmProject_Data.cal.CalDingEValue(gongChengViewModel.Dwgc_property.GcGuid, pd);
                    }
                    else if (GcDataInitial.IsLittleQd(pd,false))
                    {
                        gongChengViewModel.xmProject_Data.cal.CalQingDanValue(gongChengViewModel.Dwgc_property.GcGuid, pd);
                    }
                    else if (pd.Fbcch > 0)
                    {
                        gongChengViewModel.xmProject_Data.cal.CalFenBuValue(gongChengViewModel.Dwgc_property.GcGuid, pd);
                    }
                    gongChengViewModel.Dwgc_property.dwgc_data.gDicIsCal = true;
                    StrHasShow = "";
                    RefreshActiveTab();
                    undorediosexplain = "修改单人材机主材合价";
                    break;
                case "KzjDj":
                    if (pd.KzjDj.ToString(CultureInfo.InvariantCulture) == blankText)
                    {
                        return;
                    }
                    // KzjDj only recalculates the item and sets no undo label, but still reaches
                    // the undo push.
                    CalculateItemValue(pd);
                    break;
                case "Jsgs":
                    if (pd.Jsgs == blankText)
                    {
                        return;
                    }
                    // The old formula is saved before blankText takes the new formula, so either
                    // rejection below can put the old formula back.
                    string previousJsgs = blankText;
                    blankText = pd.Jsgs;
                    // The formula is checked twice. The first test rejects any character that is
                    // not alphanumeric, an operator or a parenthesis. The second rejects anything
                    // other than digits, + - * / and parentheses. Both send the user back to the
                    // previous formula.
                    if (HardwareInfo.HasRegStrReplace(pd.Jsgs, "([^a-zA-Z0-9\\+\\-\\*/\\(\\)])"))
                    {
                        MessageBox.Show(StringTable.StringLookup.GetString(53944), StringTable.StringLookup.GetString(13110),
                                            MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        pd.Jsgs = previousJsgs;
                        return;
                    }
                    if (HardwareInfo.HasRegStrReplace(pd.Jsgs, "([^0-9\\+\\-\\*/\\(\\)])"))
                    {
                        MessageBox.Show("公式中发现未定义的参数,请重新输入！", StringTable.StringLookup.GetString(13110),
                                            MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        pd.Jsgs = previousJsgs;
                        return;
                    }
                    
                    // WarnUnitQuantityMismatch runs only after the formula passes both checks. The
                    // item is then recalculated with CalDingEValue.
                    WarnUnitQuantityMismatch(pd);
                    gongChengViewModel.xmProject_Data.cal.CalDingEValue(gongChengViewModel.Dwgc_property.GcGuid, pd);
                    gongChengViewModel.Dwgc_property.dwgc_data.gDicIsCal = true;
                    undorediosexplain = "修改计算公式";
                    break;
                case "Bz":
                    if (pd.Bz == blankText)
                    {
                        return;
                    }
                    gongChengViewModel.Dwgc_property.dwgc_data.gDicIsCal = true;
                    undorediosexplain = "修改备注";
                    break;
                case "Code":
                    if (pd.Code == blankText)
                    {
                        return;
                    }
                    //判断输入的清单编码是否重复
                    if (string.IsNullOrWhiteSpace(pd.Code))
                    {
                        if (!ReferencesCode(blankText))
                        {
                            pd.Code = blankText;
                            MessageBox.Show(StringTable.StringLookup.GetString(123354), StringTable.StringLookup.GetString(13110), MessageBoxButton.OK, MessageBoxImage.Asterisk);
                            return;
                        }
                    }
                    // Siblings are items in ListZhys with the same Parent, Fbcch 2 and Xmlb R40.
                    // They are the set searched for duplicate codes and passed on for formula
                    // updates.
                    var updatedeitem = (from zhitem in ListZhys
                                        where zhitem.Parent == pd.Parent && zhitem.Fbcch == 2 && zhitem.Xmlb == ObjBase.ToString(ObjRs.R40)
                                        select zhitem).ToList();
                    // A non-blank code that another sibling already uses is rejected, and the old
                    // code is restored.
                    if (!string.IsNullOrWhiteSpace(pd.Code) && updatedeitem.Any(pr => pr != pd && pr.Code == pd.Code))
                    {

                        pd.Code = blankText;
                        MessageBox.Show(StringTable.StringLookup.GetString(123388), StringTable.StringLookup.GetString(13110), MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        return;
                    }
                        
                    // A rename, where both the old and the new code are non-empty, is passed to
                    // ReplaceCodeInFormulas. It receives the siblings and every ListZhys item that
                    // matches ContainsSearchKey.
                    if (!string.IsNullOrEmpty(blankText) &&
                        !string.IsNullOrEmpty(pd.Code))
                    {
                        var updatedei = ListZhys.Where(ContainsSearchKey).ToList();
                        ReplaceCodeInFormulas(pd, blankText, pd.Code, updatedeitem, updatedei);

                    }
                    gongChengViewModel.xmProject_Data.cal.CalDingEValue(gongChengViewModel.Dwgc_property.GcGuid, pd);
                    gongChengViewModel.Dwgc_property.dwgc_data.gDicIsCal = true;
                    undorediosexplain = "编辑条目";
                    break;
                case "Xmlb":
                    if (pd.Xmlb == blankText)
                    {
                        return;
                    }
                    // While any item in ListZhys has Xmlb R41, category edits are refused and the
                    // old value is restored.
                    if (ListZhys.Any(pvx => pvx.Xmlb == ObjBase.ToString(ObjRs.R41)))
                    {
                        MessageBox.Show(StringTable.StringLookup.GetString(123438), StringTable.StringLookup.GetString(13110), MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        pd.Xmlb = Convert.ToString(blankText);
                        return;
                    }
                    // When the new category matches one lookup string and a code exists, the
                    // separator string plus the code is appended to the first Sr47 item's Jsgs,
                    // unless it is already there. That item is added to cmd as a Modify before its
                    // Jsgs changes.
                    if (pd.Xmlb == StringTable.StringLookup.GetString(15304) && !string.IsNullOrEmpty(pd.Code))
                    {
                        var updatedei = gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(pr => pr.Xmlb == ObjBase.ToString(ObjSr.Sr47));
                        if (updatedei != null)
                        {
                            if (!updatedei.Jsgs.Contains(StringTable.StringLookup.GetString(18464) + pd.Code))
                            {
                                cmd.AddData(updatedei, Operate.Modify, false, NeedCal.Undefined);
                                updatedei.Jsgs += StringTable.StringLookup.GetString(18464) + pd.Code;
                                gongChengViewModel.xmProject_Data.cal.CalDingEValue(gongChengViewModel.Dwgc_property.GcGuid, pd);
                            }
                        }
                        
                    }
                    // For the other lookup category, ReplaceCodeInFormulas runs across all R40
                    // items and all Sr47 items. Its arguments are this item's code and a lookup
                    // string.
                    if (pd.Xmlb == StringTable.StringLookup.GetString(58962) && !string.IsNullOrEmpty(pd.Code))
                    {
                        var updatedeitem1 = (from zhitem in ListZhys
                                            where zhitem.Xmlb == ObjBase.ToString(ObjRs.R40)
                                            select zhitem).ToList();
                        ReplaceCodeInFormulas(pd, pd.Code, StringTable.StringLookup.GetString(15304), updatedeitem1, gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicFbfx.Where(pr => pr.Xmlb == ObjBase.ToString(ObjSr.Sr47)).ToList());
                        gongChengViewModel.xmProject_Data.cal.CalDingEValue(gongChengViewModel.Dwgc_property.GcGuid, pd);
                    }
                    gongChengViewModel.Dwgc_property.dwgc_data.gDicIsCal = true;
                    undorediosexplain = "修改备注";
                    break;
                default:
                    // The default branch handles only the column whose bound name equals a lookup
                    // string. Any other column ends the handler with no undo entry.
                    if (columnName != StringTable.StringLookup.GetString(122026))
                    {
                        return;
                    }
                    if (pd.Qfid.ToString() == blankText)
                    {
                        return;
                    }
                    // UpdateQfid applies the new Qfid. StrHasShow is cleared and the active tab
                    // refreshed, and the undo label comes from the string table.
                    UpdateQfid(pd, pd.Qfid);
                    StrHasShow = "";
                    RefreshActiveTab();
                    undorediosexplain = StringTable.StringLookup.GetString(123046);
                    break;
            }
#endregion
            // Only edits that reach this point are recorded: cmd's new state is saved first and
            // then inserted into the unit's undo/redo list under the chosen label.
            cmd.SaveNewState();
            gongChengViewModel.Dwgc_property.ur.InsertInUnDoRedo(cmd, undorediosexplain);

        }
    }
}
