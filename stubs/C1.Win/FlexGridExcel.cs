// Stand-in for the ComponentOne WinForms grid (C1.Win.C1FlexGrid), a library that can't be had here.
// Saving a grid as an Excel workbook, handed on to NPOI: .xlsx with FileFlags.OpenXml, else .xls.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.SS.Util;
using NPOI.XSSF.UserModel;

namespace C1.Win.C1FlexGrid
{
    public partial class C1FlexGridBase
    {
        /// <summary>Saves the grid in the format (only Excel is asked for).</summary>
        public void SaveGrid(string fileName, FileFormatEnum format, FileFlags flags) { SaveExcel(fileName, flags); }

        /// <summary>Writes the cells (shown text with AsDisplayed, else numbers as numbers) and the merged ranges.</summary>
        public void SaveExcel(string fileName, FileFlags flags)
        {
            IWorkbook book = (flags & FileFlags.OpenXml) != 0 ? new XSSFWorkbook() : new HSSFWorkbook();
            ISheet sheet = book.CreateSheet("Sheet1");
            List<int> rows = SavedRows(flags), cols = SavedCols(flags);
            for (int i = 0; i < rows.Count; i++)
            {
                IRow row = sheet.CreateRow(i);
                for (int j = 0; j < cols.Count; j++)
                {
                    object value = GetData(rows[i], cols[j]);
                    if (value == null || value is DBNull) continue;
                    ICell cell = row.CreateCell(j);
                    if ((flags & FileFlags.AsDisplayed) == 0 && CellStyle.IsNumber(value)) cell.SetCellValue(Convert.ToDouble(value, CultureInfo.InvariantCulture));
                    else if ((flags & FileFlags.AsDisplayed) == 0 && value is bool) cell.SetCellValue((bool)value);
                    else cell.SetCellValue(GetDataDisplay(rows[i], cols[j]));
                }
            }
            for (int j = 0; j < cols.Count; j++) sheet.SetColumnWidth(j, Math.Min(255 * 256, View.Columns[cols[j]].Width * 256 / 7));
            if ((flags & FileFlags.SaveMergedRanges) != 0)
            {
                var done = new HashSet<string>();
                for (int i = 0; i < rows.Count; i++)
                    for (int j = 0; j < cols.Count; j++)
                    {
                        CellRange range = GetMergedRange(rows[i], cols[j]);
                        int top = rows.IndexOf(range.TopRow), bottom = rows.IndexOf(range.BottomRow), left = cols.IndexOf(range.LeftCol), right = cols.IndexOf(range.RightCol);
                        if (range.IsSingleCell || top < 0 || bottom < 0 || left < 0 || right < 0 || !done.Add(top + "," + left)) continue;
                        if (bottom > top || right > left) sheet.AddMergedRegion(new CellRangeAddress(top, bottom, left, right));
                    }
            }
            if ((flags & FileFlags.NoFreezing) == 0 && (flags & FileFlags.IncludeFixedCells) != 0)
                sheet.CreateFreezePane(Math.Min(Cols.Fixed, cols.Count), Math.Min(Rows.Fixed, rows.Count));
            using (var stream = new FileStream(fileName, FileMode.Create, FileAccess.Write))
                book.Write(stream);
        }

        private List<int> SavedRows(FileFlags flags)
        {
            Flush();
            return Enumerable.Range(0, Rows.Count).Where(r => ((flags & FileFlags.IncludeFixedCells) != 0 || r >= Rows.Fixed)
                && ((flags & FileFlags.VisibleOnly) == 0 || View.Rows[r].Visible)).ToList();
        }

        private List<int> SavedCols(FileFlags flags)
        {
            return Enumerable.Range(0, Cols.Count).Where(c => ((flags & FileFlags.IncludeFixedCells) != 0 || c >= Cols.Fixed)
                && ((flags & FileFlags.VisibleOnly) == 0 || Cols[c].Visible)).ToList();
        }
    }
}
