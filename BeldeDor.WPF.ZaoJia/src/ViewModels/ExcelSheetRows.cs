using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Views.Rcjhz;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    /// <summary>
    /// The rows of a sheet as the Excel imports take them (bills and quotas, special materials, information prices).
    /// The table comes from ExcelHelperNpOI or ImportExcelData; its header row names the columns (项目编码, 项目名称
    /// ...), and a field's column is the first header cell that holds one of the field's names. Row numbers count
    /// the table's rows from 1, as its grid shows them; header row 0 means the table's column names.
    /// </summary>
    public static class ExcelSheetRows
    {
        /// <summary>
        /// The first row with a 名称 and a 单位 column (a form's 工程名称 line above it has no 单位), or 0 when none has
        /// (the reader made the header the column names).
        /// </summary>
        public static int FindHeaderRow(DataTable table)
        {
            for (int r = 0; r < table.Rows.Count; r++)
            {
                string[] cells = table.Rows[r].ItemArray.Select(h => h.ToString()).ToArray();
                if (cells.Any(h => h.Contains("名称")) && cells.Any(h => h.Contains("单位"))) return r + 1;
            }
            return 0;
        }

        /// <summary>
        /// The cells of each row from start to end (after the header row) in the order of fields, where each field
        /// lists its names split by '|'. A column's title is its header cell with the cells under it down to the first
        /// row that has a name, so the lower half of a two-row header (金额 over 综合单价 and 合价) counts. A column
        /// taken by one field isn't given to a later one, so a field that names part of another's title (单价 in
        /// 基准单价) comes after it. Rows without a name are left out.
        /// </summary>
        public static List<string[]> Read(DataTable table, int headerRow, int start, int end, params string[] fields)
        {
            headerRow = Math.Max(0, Math.Min(headerRow, table.Rows.Count));
            string Cell(int r, int c) => table.Rows[r - 1][c].ToString().Trim();
            string[] heads = Enumerable.Range(0, table.Columns.Count).Select(c => headerRow == 0 ? table.Columns[c].ColumnName : Cell(headerRow, c)).ToArray();
            int nameCol = Array.FindIndex(heads, h => h.Contains("名称"));
            for (int r = headerRow + 1; headerRow > 0 && nameCol >= 0 && r <= table.Rows.Count && Cell(r, nameCol) == ""; r++)
            {
                for (int c = 0; c < heads.Length; c++) heads[c] += Cell(r, c);
            }
            int[] cols = Enumerable.Repeat(-1, fields.Length).ToArray();
            for (int f = 0; f < fields.Length; f++)
            {
                for (int c = 0; c < heads.Length && cols[f] < 0; c++)
                {
                    if (!cols.Contains(c) && fields[f].Split('|').Any(heads[c].Contains)) cols[f] = c;
                }
            }
            int name = Array.FindIndex(fields, h => h.Split('|').Contains("名称"));
            var rows = new List<string[]>();
            for (int r = Math.Max(start, headerRow + 1); r <= Math.Min(end, table.Rows.Count); r++)
            {
                string[] cells = cols.Select(c => c < 0 ? "" : Cell(r, c)).ToArray();
                if (cells[name] != "") rows.Add(cells);
            }
            return rows;
        }

        /// <summary>
        /// Bills and quotas: a row with a unit is a bill when its code starts with the nine digits of a bill code
        /// (Fbcch 5, Zmlb 清), else a quota (Fbcch 0); a row without a unit is a section (Fbcch 1). The levels make
        /// the tree that Dwgc_Data.ResetChildAndParent builds: sections hold bills, bills hold quotas.
        /// </summary>
        public static List<CostItem3> ReadZhys(DataTable table, int headerRow, int start, int end)
        {
            var list = new List<CostItem3>();
            foreach (string[] c in Read(table, headerRow, start, end, "序号", "编码|编号", "名称", "特征", "单位", "工程量|数量", "单价"))
            {
                var zhys = new CostItem3();
                zhys.Fbcch = c[4] == "" ? 1 : c[1].Length >= 9 && c[1].Take(9).All(char.IsDigit) ? 5 : 0;
                if (zhys.Fbcch == 5) zhys.Zmlb = "清";
                zhys.Xh = c[0];
                zhys.Bh = c[1];
                zhys.Zhmc = c[2];
                zhys.Mc = c[2];
                zhys.Qdtz = c[3];
                zhys.Dw = c[4];
                zhys.Cgdw = c[4];
                zhys.Yssl = c[5].StringToDecimal();
                zhys.Cysl = zhys.Yssl;
                zhys.Zhdj = c[6].StringToDecimal();
                zhys.Qdlb = 0;
                list.Add(zhys);
            }
            return list;
        }

        /// <summary>
        /// Special materials, in the fields of each list: employer-supplied (EmployerMaterialItem, with delivery
        /// mode and place) and provisional-price materials (GcZgjclRecord) take 单价 and 合价, contractor materials
        /// (ContractorMaterialItem) 基准单价, 投标单价 and 风险系数.
        /// </summary>
        public static List<T> ReadMaterials<T>(DataTable table, int headerRow) where T : new()
        {
            var list = new List<T>();
            foreach (string[] c in Read(table, headerRow, 1, table.Rows.Count, "序号", "编码|编号", "名称", "规格|型号", "单位", "数量",
                "基准单价", "投标单价", "风险系数", "单价", "合价|金额", "交货方式|供应方式", "送达地点", "备注"))
            {
                T item = new T();
                if (item is ContractorMaterialItem cbr)
                {
                    cbr.Xh = c[0]; cbr.Bh = c[1]; cbr.Mc = c[2]; cbr.Gg = c[3]; cbr.Dw = c[4]; cbr.Sl = c[5].StringToDecimal();
                    cbr.JzDj = c[6].StringToDecimal(); cbr.TbDj = c[7].StringToDecimal(); cbr.Fxxs = c[8].StringToDecimal(); cbr.Bz = c[13];
                }
                else if (item is MaterialPriceRecord cl)
                {
                    cl.Xh = c[0]; cl.Bh = c[1]; cl.Mc = c[2]; cl.Gg = c[3]; cl.Dw = c[4]; cl.Sl = c[5].StringToDecimal();
                    cl.Dj = c[9].StringToDecimal(); cl.Hj = c[10].StringToDecimal(); cl.DeliveryMode = c[11]; cl.DeliveryPlace = c[12]; cl.Bz = c[13];
                }
                list.Add(item);
            }
            return list;
        }

        /// <summary>
        /// Information prices, as the price rows of frmGetClxxj: 除税价 (or 不含税) is the untaxed price, 含税价 or 单价
        /// the taxed one. An empty price cell gives no price.
        /// </summary>
        public static List<CL_PriceModel> ReadPrices(DataTable table, int headerRow)
        {
            return Read(table, headerRow, 1, table.Rows.Count, "编码|编号", "名称", "规格|型号", "单位", "除税|不含税", "含税|单价|价格")
                .Select(c => new CL_PriceModel
                {
                    CLBM = c[0], CLMC = c[1], GGXH = c[2], Unit = c[3],
                    UnTaxPrice = c[4] == "" ? null : c[4].StringToDecimal(),
                    TaxPrice = c[5] == "" ? null : c[5].StringToDecimal()
                }).ToList();
        }
    }
}
