// Stand-in for ComponentOne's Excel library for WPF (C1.WPF.Excel): a workbook of sheets, cells, styles and
// merged ranges, loaded from and saved to .xls and .xlsx files through NPOI. Sizes are in twips, as in the
// original: row heights and column widths of -1 mean the default.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace C1.WPF.Excel
{
    public enum FileFormat { Xls, Xlsx }

    public enum XLAlignHorzEnum { General, Left, Center, Right, Fill, Justify }

    public enum XLAlignVertEnum { Top, Center, Bottom, Justify, Undefined }

    public enum XLLineStyleEnum { None, Thin, Medium, Dashed, Dotted, Thick, Double, Hair }

    public class C1XLBook
    {
        public C1XLBook()
        {
            Sheets = new XLSheetCollection();
            Sheets.Add("Sheet1");
        }

        public XLSheetCollection Sheets { get; }

        /// <summary>Replaces the book's sheets with those of the file in the stream.</summary>
        public void Load(Stream stream, FileFormat format) => NpoiBridge.Load(this, stream, format);

        /// <summary>Writes the book to the stream as an .xls or .xlsx file; the stream stays open.</summary>
        public void Save(Stream stream, FileFormat format) => NpoiBridge.Save(this, stream, format);
    }

    public class XLSheetCollection : IEnumerable<XLSheet>
    {
        private readonly List<XLSheet> _sheets = new List<XLSheet>();

        public int Count => _sheets.Count;
        public XLSheet this[int index] => _sheets[index];

        public XLSheet Add(string name)
        {
            var sheet = new XLSheet { Name = name };
            _sheets.Add(sheet);
            return sheet;
        }

        public void Clear() => _sheets.Clear();

        public IEnumerator<XLSheet> GetEnumerator() => _sheets.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class XLSheet
    {
        private readonly Dictionary<(int, int), XLCell> _cells = new Dictionary<(int, int), XLCell>();

        internal XLSheet()
        {
            Rows = new XLRowCollection();
            Columns = new XLColumnCollection();
            MergedCells = new XLCellRangeCollection(this);
        }

        public string Name { get; set; }
        public XLRowCollection Rows { get; }
        public XLColumnCollection Columns { get; }
        public XLCellRangeCollection MergedCells { get; }

        /// <summary>The cell at the position, made (with its row and column) when it isn't there yet.</summary>
        public XLCell this[int row, int column]
        {
            get
            {
                Rows.EnsureCount(row + 1);
                Columns.EnsureCount(column + 1);
                if (!_cells.TryGetValue((row, column), out XLCell cell))
                {
                    cell = new XLCell();
                    _cells[(row, column)] = cell;
                }
                return cell;
            }
        }

        internal IEnumerable<KeyValuePair<(int Row, int Column), XLCell>> AllCells
            => _cells.Select(p => new KeyValuePair<(int Row, int Column), XLCell>(p.Key, p.Value));
    }

    public class XLCell
    {
        public object Value { get; set; }
        public XLStyle Style { get; set; }
    }

    public class XLRow
    {
        /// <summary>Height in twips, -1 for the default.</summary>
        public int Height { get; set; } = -1;
    }

    public class XLColumn
    {
        /// <summary>Width in twips, -1 for the default.</summary>
        public int Width { get; set; } = -1;
    }

    public abstract class XLRowColCollection<T> where T : new()
    {
        private readonly List<T> _items = new List<T>();

        public int Count => _items.Count;

        /// <summary>The item at the index, made (with those before it) when it isn't there yet.</summary>
        public T this[int index]
        {
            get
            {
                EnsureCount(index + 1);
                return _items[index];
            }
        }

        internal void EnsureCount(int count)
        {
            while (_items.Count < count) _items.Add(new T());
        }
    }

    public class XLRowCollection : XLRowColCollection<XLRow> { }

    public class XLColumnCollection : XLRowColCollection<XLColumn> { }

    /// <summary>A block of cells of a sheet; its value is that of its top-left cell, its style that of all its cells.</summary>
    public class XLCellRange
    {
        public XLCellRange(XLSheet sheet, int rowFrom, int colFrom, int rowCount, int colCount)
        {
            Sheet = sheet;
            RowFrom = rowFrom;
            ColumnFrom = colFrom;
            RowCount = rowCount;
            ColumnCount = colCount;
        }

        public XLSheet Sheet { get; }
        public int RowFrom { get; }
        public int ColumnFrom { get; }
        public int RowCount { get; }
        public int ColumnCount { get; }
        public int RowTo => RowFrom + RowCount - 1;
        public int ColumnTo => ColumnFrom + ColumnCount - 1;

        public object Value
        {
            get => Sheet[RowFrom, ColumnFrom].Value;
            set => Sheet[RowFrom, ColumnFrom].Value = value;
        }

        public XLStyle Style
        {
            get => Sheet[RowFrom, ColumnFrom].Style;
            set
            {
                for (int r = RowFrom; r <= RowTo; r++)
                    for (int c = ColumnFrom; c <= ColumnTo; c++)
                        Sheet[r, c].Style = value;
            }
        }
    }

    public class XLCellRangeCollection : IEnumerable<XLCellRange>
    {
        private readonly List<XLCellRange> _ranges = new List<XLCellRange>();
        private readonly XLSheet _sheet;

        internal XLCellRangeCollection(XLSheet sheet) { _sheet = sheet; }

        public XLCellRange Add(int rowFrom, int colFrom, int rowCount, int colCount)
        {
            var range = new XLCellRange(_sheet, rowFrom, colFrom, rowCount, colCount);
            _ranges.Add(range);
            return range;
        }

        public IEnumerator<XLCellRange> GetEnumerator() => _ranges.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class XLStyle
    {
        public XLStyle(C1XLBook book) { }

        public XLAlignHorzEnum AlignHorz { get; set; } = XLAlignHorzEnum.General;
        public XLAlignVertEnum AlignVert { get; set; } = XLAlignVertEnum.Undefined;
        public XLFont Font { get; set; }
        public XLLineStyleEnum BorderTop { get; set; }
        public XLLineStyleEnum BorderBottom { get; set; }
        public XLLineStyleEnum BorderLeft { get; set; }
        public XLLineStyleEnum BorderRight { get; set; }
    }

    public class XLFont
    {
        public XLFont(string fontName, float fontSize, bool bold, bool italic)
        {
            FontName = fontName;
            FontSize = fontSize;
            Bold = bold;
            Italic = italic;
        }

        public string FontName { get; }
        public float FontSize { get; }
        public bool Bold { get; }
        public bool Italic { get; }
    }
}
