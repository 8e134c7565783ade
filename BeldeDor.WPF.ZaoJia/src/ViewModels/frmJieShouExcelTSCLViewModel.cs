using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.UndoRedos;
using BeldeDor.WPF.ZaoJia.Views;
using C1.WPF.FlexGrid;
using Microsoft.Win32;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    /// <summary>
    /// The view model of the special material Excel import (接收Excel特殊材料), which the material pickers open for
    /// their unit project (dwgc). The chosen sheet shows in dgExcel; its context menu reads the sheet's rows after the
    /// header row (ExcelSheetRows.ReadMaterials) as employer-supplied materials (dg_jgcl), provisional-price
    /// materials (dg_zgjcl) or contractor materials (dg_cbrcl). Import puts each list so read into the unit project
    /// in place of its own, in one undo step.
    /// </summary>
    public class frmJieShouExcelTSCLViewModel
    {
        private readonly frmJieShouExcelTSCL view;
        private string strExcelPath;
        private DataTable table;
        private List<EmployerMaterialItem> jgcl;
        private List<GcZgjclRecord> zgjcl;
        private List<ContractorMaterialItem> cbrcl;

        public frmJieShouExcelTSCLViewModel(frmJieShouExcelTSCL view)
        {
            this.view = view;
            view.btnSel.Click += SelFile;
            view.C1CombGzb.SelectionChanged += (s, e) => ReadSheet();
            AddMenu("读入发包人提供材料", view.dg_jgcl, () => jgcl = ExcelSheetRows.ReadMaterials<EmployerMaterialItem>(table, ExcelSheetRows.FindHeaderRow(table)));
            AddMenu("读入暂估价材料", view.dg_zgjcl, () => zgjcl = ExcelSheetRows.ReadMaterials<GcZgjclRecord>(table, ExcelSheetRows.FindHeaderRow(table)));
            AddMenu("读入承包人主要材料", view.dg_cbrcl, () => cbrcl = ExcelSheetRows.ReadMaterials<ContractorMaterialItem>(table, ExcelSheetRows.FindHeaderRow(table)));
            view.btnImport.Click += Import;
        }

        /// <summary>
        /// A context-menu item of dgExcel that reads the shown sheet into grid and shows grid's tab.
        /// </summary>
        private void AddMenu(string header, C1FlexGrid grid, Func<IEnumerable> read)
        {
            MenuItem item = new MenuItem { Header = header };
            item.Click += (s, e) =>
            {
                if (table == null) return;
                grid.ItemsSource = read();
                view.TabExcel.SelectedItem = grid.Parent;
            };
            view.contextexcel.Items.Add(item);
        }

        private void SelFile(object sender, RoutedEventArgs e)
        {
            OpenFileDialog open = new OpenFileDialog { Filter = "Excel文件(*.xls;*.xlsx)|*.xls;*.xlsx", RestoreDirectory = true };
            if (open.ShowDialog() != true) return;
            strExcelPath = open.FileName;
            view.txtPath.Text = strExcelPath;
            try
            {
                view.C1CombGzb.ItemsSource = ExcelHelperNpOI.GetExcelSheetsOfNpOI(strExcelPath);
                view.C1CombGzb.SelectedIndex = 0;
            }
            catch (Exception ex)
            {
                MessageBox.Show("读取Excel文件出错：" + ex.Message, "提示", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        private void ReadSheet()
        {
            if (view.C1CombGzb.SelectedItem == null) return;
            try
            {
                table = ExcelHelperNpOI.GetExcelToDataSet(strExcelPath, view.C1CombGzb.SelectedItem.ToString()).Tables[0];
            }
            catch (Exception ex)
            {
                MessageBox.Show("读取Excel文件出错：" + ex.Message, "提示", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            view.dgExcel.ItemsSource = table.DefaultView;
            view.TabExcel.SelectedIndex = 0;
        }

        private void Import(object sender, RoutedEventArgs e)
        {
            Data_Gchz gchz = view.dwgc.dwgc_data.gGchz;
            UndoRedoData undo = new UndoRedoData();
            if (!(Replace(gchz.gDicJgcl, jgcl, undo) | Replace(gchz.gDicZgjcl, zgjcl, undo) | Replace(gchz.gCetzb, cbrcl, undo)))
            {
                MessageBox.Show("请先在表格的右键菜单中读入材料！", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            undo.SaveNewState();
            view.dwgc.ur.InsertInUnDoRedo(undo, "接收Excel特殊材料", "", HuanSuan.jisuan);
            view.dwgc.dwgc_data.gDicIsCal = true;
            view.Close();
        }

        /// <summary>
        /// Puts the rows read in place of the list's own; false when none were read for it.
        /// </summary>
        private static bool Replace<T>(ObservableCollection<T> list, List<T> rows, UndoRedoData undo)
        {
            if (rows == null) return false;
            undo.AddData(list.ToArray(), Operate.Del, true, NeedCal.quanbu);
            list.Clear();
            rows.ForEach(list.Add);
            undo.AddData(rows.ToArray(), Operate.Add, true, NeedCal.quanbu);
            return true;
        }
    }
}
