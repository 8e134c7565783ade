// Stand-in for ComponentOne FlexGrid for WPF: C1FlexGrid, a data grid control. It keeps its rows and columns
// (made from ItemsSource, with GroupRows for the view's groups), its selection and its edit state, raises
// the grid's events, and reads and writes cell values. It draws nothing and lays nothing out.
using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;

namespace C1.WPF.FlexGrid
{
    public class C1FlexGrid : Control
    {
        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register(
            nameof(ItemsSource), typeof(IEnumerable), typeof(C1FlexGrid),
            new PropertyMetadata(null, (d, e) => ((C1FlexGrid)d).OnItemsSourceChanged((IEnumerable)e.NewValue)));

        private CellRange _selection = new CellRange();
        private object _selectedItem;
        private Point _scrollPosition;
        private INotifyCollectionChanged _observedSource;
        private bool _loadingRows;

        public C1FlexGrid()
        {
            Rows = new RowCollection { Owner = this };
            Columns = new ColumnCollection { Owner = this };
            Rows.CollectionChanged += (s, e) => { if (!_loadingRows) UpdateGroupVisibility(); };
            Cells = new GridPanel(CellType.Cell, Rows, Columns);
            var headerRows = new RowCollection { Owner = this };
            headerRows.Add(new Row());
            ColumnHeaders = new GridPanel(CellType.ColumnHeader, headerRows, Columns);
            var headerColumns = new ColumnCollection { Owner = this };
            headerColumns.Add(new Column());
            RowHeaders = new GridPanel(CellType.RowHeader, Rows, headerColumns);
        }

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public RowCollection Rows { get; }
        public ColumnCollection Columns { get; }
        public GridPanel Cells { get; }
        public GridPanel ColumnHeaders { get; }
        public GridPanel RowHeaders { get; }

        /// <summary>The view the rows were made from.</summary>
        public ICollectionView CollectionView { get; private set; }

        public bool AutoGenerateColumns { get; set; } = true;
        public bool IsReadOnly { get; set; }
        public SelectionMode SelectionMode { get; set; } = SelectionMode.CellRange;
        public HeadersVisibility HeadersVisibility { get; set; } = HeadersVisibility.All;
        public GridLinesVisibility GridLinesVisibility { get; set; } = GridLinesVisibility.All;
        public Brush SelectionBackground { get; set; }
        public Brush GroupRowBackground { get; set; }
        public ICellFactory CellFactory { get; set; }
        public IMergeManager MergeManager { get; set; }
        public AllowDragging AllowDragging { get; set; } = AllowDragging.Columns;
        public AllowResizing AllowResizing { get; set; } = AllowResizing.Columns;
        public AllowMerging AllowMerging { get; set; }
        public bool AllowSorting { get; set; } = true;
        public ClipboardCopyMode ClipboardCopyMode { get; set; } = ClipboardCopyMode.ExcludeHeader;
        public ClipboardCopyMode ClipboardPasteMode { get; set; } = ClipboardCopyMode.ExcludeHeader;
        public KeyAction KeyActionTab { get; set; } = KeyAction.None;
        public KeyAction KeyActionEnter { get; set; } = KeyAction.MoveDown;
        public bool AreRowGroupHeadersFrozen { get; set; } = true;
        public bool ShowErrors { get; set; } = true;
        public double MinRowHeight { get; set; }
        public double TreeIndent { get; set; } = 12;
        public int FrozenColumns { get; set; }

        /// <summary>Turns a group row's header value into its text; it is given the GroupRow as parameter.</summary>
        public IValueConverter GroupHeaderConverter { get; set; }

