/*
 * Drives a dialog that renames item codes in bulk. The user types old and new code pairs into a
 * five-row grid, and on OK each matching item in three item collections of the current project
 * takes the new code. For items of kind A or D, related cost entries take the new code too. The
 * constructor wires the grid and buttons, OnLoaded seeds the rows and picks the scope option from
 * StrTiHuanFW, and OnOkClick does the rewriting, so StrTiHuanFW must be set before the window
 * loads.
 */
using BeldeDor.WPF.ZaoJia.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using BeldeDor.WPF.ZaoJia.Views;
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using System.Collections;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public class frmDingEBHTHViewModel : ModelBase
    {
        private frmDingEBHTH view;
        /// <summary>
        /// Holds Ysid values joined by commas. When it is empty, OnLoaded disables the
        /// limited-scope option.
        /// </summary>
        public string StrTiHuanFW;
        public frmDingEBHTHViewModel(frmDingEBHTH _debhth)
        {
            StrTiHuanFW = "";
            view = _debhth;
            view.dg_plhs.SetFgDefault(SelectionMode.CellRange);
            view.Loaded += new RoutedEventHandler(OnLoaded);
            view.btnExit.Click += new RoutedEventHandler(OnExitClick);
            view.btnOK.Click += new RoutedEventHandler(OnOkClick);
        }

        private void OnOkClick(object a, RoutedEventArgs b)
        {
            try
            {
                List<CostItem> ZongHe = new List<CostItem>();

                // Union merges the three collections and drops duplicates under default equality,
                // so an item held in more than one collection is renamed once.
                IEnumerable<CostItem3> lstAllZhys = view.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicFbfx.Union(view.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicDjCsxm).Union(view.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicZjCsxm);

                for (int i = 0; i < view.dg_plhs.Rows.Count; i++)
                {
                    // OnLoaded sets every cell to "", so ToString has a value to read. A row whose
                    // old or new cell is still empty is skipped.
                    if (view.dg_plhs[i, 0].ToString() != "" && view.dg_plhs[i, 1].ToString() != "")
                    {
                        if (view.OptZGGC.IsChecked == true)
                        {
                            // For example, the row "A1" to "B1" with the whole-project option
                            // renames every item whose Bh is "A1" and whose Fbcch is 0.
                            foreach (var itemzm in lstAllZhys.Where(h => h.Bh == view.dg_plhs[i, 0].ToString() && h.Fbcch == 0))
                            {
                                itemzm.Bh = view.dg_plhs[i, 1].ToString();
                                if (itemzm.Zmlb == "A" || itemzm.Zmlb == "D")
                                {
                                    // The filter matches cost entries on the old code from column
                                    // 0, because itemzm.Bh has already been overwritten. It takes
                                    // only entries with the same Ysid and no PbParent.
                                    foreach (var itemCost in view.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicDezc.Where(h => h.Ysid == itemzm.Ysid && h.PbParent == null && h.Bh == view.dg_plhs[i, 0].ToString()))
                                    {
                                        itemCost.Bh = itemzm.Bh;
                                        ZongHe.Add(itemCost);
                                    }
                                }
                            }
                        }
                        else
                        {
                            // StrTiHuanFW lists the ids of the scope separated by commas.
                            foreach (var itemzm in lstAllZhys.Where(h => h.Bh == view.dg_plhs[i, 0].ToString() && h.Fbcch == 0 && StrTiHuanFW.Split(',').Contains(h.Ysid.ToString())))
                            {
                                // In this branch the item's Ysid must also appear in the split
                                // StrTiHuanFW list. For example, "3,7" admits Ysid 3 and 7.
                                itemzm.Bh = view.dg_plhs[i, 1].ToString();
                                if (itemzm.Zmlb == "A" || itemzm.Zmlb == "D")
                                {
                                    foreach (var itemCost in view.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicDezc.Where(h => h.Ysid == itemzm.Ysid && h.PbParent == null && h.Bh == view.dg_plhs[i, 0].ToString()))
                                    {
                                        itemCost.Bh = itemzm.Bh;
                                        ZongHe.Add(itemCost);
                                    }
                                }
                            }
                        }
                    }
                }
                // The dialog closes only after every row is handled. If an exception occurs, its
                // message is shown, the dialog stays open, and renames already applied are kept.
                MessageBox.Show("编号替换完成！", "温馨提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                view.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "温馨提示", MessageBoxButton.OK, MessageBoxImage.Error);
            }
       }

        private void OnExitClick(object a, RoutedEventArgs b)
        {
            view.Close();
        }

        private void OnLoaded(object a, RoutedEventArgs b)
        {
            // Always adds exactly five rows, which caps a single run at five code pairs.
            Row b1 = new Row();
            view.dg_plhs.Rows.Add(b1);
            Row b2 = new Row();
            view.dg_plhs.Rows.Add(b2);
            Row b3 = new Row();
            view.dg_plhs.Rows.Add(b3);
            Row b4 = new Row();
            view.dg_plhs.Rows.Add(b4);
            Row b5 = new Row();
            view.dg_plhs.Rows.Add(b5);

            view.dg_plhs[0, 0] = "";
            view.dg_plhs[0, 1] = "";
            view.dg_plhs[1, 0] = "";
            view.dg_plhs[1, 1] = "";
            view.dg_plhs[2, 0] = "";
            view.dg_plhs[2, 1] = "";
            view.dg_plhs[3, 0] = "";
            view.dg_plhs[3, 1] = "";
            view.dg_plhs[4, 0] = "";
            view.dg_plhs[4, 1] = "";

            // With no scope given, whole-project replacement is the only choice. Otherwise the
            // limited scope is preselected.
            if (StrTiHuanFW == "")
            {
                view.OptXDFW.IsEnabled = false;
                view.OptZGGC.IsChecked = true;
            }
            else
                view.OptXDFW.IsChecked = true;

        }
    }
}
