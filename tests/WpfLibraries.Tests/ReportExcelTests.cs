using System;
using System.Collections.Generic;
using System.IO;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using Xunit;

namespace WpfLibraries.Tests
{
    /// <summary>The report's Excel export: its part files merged into one workbook, then the sheets tidied.</summary>
    public class ReportExcelTests : IDisposable
    {
        /// <summary>
        /// Each test object has its own temp folder, and Dispose deletes it with everything in it.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

        public ReportExcelTests()
        {
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        private string Book(string name, string sheet, params string[][] rows)
        {
            var book = new XSSFWorkbook();
            ISheet s = book.CreateSheet(sheet);
            for (int r = 0; r < rows.Length; r++)
            {
                IRow row = s.CreateRow(r);
                for (int c = 0; c < rows[r].Length; c++)
                    row.CreateCell(c).SetCellValue(rows[r][c]);
            }
            string file = Path.Combine(dir, name);
            using (FileStream fs = File.Create(file))
                book.Write(fs);
            return file;
        }

        private static IWorkbook Open(string file)
        {
            // The workbook is read from memory, so the file is not held open.
            using (var stream = new MemoryStream(File.ReadAllBytes(file)))
                return WorkbookFactory.Create(stream);
        }

        private static string Text(ISheet sheet, int row, int col)
        {
            ICell cell = sheet.GetRow(row)?.GetCell(col);
            // A missing row or cell reads as "".
            return cell == null ? "" : cell.ToString();
        }

        [Fact]
        public void MergesThePartFilesIntoTheFirst()
        {
            string first = Book("1.xlsx", "封面", new[] { "工程名称" });
            string second = Book("2.xlsx", "汇总表", new[] { "合计", "100" });

            // The merge is written into the first file, and its path is returned.
            Assert.Equal(first, ImportExcelData.ExcelsMerge(new List<string> { first, second }));

            IWorkbook merged = Open(first);
            Assert.Equal(2, merged.NumberOfSheets);
            Assert.Equal("100", Text(merged.GetSheet("汇总表"), 0, 1));
        }

        [Fact]
        public void TidiesTheSheetsOfTheReportsItKnows()
        {
            string file = Book("report.xlsx", "分部分项",
                new[] { "分部分项工程量清单", "#导出时间#" },
                new[] { "序号", "名称" },
                new[] { "1", "土方开挖" },
                new[] { "", "" },
                new[] { "2", "砖砌体" },
                new[] { "#直接采集#", "" });
            // HeadNum 2 makes rows 0-1 repeat on each printed page.
            var report = new ReportExcelInfo { HeadNum = 2, IsByxj = true, ListSheetName = { "分部分项" } };

            ImportExcelData.ResetExcelSet(file, new List<ReportExcelInfo> { report }, true, false);

            ISheet sheet = Open(file).GetSheet("分部分项");
            // The #导出时间# marker leaves the cell and turns up in the page header.
            Assert.Equal("", Text(sheet, 0, 1));
            Assert.Equal(0, sheet.RepeatingRows.FirstRow);
            Assert.Equal(1, sheet.RepeatingRows.LastRow);
            Assert.Contains("导出时间", sheet.Header.Right);
            // The empty row and the cleared 直接采集 row are gone, the header rows stay.
            Assert.Equal(3, sheet.LastRowNum);
            Assert.Equal("土方开挖", Text(sheet, 2, 1));
            // 砖砌体 moves up from row 4 to row 3.
            Assert.Equal("砖砌体", Text(sheet, 3, 1));
        }

        [Fact]
        public void LeavesAnXlsFileAlone()
        {
            string file = Path.Combine(dir, "report.xls");
            // These bytes are no workbook. Unchanged bytes show that an .xls file is neither
            // opened nor rewritten.
            File.WriteAllBytes(file, new byte[] { 1, 2, 3 });

            ImportExcelData.ResetExcelSet(file, new List<ReportExcelInfo>(), true, true);

            Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(file));
        }
    }
}