        /// <summary>Offset of the scrolled cells; setting a new value raises ScrollPositionChanged.</summary>
        public Point ScrollPosition
        {
            get => _scrollPosition;
            set
            {
                if (_scrollPosition == value) return;
                _scrollPosition = value;
                ScrollPositionChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public event EventHandler<CellRangeEventArgs> SelectionChanging;
        public event EventHandler<CellRangeEventArgs> SelectionChanged;
        public event EventHandler SelectedItemChanged;
        public event EventHandler ScrollPositionChanged;
        public event EventHandler<CellEditEventArgs> BeginningEdit;
        public event EventHandler<CellEditEventArgs> CellEditEnding;
        public event EventHandler<CellEditEventArgs> CellEditEnded;
        public event EventHandler<CellRangeEventArgs> ResizedColumn;
        public event EventHandler<CellRangeEventArgs> DraggedColumn;
        public event MouseButtonEventHandler Click;
        public event MouseButtonEventHandler DoubleClick;
        /// <summary>Raised before the rows are rebuilt from the source.</summary>
        public event EventHandler<CancelEventArgs> LoadingRows;

        #region Selection

        public CellRange Selection => _selection;

        public int SelectedIndex
        {
            get => _selection.Row;
            set => Select(value, Math.Max(_selection.Column, 0));
        }

        /// <summary>The data item of the selected row.</summary>
        public object SelectedItem
        {
            get => _selection.Row > -1 && _selection.Row < Rows.Count ? Rows[_selection.Row].DataItem : null;
            set
            {
                Row row = Rows.FirstOrDefault(r => r.DataItem != null && r.DataItem.Equals(value));
                if (row != null) Select(row.Index, Math.Max(_selection.Column, 0));
            }
        }

        /// <summary>The data items of the rows that are selected (marked, or in the selected range).</summary>
        public IList SelectedItems => Rows.Where(r => r.DataItem != null && r.Selected).Select(r => r.DataItem).ToList();

        public void Select(int row, int column) => Select(row, column, true);

        /// <summary>Moves the selection, raising SelectionChanging (which may cancel it) and SelectionChanged.</summary>
        public void Select(int row, int column, bool scrollIntoView)
        {
            var range = new CellRange(row, column);
            if (range == _selection) return;
            var args = new CellRangeEventArgs(row, column);
            SelectionChanging?.Invoke(this, args);
            if (args.Cancel) return;
            _selection = range;
            if (scrollIntoView && range.IsValid) ScrollIntoView(row, column);
            SelectionChanged?.Invoke(this, new CellRangeEventArgs(row, column));
            object item = SelectedItem;
            if (!Equals(item, _selectedItem))
            {
                _selectedItem = item;
                SelectedItemChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        #endregion

        #region Cell values

        public object this[int row, int column]
        {
            get => Rows[row][Columns[column]];
            set => Rows[row][Columns[column]] = value;
        }

        public object this[int row, string columnName]
        {
            get => Rows[row][Columns[columnName]];
            set => Rows[row][Columns[columnName]] = value;
        }

        /// <summary>The cell factory in use: the one set, or a plain CellFactory.</summary>
        public ICellFactory GetCellFactory() => CellFactory ?? (CellFactory = new CellFactory());

        #endregion

        #region Editing

        internal bool IsEditing { get; private set; }
        internal CellRange EditRange { get; private set; } = new CellRange();

        /// <summary>The element that edits the current cell, or null when no cell is being edited.</summary>
        public FrameworkElement ActiveEditor { get; private set; }

        public bool StartEditing(bool fullEdit) => StartEditing(fullEdit, _selection.Row, _selection.Column);

        /// <summary>Starts editing a cell unless the grid, row or column is read-only or BeginningEdit cancels.</summary>
        public bool StartEditing(bool fullEdit, int row, int column)
        {
            if (row < 0 || column < 0 || row >= Rows.Count || column >= Columns.Count) return false;
            if (IsReadOnly || Rows[row].IsReadOnly || Columns[column].IsReadOnly) return false;
            if (IsEditing && !FinishEditing(false)) return false;
            var args = new CellEditEventArgs(row, column);
            BeginningEdit?.Invoke(this, args);
            if (args.Cancel) return false;
            IsEditing = true;
            EditRange = new CellRange(row, column);
            var bdr = new Border();
            if (GetCellFactory() is CellFactory factory) factory.CreateCellContentEditor(this, bdr, EditRange);
            ActiveEditor = bdr.Child as FrameworkElement;
            return true;
        }

        public bool FinishEditing() => FinishEditing(false);

        /// <summary>
        /// Ends the edit in progress: raises CellEditEnding (which may cancel), writes a text editor's value
        /// to the cell unless the edit is cancelled, and raises CellEditEnded.
        /// </summary>
        public bool FinishEditing(bool cancel)
        {
            if (!IsEditing) return true;
            CellRange range = EditRange;
            var ending = new CellEditEventArgs(range.Row, range.Column);
            CellEditEnding?.Invoke(this, ending);
            if (ending.Cancel) return false;
            if (!cancel && ActiveEditor is TextBox tb && range.Row < Rows.Count && range.Column < Columns.Count)
            {
                this[range.Row, range.Column] = tb.Text;
            }
            IsEditing = false;
            ActiveEditor = null;
            EditRange = new CellRange();
            CellEditEnded?.Invoke(this, new CellEditEventArgs(range.Row, range.Column));
            return true;
        }

        #endregion

        #region Groups

        /// <summary>Collapses the group rows at the level and below it, and expands those above.</summary>
        public void CollapseGroupsToLevel(int level)
        {
            foreach (GroupRow g in Rows.OfType<GroupRow>().ToList())
            {
                g.IsCollapsed = g.Level >= level;
            }
        }

        /// <summary>Hides the rows that lie under a collapsed group row.</summary>
        internal void UpdateGroupVisibility()
        {
            int collapsedLevel = int.MaxValue;
            foreach (Row row in Rows)
            {
                if (row is GroupRow g)
                {
                    if (g.Level <= collapsedLevel) collapsedLevel = int.MaxValue;
                    g.HiddenByGroup = collapsedLevel != int.MaxValue;
                    if (collapsedLevel == int.MaxValue && g.IsCollapsed) collapsedLevel = g.Level;
                }
                else
                {
                    row.HiddenByGroup = collapsedLevel != int.MaxValue;
                }
            }
        }

        #endregion

        #region Layout and printing (nothing is laid out or drawn here)

        /// <summary>Asks for the cells to be redrawn; nothing is drawn here.</summary>
        public void Invalidate() { }

        /// <summary>Asks for the cells of a range to be redrawn; nothing is drawn here.</summary>
        public void Invalidate(CellRange range) { }

        /// <summary>Brings a cell into view; there is no viewport here, so nothing moves.</summary>
        public void ScrollIntoView(int row, int column) { }

        /// <summary>Sizes rows to their content; nothing is measured here, so heights stay as set.</summary>
        public void AutoSizeRows(int startRow, int endRow, double extraSpace, bool allColumns = false) { }

        /// <summary>Sizes one row to its content; nothing is measured here, so its height stays as set.</summary>
        public void AutoSizeRow(int row, double extraSpace) { }

        protected virtual void OnResizedColumn(CellRangeEventArgs e) => ResizedColumn?.Invoke(this, e);

        protected virtual void OnDraggedColumn(CellRangeEventArgs e) => DraggedColumn?.Invoke(this, e);

        /// <summary>Prints the grid through the WPF print dialog, as one visual with the given margin.</summary>
        public void Print(string documentName, ScaleMode scaleMode, Thickness margin, int maxPages)
        {
            var dialog = new PrintDialog();
            if (dialog.ShowDialog() != true) return;
            Thickness saved = Margin;
            Margin = margin;
            try { dialog.PrintVisual(this, documentName); }
            finally { Margin = saved; }
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            if (e.ClickCount == 2) DoubleClick?.Invoke(this, e);
            else Click?.Invoke(this, e);
        }

        #endregion

        #region Rows from ItemsSource

        /// <summary>Makes the row for one data item; grids that show an outline return GroupRows.</summary>
        protected virtual Row CreateBoundRow(object dataItem) => new BoundRow(dataItem);

        private void OnItemsSourceChanged(IEnumerable source)
        {
            if (_observedSource != null) _observedSource.CollectionChanged -= OnSourceCollectionChanged;
            CollectionView = source as ICollectionView ?? (source != null ? CollectionViewSource.GetDefaultView(source) : null);
            _observedSource = (INotifyCollectionChanged)CollectionView ?? source as INotifyCollectionChanged;
            if (_observedSource != null) _observedSource.CollectionChanged += OnSourceCollectionChanged;
            LoadRows();
        }

        private void OnSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) => LoadRows();

        /// <summary>Rebuilds the rows from the source: a GroupRow per view group, then a row per item.</summary>
        private void LoadRows()
        {
            LoadingRows?.Invoke(this, new CancelEventArgs());
            _loadingRows = true;
            try
            {
                Rows.Clear();
                IEnumerable source = (IEnumerable)CollectionView ?? ItemsSource;
                if (source == null) return;
                if (AutoGenerateColumns && Columns.Count == 0) GenerateColumns(source);
                if (CollectionView?.Groups != null && CollectionView.Groups.Count > 0)
                {
                    foreach (object group in CollectionView.Groups) AddGroup(group as CollectionViewGroup, 0);
                }
                else
                {
                    foreach (object item in source) Rows.Add(CreateBoundRow(item));
                }
            }
            finally
            {
                _loadingRows = false;
                UpdateGroupVisibility();
            }
            if (_selection.Row >= Rows.Count) _selection = new CellRange();
        }

        private void AddGroup(CollectionViewGroup group, int level)
        {
            if (group == null) return;
            Rows.Add(new GroupRow { Level = level, Group = group });
            foreach (object item in group.Items)
            {
                if (item is CollectionViewGroup sub) AddGroup(sub, level + 1);
                else Rows.Add(CreateBoundRow(item));
            }
        }

        private void GenerateColumns(IEnumerable source)
        {
            object first = source.Cast<object>().FirstOrDefault(o => !(o is CollectionViewGroup));
            if (first == null) return;
            foreach (PropertyDescriptor p in TypeDescriptor.GetProperties(first))
            {
                if (p.IsBrowsable) Columns.Add(new Column { Binding = new Binding(p.Name), Header = p.Name, IsReadOnly = p.IsReadOnly });
            }
        }

        #endregion
    }
}
