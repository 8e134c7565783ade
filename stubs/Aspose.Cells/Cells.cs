// Stand-in for Aspose.Cells' Cells, Cell, Row, Column and Range (a paid library): hands the work on to the cells
// of an NPOI sheet. Reading a cell creates nothing; writing one creates it. Indexes are 0-based.
using System;
using System.Data;
using NPOI.SS.UserModel;
using NPOI.SS.Util;

namespace Aspose.Cells
{
    public class Cells
    {
        internal readonly Worksheet Worksheet;
        private int maxDataRow, maxDataColumn, maxColumn;
        private bool measured;
        private DataFormatter formatter;
        private IFormulaEvaluator evaluator;

        internal Cells(Worksheet worksheet) { Worksheet = worksheet; }

        internal ISheet Sheet { get { return Worksheet.Sheet; } }

        public Cell this[int row, int column] { get { return new Cell(this, row, column); } }

        /// <summary>The cell of an A1-style name, e.g. "B3".</summary>
        public Cell this[string cellName]
        {
            get
            {
                var reference = new CellReference(cellName);
                return new Cell(this, reference.Row, reference.Col);
            }
        }

        public RowCollection Rows { get { return new RowCollection(this); } }
        public ColumnCollection Columns { get { return new ColumnCollection(Sheet); } }

        /// <summary>Last row index that holds a value (-1 if none).</summary>
        public int MaxDataRow { get { Measure(); return maxDataRow; } }

        /// <summary>Last column index that holds a value (-1 if none).</summary>
        public int MaxDataColumn { get { Measure(); return maxDataColumn; } }

        /// <summary>Last column index that holds a cell, with or without a value (-1 if none).</summary>
        public int MaxColumn { get { Measure(); return maxColumn; } }

        public Range CreateRange(int firstRow, int firstColumn, int totalRows, int totalColumns)
        {
            return new Range(this, firstRow, firstColumn, totalRows, totalColumns);
        }

        /// <summary>Removes the row and moves the rows below it up by one.</summary>
        public void DeleteRow(int rowIndex)
        {
            int last = Sheet.LastRowNum;
            IRow row = Sheet.GetRow(rowIndex);
            // Deleting a row above the last data row that holds no cell in the last column (of data, or of any
            // cell) only moves the last data row up; anything else is measured again.
            bool plain = measured && rowIndex < maxDataRow;
            if (row != null)
            {
                foreach (ICell cell in row)
                    plain &= cell.ColumnIndex < maxColumn && (cell.CellType == CellType.Blank || cell.ColumnIndex < maxDataColumn);
                Sheet.RemoveRow(row);
            }
            if (rowIndex < last) Sheet.ShiftRows(rowIndex + 1, last, -1);
            if (plain) maxDataRow--;
            else Changed();
        }

        /// <summary>The cells' displayed text as a table of strings; with exportColumnName the first row gives the
        /// column names, otherwise they are Column1, Column2...</summary>
        public DataTable ExportDataTableAsString(int firstRow, int firstColumn, int totalRows, int totalColumns, bool exportColumnName)
        {
            var table = new DataTable();
            for (int c = 0; c < totalColumns; c++)
            {
                string name = exportColumnName ? this[firstRow, firstColumn + c].StringValue : "";
                if (name == "" || table.Columns.Contains(name)) table.Columns.Add();
                else table.Columns.Add(name);
            }
            for (int r = firstRow + (exportColumnName ? 1 : 0); r < firstRow + totalRows; r++)
            {
                DataRow row = table.NewRow();
                for (int c = 0; c < totalColumns; c++)
                    row[c] = this[r, firstColumn + c].StringValue;
                table.Rows.Add(row);
            }
            return table;
        }

        internal void Changed() { measured = false; }

        /// <summary>Keeps the measures up to date when a cell is made (data: and given a value).</summary>
        internal void Grew(int row, int column, bool data)
        {
            maxColumn = Math.Max(maxColumn, column);
            if (!data) return;
            maxDataRow = Math.Max(maxDataRow, row);
            maxDataColumn = Math.Max(maxDataColumn, column);
        }

        internal string Text(ICell cell)
        {
            if (cell == null) return "";
            if (formatter == null)
            {
                formatter = new DataFormatter();
                evaluator = Worksheet.Workbook.Book.GetCreationHelper().CreateFormulaEvaluator();
            }
            if (cell.CellType != CellType.Formula) return formatter.FormatCellValue(cell);
            try { return formatter.FormatCellValue(cell, evaluator); }
            catch (Exception) { return Convert.ToString(Cell.ValueOf(cell, cell.CachedFormulaResultType)); }
        }

        private void Measure()
        {
            if (measured) return;
            maxDataRow = maxDataColumn = maxColumn = -1;
            foreach (IRow row in Sheet)
                foreach (ICell cell in row)
                {
                    maxColumn = Math.Max(maxColumn, cell.ColumnIndex);
                    if (cell.CellType == CellType.Blank) continue;
                    maxDataRow = Math.Max(maxDataRow, row.RowNum);
                    maxDataColumn = Math.Max(maxDataColumn, cell.ColumnIndex);
                }
            measured = true;
        }
    }

