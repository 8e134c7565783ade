/*
 * These tests build small .xlsx workbooks in the temp folder and read them back the way the import
 * dialogs do. ExcelHelperNpOI turns a named sheet, or every sheet, into DataTables.
 * ExcelSheetRows.FindHeaderRow then locates each table's header row, and the Read methods map the
 * rows below it into bill, material or price objects. For bill rows, GcDataArrange afterwards
 * links each row to its parent. Each test needs only the workbook it writes, so they share no
 * state.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.GcDatas;
using BeldeDor.WPF.ZaoJia.ViewModels;
using NPOI.XSSF.UserModel;
using Xunit;

namespace WpfProgram.Tests
{
    /// <summary>
    /// The Excel imports' reading, as their dialogs do it: the sheet through ExcelHelperNpOI, its rows through
    /// ExcelSheetRows.
    /// </summary>
    public class ExcelImportTests
    {
        /// <summary>
        /// A workbook with one sheet per array of rows; numeric text becomes a number cell, codes with a leading 0 stay text,
        /// and text that starts with "=" a formula, saved with its result as Excel saves it.
        /// </summary>
        private static string Workbook(params string[][][] sheets)
        {
            // A fresh GUID name gives each call its own file, so tests running side by side never
            // write over one another's workbook.
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xlsx");
            var book = new XSSFWorkbook();
            for (int s = 0; s < sheets.Length; s++)
            {
                // The sheet names "Sheet1", "Sheet2" and so on are the ones the tests later pass
                // to GetExcelToDataSet.
                var sheet = book.CreateSheet("Sheet" + (s + 1));
                for (int r = 0; r < sheets[s].Length; r++)
                {
                    // Row r of the array becomes sheet row r, so the sheet layout matches the
                    // array exactly, title rows included.
                    var row = sheet.CreateRow(r);
                    for (int c = 0; c < sheets[s][r].Length; c++)
                    {
                        // An empty string makes no cell at all, so the reader sees a missing cell
                        // rather than an empty text cell.
                        if (sheets[s][r][c] == "") continue;
                        // The "=" is dropped because NPOI takes the formula without it. Text such
                        // as "1-1" fails the number parse and stays text.
                        if (sheets[s][r][c].StartsWith("=")) row.CreateCell(c).SetCellFormula(sheets[s][r][c].Substring(1));
                        else if (!sheets[s][r][c].StartsWith("0") && double.TryParse(sheets[s][r][c], out double d)) row.CreateCell(c).SetCellValue(d);
                        else row.CreateCell(c).SetCellValue(sheets[s][r][c]);
                    }
                }
            }
            // Evaluating stores each formula's cached result in the file, which is what a reader
            // that takes the cached value sees. For example, "=F2*G2" is saved as 9000.
            XSSFFormulaEvaluator.EvaluateAllFormulaCells(book);
            using (var fs = File.Create(path)) book.Write(fs);
            return path;
        }

        [Fact]
        public void Bill_sheet_rows_become_sections_bills_and_quotas_in_the_chosen_range()
        {
            string path = Workbook(new[]
            {
                new[] { "分部分项工程和单价措施项目清单与计价表" },
                new[] { "工程名称：某住宅楼" },
                new[] { "序号", "项目编码", "项目名称", "项目特征描述", "计量单位", "工程量", "金额（元）", "" },
                new[] { "", "", "", "", "", "", "综合单价", "合价" },
                new[] { "", "", "土石方工程", "", "", "", "", "" },
                new[] { "1", "010101001001", "平整场地", "土壤类别：一类", "m2", "120.5", "3.2", "385.6" },
                new[] { "", "1-1", "人工平整场地", "", "100m2", "1.205", "320", "" },
                new[] { "2", "010101002001", "挖一般土方", "", "m3", "30", "25.5", "765" },
                new[] { "合计", "", "", "", "", "", "", "1150.6" },
            });
            DataTable table = ExcelHelperNpOI.GetExcelToDataSet(path, "Sheet1").Tables[0];
            int header = ExcelSheetRows.FindHeaderRow(table);

            // The rows run from the one after the header to the end of the table. The "合计" total
            // row yields no item, since only four come back.
            var rows = ExcelSheetRows.ReadZhys(table, header, header + 1, table.Rows.Count);
            GcDataArrange.ChuliParentAndChildren(rows.ToObservableCollection());

            Assert.Equal(2, header);
            // Each row is labelled by its code, or by its name when it has no code (the section).
            // This shows the order and the Fbcch value each row kind gets.
            Assert.Equal(new[] { "1|土石方工程", "5|010101001001", "0|1-1", "5|010101002001" }, rows.Select(h => h.Fbcch + "|" + (h.Bh == "" ? h.Mc : h.Bh)));
            ZaoJia_GC_Zhys section = rows[0], bill = rows[1], quota = rows[2];
            // Numeric cells come back as decimals, for example "120.5" as 120.5m and "3.2" as
            // 3.2m.
            Assert.Equal(new object[] { "平整场地", "土壤类别：一类", "m2", 120.5m, 3.2m }, new object[] { bill.Mc, bill.Qdtz, bill.Dw, bill.Yssl, bill.Zhdj });
            // After ChuliParentAndChildren, the bill hangs under the section and the quota under
            // the bill. The second bill goes back under the section, not under the first bill.
            Assert.Same(section, bill.Parent);
            Assert.Same(bill, quota.Parent);
            Assert.Same(section, rows[3].Parent);
            Assert.True(GcDataInitial.IsLittleQd(bill));
            // A shorter range gives fewer rows: ending at header + 4 (6 here) yields three rows
            // instead of the four of the full range.
            Assert.Equal(3, ExcelSheetRows.ReadZhys(table, header, header + 1, header + 4).Count);
        }

        [Fact]
        public void Material_sheets_fill_the_fields_of_each_material_list()
        {
            // The two sheets use different column layouts, one per material list type, and each is
            // read with its own target type.
            string path = Workbook(
                new[]
                {
                    new[] { "序号", "名称、规格、型号", "单位", "数量", "风险系数(%)", "基准单价(元)", "投标单价(元)", "发承包人确认单价(元)", "备注" },
                    new[] { "1", "钢筋 HRB400", "t", "12.5", "5", "4200", "4350", "", "主材" },
                },
                new[]
                {
                    new[] { "序号", "材料编码", "材料名称", "规格型号", "单位", "数量", "单价(元)", "合价(元)", "交货方式", "送达地点", "备注" },
                    new[] { "1", "C0001", "水泥", "P.O 42.5", "t", "20", "450", "9000", "汽运", "工地", "" },
                });
            DataTable contractor = ExcelHelperNpOI.GetExcelToDataSet(path, "Sheet1").Tables[0];
            DataTable employer = ExcelHelperNpOI.GetExcelToDataSet(path, "Sheet2").Tables[0];

            // Single also checks that exactly one data row is read below the header. The empty
            // 发承包人确认单价 cell does not stop the row.
            ZaoJia_GC_Cetzb cbr = ExcelSheetRows.ReadMaterials<ZaoJia_GC_Cetzb>(contractor, ExcelSheetRows.FindHeaderRow(contractor)).Single();
            ZaoJia_GC_Jgclb jgcl = ExcelSheetRows.ReadMaterials<ZaoJia_GC_Jgclb>(employer, ExcelSheetRows.FindHeaderRow(employer)).Single();

            // The percentage column keeps its figure as written: "5" becomes 5m.
            Assert.Equal(new object[] { "钢筋 HRB400", "t", 12.5m, 5m, 4200m, 4350m, "主材" }, new object[] { cbr.Mc, cbr.Dw, cbr.Sl, cbr.Fxxs, cbr.JzDj, cbr.TbDj, cbr.Bz });
            Assert.Equal(new object[] { "C0001", "水泥", "P.O 42.5", 20m, 450m, 9000m, "汽运", "工地" },
                new object[] { jgcl.Bh, jgcl.Mc, jgcl.Gg, jgcl.Sl, jgcl.Dj, jgcl.Hj, jgcl.DeliveryMode, jgcl.DeliveryPlace });
        }

        [Fact]
        public void Price_sheets_give_taxed_and_untaxed_prices_from_every_sheet()
        {
            // The second sheet names its columns differently and has no spec or untaxed-price
            // column.
            string path = Workbook(
                new[]
                {
                    new[] { "材料编码", "材料名称", "规格型号", "单位", "不含税价", "含税价" },
                    new[] { "C001", "水泥", "P.O42.5", "t", "400", "452" },
                },
                new[]
                {
                    new[] { "编码", "名称", "单位", "单价" },
                    new[] { "C002", "黄砂", "m3", "120" },
                });
            // Passing every sheet name yields one table per sheet, so each can be read with its
            // own header.
            DataSet ds = ExcelHelperNpOI.GetExcelToDataSetMax(path, ExcelHelperNpOI.GetExcelSheetsOfNpOI(path));

            var prices = ds.Tables.Cast<DataTable>().SelectMany(t => ExcelSheetRows.ReadPrices(t, ExcelSheetRows.FindHeaderRow(t))).ToList();

            // A field missing from a sheet comes back empty. The lone 单价 column of the second
            // sheet fills TaxPrice, so it reads 120 with no untaxed price.
            Assert.Equal(new[] { "C001|水泥|P.O42.5|t|452|400", "C002|黄砂||m3|120|" },
                prices.Select(h => string.Join("|", h.CLBM, h.CLMC, h.GGXH, h.Unit, h.TaxPrice, h.UnTaxPrice)));
        }

        [Fact]
        public void A_header_row_names_the_columns_and_is_not_read_again_as_a_row()
        {
            string path = Workbook(new[] { new[] { "编码", "名称", "单位", "单价" }, new[] { "C002", "黄砂", "m3", "120" } });
            DataTable table = ExcelHelperNpOI.GetExcelToDataSet(path, "Sheet1").Tables[0];

            // The first sheet row supplies the column names.
            Assert.Equal("名称", table.Columns[1].ColumnName);
            // The header row is not repeated among the data rows, so only 黄砂 remains.
            Assert.Equal(new[] { "黄砂" }, table.Rows.Cast<DataRow>().Select(r => r[1].ToString()));
        }

        [Fact]
        public void A_formula_cell_is_read_as_its_result()
        {
            // F2 and G2 are the 数量 and 单价 cells of the data row, so H2 evaluates to 20 × 450 =
            // 9000.
            string path = Workbook(new[]
            {
                new[] { "序号", "材料编码", "材料名称", "规格型号", "单位", "数量", "单价(元)", "合价(元)" },
                new[] { "1", "C0001", "水泥", "P.O 42.5", "t", "20", "450", "=F2*G2" },
            });
            DataTable table = ExcelHelperNpOI.GetExcelToDataSet(path, "Sheet1").Tables[0];

            Assert.Equal(9000m, ExcelSheetRows.ReadMaterials<ZaoJia_GC_Jgclb>(table, ExcelSheetRows.FindHeaderRow(table)).Single().Hj);
        }

        [Fact]
        public void An_empty_sheet_gives_no_rows_and_the_other_sheets_are_still_read()
        {
            // The second sheet is created with no rows at all.
            string path = Workbook(new[] { new[] { "编码", "名称", "单位", "单价" }, new[] { "C002", "黄砂", "m3", "120" } }, new string[0][]);
            DataSet ds = ExcelHelperNpOI.GetExcelToDataSetMax(path, ExcelHelperNpOI.GetExcelSheetsOfNpOI(path));

            var prices = ds.Tables.Cast<DataTable>().SelectMany(t => ExcelSheetRows.ReadPrices(t, ExcelSheetRows.FindHeaderRow(t))).ToList();

            // The empty sheet adds no prices, and the first sheet's one price still comes through.
            Assert.Equal(new[] { "C002|黄砂|120" }, prices.Select(h => string.Join("|", h.CLBM, h.CLMC, h.TaxPrice)));
        }
    }
}
