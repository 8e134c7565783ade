using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Views;
using BeldeDor.WPF.ZaoJia.Views.Rcjhz;
using FennoRia.ViewModels;
using Microsoft.Win32;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    /// <summary>
    /// The view model of the information price Excel import (接收Excel信息价), frmGetClxxj's step over a workbook's
    /// rows instead of the web's: the price rows of every sheet (ExcelSheetRows.ReadPrices) show in dgExcel,
    /// btn_Zdsb matches them to the materials in dg_cl by the checked code, name and unit (frmGetClxxjViewModel.MatchXxj),
    /// and btnImport saves the matched prices as frmGetClxxj's OK does (frmGetClxxjViewModel.SaveXxj).
    /// </summary>
    public class frmJieShExcelXXJViewModel
    {
        private readonly frmJieShExcelXXJ view;
        private readonly XmProject_Data xmpro;
        private List<CL_PriceModel> prices = new List<CL_PriceModel>();

        /// <summary>
        /// 材料: type 1 the unit project's priced materials, as frmGetClxxj lists them, other types the list handed in.
        /// </summary>
        public ObservableCollection<StrcutRcjHz> ListCl { get; }

        public frmJieShExcelXXJViewModel(frmJieShExcelXXJ view)
        {
            this.view = view;
            xmpro = view.m_xmpro ?? view.gongchengView.vm.xmProject_Data;
            IEnumerable<RcjRecord> rcj = view.m_intLx == 1
                ? GcDataInitial.RcjhzListSort(view.gongchengView.vm.Dwgc_property.dwgc_data.gGchz.gDicRcjHz.Where(fz => fz.RcjLb == 2 && fz.Sl != 0 && fz.IsZg == false && fz.IsJg == false).ToList(), 2)
                : (view.ListCl ?? new List<StrcutRcjHz>()).Select(h => h.RcjHz);
            ListCl = rcj.Select(h => new StrcutRcjHz { RcjHz = h, IsSel = false, ClXxj = 0m }).ToObservableCollection();
            view.dg_cl.ItemsSource = ListCl;
            view.btnSel.Click += SelFile;
            view.btn_Zdsb.Click += Match;
            view.btnImport.Click += Save;
        }

        private void SelFile(object sender, RoutedEventArgs e)
        {
            OpenFileDialog open = new OpenFileDialog { Filter = "Excel文件(*.xls;*.xlsx)|*.xls;*.xlsx", RestoreDirectory = true };
            if (open.ShowDialog() != true) return;
            view.txt_Path.Text = open.FileName;
            try
            {
                DataSet ds = ExcelHelperNpOI.GetExcelToDataSetMax(open.FileName, ExcelHelperNpOI.GetExcelSheetsOfNpOI(open.FileName));
                prices = ds.Tables.Cast<DataTable>().SelectMany(t => ExcelSheetRows.ReadPrices(t, ExcelSheetRows.FindHeaderRow(t))).ToList();
            }
            catch (Exception ex)
            {
                MessageBox.Show("读取Excel文件出错：" + ex.Message, "提示", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
            view.dgExcel.ItemsSource = prices;
        }

        private void Match(object sender, RoutedEventArgs e)
        {
            bool bh = view.chk_bh.IsChecked == true, mc = view.chk_mc.IsChecked == true, dw = view.chk_dw.IsChecked == true;
            if (!bh && !mc && !dw)
            {
                MessageBox.Show("请至少选择一个条件进行匹配!", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            frmGetClxxjViewModel.MatchXxj(prices, ListCl, bh, mc, dw, xmpro.gGcList[0].GetValue("计税方式", "1"), xmpro);
            view.dg_cl.Invalidate();
        }

        private void Save(object sender, RoutedEventArgs e)
        {
            List<StrcutRcjHz> listMx = ListCl.Where(h => h.IsSel).ToList();
            if (listMx.Count == 0)
            {
                MessageBox.Show("请先选择相对应的材料!", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            frmGetClxxjViewModel.SaveXxj(listMx, view.m_intLx, view.gongchengView, xmpro, view.m_dwgc);
            MessageBox.Show("保存单位工程基价信息完成!", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
            view.Close();
        }
    }
}