    public class Cell
    {
        private readonly Cells cells;

        internal Cell(Cells cells, int row, int column)
        {
            this.cells = cells;
            Row = row;
            Column = column;
        }

        public int Row { get; }
        public int Column { get; }

        /// <summary>The A1-style name, e.g. "B3".</summary>
        public string Name { get { return CellReference.ConvertNumToColString(Column) + (Row + 1); } }

        /// <summary>null for an empty cell; else a string, double, bool or DateTime (a formula gives its result).</summary>
        public object Value
        {
            get
            {
                ICell cell = Find();
                if (cell == null) return null;
                return ValueOf(cell, cell.CellType == CellType.Formula ? cell.CachedFormulaResultType : cell.CellType);
            }
        }

        public string StringValue { get { return cells.Text(Find()); } }

        public void PutValue(object value)
        {
            ICell cell = Create(value != null);
            if (value == null) { cell.SetBlank(); cells.Changed(); }
            else if (value is string) cell.SetCellValue((string)value);
            else if (value is bool) cell.SetCellValue((bool)value);
            else if (value is DateTime) cell.SetCellValue((DateTime)value);
            else if (value is IConvertible && !(value is char)) cell.SetCellValue(Convert.ToDouble(value));
            else cell.SetCellValue(value.ToString());
        }

        public string Formula
        {
            get
            {
                ICell cell = Find();
                return cell != null && cell.CellType == CellType.Formula ? "=" + cell.CellFormula : null;
            }
            set
            {
                Create(true).SetCellFormula(value.TrimStart('='));
            }
        }

        /// <summary>A copy of the cell's style; SetStyle puts a changed copy back.</summary>
        public Style GetStyle()
        {
            ICell cell = Find();
            Workbook workbook = cells.Worksheet.Workbook;
            return new Style(workbook, cell != null ? cell.CellStyle : workbook.Book.GetCellStyleAt(0));
        }

        public void SetStyle(Style style)
        {
            Create(false).CellStyle = style.For(cells.Worksheet.Workbook);
        }

        internal ICell Find()
        {
            IRow row = cells.Sheet.GetRow(Row);
            return row == null ? null : row.GetCell(Column);
        }

        internal ICell Create(bool data)
        {
            cells.Grew(Row, Column, data);
            IRow row = cells.Sheet.GetRow(Row) ?? cells.Sheet.CreateRow(Row);
            return row.GetCell(Column) ?? row.CreateCell(Column);
        }

        internal static object ValueOf(ICell cell, CellType type)
        {
            switch (type)
            {
                case CellType.Numeric:
                    return DateUtil.IsCellDateFormatted(cell) ? cell.DateCellValue : cell.NumericCellValue;
                case CellType.String: return cell.StringCellValue;
                case CellType.Boolean: return cell.BooleanCellValue;
                case CellType.Error: return FormulaError.ForInt(cell.ErrorCellValue).String;
                default: return null;
            }
        }
    }

    public class RowCollection
    {
        private readonly Cells cells;

        internal RowCollection(Cells cells) { this.cells = cells; }

        public Row this[int row] { get { return new Row(cells, row); } }
    }

    public class Row
    {
        private readonly Cells cells;
        private readonly int row;

        internal Row(Cells cells, int row)
        {
            this.cells = cells;
            this.row = row;
        }

        public Cell this[int column] { get { return cells[row, column]; } }
    }

    public class ColumnCollection
    {
        private readonly ISheet sheet;

        internal ColumnCollection(ISheet sheet) { this.sheet = sheet; }

        public Column this[int column] { get { return new Column(sheet, column); } }
    }

    public class Column
    {
        private readonly ISheet sheet;
        private readonly int column;

        internal Column(ISheet sheet, int column)
        {
            this.sheet = sheet;
            this.column = column;
        }

        /// <summary>Width in characters (Excel allows up to 255).</summary>
        public double Width
        {
            get { return sheet.GetColumnWidth(column) / 256.0; }
            set { sheet.SetColumnWidth(column, (int)Math.Round(Math.Min(value, 255) * 256)); }
        }
    }

    public class Range
    {
        private readonly Cells cells;
        private readonly int firstRow, firstColumn, totalRows, totalColumns;

        internal Range(Cells cells, int firstRow, int firstColumn, int totalRows, int totalColumns)
        {
            this.cells = cells;
            this.firstRow = firstRow;
            this.firstColumn = firstColumn;
            this.totalRows = totalRows;
            this.totalColumns = totalColumns;
        }

        /// <summary>Gives every cell of the range the whole style (the callers set StyleFlag.All).</summary>
        public void ApplyStyle(Style style, StyleFlag flag)
        {
            if (!flag.All) return;
            for (int r = firstRow; r < firstRow + totalRows; r++)
                for (int c = firstColumn; c < firstColumn + totalColumns; c++)
                    cells[r, c].SetStyle(style);
        }
    }
}
