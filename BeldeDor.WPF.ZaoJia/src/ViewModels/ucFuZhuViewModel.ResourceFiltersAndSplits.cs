/*
 * Partial view-model logic for an auxiliary panel with two grids: the resource grid dg_djzc, whose
 * rows carry CostItem objects, and the list-item grid dg_qdtz. It filters resource rows by
 * category, reacts to selection and right clicks, and keeps the side buttons in step with the
 * selected row. The edits that change data (toggling IsChaiFen and applying a coefficient) all
 * follow one order on DistributionViewModel. The order is: build an UndoRedoData, add each item to
 * it before changing it, tag the parent row with "v", set gDicIsCal and call CalDingEValue. Then
 * it saves the new state into the undo stack, clears StrHasShow, calls XianShiGJCL and reselects
 * the row. Most commands act only when AuxiliaryView.viewKind is 1 and otherwise do nothing.
 */
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Views;
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Models.UndoRedos;
using C1.WPF.Excel;
using BeldeDor.WPF.ZaoJia.Models.GcDatas;
using BeldeDor.WPF.ZaoJia.Models.DbDatas;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Common;


namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public partial class ucFuZhuViewModel : ModelBase, IDisposable
    {
        /// <summary>
        /// Opens frmCaiLiaoMCGL modally, owned by the panel's window so it stays above it. This
        /// happens only when a row is selected, its RcjLb is 2, its RcjID is not -10 and ListClmc
        /// has entries; otherwise an information box is shown.
        /// </summary>
        public void CaiLiaoMCGL()
        {
            if (AuxiliaryView.GongliaojiView.dg_djzc == null)
                return;

            int introw = AuxiliaryView.GongliaojiView.dg_djzc.Selection.Row;
            // A negative row index means there is no current selection, so there is nothing to act
            // on.
            if (introw < 0)
                return;

            // The `as` cast gives null for any row whose DataItem is not a CostItem, and such rows
            // are ignored.
            CostItem curdezc = (AuxiliaryView.GongliaojiView.dg_djzc.Rows[introw].DataItem as CostItem);
            if (curdezc == null)
                return;

            // RcjID -10 marks a row that this file keeps out of every edit: copy, delete, split
            // toggling and the coefficient groups all skip it.
            if (curdezc.RcjLb != 2 || curdezc.RcjID == -10 || ListClmc.Count == 0)
            {
                MessageBox.Show(BeldeDor.WPF.ZaoJia.Language.MultiLanguage.GetString("tips.CLMC"), BeldeDor.WPF.ZaoJia.Language.MultiLanguage.GetString("message.title.info"), MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            var frmclmcgl = new frmCaiLiaoMCGL(this, ConstructionViewModel.Dwgc_property);
            frmclmcgl.Owner = Window.GetWindow(AuxiliaryView);
            frmclmcgl.ShowDialog();
     
        }

        /// <summary>
        /// Each radio button block runs on its own. radall shows every row, and radrg, radcl and
        /// radjx show only rows with RcjLb 1, 2 and 3. For example, with radcl checked, a row with
        /// RcjLb 2 is shown and one with RcjLb 1 is hidden. If no button is checked, row visibility
        /// stays as it was.
        /// </summary>
        public void FilterRowsByType()
        {
            //all全部已显示
            if (AuxiliaryView.GongliaojiView.radall.IsChecked == true)
            {
                for(int i = 0; i < AuxiliaryView.GongliaojiView.dg_djzc.Rows.Count; i++)
                {
                    AuxiliaryView.GongliaojiView.dg_djzc.Rows[i].Visible = true;
                }
            }

            if (AuxiliaryView.GongliaojiView.radrg.IsChecked == true)
            {
                for (int i = 0; i < AuxiliaryView.GongliaojiView.dg_djzc.Rows.Count; i++)
                {
                    // Every row's DataItem must be a CostItem here, because item.RcjLb is read
                    // without a null check.
                    var item = AuxiliaryView.GongliaojiView.dg_djzc.Rows[i].DataItem as CostItem;
                    if (item.RcjLb == 1)
                    {
                        AuxiliaryView.GongliaojiView.dg_djzc.Rows[i].Visible = true;
                    }
                    else
                    {
                        AuxiliaryView.GongliaojiView.dg_djzc.Rows[i].Visible = false;
                    }
                }
            }

            if (AuxiliaryView.GongliaojiView.radcl.IsChecked == true)
            {
                for (int i = 0; i < AuxiliaryView.GongliaojiView.dg_djzc.Rows.Count; i++)
                {
                    var item = AuxiliaryView.GongliaojiView.dg_djzc.Rows[i].DataItem as CostItem;
                    if (item.RcjLb == 2)
                    {
                        AuxiliaryView.GongliaojiView.dg_djzc.Rows[i].Visible = true;
                    }
                    else
                    {
                        AuxiliaryView.GongliaojiView.dg_djzc.Rows[i].Visible = false;
                    }
                }
            }

            if (AuxiliaryView.GongliaojiView.radjx.IsChecked == true)
            {
                for (int i = 0; i < AuxiliaryView.GongliaojiView.dg_djzc.Rows.Count; i++)
                {
                    var item = AuxiliaryView.GongliaojiView.dg_djzc.Rows[i].DataItem as CostItem;
                    if (item.RcjLb == 3)
                    {
                        AuxiliaryView.GongliaojiView.dg_djzc.Rows[i].Visible = true;
                    }
                    else
                    {
                        AuxiliaryView.GongliaojiView.dg_djzc.Rows[i].Visible = false;
                    }
                }
            }



            // Runs after any of the branches, so the grouping is folded back to level 1 whichever
            // filter was applied.
            AuxiliaryView.GongliaojiView.dg_djzc.CollapseGroupsToLevel(1);
        }

        /// <summary>
        /// 设置工料机的选行
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void OnSelectionChanged(object sender, CellRangeEventArgs e)
        {

            // dezcCurrent remembers the last item handled, so repeated events for the same item do
            // nothing. It is updated before the null check, so a null selection resets it and
            // picking the same item again is processed.
            if (SelectedItem == dezcCurrent) return;
            dezcCurrent = SelectedItem;
            if (SelectedItem == null)
                return;

            // The selection is forwarded before the -10 and row checks, so DistributionViewModel
            // also sees marker rows and negative-row events.
            if (AuxiliaryView.viewKind == 1)
            {
                DistributionViewModel.dg_djzc_SelectionChanged(sender, e);
            }

            if (SelectedItem.RcjID == -10)
                return;

            if (e.Row < 0)
                return;
            
            C1FlexGrid dg_djzc = sender as C1FlexGrid;
            // Fits the height of the newly selected row to its content.
            dg_djzc.AutoSizeRow( e.Row);
           
        }

        //右键选择


        void OnGridMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            (sender as C1FlexGrid).FinishEditing();
             // With more than one row selected, a right click keeps the existing multi-selection
             // instead of moving it to the row under the pointer.
             if (AuxiliaryView.GongliaojiView.dg_djzc.SelectedItems.Count > 1)
                return;
                       
            e.MouseRightSelectRow((C1FlexGrid)AuxiliaryView.GongliaojiView.dg_djzc);

            UpdateButtonStates();//用于控制右侧按钮状态
          
        }

        //右侧按钮按用工料机选择状态
        void UpdateButtonStates()
        {
            // Paste depends only on the copy buffer GlobalZaoJia.g_CopyDataDezc.CopyDezc, so it is
            // set even when no row is selected.
            if (GlobalZaoJia.g_CopyDataDezc.CopyDezc.Count == 0)
            {
                AuxiliaryView.GongliaojiView.btnPaste.IsEnabled = false;
            }
            else
            {
                 AuxiliaryView.GongliaojiView.btnPaste.IsEnabled = true;
            }


            // With no selected item, the copy, delete and split buttons keep whatever state they
            // last had.
            if (SelectedItem != null)
            {
                if (SelectedItem.RcjID == -10)
                {
                    AuxiliaryView.GongliaojiView.btnCopy.IsEnabled = false;
                    AuxiliaryView.GongliaojiView.btnDelete.IsEnabled = false;
                }
                else
                {
                    AuxiliaryView.GongliaojiView.btnCopy.IsEnabled = true;
                    AuxiliaryView.GongliaojiView.btnDelete.IsEnabled = true;
                }

                // This is the same test that btnChangeChaifen uses before toggling, so the two
                // must change together. For example, PbLb 3 enables the button, while RcjLb 3 with
                // IsFu true and PbLb 0 disables it.
                if ((SelectedItem.PbLb == 1 || SelectedItem.PbLb == 3) || (SelectedItem.RcjLb == 3 && !SelectedItem.IsFu) )
                {
                    AuxiliaryView.GongliaojiView.btnChangeCF.IsEnabled = true;
                }
                else
                {
                    AuxiliaryView.GongliaojiView.btnChangeCF.IsEnabled = false;
                }
            }
        }


        //单个改拆分
        public void btnChangeChaifen()
        {
            // Toggles IsChaiFen on the selected resource row. This is done only in viewKind 1 and
            // only for rows that pass the split test.
            if (SelectedItem == null)
                return;
            if (SelectedItem.RcjID == -10)
                return;

           
            if (AuxiliaryView.viewKind == 1)
            {
                //控制是否可以拆分
                if ((SelectedItem.PbLb == 1 || SelectedItem.PbLb == 3) || (SelectedItem.RcjLb == 3 && !SelectedItem.IsFu))
                {
                    // The selected row is put into the undo record before any field changes, so
                    // undo restores its old Mc and IsChaiFen.
                    DistributionViewModel.cmd = new UndoRedoData(SelectedItem, Operate.modify);

                    int rw = AuxiliaryView.GongliaojiView.dg_djzc.Selection.Row;

                    // Every "@" is removed first, and when splitting is switched off on a PbLb 1
                    // row one "@" is appended again. For example, "X@" with IsChaiFen true becomes
                    // "X@" with IsChaiFen false, and "X" with IsChaiFen false becomes "X" with
                    // IsChaiFen true.
                    SelectedItem.Mc = SelectedItem.Mc.Replace("@", "");

                    if (SelectedItem.IsChaiFen)
                    {
                        if (SelectedItem.PbLb == 1)
                            SelectedItem.Mc = SelectedItem.Mc + "@";
                        SelectedItem.IsChaiFen = false;
                    }
                    else
                    {
                        SelectedItem.IsChaiFen = true;
                    }
                    // Called after the flag and name change, so the project-level data is rebuilt
                    // from the item's new state.
                    GcDataArrange.TZRcjHzFromDezc(ConstructionViewModel.xmProject_Data, ConstructionViewModel.Dwgc_property, SelectedItem);

                    if (DistributionViewModel.cmd != null)
                    {
                        // The parent row is added before its Tzbz and Bh change below, so those
                        // edits are covered by the same undo step.
                        DistributionViewModel.cmd.AddData(DistributionViewModel.SelectedItem, Operate.modify);
                    }

                    DistributionViewModel.SelectedItem.Tzbz = "v";
                    // All "v" characters are removed and then one is appended, so repeating the
                    // edit never stacks marks. For example, "010101001v" stays "010101001v" and
                    // "0101v01" becomes "010101v".
                    DistributionViewModel.SelectedItem.Bh = DistributionViewModel.SelectedItem.Bh.Replace("v", "") + "v";

                    //费用计算
                    ConstructionViewModel.Dwgc_property.dwgc_data.gDicIsCal = true;
                    // gDicIsCal is set first, and then the parent row's value is recalculated with
                    // the new resource data.
                    GlobalZaoJia.gActiveXm.cal.CalDingEValue(ConstructionViewModel.Dwgc_property.GcGuid, DistributionViewModel.SelectedItem);


                    // The new state is saved only after every change and the recalculation, then
                    // pushed as one undo step with a localized label.
                    DistributionViewModel.cmd.SaveNewState();
                    ConstructionViewModel.Dwgc_property.ur.InsertInUnDoRedo(DistributionViewModel.cmd, BeldeDor.WPF.ZaoJia.Language.MultiLanguage.GetString("menu.FenBuFXMXGrid.AfterChaifen"));

                    DistributionViewModel.StrHasShow = ""; //增加此代码使底部能正常刷新
                    DistributionViewModel.XianShiGJCL();

                    // The previous row is selected again at the Mc column after the refresh above.
                    AuxiliaryView.GongliaojiView.dg_djzc.Select(rw, AuxiliaryView.GongliaojiView.dg_djzc.Columns["Mc"].Index);
                }
            }
          
        }

        /// <summary>
        /// Applies the coefficient typed in txtxs to the rows chosen by the cmdxstz combo box text.
        /// Empty text does nothing. The method works only in viewKind 1, with a parent row whose
        /// Fbcch is 0.
        /// </summary>
        public void ApplyCoefficientAdjust()
        {

            if (AuxiliaryView.GongliaojiView.txtxs.Text.Trim() == "")
                return;

            int rw = AuxiliaryView.GongliaojiView.dg_djzc.Selection.Row;

            if (AuxiliaryView.viewKind == 1)//项目模式
            {
                if (DistributionViewModel.SelectedItem == null)
                    return;

                if (DistributionViewModel.SelectedItem.Fbcch != 0)
                    return;


                DistributionViewModel.cmd = new UndoRedoData();
                decimal dcmxs = AuxiliaryView.GongliaojiView.txtxs.Text.Trim().StringToDecimal();

                // For every scope, a parent with Zmlb "J" multiplies Sl, while any other parent
                // overwrites XiShu. For example, Sl 2 with 1.5 becomes 3, and a second apply gives
                // 4.5, whereas XiShu is simply 1.5 after each apply.
                switch (AuxiliaryView.GongliaojiView.cmdxstz.Text)
                {
                    case "本条条目":
                        // Returning here leaves the new cmd unsaved, and the parent row is neither
                        // marked nor recalculated.
                        if (SelectedItem == null)
                            return;

                        if (DistributionViewModel.cmd != null)
                        {
                            DistributionViewModel.cmd.AddData(SelectedItem, Operate.modify);
                        }

                        if (DistributionViewModel.SelectedItem.Zmlb == "J")
                        {
                            SelectedItem.Sl = SelectedItem.Sl * dcmxs;
                        }
                        else
                        {
                            SelectedItem.XiShu = dcmxs;
                        }

                        break;
                    case "现有主材":
                        // These branches differ only in the Cllx value matched ("主材", "设备" or
                        // "暂定"). Each takes rows with RcjLb 2 from GetDezc and skips RcjID -10
                        // rows.
                        var zbdata1 = GetDezc.Where((x) => x.RcjID != -10 && x.RcjLb == 2 && x.Cllx == "主材").ToList();

                        if (DistributionViewModel.cmd != null)
                        {
                            DistributionViewModel.cmd.AddData(zbdata1.ToArray(), Operate.modify, true);
                        }

                        if (DistributionViewModel.SelectedItem.Zmlb == "J")
                        {
                            zbdata1.ForEach((y) =>
                            {
                                y.Sl = y.Sl * dcmxs;
                            });
                        }
                        else
                        {
                            zbdata1.ForEach((y) =>
                            {
                                y.XiShu = dcmxs;
                            });
                        }
                        break;
                    case "现有设备":
                        var zbdata2 = GetDezc.Where((x) => x.RcjID != -10 && x.RcjLb == 2 && x.Cllx == "设备").ToList();

                        if (DistributionViewModel.cmd != null)
                        {
                            DistributionViewModel.cmd.AddData(zbdata2.ToArray(), Operate.modify, true);
                        }


                        if (DistributionViewModel.SelectedItem.Zmlb == "J")
                        {
                            zbdata2.ForEach((y) =>
                            {
                                y.Sl = y.Sl * dcmxs;
                            });
                        }
                        else
                        {
                            zbdata2.ForEach((y) =>
                            {
                                y.XiShu = dcmxs;
                            });
                        }
                        break;
                    case "现有暂定":
                        var zbdata3 = GetDezc.Where((x) => x.RcjID != -10 && x.RcjLb == 2 && x.Cllx == "暂定").ToList();

                        if (DistributionViewModel.cmd != null)
                        {
                            DistributionViewModel.cmd.AddData(zbdata3.ToArray(), Operate.modify, true);
                        }

                        if (DistributionViewModel.SelectedItem.Zmlb == "J")
                        {
                            zbdata3.ForEach((y) =>
                            {
                                y.Sl = y.Sl * dcmxs;
                            });
                        }
                        else
                        {
                            zbdata3.ForEach((y) =>
                            {
                                y.XiShu = dcmxs;
                            });
                        }

                        break;
                    default:
                        // Matches the combo text against a lookup string and then takes every
                        // RcjLb 2 row regardless of Cllx. Any other text changes no resource row,
                        // but the parent is still marked and recalculated below.
                        if (AuxiliaryView.GongliaojiView.cmdxstz.Text == StringTable.StringLookup.GetString(134906))
                        {
                            var zbdata4 = GetDezc.Where((x) => x.RcjID != -10 && x.RcjLb == 2).ToList();

                            if (DistributionViewModel.cmd != null)
                            {
                                DistributionViewModel.cmd.AddData(zbdata4.ToArray(), Operate.modify, true);
                            }

                            if (DistributionViewModel.SelectedItem.Zmlb == "J")
                            {
                                zbdata4.ForEach((y) =>
                                {
                                    y.Sl = y.Sl * dcmxs;
                                });
                            }
                            else
                            {
                                zbdata4.ForEach((y) =>
                                {
                                    y.XiShu = dcmxs;
                                });
                            }
                        }
                        break;
                }


                // Runs after every scope, including one that matched no rows.
                if (DistributionViewModel.cmd != null)
                {
                    DistributionViewModel.cmd.AddData(DistributionViewModel.SelectedItem, Operate.modify);
                }

                DistributionViewModel.SelectedItem.Tzbz = "v";
                DistributionViewModel.SelectedItem.Bh = DistributionViewModel.SelectedItem.Bh.Replace("v", "") + "v";

                //费用计算
                ConstructionViewModel.Dwgc_property.dwgc_data.gDicIsCal = true;
                GlobalZaoJia.gActiveXm.cal.CalDingEValue(ConstructionViewModel.Dwgc_property.GcGuid, DistributionViewModel.SelectedItem);

                DistributionViewModel.cmd.SaveNewState();
                ConstructionViewModel.Dwgc_property.ur.InsertInUnDoRedo(DistributionViewModel.cmd, BeldeDor.WPF.ZaoJia.Language.MultiLanguage.GetString("menu.FenBuFXMXGrid.AfterXiushu"));

                DistributionViewModel.StrHasShow = ""; //增加此代码使底部能正常刷新
                DistributionViewModel.XianShiGJCL();

                // The row selected before the edit is selected again at the Mc column.
                AuxiliaryView.GongliaojiView.dg_djzc.Select(rw, AuxiliaryView.GongliaojiView.dg_djzc.Columns["Mc"].Index);
            }

        }


        /// <summary>
        /// This and the following menu handlers only forward to the DistributionViewModel method
        /// named in their body, and only in viewKind 1.
        /// </summary>
        public void MenuClearMaterialName()
        {
            if (AuxiliaryView.viewKind == 1)//项目模式
            {
                DistributionViewModel.MenuSetNameFromZhmc();
            }
       
        }

        public void MenuSetMaterialName()
        {
            if (AuxiliaryView.viewKind == 1)//项目模式
            {
                DistributionViewModel.MenuSetZhmcFromSelected();
            }
        }

        public void mun_QdName_Click()
        {
            if (AuxiliaryView.viewKind == 1)//项目模式
            {

                DistributionViewModel.mun_QdName_Click();

            }
        
        }

        public void mun_QdNameQuZC_Click()
        {
            if (AuxiliaryView.viewKind == 1)//项目模式
            {
                DistributionViewModel.mun_QdNameQuZC_Click();
            }
        }

        public void mun_FBHSClick()
        {
            if (AuxiliaryView.viewKind == 1)//项目模式
            {
                DistributionViewModel.FBHSClick();
            }
        }

        public void mun_LockRcjClick()
        {
            if (AuxiliaryView.viewKind == 1)//项目模式
            {
                DistributionViewModel.LockRcjDj();
            }
        }

        //拆分列隐藏或是显示
        public void HideOrShowCol()
        {
            // The cf column's visibility decides the toggle: all three columns are hidden together
            // or shown together.
            if (AuxiliaryView.GongliaojiView.dg_djzc.Columns["cf"].Visible == true)
            {
                AuxiliaryView.GongliaojiView.dg_djzc.Columns["Jine"].Visible = false;
                AuxiliaryView.GongliaojiView.dg_djzc.Columns["Jinej"].Visible = false;
                AuxiliaryView.GongliaojiView.dg_djzc.Columns["cf"].Visible = false;
            }
            else
            {
                AuxiliaryView.GongliaojiView.dg_djzc.Columns["Jine"].Visible = true;
                AuxiliaryView.GongliaojiView.dg_djzc.Columns["Jinej"].Visible = true;
                AuxiliaryView.GongliaojiView.dg_djzc.Columns["cf"].Visible = true;
            }

            // Reads the calculation-method setting of the first entry in gGcList, so that list
            // must not be empty. Jine is shown again for the 清单计价 value and Jinej for any other
            // value, so one amount column stays visible after a hide. For example, with cf visible
            // and that setting, the result is only Jine visible.
            if (AuxiliaryView.gongchengView.vm.xmProject_Data.gGcList[0].GetValue("CommonData", "Config") == ((int)EnumJSFF.清单计价).ToString())
            {
                AuxiliaryView.GongliaojiView.dg_djzc.Columns["Jine"].Visible = true;
            }
            else
            {
                AuxiliaryView.GongliaojiView.dg_djzc.Columns["Jinej"].Visible = true;
            }

        }

        public void dg_qdtz_SelectionChanged(object sender, CellRangeEventArgs e)
        {
           
            // Uses the grid's current Selection.Row rather than e.Row, both for sizing and for
            // loading the list.
            C1FlexGrid dg_qdtz = sender as C1FlexGrid;

            if (dg_qdtz.Selection.Row < 0) return;

            dg_qdtz.AutoSizeRow(dg_qdtz.Selection.Row);

            XianShiQdtzmsList(dg_qdtz.Selection.Row);

        }

        //显示列表
        public void XianShiQdtzmsList(int introw)
        {

            if (introw < 0)
                return;
           
            // The list is cleared first, so a row that is not a ListItemEntry, a missing parent
            // row or a viewKind other than 1 leaves it empty.
            AuxiliaryView.vm.ListXmtzms.Clear();
            var curzbqdtz = ((AuxiliaryView.QingdanTzView.dg_qdtz.Rows[introw].DataItem) as ListItemEntry);

            if (curzbqdtz == null) return;
            if (AuxiliaryView.viewKind == 1)
            {
                if (DistributionViewModel.SelectedItem == null) return;

                // The query takes the menu type, the value of Bh.Left(9) on the parent row and the
                // entry's Xmtz. Each result becomes "Bm:Xmmc", such as "01:A" for Bm "01" and Xmmc
                // "A". A new collection replaces ListXmtzms instead of filling the cleared one.
                AuxiliaryView.vm.ListXmtzms = DbEntrance.getInstance().GetXmtzms<ZaoJia_Qd_Xmtzms>(GlobalZaoJia.MenuType 
                    , DistributionViewModel.SelectedItem.Bh.Left(9),curzbqdtz.Xmtz).Select(x => x.Bm + ":" + x.Xmmc).ToObservableCollection();
            }
           
        }

     
    }
}
