using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.GcDatas;
using BeldeDor.WPF.ZaoJia.Models.UndoRedos;
using BeldeDor.WPF.ZaoJia.Views;
using Microsoft.Win32;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    /// <summary>
    /// The view model of the bill/quota Excel import (接收Excel清单、定额). The chosen sheet shows in dgExcel; its rows
    /// after the header row TxtFind, from TxtStart to TxtEnd, become sections, bills and quotas
    /// (ExcelSheetRows.ReadZhys), which btnMaxOk shows in dgfbfx. Import hands them back in m_ListZhysRead with
    /// m_bolOk set; type 1 (receive into the unit project dwgc) also adds them to its 分部分项, type 2 (the
    /// control-price comparison, which hands in the workbook's path) leaves that to its caller. ChkOledb reads the
    /// workbook through OleDb instead of NPOI.
    /// </summary>
    public class frmJieShouExcelQDHDEViewModel
    {
        private readonly frmJieShouExcelQDHDE view;
        private readonly int intLx;
        private string strExcelPath;
        private DataTable table;

        public frmJieShouExcelQDHDEViewModel(frmJieShouExcelQDHDE view, int intLx, string strExcelPath)
        {
            this.view = view;
            this.intLx = intLx;
            this.strExcelPath = strExcelPath;
            view.btnSel.Click += SelFile;
            view.ChkOledb.Click += (s, e) => LoadFile();
            view.C1CombGzb.SelectionChanged += (s, e) => ReadSheet();
            view.btnMaxOk.Click += (s, e) => view.dgfbfx.ItemsSource = ReadRows();
            view.btnImport.Click += Import;
            if (strExcelPath != "") LoadFile();
        }

        private void SelFile(object sender, RoutedEventArgs e)
        {
            OpenFileDialog open = new OpenFileDialog { Filter = "Excel文件(*.xls;*.xlsx)|*.xls;*.xlsx", RestoreDirectory = true };
            if (open.ShowDialog() != true) return;
            strExcelPath = open.FileName;
            LoadFile();
        }

        /// <summary>
        /// Lists the workbook's sheets; choosing the first reads it.
        /// </summary>
        private void LoadFile()
        {
            view.txtPath.Text = strExcelPath;
            try
            {
                view.C1CombGzb.ItemsSource = view.ChkOledb.IsChecked == true ? ImportExcelData.GetExcelSheets(strExcelPath) : ExcelHelperNpOI.GetExcelSheetsOfNpOI(strExcelPath);
                view.C1CombGzb.SelectedIndex = 0;
            }
            catch (Exception ex)
            {
                MessageBox.Show("读取Excel文件出错：" + ex.Message, "提示", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        /// <summary>
        /// Shows the chosen sheet and sets the header row (the first that names a 名称 column) and the rows after it
        /// as the range.
        /// </summary>
        private void ReadSheet()
        {
            if (view.C1CombGzb.SelectedItem == null) return;
            string sheet = view.C1CombGzb.SelectedItem.ToString();
            try
            {
                DataSet ds = view.ChkOledb.IsChecked == true ? ImportExcelData.GetExcelData(strExcelPath, sheet) : ExcelHelperNpOI.GetExcelToDataSet(strExcelPath, sheet);
                if (ds == null) return;
                table = ds.Tables[0];
            }
            catch (Exception ex)
            {
                MessageBox.Show("读取Excel文件出错：" + ex.Message, "提示", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            view.dgExcel.ItemsSource = table.DefaultView;
            int header = ExcelSheetRows.FindHeaderRow(table);
            view.TxtFind.Text = header.ToString();
            view.TxtStart.Text = (header + 1).ToString();
            view.TxtEnd.Text = table.Rows.Count.ToString();
            view.dgfbfx.ItemsSource = ReadRows();
        }

        private List<CostItem3> ReadRows()
        {
            if (table == null) return new List<CostItem3>();
            return ExcelSheetRows.ReadZhys(table, Number(view.TxtFind), Number(view.TxtStart), Number(view.TxtEnd));
        }

        private static int Number(TextBox box)
        {
            int.TryParse(box.Text, out int n);
            return n;
        }

        private void Import(object sender, RoutedEventArgs e)
        {
            List<CostItem3> rows = ReadRows();
            if (rows.Count == 0)
            {
                MessageBox.Show("所选行中没有清单、定额！", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            if (intLx == 1) AddToDwgc(view.dwgc, rows);
            view.m_ListZhysRead = rows;
            view.m_bolOk = true;
            view.Close();
        }

        /// <summary>
        /// Appends the rows to the unit project's 分部分项 with new Ysids and links them into its tree; quotas take the
        /// default fee rule (Mrqf), as rows added elsewhere do. One undo step takes them out again.
        /// </summary>
        private static void AddToDwgc(ZaoJia_Property dwgc, List<CostItem3> rows)
        {
            CheckedList jjcx = dwgc.dwgc_data.gJjcx.gJjcxList.FirstOrDefault(h => h.Mrqf);
            foreach (CostItem3 zhys in rows)
            {
                dwgc.dwgc_data.Ysid++;
                zhys.Ysid = dwgc.dwgc_data.Ysid;
                if (zhys.Fbcch == 0) zhys.Qfid = jjcx == null ? 0 : jjcx.Qfid;
                dwgc.dwgc_data.gZhys.gDicFbfx.Add(zhys);
            }
            GcDataArrange.ChuliParentAndChildrenFbFx(dwgc);
            UndoRedoData undo = new UndoRedoData(rows.ToArray(), Operate.Add, dwgc, true, NeedCal.quanbu);
            undo.SaveNewState();
            dwgc.ur.InsertInUnDoRedo(undo, "接收Excel清单、定额");
            dwgc.dwgc_data.gDicIsCal = true;
        }
    }
}
