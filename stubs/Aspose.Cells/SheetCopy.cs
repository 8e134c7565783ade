// Part of the stand-in for Aspose.Cells (a paid library): copies NPOI sheets and cell styles between workbooks,
// also between the .xls and .xlsx formats, for Workbook.Combine and for saving in the other format.
using System;
using System.Collections.Generic;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;

namespace Aspose.Cells
{
    internal static class SheetCopy
    {
        /// <summary>A new workbook of the other format holding copies of all sheets.</summary>
        internal static IWorkbook Convert(IWorkbook book, bool xlsx)
        {
            IWorkbook target = xlsx ? new XSSFWorkbook() : new HSSFWorkbook();
            var styles = new Dictionary<short, ICellStyle>();
            for (int i = 0; i < book.NumberOfSheets; i++)
                Copy(book, book.GetSheetAt(i), target, target.CreateSheet(book.GetSheetName(i)), styles);
            target.SetActiveSheet(book.ActiveSheetIndex);
            return target;
        }

        /// <summary>Copies values, formulas, styles, sizes, merged areas, visibility and print settings.</summary>
        internal static void Copy(IWorkbook sourceBook, ISheet source, IWorkbook targetBook, ISheet target, Dictionary<short, ICellStyle> styles)
        {
            int maxColumn = 0;
            foreach (IRow row in source)
            {
                IRow copy = target.CreateRow(row.RowNum);
                copy.Height = row.Height;
                copy.ZeroHeight = row.ZeroHeight;
                foreach (ICell cell in row)
                {
                    maxColumn = Math.Max(maxColumn, cell.ColumnIndex);
                    ICell c = copy.CreateCell(cell.ColumnIndex);
                    c.CellStyle = ConvertStyle(sourceBook, cell.CellStyle, targetBook, styles);
                    CopyValue(cell, c);
                }
            }
            for (int col = 0; col <= maxColumn; col++)
            {
                target.SetColumnWidth(col, Math.Min(source.GetColumnWidth(col), 255 * 256));
                target.SetColumnHidden(col, source.IsColumnHidden(col));
            }
            target.DefaultRowHeight = source.DefaultRowHeight;
            for (int i = 0; i < source.NumMergedRegions; i++)
                target.AddMergedRegion(source.GetMergedRegion(i));
            target.DisplayGridlines = source.DisplayGridlines;
            target.PrintSetup.Landscape = source.PrintSetup.Landscape;
            target.PrintSetup.PaperSize = source.PrintSetup.PaperSize;
            target.PrintSetup.Scale = source.PrintSetup.Scale;
            target.PrintSetup.FitWidth = source.PrintSetup.FitWidth;
            target.PrintSetup.FitHeight = source.PrintSetup.FitHeight;
            target.FitToPage = source.FitToPage;
            foreach (MarginType margin in new[] { MarginType.LeftMargin, MarginType.RightMargin, MarginType.TopMargin, MarginType.BottomMargin, MarginType.HeaderMargin, MarginType.FooterMargin })
                target.SetMargin(margin, source.GetMargin(margin));
            target.Header.Left = source.Header.Left;
            target.Header.Center = source.Header.Center;
            target.Header.Right = source.Header.Right;
            target.Footer.Left = source.Footer.Left;
            target.Footer.Center = source.Footer.Center;
            target.Footer.Right = source.Footer.Right;
            target.HorizontallyCenter = source.HorizontallyCenter;
            target.VerticallyCenter = source.VerticallyCenter;
            if (source.RepeatingRows != null) target.RepeatingRows = source.RepeatingRows;
            foreach (int rowBreak in source.RowBreaks) target.SetRowBreak(rowBreak);
            int index = sourceBook.GetSheetIndex(source);
            target.IsSelected = source.IsSelected;
            if (sourceBook.IsSheetHidden(index)) targetBook.SetSheetHidden(targetBook.GetSheetIndex(target), SheetState.Hidden);
        }

        private static void CopyValue(ICell source, ICell target)
        {
            switch (source.CellType)
            {
                case CellType.Numeric: target.SetCellValue(source.NumericCellValue); break;
                case CellType.String: target.SetCellValue(source.StringCellValue); break;
                case CellType.Boolean: target.SetCellValue(source.BooleanCellValue); break;
                case CellType.Error: target.SetCellErrorValue(source.ErrorCellValue); break;
                case CellType.Formula:
                    try { target.SetCellFormula(source.CellFormula); }
                    catch (Exception)
                    {
                        object value = Cell.ValueOf(source, source.CachedFormulaResultType);
                        if (value is double) target.SetCellValue((double)value);
                        else if (value != null) target.SetCellValue(value.ToString());
                    }
                    break;
            }
        }

        /// <summary>A style of the target workbook like the source style, with its font and number format; the cache
        /// holds the styles made so far for the same source workbook.</summary>
        internal static ICellStyle ConvertStyle(IWorkbook sourceBook, ICellStyle s, IWorkbook targetBook, Dictionary<short, ICellStyle> cache)
        {
            ICellStyle t;
            if (cache.TryGetValue(s.Index, out t)) return t;
            t = targetBook.CreateCellStyle();
            if (sourceBook.GetType() == targetBook.GetType())
                t.CloneStyleFrom(s);
            else
            {
                t.Alignment = s.Alignment;
                t.VerticalAlignment = s.VerticalAlignment;
                t.WrapText = s.WrapText;
                t.Indention = s.Indention;
                t.Rotation = s.Rotation;
                t.BorderTop = s.BorderTop; t.TopBorderColor = s.TopBorderColor;
                t.BorderBottom = s.BorderBottom; t.BottomBorderColor = s.BottomBorderColor;
                t.BorderLeft = s.BorderLeft; t.LeftBorderColor = s.LeftBorderColor;
                t.BorderRight = s.BorderRight; t.RightBorderColor = s.RightBorderColor;
                t.FillPattern = s.FillPattern;
                t.FillForegroundColor = s.FillForegroundColor;
                t.FillBackgroundColor = s.FillBackgroundColor;
                t.DataFormat = targetBook.CreateDataFormat().GetFormat(s.GetDataFormatString());
                IFont font = s.GetFont(sourceBook);
                t.SetFont(FindFont(targetBook, font, font.FontHeightInPoints));
            }
            return cache[s.Index] = t;
        }

        /// <summary>A font of the workbook like the given one (which may belong to another workbook) in the given size.</summary>
        internal static IFont FindFont(IWorkbook book, IFont like, double size)
        {
            short height = (short)Math.Round(size * 20);
            IFont font = book.FindFont(like.IsBold, like.Color, height, like.FontName, like.IsItalic, like.IsStrikeout, like.TypeOffset, like.Underline);
            if (font != null) return font;
            font = book.CreateFont();
            font.IsBold = like.IsBold;
            font.Color = like.Color;
            font.FontHeight = height;
            font.FontName = like.FontName;
            font.IsItalic = like.IsItalic;
            font.IsStrikeout = like.IsStrikeout;
            font.TypeOffset = like.TypeOffset;
            font.Underline = like.Underline;
            return font;
        }
    }
}
