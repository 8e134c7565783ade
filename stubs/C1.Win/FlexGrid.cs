// Stand-in for the ComponentOne WinForms grid (C1.Win.C1FlexGrid), a library that can't be had here.
// Only the members that the Win parts call. The grid's model (FlexGridModel.cs) holds every cell; a
// System.Windows.Forms DataGridView in virtual mode shows it: it scrolls, selects and edits, and every cell
// is painted here from the model (styles, images, merged ranges, outline tree, owner-drawn cells). The
// first Rows.Fixed rows and Cols.Fixed columns are the header cells, as the callers index them.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace C1.Win.C1FlexGrid
{
    public partial class C1FlexGridBase : Control, ISupportInitialize
    {
        internal readonly GridView View;
        private readonly DataGridViewColumn filler = new DataGridViewTextBoxColumn { Visible = false, SortMode = DataGridViewColumnSortMode.NotSortable };
        private bool syncing, treeDirty, allowEditing = true, extendLastCol;
        private readonly List<bool> shownRows = new List<bool>();
        private SelectionModeEnum selectionMode = SelectionModeEnum.Default;
        private AllowMergingEnum allowMerging;
        private string columnInfo;
        private int lastRow = -1, lastCol = -1;

        public C1FlexGridBase()
        {
            View = new GridView(this);
            Styles = new CellStyleCollection(this);
            Tree = new GridTree(this);
            MergedRanges = new CellRangeCollection(this);
            View.Columns.Add(filler);
            Controls.Add(View);
            Cols = new ColumnCollection(this);
            Rows = new RowCollection(this);
            Cols.Count = 10;
            Rows.Count = 50;
            Size = new Size(240, 150);
            Hook();
        }

        public RowCollection Rows { get; }
        public ColumnCollection Cols { get; }
        public CellStyleCollection Styles { get; }
        public CellRangeCollection MergedRanges { get; }
        public GridTree Tree { get; }

        // CellButtonClick is never raised: no cell here shows an edit button.
        public event RowColEventHandler AfterEdit, AfterResizeColumn, MouseEnterCell, CellButtonClick;
        public event RangeEventHandler AfterRowColChange;
        public event OwnerDrawCellEventHandler OwnerDrawCell;

        #region settings

        public bool AllowEditing { get { return allowEditing; } set { allowEditing = value; ShowAll(); } }
        public AllowMergingEnum AllowMerging { get { return allowMerging; } set { allowMerging = value; Repaint(); } }
        /// <summary>
        /// AllowSorting and AllowDragging are only stored. A header click never sorts and columns
        /// can't be dragged, while C1FlexGrid does both when they are set.
        /// </summary>
        public AllowSortingEnum AllowSorting { get; set; }
        public AllowDraggingEnum AllowDragging { get; set; }

        public AllowResizingEnum AllowResizing
        {
            // Only None, Columns, Rows and Both are mapped. Any other value turns user resizing
            // off here.
            get { return View.AllowUserToResizeColumns ? (View.AllowUserToResizeRows ? AllowResizingEnum.Both : AllowResizingEnum.Columns) : View.AllowUserToResizeRows ? AllowResizingEnum.Rows : AllowResizingEnum.None; }
            set
            {
                View.AllowUserToResizeColumns = value == AllowResizingEnum.Columns || value == AllowResizingEnum.Both;
                View.AllowUserToResizeRows = value == AllowResizingEnum.Rows || value == AllowResizingEnum.Both;
            }
        }

        public SelectionModeEnum SelectionMode
        {
            get { return selectionMode; }
            set
            {
                selectionMode = value;
                // Only Row, ListBox and Column select whole lines, and only ListBox and Default
                // select more than one. Every other mode, RowRange and MultiRange among them,
                // selects single cells here.
                View.SelectionMode = value == SelectionModeEnum.Row || value == SelectionModeEnum.ListBox ? DataGridViewSelectionMode.FullRowSelect
                    : value == SelectionModeEnum.Column ? DataGridViewSelectionMode.FullColumnSelect : DataGridViewSelectionMode.CellSelect;
                View.MultiSelect = value == SelectionModeEnum.ListBox || value == SelectionModeEnum.Default;
            }
        }

        public BorderStyleEnum BorderStyle
        {
            // C1FlexGrid's 3D and themed borders all become FixedSingle here, so the getter only
            // ever gives None or FixedSingle.
            get { return View.BorderStyle == System.Windows.Forms.BorderStyle.None ? BorderStyleEnum.None : BorderStyleEnum.FixedSingle; }
            set { View.BorderStyle = value == BorderStyleEnum.None ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.FixedSingle; }
        }

        public ScrollBars ScrollBars { get { return View.ScrollBars; } set { View.ScrollBars = value; } }
        public DrawModeEnum DrawMode { get; set; }
        public bool ExtendLastCol { get { return extendLastCol; } set { extendLastCol = value; ShowWidths(); } }
        /// <summary>
        /// FocusRect, KeyActionEnter, VisualStyle, Renderer, AutoResize and StyleInfo are only
        /// stored and change nothing here. In C1FlexGrid, StyleInfo for one is parsed into the
        /// grid's styles.
        /// </summary>
        public FocusRectEnum FocusRect { get; set; }
        public KeyActionEnum KeyActionEnter { get; set; }
        public VisualStyle VisualStyle { get; set; }
        public GridRendererOffice2007 Renderer { get; set; }
        public bool AutoResize { get; set; }
        public string StyleInfo { get; set; }

        /// <summary>
        /// The column layout as text: "count,fixed,...,Columns:" and then for each column
        /// "n{Name:"..";Caption:"..";Width:..;Visible:False;...}" separated by tabs.
        /// </summary>
        public string ColumnInfo
        {
            // The getter gives back the text last set, not the current layout as C1FlexGrid does.
            // Of each column entry, only Name, Caption, Width, Visible, AllowEditing, DataType and
            // Format are read, and other keys are dropped.
            get { return columnInfo; }
            set
            {
                columnInfo = value;
                if (string.IsNullOrEmpty(value)) return;
                int colon = value.IndexOf("Columns:", StringComparison.Ordinal);
                string[] head = (colon < 0 ? value : value.Substring(0, colon)).Split(',');
                int n;
                if (head.Length > 1 && int.TryParse(head[1], out n)) Cols.Fixed = n;
                if (head.Length > 0 && int.TryParse(head[0], out n)) Cols.Count = Math.Max(n, Cols.Fixed);
                if (head.Length > 5 && int.TryParse(head[5], out n)) Cols.DefaultSize = n;
                if (colon < 0) return;
                foreach (string entry in value.Substring(colon + 8).Split(new[] { '\t' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    int brace = entry.IndexOf('{');
                    if (brace < 0 || !int.TryParse(entry.Substring(0, brace), out n) || n >= Cols.Count) continue;
                    Column col = Cols[n];
                    foreach (string part in entry.Substring(brace + 1).TrimEnd('}').Split(';'))
                    {
                        int sep = part.IndexOf(':');
                        if (sep < 0) continue;
                        string key = part.Substring(0, sep), text = part.Substring(sep + 1).Trim('"');
                        int number;
                        if (key == "Name") col.Name = text;
                        else if (key == "Caption") col.Caption = text;
                        else if (key == "Width" && int.TryParse(text, out number)) col.Width = number;
                        else if (key == "Visible") col.Visible = !string.Equals(text, "False", StringComparison.OrdinalIgnoreCase);
                        else if (key == "AllowEditing") col.AllowEditing = !string.Equals(text, "False", StringComparison.OrdinalIgnoreCase);
                        else if (key == "DataType") col.DataType = Type.GetType(text, false);
                        else if (key == "Format") col.Format = text;
                    }
                }
            }
        }

        #endregion

        #region cells

        private Cell CellAt(int row, int col, bool create)
        {
            Row r = Rows[row];
            Column c = Cols[col];
            Cell cell;
            if (!r.Cells.TryGetValue(c, out cell) && create) r.Cells[c] = cell = new Cell();
            return cell;
        }

        private int ColIndex(string name)
        {
            Column c = Cols[name];
            if (c == null) throw new ArgumentException("Invalid column name: " + name);
            return c.Index;
        }

        public object this[int row, int col] { get { return GetData(row, col); } set { SetData(row, col, value); } }
        public object this[int row, string col] { get { return GetData(row, col); } set { SetData(row, col, value); } }

        public object GetData(int row, int col) { return CellAt(row, col, false)?.Data; }
        public object GetData(int row, string col) { return GetData(row, ColIndex(col)); }

        public bool SetData(int row, int col, object value) { return SetData(row, col, value, true); }
        public bool SetData(int row, string col, object value) { return SetData(row, ColIndex(col), value, true); }
        public bool SetData(int row, string col, object value, bool coerce) { return SetData(row, ColIndex(col), value, coerce); }

        /// <summary>Stores the value; with coerce, converted to the column's DataType when it has one (false when it can't be).</summary>
        public bool SetData(int row, int col, object value, bool coerce)
        {
            Type type = Cols[col].DataType;
            if (coerce && type != null && value != null && !(value is DBNull) && !type.IsInstanceOfType(value))
            {
                try { value = Convert.ChangeType(value, Nullable.GetUnderlyingType(type) ?? type, CultureInfo.CurrentCulture); }
                catch (Exception e) when (e is FormatException || e is InvalidCastException || e is OverflowException) { return false; }
            }
            CellAt(row, col, true).Data = value;
            InvalidateCell(row, col);
            return true;
        }

        /// <summary>The cell's text as shown: formatted with its style's or column's Format.</summary>
        internal string GetDataDisplay(int row, int col)
        {
            object value = GetData(row, col);
            if (value == null || value is DBNull) return string.Empty;
            string format = GetCellStyle(row, col)?.Format ?? Rows[row].Style?.Format ?? Cols[col].Format ?? Cols[col].Style?.Format;
            var formattable = value as IFormattable;
            return formattable != null && !string.IsNullOrEmpty(format) ? formattable.ToString(format, CultureInfo.CurrentCulture)
                : Convert.ToString(value, CultureInfo.CurrentCulture);
        }

        internal Image GetCellImage(int row, int col) { return CellAt(row, col, false)?.Image; }
        public void SetCellImage(int row, int col, Image image) { CellAt(row, col, true).Image = image; InvalidateCell(row, col); }
        public void SetCellImage(int row, string col, Image image) { SetCellImage(row, ColIndex(col), image); }

        internal CellStyle GetCellStyle(int row, int col) { return CellAt(row, col, false)?.Style; }
        internal void SetCellStyle(int row, int col, CellStyle style) { CellAt(row, col, true).Style = style; InvalidateCell(row, col); }
        public void SetCellStyle(int row, string col, CellStyle style) { SetCellStyle(row, ColIndex(col), style); }

        internal bool IsFixed(int row, int col) { return row < Rows.Fixed || col < Cols.Fixed; }

        /// <summary>The style a cell shows: its own, else its row's, else its column's, else Fixed or Normal.</summary>
        internal CellStyle GetCellStyleDisplay(int row, int col)
        {
            bool isFixed = IsFixed(row, col);
            return GetCellStyle(row, col) ?? Rows[row].Style ?? (isFixed ? null : Cols[col].Style) ?? (isFixed ? Styles.Fixed : Styles.Normal);
        }

        public CellRange GetCellRange(int row1, int col1, int row2, int col2) { return new CellRange(this, row1, col1, row2, col2); }

        /// <summary>The range that a cell shows as part of: a merged range, or equal neighbours where merging is allowed.</summary>
        internal CellRange GetMergedRange(int row, int col)
        {
            CellRange fixedRange = MergedRanges.Find(row, col);
            if (fixedRange != null) return new CellRange(this, fixedRange.TopRow, fixedRange.LeftCol, fixedRange.BottomRow, fixedRange.RightCol);
            var range = new CellRange(this, row, col, row, col);
            // Every other mode merges alike here, across the row and then down the column. The
            // Restrict modes, Spill and Nodes don't get their own rules as in C1FlexGrid.
            if (allowMerging == AllowMergingEnum.None || allowMerging == AllowMergingEnum.Custom) return range;
            if (allowMerging == AllowMergingEnum.FixedOnly && !IsFixed(row, col)) return range;
            string text = GetDataDisplay(row, col);
            if (text.Length == 0) return range;
            if (Rows[row].AllowMerging)
            {
                while (range.c1 > 0 && Cols[range.c1 - 1].Visible && GetDataDisplay(row, range.c1 - 1) == text) range.c1--;
                while (range.c2 < Cols.Count - 1 && Cols[range.c2 + 1].Visible && GetDataDisplay(row, range.c2 + 1) == text) range.c2++;
            }
            if (range.IsSingleCell && Cols[col].AllowMerging)
            {
                while (range.r1 > 0 && GetDataDisplay(range.r1 - 1, col) == text && (range.r1 - 1 < Rows.Fixed) == (row < Rows.Fixed)) range.r1--;
                while (range.r2 < Rows.Count - 1 && GetDataDisplay(range.r2 + 1, col) == text && (range.r2 + 1 < Rows.Fixed) == (row < Rows.Fixed)) range.r2++;
            }
            return range;
        }

        #endregion

        #region cursor and selection

        /// <summary>The cursor's row, -1 when there is none.</summary>
        public int Row
        {
            get { return View.CurrentCell?.RowIndex ?? -1; }
            set { Select(value, Math.Max(Col, Cols.Fixed)); }
        }

        public int Col
        {
            get { int c = View.CurrentCell?.ColumnIndex ?? -1; return c < Cols.Count ? c : -1; }
            set { Select(Math.Max(Row, Rows.Fixed), value); }
        }

        public int MouseRow { get { return lastRow; } }
        public int MouseCol { get { return lastCol; } }

        public void Select(int row, int col)
        {
            Flush();
            if (row < 0 || col < 0 || row >= Rows.Count || col >= Cols.Count) { View.ClearSelection(); return; }
            try { View.CurrentCell = View[col, row]; }
            catch (InvalidOperationException) { }
        }

        public void Select(int row1, int col1, int row2, int col2)
        {
            Select(row1, col1);
            for (int r = Math.Min(row1, row2); r <= Math.Max(row1, row2) && r < Rows.Count; r++)
                for (int c = Math.Min(col1, col2); c <= Math.Max(col1, col2) && c < Cols.Count; c++)
                    View[c, r].Selected = true;
        }

        public void Select(CellRange range) { Select(range.r1, range.c1, range.r2, range.c2); }

        internal bool IsRowSelected(int row) { return row >= 0 && row < View.RowCount && (View.Rows[row].Selected || View.SelectedCells.Cast<DataGridViewCell>().Any(c => c.RowIndex == row)); }

        internal void SelectRow(int row, bool selected)
        {
            if (row < 0 || row >= View.RowCount) return;
            if (View.SelectionMode == DataGridViewSelectionMode.FullRowSelect) View.Rows[row].Selected = selected;
            else foreach (DataGridViewCell cell in View.Rows[row].Cells) cell.Selected = selected;
        }

        /// <summary>The first scrolling row shown.</summary>
        public int TopRow
        {
            get { return View.FirstDisplayedScrollingRowIndex; }
            set { try { Flush(); if (value >= 0 && value < Rows.Count) View.FirstDisplayedScrollingRowIndex = value; } catch (InvalidOperationException) { } }
        }

        /// <summary>The cell under the mouse.</summary>
        public HitTestInfo HitTest()
        {
            Point p = PointToClient(MousePosition);
            DataGridView.HitTestInfo hit = View.HitTest(p.X, p.Y);
            return new HitTestInfo(hit.RowIndex, hit.ColumnIndex < Cols.Count ? hit.ColumnIndex : -1);
        }

        public bool FinishEditing() { return FinishEditing(false); }
        public bool FinishEditing(bool cancel) { return cancel ? View.CancelEdit() && View.EndEdit() : View.EndEdit(); }

        #endregion

        #region sizes

        public void AutoSizeRow(int row) { AutoSizeRows(row, 0, row, Cols.Count - 1, AutoSizeFlags.None, 0); }
        public void AutoSizeRows() { AutoSizeRows(Rows.Fixed, 0, Rows.Count - 1, Cols.Count - 1, AutoSizeFlags.None, 0); }

        public void AutoSizeRows(int row1, int col1, int row2, int col2, int extraSpace, AutoSizeFlags flags)
        {
            AutoSizeRows(row1, col1, row2, col2, flags, extraSpace);
        }

        /// <summary>Sets each row's height to fit the text of its cells in the given columns.</summary>
        public void AutoSizeRows(int row1, int col1, int row2, int col2, AutoSizeFlags flags, int extraSpace)
        {
            using (Graphics g = CreateGraphics())
            {
                int same = 0;
                for (int r = Math.Max(0, row1); r <= row2 && r < Rows.Count; r++)
                {
                    if ((flags & AutoSizeFlags.IgnoreHidden) != 0 && !Rows[r].Visible) continue;
                    int height = Rows.DefaultSize - extraSpace;
                    for (int c = Math.Max(0, col1); c <= col2 && c < Cols.Count; c++)
                    {
                        if (!Cols[c].Visible) continue;
                        if ((flags & AutoSizeFlags.IgnoreMerged) != 0 && !GetMergedRange(r, c).IsSingleCell) continue;
                        string text = GetDataDisplay(r, c);
                        if (text.Length == 0) continue;
                        CellStyle style = GetCellStyleDisplay(r, c);
                        int width = style.WordWrap ? Math.Max(1, View.Columns[c].Width - 4) : int.MaxValue / 2;
                        height = Math.Max(height, (int)Math.Ceiling(g.MeasureString(text, style.Font, width).Height));
                    }
                    same = Math.Max(same, height + extraSpace);
                    if ((flags & AutoSizeFlags.SameSize) == 0) Rows[r].Height = height + extraSpace;
                }
                if ((flags & AutoSizeFlags.SameSize) != 0)
                    for (int r = Math.Max(0, row1); r <= row2 && r < Rows.Count; r++) Rows[r].Height = same;
            }
        }

        #endregion

        #region keeping the view in step with the model

        internal void Repaint() { View.Invalidate(); }

        private void InvalidateCell(int row, int col)
        {
            if (row < View.RowCount && col < View.ColumnCount) View.InvalidateCell(col, row);
        }

        internal void Inserted(RowColCollection items, int index, int count)
        {
            bool wasSyncing = syncing;
            syncing = true;
            try
            {
                if (items == Rows)
                {
                    if (index >= View.RowCount) View.Rows.Add(count); else View.Rows.Insert(index, count);
                    shownRows.InsertRange(index, Enumerable.Repeat(true, count));
                    for (int i = index; i < index + count; i++) ShowRow(i);
                    ShowTree();
                }
                else
                {
                    for (int i = index; i < index + count; i++)
                    {
                        View.Columns.Insert(i, new DataGridViewTextBoxColumn { SortMode = DataGridViewColumnSortMode.NotSortable, MinimumWidth = 2 });
                        ShowCol(i);
                    }
                    ShowWidths();
                }
                ShowFrozen();
            }
            finally { syncing = wasSyncing; }
        }

        internal void Removed(RowColCollection items, int index, System.Collections.IList removed)
        {
            bool wasSyncing = syncing;
            syncing = true;
            try
            {
                View.CancelEdit();
                if (items == Rows)
                {
                    for (int i = 0; i < removed.Count; i++) View.Rows.RemoveAt(index);
                    shownRows.RemoveRange(index, removed.Count);
                    ShowTree();
                }
                else
                {
                    for (int i = 0; i < removed.Count; i++) View.Columns.RemoveAt(index);
                    foreach (Row r in Rows.Items) foreach (Column c in removed) r.Cells.Remove(c);
                    ShowWidths();
                }
                ShowFrozen();
            }
            finally { syncing = wasSyncing; }
        }

        internal void ShowRowCol(RowCol item)
        {
            int index = item.Index;
            if (index < 0) return;
            if (item is Row) ShowRow(index); else { ShowCol(index); ShowWidths(); }
        }

        internal void ShowAll()
        {
            if (Rows == null || Cols == null) return;
            View.RowTemplate.Height = Math.Max(2, Rows.DefaultSize);
            for (int i = 0; i < Cols.Count; i++) ShowCol(i);
            for (int i = 0; i < Rows.Count; i++) ShowRow(i);
            ShowWidths();
            ShowFrozen();
            ShowTree();
        }

        private void ShowRow(int i)
        {
            Row row = Rows[i];
            DataGridViewRow view = View.Rows[i];
            int height = Math.Max(Math.Max(row.HeightDisplay, Rows.MinSize), 2);
            bool wasSyncing = syncing;
            syncing = true;
            try
            {
                if (view.Height != height) view.Height = height;
                SetRowVisible(i, row.Visible && shownRows[i]);
            }
            finally { syncing = wasSyncing; }
        }

        private void SetRowVisible(int i, bool visible)
        {
            DataGridViewRow view = View.Rows[i];
            if (view.Visible == visible) return;
            if (!visible && View.CurrentCell != null && View.CurrentCell.RowIndex == i)
            {
                try { View.CurrentCell = null; } catch (InvalidOperationException) { return; }
            }
            view.Visible = visible;
        }

        private void ShowCol(int i)
        {
            Column col = Cols[i];
            DataGridViewColumn view = View.Columns[i];
            bool wasSyncing = syncing;
            syncing = true;
            try
            {
                view.MinimumWidth = Math.Max(2, Math.Max(col.MinWidth, Cols.MinSize));
                view.ReadOnly = i < Cols.Fixed || !col.AllowEditing;
                if (view.Visible != col.Visible)
                {
                    if (!col.Visible && View.CurrentCell != null && View.CurrentCell.ColumnIndex == i)
                        try { View.CurrentCell = null; } catch (InvalidOperationException) { }
                    view.Visible = col.Visible;
                }
            }
            finally { syncing = wasSyncing; }
            View.ReadOnly = !allowEditing;
        }

        /// <summary>Widths: each column's own, star columns share what is left, ExtendLastCol fills the rest.</summary>
        private void ShowWidths()
        {
            if (Cols == null) return;
            bool wasSyncing = syncing;
            syncing = true;
            try
            {
                int room = View.ClientSize.Width - (View.Controls.OfType<VScrollBar>().Any(s => s.Visible) ? SystemInformation.VerticalScrollBarWidth : 0);
                var stars = new List<Tuple<int, double>>();
                int used = 0;
                for (int i = 0; i < Cols.Count; i++)
                {
                    Column col = Cols[i];
                    if (!col.Visible) continue;
                    double weight;
                    string star = col.StarWidth;
                    if (!string.IsNullOrEmpty(star) && double.TryParse(star.TrimEnd('*').Length == 0 ? "1" : star.TrimEnd('*'), NumberStyles.Float, CultureInfo.InvariantCulture, out weight))
                        stars.Add(Tuple.Create(i, weight));
                    else
                        used += Math.Max(View.Columns[i].MinimumWidth, col.WidthDisplay);
                }
                double total = stars.Sum(s => s.Item2);
                foreach (var s in stars)
                    SetWidth(s.Item1, Math.Max(View.Columns[s.Item1].MinimumWidth, (int)((room - used) * s.Item2 / total)));
                int last = -1;
                for (int i = 0; i < Cols.Count; i++)
                {
                    if (!Cols[i].Visible) continue;
                    if (string.IsNullOrEmpty(Cols[i].StarWidth)) SetWidth(i, Math.Max(View.Columns[i].MinimumWidth, Cols[i].WidthDisplay));
                    last = i;
                }
                if (extendLastCol && stars.Count == 0 && last >= 0 && used < room)
                    SetWidth(last, View.Columns[last].Width + room - used);
            }
            finally { syncing = wasSyncing; }
        }

        private void SetWidth(int i, int width)
        {
            if (View.Columns[i].Width != width) View.Columns[i].Width = Math.Min(width, 65535);
        }

        private void ShowFrozen()
        {
            if (Rows == null || Cols == null) return;
            bool wasSyncing = syncing;
            syncing = true;
            try
            {
                int rows = Math.Min(Rows.Fixed + Rows.Frozen, View.RowCount), cols = Math.Min(Cols.Fixed + Cols.Frozen, Cols.Count);
                for (int i = 0; i < View.RowCount && i <= rows; i++)
                {
                    bool frozen = i < rows;
                    if (View.Rows[i].Frozen != frozen) View.Rows[i].Frozen = frozen;
                }
                for (int i = 0; i < Cols.Count; i++)
                {
                    bool frozen = i < cols;
                    if (View.Columns[i].Frozen != frozen) View.Columns[i].Frozen = frozen;
                }
            }
            finally { syncing = wasSyncing; }
        }

        /// <summary>Rows inside a collapsed node are hidden; worked out before the next paint.</summary>
        internal void ShowTree()
        {
            treeDirty = true;
            View.Invalidate();
        }

        internal void Flush()
        {
            if (!treeDirty) return;
            treeDirty = false;
            var open = new List<Tuple<int, bool>>();
            for (int i = 0; i < Rows.Count; i++)
            {
                Row row = Rows[i];
                bool shown = true;
                if (i >= Rows.Fixed)
                {
                    if (row.isNode)
                    {
                        while (open.Count > 0 && open[open.Count - 1].Item1 >= row.level) open.RemoveAt(open.Count - 1);
                        shown = !open.Any(o => o.Item2);
                        open.Add(Tuple.Create(row.level, row.collapsed));
                    }
                    else shown = !open.Any(o => o.Item2);
                }
                if (shownRows[i] != shown)
                {
                    shownRows[i] = shown;
                    ShowRow(i);
                }
            }
        }

        #endregion

        #region painting

        /// <summary>Where the whole of a merged range lies, from the bounds of one of its cells.</summary>
        private Rectangle RangeBounds(CellRange range, int row, int col, Rectangle cell)
        {
            int left = cell.Left, top = cell.Top, right = cell.Right, bottom = cell.Bottom;
            for (int c = range.LeftCol; c < col; c++) if (View.Columns[c].Visible) left -= View.Columns[c].Width;
            for (int c = col + 1; c <= range.RightCol; c++) if (View.Columns[c].Visible) right += View.Columns[c].Width;
            for (int r = range.TopRow; r < row; r++) if (View.Rows[r].Visible) top -= View.Rows[r].Height;
            for (int r = row + 1; r <= range.BottomRow; r++) if (View.Rows[r].Visible) bottom += View.Rows[r].Height;
            return Rectangle.FromLTRB(left, top, right, bottom);
        }

        internal void PaintCell(DataGridViewCellPaintingEventArgs e)
        {
            int row = e.RowIndex, col = e.ColumnIndex;
            if (row < 0 || col < 0 || col >= Cols.Count || row >= Rows.Count) return;
            e.Handled = true;
            CellRange range = GetMergedRange(row, col);
            Rectangle whole = range.IsSingleCell ? e.CellBounds : RangeBounds(range, row, col, e.CellBounds);
            int r0 = range.TopRow, c0 = range.LeftCol;
            bool selected = (e.State & DataGridViewElementStates.Selected) != 0 && !IsFixed(r0, c0);
            Graphics g = e.Graphics;
            Region clip = g.Clip;
            g.SetClip(e.CellBounds, System.Drawing.Drawing2D.CombineMode.Intersect);
            try
            {
                var args = new OwnerDrawCellEventArgs(r0, GetCellStyleDisplay(r0, c0), GetDataDisplay(r0, c0), GetCellImage(r0, c0));
                // The cell is always drawn after OwnerDrawCell, with whatever style, text and
                // image the handler left in the args. C1FlexGrid skips its own drawing when the
                // handler marks the event handled.
                if (DrawMode == DrawModeEnum.OwnerDraw) OwnerDrawCell?.Invoke(this, args);
                DrawCell(g, e.CellBounds, whole, r0, c0, args, selected, row == range.BottomRow, col == range.RightCol);
            }
            finally { g.Clip = clip; }
        }

        private void DrawCell(Graphics g, Rectangle cell, Rectangle whole, int row, int col, OwnerDrawCellEventArgs args, bool selected, bool bottomEdge, bool rightEdge)
        {
            CellStyle style = args.Style ?? Styles.Normal;
            Color back = selected ? Styles.Highlight.BackColor : style.BackColor;
            Color fore = selected ? Styles.Highlight.ForeColor : style.ForeColor;
            using (var brush = new SolidBrush(back)) g.FillRectangle(brush, cell);
            {
                Rectangle content = Rectangle.FromLTRB(whole.Left + 2, whole.Top + 1, whole.Right - 2, whole.Bottom - 1);
                if (col == Tree.Column && row >= Rows.Fixed) content = DrawTree(g, content, row);
                object value = GetData(row, col);
                if (value is bool && args.Text == Convert.ToString(value, CultureInfo.CurrentCulture))
                {
                    var box = new Rectangle(content.Left + (content.Width - 13) / 2, content.Top + (content.Height - 13) / 2, 13, 13);
                    ControlPaint.DrawCheckBox(g, box, (bool)value ? ButtonState.Checked | ButtonState.Flat : ButtonState.Flat);
                }
                else
                {
                    if (args.Image != null)
                    {
                        int w = Math.Min(args.Image.Width, content.Width), h = Math.Min(args.Image.Height, content.Height);
                        g.DrawImage(args.Image, new Rectangle(content.Left, content.Top + (content.Height - h) / 2, w, h));
                        content = Rectangle.FromLTRB(content.Left + w + 2, content.Top, content.Right, content.Bottom);
                    }
                    if (!string.IsNullOrEmpty(args.Text))
                        using (var format = new StringFormat())
                        using (var brush = new SolidBrush(fore))
                        {
                            format.Alignment = style.Alignment(value);
                            format.LineAlignment = StringAlignment.Center;
                            format.Trimming = StringTrimming.EllipsisCharacter;
                            if (!style.WordWrap) format.FormatFlags |= StringFormatFlags.NoWrap;
                            g.DrawString(args.Text, style.Font, brush, content, format);
                        }
                }
            }
            using (var pen = new Pen(style.Border.Color, style.Border.Width))
            {
                if (rightEdge) g.DrawLine(pen, cell.Right - 1, cell.Top, cell.Right - 1, cell.Bottom - 1);
                if (bottomEdge) g.DrawLine(pen, cell.Left, cell.Bottom - 1, cell.Right - 1, cell.Bottom - 1);
            }
        }

        /// <summary>Indents the outline column by the row's level and draws a node's +/- box.</summary>
        private Rectangle DrawTree(Graphics g, Rectangle content, int row)
        {
            Row r = Rows[row];
            Node node = r.Node;
            if (node == null) return content;
            int level = r.isNode ? r.level : r.Node.Level + 1;
            int x = content.Left + level * Tree.Indent;
            if (r.isNode && (Tree.Style & TreeStyleFlags.Symbols) != 0 && node.LastRow > row)
            {
                var box = new Rectangle(x + (Tree.Indent - 9) / 2, content.Top + (content.Height - 9) / 2, 8, 8);
                g.FillRectangle(Brushes.White, box);
                g.DrawRectangle(Pens.Gray, box);
                g.DrawLine(Pens.Black, box.Left + 2, box.Top + 4, box.Right - 2, box.Top + 4);
                if (r.collapsed) g.DrawLine(Pens.Black, box.Left + 4, box.Top + 2, box.Left + 4, box.Bottom - 2);
            }
            return Rectangle.FromLTRB(Math.Min(x + Tree.Indent, content.Right), content.Top, content.Right, content.Bottom);
        }

        /// <summary>A click on a node's +/- box opens or closes it.</summary>
        private void ClickTree(int row, int col, int x)
        {
            if (row < Rows.Fixed || col != Tree.Column || row >= Rows.Count || !Rows[row].isNode) return;
            Rectangle cell = View.GetCellDisplayRectangle(col, row, false);
            int left = cell.Left + 2 + Rows[row].level * Tree.Indent;
            if (x < left || x > left + Tree.Indent) return;
            Rows[row].collapsed = !Rows[row].collapsed;
            ShowTree();
        }

        #endregion

        #region events of the view

        private void Hook()
        {
            View.CellPainting += (s, e) => PaintCell(e);
            View.CellValueNeeded += (s, e) => { if (e.ColumnIndex < Cols.Count && e.RowIndex < Rows.Count) e.Value = GetData(e.RowIndex, e.ColumnIndex); };
            View.CellValuePushed += (s, e) =>
            {
                if (e.ColumnIndex >= Cols.Count) return;
                object old = GetData(e.RowIndex, e.ColumnIndex);
                object value = e.Value;
                if (Cols[e.ColumnIndex].DataType == null && old != null && value is string && !(old is string))
                    try { value = Convert.ChangeType(value, old.GetType(), CultureInfo.CurrentCulture); }
                    catch (Exception ex) when (ex is FormatException || ex is InvalidCastException || ex is OverflowException) { }
                SetData(e.RowIndex, e.ColumnIndex, value);
            };
            View.CellBeginEdit += (s, e) => { if (IsFixed(e.RowIndex, e.ColumnIndex) || e.ColumnIndex >= Cols.Count) e.Cancel = true; };
            View.CellEndEdit += (s, e) => AfterEdit?.Invoke(this, new RowColEventArgs(e.RowIndex, e.ColumnIndex));
            View.CurrentCellChanged += (s, e) => { if (!syncing) AfterRowColChange?.Invoke(this, new RangeEventArgs()); };
            View.ColumnWidthChanged += (s, e) =>
            {
                if (syncing || e.Column.Index >= Cols.Count) return;
                Column col = Cols[e.Column.Index];
                col.StarWidth = null;
                col.Width = e.Column.Width;
                AfterResizeColumn?.Invoke(this, new RowColEventArgs(-1, e.Column.Index));
            };
            View.RowHeightChanged += (s, e) =>
            {
                if (syncing || e.Row.Index >= Rows.Count) return;
                Rows[e.Row.Index].height = e.Row.Height;
            };
            View.CellMouseEnter += (s, e) =>
            {
                lastRow = e.RowIndex;
                lastCol = e.ColumnIndex < Cols.Count ? e.ColumnIndex : -1;
                MouseEnterCell?.Invoke(this, new RowColEventArgs(lastRow, lastCol));
            };
            View.CellMouseClick += (s, e) => { if (e.Button == MouseButtons.Left) ClickTree(e.RowIndex, e.ColumnIndex, View.GetCellDisplayRectangle(e.ColumnIndex, e.RowIndex, false).Left + e.X); };
            View.Resize += (s, e) => ShowWidths();
            View.Click += (s, e) => OnClick(e);
            View.DoubleClick += (s, e) => OnDoubleClick(e);
            View.MouseClick += (s, e) => OnMouseClick(e);
            View.MouseDoubleClick += (s, e) => OnMouseDoubleClick(e);
            View.MouseDown += (s, e) => OnMouseDown(e);
            View.MouseUp += (s, e) => OnMouseUp(e);
            View.MouseMove += (s, e) => OnMouseMove(e);
            View.MouseWheel += (s, e) => OnMouseWheel(e);
            View.KeyDown += (s, e) => OnKeyDown(e);
            View.KeyUp += (s, e) => OnKeyUp(e);
            View.KeyPress += (s, e) => OnKeyPress(e);
            View.Enter += (s, e) => OnEnter(e);
            View.Leave += (s, e) => OnLeave(e);
            View.GotFocus += (s, e) => OnGotFocus(e);
            View.LostFocus += (s, e) => OnLostFocus(e);
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            View.Font = Font;
            Repaint();
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            if (!View.Focused) View.Focus();
        }

        public override ContextMenuStrip ContextMenuStrip { get { return View.ContextMenuStrip; } set { View.ContextMenuStrip = value; } }

        public void BeginInit() { syncing = true; }
        public void EndInit() { syncing = false; ShowAll(); }

        #endregion

        /// <summary>The DataGridView that shows the grid; it lets the grid lay out hidden rows before painting.</summary>
        internal class GridView : DataGridView
        {
            private readonly C1FlexGridBase grid;

            public GridView(C1FlexGridBase grid)
            {
                this.grid = grid;
                Dock = DockStyle.Fill;
                VirtualMode = true;
                RowHeadersVisible = false;
                ColumnHeadersVisible = false;
                AllowUserToAddRows = false;
                AllowUserToDeleteRows = false;
                AllowUserToResizeRows = false;
                BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
                BackgroundColor = SystemColors.AppWorkspace;
                EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2;
                SelectionMode = DataGridViewSelectionMode.CellSelect;
                RowTemplate.Height = 20;
                DoubleBuffered = true;
            }

            protected override void OnPaint(PaintEventArgs e)
            {
                grid.Flush();
                base.OnPaint(e);
            }
        }
    }

    public class C1FlexGrid : C1FlexGridBase
    {
    }
}
