// Stand-in for ComponentOne's Excel library for WPF (C1.WPF.Excel): the file work of C1XLBook, handed on to
// NPOI (HSSF for .xls, XSSF for .xlsx).
using System;
using System.Collections.Generic;
using System.IO;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.SS.Util;
using NPOI.XSSF.UserModel;

namespace C1.WPF.Excel
{
    internal static class NpoiBridge
    {
        private const double TwipsPerPixel = 15;
        private const double WidthUnitsPerPixel = 256.0 / 7;

        /// <summary>
        /// Load reads back only values, row heights, column widths and merged cells. Cell styles
        /// are not read back, and a formula cell keeps only its cached result as a plain value.
        /// C1XLBook keeps both.
        /// </summary>
        public static void Save(C1XLBook book, Stream stream, FileFormat format)
        {
            IWorkbook wb = format == FileFormat.Xlsx ? new XSSFWorkbook() : new HSSFWorkbook();
            var styles = new Dictionary<XLStyle, ICellStyle>();
            foreach (XLSheet sheet in book.Sheets)
            {
                ISheet ws = wb.CreateSheet(sheet.Name);
                foreach (var pair in sheet.AllCells)
                {
                    IRow row = ws.GetRow(pair.Key.Row) ?? ws.CreateRow(pair.Key.Row);
                    ICell cell = row.CreateCell(pair.Key.Column);
                    SetValue(cell, pair.Value.Value);
                    if (pair.Value.Style != null) cell.CellStyle = GetStyle(wb, styles, pair.Value.Style);
                }
                for (int r = 0; r < sheet.Rows.Count; r++)
                {
                    XLRow xr = sheet.Rows[r];
                    if (xr.Height < 0) continue;
                    IRow row = ws.GetRow(r) ?? ws.CreateRow(r);
                    row.HeightInPoints = xr.Height / 20f;
                }
                for (int c = 0; c < sheet.Columns.Count; c++)
                {
                    XLColumn xc = sheet.Columns[c];
                    if (xc.Width >= 0) ws.SetColumnWidth(c, (int)Math.Min(255 * 256, xc.Width / TwipsPerPixel * WidthUnitsPerPixel));
                }
                foreach (XLCellRange range in sheet.MergedCells)
                {
                    if (range.RowCount * range.ColumnCount > 1)
                        ws.AddMergedRegion(new CellRangeAddress(range.RowFrom, range.RowTo, range.ColumnFrom, range.ColumnTo));
                }
            }
            wb.Write(stream, true);
        }

        public static void Load(C1XLBook book, Stream stream, FileFormat format)
        {
            book.Sheets.Clear();
            IWorkbook wb = format == FileFormat.Xlsx ? new XSSFWorkbook(stream) : new HSSFWorkbook(stream);
            for (int i = 0; i < wb.NumberOfSheets; i++)
            {
                ISheet ws = wb.GetSheetAt(i);
                XLSheet sheet = book.Sheets.Add(ws.SheetName);
                int maxColumn = -1;
                for (int r = 0; r <= ws.LastRowNum; r++)
                {
                    IRow row = ws.GetRow(r);
                    if (row == null) continue;
                    if (row.Height != ws.DefaultRowHeight) sheet.Rows[r].Height = row.Height;
                    foreach (ICell cell in row.Cells)
                    {
                        object value = GetValue(cell, cell.CellType);
                        if (value != null) sheet[r, cell.ColumnIndex].Value = value;
                        maxColumn = Math.Max(maxColumn, cell.ColumnIndex);
                    }
                }
                for (int c = 0; c <= maxColumn; c++)
                {
                    sheet.Columns[c].Width = (int)(ws.GetColumnWidth(c) / WidthUnitsPerPixel * TwipsPerPixel);
                }
                for (int m = 0; m < ws.NumMergedRegions; m++)
                {
                    CellRangeAddress a = ws.GetMergedRegion(m);
                    sheet.MergedCells.Add(a.FirstRow, a.FirstColumn, a.LastRow - a.FirstRow + 1, a.LastColumn - a.FirstColumn + 1);
                }
            }
        }

        private static void SetValue(ICell cell, object value)
        {
            switch (value)
            {
                case null:
                    break;
                case string s:
                    cell.SetCellValue(s);
                    break;
                case bool b:
                    cell.SetCellValue(b);
                    break;
                case DateTime d:
                    cell.SetCellValue(d);
                    break;
                case byte _: case sbyte _: case short _: case ushort _: case int _: case uint _:
                case long _: case ulong _: case float _: case double _: case decimal _:
                    cell.SetCellValue(Convert.ToDouble(value));
                    break;
                default:
                    cell.SetCellValue(value.ToString());
                    break;
            }
        }

        private static object GetValue(ICell cell, CellType type)
        {
            switch (type)
            {
                case CellType.Numeric:
                    return DateUtil.IsCellDateFormatted(cell) ? cell.DateCellValue : cell.NumericCellValue;
                case CellType.String:
                    return cell.StringCellValue;
                case CellType.Boolean:
                    return cell.BooleanCellValue;
                case CellType.Formula:
                    return GetValue(cell, cell.CachedFormulaResultType);
                default:
                    return null;
            }
        }

        /// <summary>
        /// Of each style, only alignment, borders and the font's name, size, bold and italic are
        /// written.
        /// </summary>
        private static ICellStyle GetStyle(IWorkbook wb, Dictionary<XLStyle, ICellStyle> styles, XLStyle style)
        {
            if (styles.TryGetValue(style, out ICellStyle cs)) return cs;
            cs = wb.CreateCellStyle();
            cs.Alignment = (HorizontalAlignment)Enum.Parse(typeof(HorizontalAlignment), style.AlignHorz.ToString());
            if (style.AlignVert != XLAlignVertEnum.Undefined)
                cs.VerticalAlignment = (VerticalAlignment)Enum.Parse(typeof(VerticalAlignment), style.AlignVert.ToString());
            cs.BorderTop = Border(style.BorderTop);
            cs.BorderBottom = Border(style.BorderBottom);
            cs.BorderLeft = Border(style.BorderLeft);
            cs.BorderRight = Border(style.BorderRight);
            if (style.Font != null)
            {
                IFont font = wb.CreateFont();
                font.FontName = style.Font.FontName;
                font.FontHeightInPoints = style.Font.FontSize;
                font.IsBold = style.Font.Bold;
                font.IsItalic = style.Font.Italic;
                cs.SetFont(font);
            }
            styles[style] = cs;
            return cs;
        }

        private static BorderStyle Border(XLLineStyleEnum line)
            => (BorderStyle)Enum.Parse(typeof(BorderStyle), line.ToString());
    }
}
