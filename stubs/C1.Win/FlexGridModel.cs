// Stand-in for the ComponentOne WinForms grid (C1.Win.C1FlexGrid), a library that can't be had here.
// This file holds the grid's model as the Win parts call it: rows and columns (the first Fixed of each are
// the header cells), cell data, styles, cell ranges, merged ranges and the outline tree. The control that
// shows it is in FlexGrid.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace C1.Win.C1FlexGrid
{
    public enum SelectionModeEnum { Default, Row, Column, ListBox }
    public enum AllowMergingEnum { None, Free, FixedOnly, Spill, Custom }
    public enum DrawModeEnum { Normal, OwnerDraw }
    public enum TextAlignEnum { GeneralCenter, LeftCenter, CenterCenter }
    public enum BorderStyleEnum { None, FixedSingle, Light3D }
    public enum KeyActionEnum { None }
    public enum FocusRectEnum { None, Heavy }
    public enum AllowSortingEnum { None }
    public enum AllowResizingEnum { None, Columns, Rows, Both }
    public enum AllowDraggingEnum { None, Columns, Rows }
    public enum FileFormatEnum { Excel }
    public enum VisualStyle { Custom }
    public enum NodeTypeEnum { Parent }

    [Flags] public enum TreeStyleFlags { None = 0, Lines = 1, Symbols = 2, Simple = Lines | Symbols, Complete = 7 }
    [Flags] public enum AutoSizeFlags { None = 0, IgnoreHidden = 1, IgnoreMerged = 2, SameSize = 4 }
    [Flags] public enum FileFlags { None = 0, IncludeFixedCells = 1, VisibleOnly = 2, AsDisplayed = 4, SaveMergedRanges = 8, LoadMergedRanges = 16, OpenXml = 32, NoFreezing = 64 }

    public class CellBorder
    {
        private readonly CellStyle owner;
        private Color? color;
        private int? width;

        internal CellBorder(CellStyle owner) { this.owner = owner; }

        private CellBorder Base { get { return owner.Base?.Border; } }
        public Color Color { get { return color ?? Base?.Color ?? Color.FromArgb(208, 215, 229); } set { color = value; owner.Changed(); } }
        public int Width { get { return width ?? Base?.Width ?? 1; } set { width = value; owner.Changed(); } }

        internal void CopyFrom(CellBorder other) { color = other.color; width = other.width; }
        internal void Clear() { color = null; width = null; }
    }

    /// <summary>How cells look. A property not set here is taken from the base style (Normal).</summary>
    public class CellStyle
    {
        internal C1FlexGridBase Grid;
        internal CellStyle Base;
        internal bool Private;
        private Color? backColor, foreColor;
        private Font font;
        private TextAlignEnum? textAlign;
        private bool? wordWrap;
        private string format;

        internal CellStyle(C1FlexGridBase grid, string name, CellStyle baseStyle)
        {
            Grid = grid;
            Name = name;
            Base = baseStyle;
            Border = new CellBorder(this);
        }

        internal void Changed() { Grid?.Repaint(); }

        public string Name { get; }
        public CellBorder Border { get; }
        public Color BackColor { get { return backColor ?? Base?.BackColor ?? SystemColors.Window; } set { backColor = value; Changed(); } }
        public Color ForeColor { get { return foreColor ?? Base?.ForeColor ?? SystemColors.WindowText; } set { foreColor = value; Changed(); } }
        public Font Font { get { return font ?? Base?.Font ?? Grid?.Font ?? Control.DefaultFont; } set { font = value; Changed(); } }
        public TextAlignEnum TextAlign { get { return textAlign ?? Base?.TextAlign ?? TextAlignEnum.GeneralCenter; } set { textAlign = value; Changed(); } }
        public bool WordWrap { get { return wordWrap ?? Base?.WordWrap ?? false; } set { wordWrap = value; Changed(); } }
        internal string Format { get { return format ?? Base?.Format; } }

        /// <summary>Drops what this style sets itself: everything is taken from the base style again.</summary>
        public void Clear()
        {
            backColor = foreColor = null; font = null; textAlign = null; wordWrap = null; format = null;
            Border.Clear();
            Changed();
        }

        /// <summary>Takes the properties that the other style sets itself.</summary>
        private void MergeWith(CellStyle other)
        {
            backColor = other.backColor ?? backColor; foreColor = other.foreColor ?? foreColor; font = other.font ?? font;
            textAlign = other.textAlign ?? textAlign; wordWrap = other.wordWrap ?? wordWrap; format = other.format ?? format;
            Border.CopyFrom(other.Border);
        }

        /// <summary>A private copy for one row, column or range, based on the same style as this one.</summary>
        internal CellStyle Copy()
        {
            var copy = new CellStyle(Grid, string.Empty, Base ?? this) { Private = true };
            copy.MergeWith(this);
            return copy;
        }

        /// <summary>Left, centred, or (general) numbers right and text left.</summary>
        internal StringAlignment Alignment(object value)
        {
            TextAlignEnum a = TextAlign;
            return a == TextAlignEnum.LeftCenter ? StringAlignment.Near : a == TextAlignEnum.CenterCenter ? StringAlignment.Center
                : IsNumber(value) ? StringAlignment.Far : StringAlignment.Near;
        }

        internal static bool IsNumber(object v)
        {
            return v is int || v is long || v is short || v is decimal || v is double || v is float || v is byte || v is uint || v is ulong;
        }
    }

    /// <summary>The grid's named styles.</summary>
    public class CellStyleCollection
    {
        private readonly C1FlexGridBase grid;
        private readonly Dictionary<string, CellStyle> named = new Dictionary<string, CellStyle>(StringComparer.OrdinalIgnoreCase);

        internal CellStyleCollection(C1FlexGridBase grid)
        {
            this.grid = grid;
            Normal = new CellStyle(grid, "Normal", null);
            named["Normal"] = Normal;
            Fixed = Add("Fixed");
            Fixed.BackColor = SystemColors.Control;
            Fixed.ForeColor = SystemColors.ControlText;
            Fixed.TextAlign = TextAlignEnum.LeftCenter;
            Fixed.Border.Color = SystemColors.ControlDark;
            Editor = Add("Editor");
            SelectedRowHeader = Add("SelectedRowHeader", Fixed);
            Highlight = Add("Highlight");
            Highlight.BackColor = SystemColors.Highlight;
            Highlight.ForeColor = SystemColors.HighlightText;
            Focus = Add("Focus");
            EmptyArea = Add("EmptyArea");
            EmptyArea.BackColor = SystemColors.AppWorkspace;
        }

        public CellStyle Normal { get; }
        internal CellStyle Fixed { get; }
        public CellStyle Highlight { get; }
        public CellStyle Focus { get; }
        public CellStyle EmptyArea { get; }
        public CellStyle Editor { get; }
        public CellStyle SelectedRowHeader { get; }
        public int Count { get { return named.Count; } }

        /// <summary>A new style based on Normal; an empty name gives an unnamed style.</summary>
        public CellStyle Add(string name) { return Add(name, Normal); }

        public CellStyle Add(string name, CellStyle basedOn)
        {
            var style = new CellStyle(grid, name ?? string.Empty, basedOn ?? Normal);
            if (!string.IsNullOrEmpty(name)) named[name] = style;
            return style;
        }

        public bool Contains(string name) { return name != null && named.ContainsKey(name); }
        public void Remove(string name) { if (name != null) named.Remove(name); }
    }

    /// <summary>What rows and columns have in common.</summary>
    public abstract class RowCol
    {
        internal readonly C1FlexGridBase Grid;
        internal CellStyle style;
        private bool visible = true, allowEditing = true;
        private bool allowMerging;

        internal RowCol(C1FlexGridBase grid) { Grid = grid; }

        public abstract int Index { get; }
        internal Type DataType { get; set; }
        public string Format { get; set; }
        public bool AllowEditing { get { return allowEditing; } set { allowEditing = value; Grid.ShowRowCol(this); } }
        public bool AllowMerging { get { return allowMerging; } set { allowMerging = value; Grid.Repaint(); } }

        /// <summary>The row's or column's own setting; a row inside a collapsed node still reads as visible.</summary>
        public bool Visible { get { return visible; } set { visible = value; Grid.ShowRowCol(this); } }

        internal CellStyle Style { get { return style; } }

        /// <summary>This row's or column's own style, made on first use.</summary>
        public CellStyle StyleNew
        {
            get
            {
                if (style == null || !style.Private)
                    style = style?.Copy() ?? new CellStyle(Grid, string.Empty, Grid.Styles.Normal) { Private = true };
                Grid.Repaint();
                return style;
            }
        }

        /// <summary>
        /// IsVisible only echoes Visible here, so a row inside a collapsed node still reads as
        /// visible. In C1FlexGrid, IsVisible is false for such a row.
        /// </summary>
        public bool IsVisible { get { return Visible; } }
    }

    public class Row : RowCol
    {
        internal readonly Dictionary<Column, Cell> Cells = new Dictionary<Column, Cell>();
        internal int height = -1;
        internal bool isNode, collapsed;
        internal int level;
        private Node node;

        internal Row(C1FlexGridBase grid) : base(grid) { }

        public override int Index { get { return Grid.Rows.IndexOf(this); } }

        /// <summary>Height in pixels; -1 means the rows' default size.</summary>
        public int Height { get { return height; } set { height = value; Grid.ShowRowCol(this); } }
        internal int HeightDisplay { get { return height < 0 ? Grid.Rows.DefaultSize : height; } }

        public bool IsNode
        {
            get { return isNode; }
            set { isNode = value; Grid.ShowTree(); }
        }

        /// <summary>The outline node of this row (a row that is no node gives the node it belongs to, if any).</summary>
        public Node Node
        {
            get
            {
                if (isNode) return node ?? (node = new Node(this));
                int i = Index;
                for (int r = i - 1; r >= 0; r--)
                    if (Grid.Rows[r].isNode) return Grid.Rows[r].Node;
                return null;
            }
        }

        public bool Selected
        {
            get { return Grid.IsRowSelected(Index); }
            set { Grid.SelectRow(Index, value); }
        }

        public object this[int col]
        {
            get { return Grid.GetData(Index, col); }
            set { Grid.SetData(Index, col, value); }
        }

        public object this[string col]
        {
            get { return Grid.GetData(Index, col); }
            set { Grid.SetData(Index, col, value); }
        }

        public void Clear() { Cells.Clear(); Grid.Repaint(); }
    }

    public class Column : RowCol
    {
        private int width = -1, minWidth;
        private string name, starWidth;

        internal Column(C1FlexGridBase grid) : base(grid) { }

        public override int Index { get { return Grid.Cols.IndexOf(this); } }

        public string Name { get { return name; } set { name = value; } }

        /// <summary>The column's header text: the text of its first fixed row.</summary>
        public string Caption
        {
            get { return Grid.Rows.Fixed > 0 ? Convert.ToString(Grid.GetData(0, Index), CultureInfo.CurrentCulture) : name; }
            set { if (Grid.Rows.Fixed > 0) Grid.SetData(0, Index, value); }
        }

        /// <summary>Width in pixels; -1 means the columns' default size.</summary>
        public int Width { get { return width; } set { width = value; Grid.ShowRowCol(this); } }
        internal int WidthDisplay { get { return width < 0 ? Grid.Cols.DefaultSize : width; } }
        public int MinWidth { get { return minWidth; } set { minWidth = value; Grid.ShowRowCol(this); } }

        /// <summary>A star width ("*", "2*", or a number of pixels) shares the room left by the other columns.</summary>
        public string StarWidth { get { return starWidth; } set { starWidth = value; Grid.ShowRowCol(this); } }

        public TextAlignEnum TextAlign { get { return StyleNew.TextAlign; } set { StyleNew.TextAlign = value; } }
        public TextAlignEnum TextAlignFixed { get; set; } = TextAlignEnum.CenterCenter;

        public override string ToString() { return name ?? Caption; }
    }

    /// <summary>One cell's own data, style and image.</summary>
    internal class Cell
    {
        public object Data;
        public CellStyle Style;
        public Image Image;
    }

    /// <summary>What the row and column collections have in common.</summary>
    public abstract class RowColCollection
    {
        internal readonly C1FlexGridBase Grid;
        private int fixedCount = 1, frozen, defaultSize, minSize;

        internal RowColCollection(C1FlexGridBase grid, int defaultSize)
        {
            Grid = grid;
            this.defaultSize = defaultSize;
        }

        public abstract int Count { get; set; }
        public int Fixed { get { return fixedCount; } set { fixedCount = Math.Max(0, value); if (Count < fixedCount) Count = fixedCount; Grid.ShowAll(); } }
        public int Frozen { get { return frozen; } set { frozen = Math.Max(0, value); Grid.ShowAll(); } }
        public int DefaultSize { get { return defaultSize; } set { defaultSize = value; Grid.ShowAll(); } }
        public int MinSize { get { return minSize; } set { minSize = value; Grid.ShowAll(); } }
    }

    public abstract class RowColCollection<T> : RowColCollection, IEnumerable<T> where T : RowCol
    {
        internal readonly List<T> Items = new List<T>();

        internal RowColCollection(C1FlexGridBase grid, int defaultSize) : base(grid, defaultSize) { }

        internal abstract T Create();

        public override int Count
        {
            get { return Items.Count; }
            set
            {
                value = Math.Max(0, value);
                if (value > Items.Count) InsertRange(Items.Count, value - Items.Count);
                else if (value < Items.Count) RemoveRange(value, Items.Count - value);
            }
        }

        public T this[int index] { get { return Items[index]; } }

        public int IndexOf(T item) { return Items.IndexOf(item); }

        public T Add() { return Insert(Items.Count); }

        public T Insert(int index)
        {
            InsertRange(index, 1);
            return Items[index];
        }

        public void InsertRange(int index, int count)
        {
            var added = new List<T>();
            for (int i = 0; i < count; i++) added.Add(Create());
            Items.InsertRange(index, added);
            Grid.Inserted(this, index, count);
        }

        public void Remove(int index) { RemoveRange(index, 1); }

        public void Remove(T item)
        {
            int index = Items.IndexOf(item);
            if (index >= 0) RemoveRange(index, 1);
        }

        internal void RemoveRange(int index, int count)
        {
            List<T> removed = Items.GetRange(index, count);
            Items.RemoveRange(index, count);
            Grid.Removed(this, index, removed);
        }

        /// <summary>Moves one row or column to another place.</summary>
        public void Move(int from, int to)
        {
            T item = Items[from];
            Items.RemoveAt(from);
            Items.Insert(to, item);
            Grid.ShowAll();
        }

        public IEnumerator<T> GetEnumerator() { return Items.ToList().GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class RowCollection : RowColCollection<Row>
    {
        internal RowCollection(C1FlexGridBase grid) : base(grid, 20) { }
        internal override Row Create() { return new Row(Grid); }

        public RowCollection Selected
        {
            get
            {
                var selected = new RowCollection(Grid);
                selected.Items.AddRange(Items.Where(r => r.Selected));
                return selected;
            }
        }
    }

    public class ColumnCollection : RowColCollection<Column>
    {
        internal ColumnCollection(C1FlexGridBase grid) : base(grid, 75) { }
        internal override Column Create() { return new Column(Grid); }

        /// <summary>The column with this name (as set in Name, else its caption), or null.</summary>
        public Column this[string name]
        {
            get
            {
                return Items.FirstOrDefault(c => c.Name == name)
                    ?? Items.FirstOrDefault(c => c.Name == null && c.Caption == name);
            }
        }

        public bool Contains(string name) { return this[name] != null; }
    }

    /// <summary>A block of cells from (r1, c1) to (r2, c2).</summary>
    public class CellRange
    {
        internal C1FlexGridBase Grid;
        public int r1, c1, r2, c2;

        public CellRange() { }
        internal CellRange(C1FlexGridBase grid, int r1, int c1, int r2, int c2) { Grid = grid; this.r1 = r1; this.c1 = c1; this.r2 = r2; this.c2 = c2; }

        internal int TopRow { get { return Math.Min(r1, r2); } }
        internal int BottomRow { get { return Math.Max(r1, r2); } }
        internal int LeftCol { get { return Math.Min(c1, c2); } }
        internal int RightCol { get { return Math.Max(c1, c2); } }
        internal bool IsSingleCell { get { return r1 == r2 && c1 == c2; } }

        public bool Contains(int row, int col) { return row >= TopRow && row <= BottomRow && col >= LeftCol && col <= RightCol; }

        private IEnumerable<Tuple<int, int>> Cells()
        {
            for (int r = TopRow; r <= BottomRow; r++)
                for (int c = LeftCol; c <= RightCol; c++)
                    yield return Tuple.Create(r, c);
        }

        /// <summary>The data of the first cell; setting it fills every cell.</summary>
        public object Data
        {
            get { return Grid.GetData(TopRow, LeftCol); }
            set { foreach (var cell in Cells()) Grid.SetData(cell.Item1, cell.Item2, value); }
        }

        public Image Image
        {
            get { return Grid.GetCellImage(TopRow, LeftCol); }
            set { foreach (var cell in Cells()) Grid.SetCellImage(cell.Item1, cell.Item2, value); }
        }

        /// <summary>The style of the first cell; setting it sets every cell's.</summary>
        private CellStyle Style
        {
            get { return Grid.GetCellStyle(TopRow, LeftCol); }
            set { foreach (var cell in Cells()) Grid.SetCellStyle(cell.Item1, cell.Item2, value); }
        }

        /// <summary>A style of the range's own, made on first use and shared by its cells.</summary>
        public CellStyle StyleNew
        {
            get
            {
                CellStyle style = Style;
                if (style == null || !style.Private) style = style?.Copy() ?? new CellStyle(Grid, string.Empty, Grid.Styles.Normal) { Private = true };
                Style = style;
                return style;
            }
        }

    }

    /// <summary>Ranges whose cells show as one.</summary>
    public class CellRangeCollection
    {
        private readonly C1FlexGridBase grid;
        private readonly List<CellRange> ranges = new List<CellRange>();

        internal CellRangeCollection(C1FlexGridBase grid) { this.grid = grid; }

        public int Count { get { return ranges.Count; } }

        public int Add(CellRange range)
        {
            var copy = new CellRange(grid, range.TopRow, range.LeftCol, range.BottomRow, range.RightCol);
            ranges.Add(copy);
            grid.Repaint();
            return ranges.Count - 1;
        }

        public int Add(int r1, int c1, int r2, int c2) { return Add(new CellRange(grid, r1, c1, r2, c2)); }
        public void Remove(CellRange range) { ranges.RemoveAll(r => r.TopRow == range.TopRow && r.LeftCol == range.LeftCol && r.BottomRow == range.BottomRow && r.RightCol == range.RightCol); grid.Repaint(); }
        public void RemoveAt(int index) { ranges.RemoveAt(index); grid.Repaint(); }
        public void Clear() { ranges.Clear(); grid.Repaint(); }
        public bool Contains(int row, int col) { return ranges.Any(r => r.Contains(row, col)); }
        internal CellRange Find(int row, int col) { return ranges.LastOrDefault(r => r.Contains(row, col)); }
    }

    /// <summary>The outline: which column shows it and how.</summary>
    public class GridTree
    {
        private readonly C1FlexGridBase grid;
        private int column = -1, indent = 16;
        private TreeStyleFlags style = TreeStyleFlags.Complete;

        internal GridTree(C1FlexGridBase grid) { this.grid = grid; }

        public int Column { get { return column; } set { column = value; grid.Repaint(); } }
        public int Indent { get { return indent; } set { indent = value; grid.Repaint(); } }
        public TreeStyleFlags Style { get { return style; } set { style = value; grid.Repaint(); } }

        /// <summary>Expands the nodes above the level and collapses those at or below it.</summary>
        public void Show(int level)
        {
            foreach (Row r in grid.Rows.Items.Where(r => r.isNode)) r.collapsed = r.level >= level;
            grid.ShowTree();
        }
    }

    /// <summary>A row that is an outline node.</summary>
    public class Node
    {
        internal Node(Row row) { Row = row; }

        public Row Row { get; }
        public object Key { get; set; }
        public string Name { get; set; }
        public Image Image { get; set; }
        public bool Checked { get; set; }
        public object Data { get { return Row.Grid.GetData(Row.Index, Math.Max(Row.Grid.Tree.Column, 0)); } set { Row.Grid.SetData(Row.Index, Math.Max(Row.Grid.Tree.Column, 0), value); } }

        public int Level { get { return Row.level; } set { Row.level = value; Row.Grid.ShowTree(); } }
        public bool Collapsed { get { return Row.collapsed; } set { Row.collapsed = value; Row.Grid.ShowTree(); } }
        public bool Expanded { get { return !Collapsed; } set { Collapsed = !value; } }

        /// <summary>The rows from the next one to the next node of this level or higher.</summary>
        internal int LastRow
        {
            get
            {
                RowCollection rows = Row.Grid.Rows;
                int r = Row.Index + 1;
                while (r < rows.Count && !(rows[r].isNode && rows[r].level <= Level)) r++;
                return r - 1;
            }
        }

        public Node Parent
        {
            get
            {
                RowCollection rows = Row.Grid.Rows;
                for (int r = Row.Index - 1; r >= 0; r--)
                    if (rows[r].isNode && rows[r].level < Level) return rows[r].Node;
                return null;
            }
        }

        /// <summary>The child nodes: nodes below this one whose parent it is.</summary>
        public Node[] Nodes
        {
            get
            {
                RowCollection rows = Row.Grid.Rows;
                var children = new List<Node>();
                int last = LastRow, childLevel = int.MaxValue;
                for (int r = Row.Index + 1; r <= last; r++)
                    if (rows[r].isNode && rows[r].level <= childLevel)
                    {
                        childLevel = rows[r].level;
                        children.Add(rows[r].Node);
                    }
                return children.Where(n => n.Row.level == childLevel).ToArray();
            }
        }

        public int Children { get { return Nodes.Length; } }

        /// <summary>Place among the parent's child nodes.</summary>
        public int Index
        {
            get
            {
                Node parent = Parent;
                return parent == null ? Row.Grid.Rows.Items.Where(r => r.isNode && r.level == Level && r.Index <= Row.Index).Count() - 1
                    : Array.IndexOf(parent.Nodes, this);
            }
        }

        /// <summary>Shows the node (its parents opened) and puts the cursor on its row.</summary>
        public void Select()
        {
            for (Node p = Parent; p != null; p = p.Parent) p.Row.collapsed = false;
            Row.Grid.ShowTree();
            Row.Grid.Row = Row.Index;
        }

        public Node GetNode(NodeTypeEnum type) { return Parent; }
    }

    public class HitTestInfo
    {
        internal HitTestInfo(int row, int column) { Row = row; Column = column; }
        public int Row { get; }
        public int Column { get; }
    }

    /// <summary>Colours for painting; kept, and the cells keep their own styles.</summary>
    public class GridRendererOffice2007
    {
        public GridRendererOffice2007(Color[] colors) { Colors = colors; }
        public Color[] Colors { get; }
    }

    public class RowColEventArgs : EventArgs
    {
        internal RowColEventArgs(int row, int col) { Row = row; Col = col; }
        public int Row { get; }
        public int Col { get; }
        public bool Cancel { get; set; }
    }

    public delegate void RowColEventHandler(object sender, RowColEventArgs e);

    public class RangeEventArgs : EventArgs
    {
        internal RangeEventArgs() { }
        public bool Cancel { get; set; }
    }

    public delegate void RangeEventHandler(object sender, RangeEventArgs e);

    /// <summary>One cell about to be painted: a handler may change its text or image.</summary>
    public class OwnerDrawCellEventArgs : EventArgs
    {
        internal OwnerDrawCellEventArgs(int row, CellStyle style, string text, Image image)
        {
            Row = row; Style = style; Text = text; Image = image;
        }

        public int Row { get; }
        internal CellStyle Style { get; }
        public string Text { get; set; }
        public Image Image { get; set; }
    }

    public delegate void OwnerDrawCellEventHandler(object sender, OwnerDrawCellEventArgs e);
}

// The callers import these namespaces but call nothing of them.
namespace C1.Win.C1FlexGrid.Util { internal static class NamespaceMarker { } }
namespace C1.Win.C1FlexGrid.ImportExport { internal static class NamespaceMarker { } }
