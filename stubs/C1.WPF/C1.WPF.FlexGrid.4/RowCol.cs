// Stand-in for ComponentOne FlexGrid for WPF: rows and columns (RowCol, Row, DataRow, BoundRow, GroupRow,
// Column). They keep their settings and, for unbound rows, their cell values; bound rows read and write the
// data item's property that the column's binding names.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace C1.WPF.FlexGrid
{
    public abstract class RowCol
    {
        private bool _selected;

        /// <summary>The grid that holds this row or column, or null.</summary>
        public C1FlexGrid Grid { get; internal set; }

        internal IList Collection { get; set; }

        /// <summary>Position in its collection (the grid's rows or columns, or a header panel's), -1 when in none.</summary>
        public int Index => Collection?.IndexOf(this) ?? -1;

        public bool Visible { get; set; } = true;
        public virtual bool IsVisible => Visible;
        public bool IsReadOnly { get; set; }
        public bool AllowMerging { get; set; }
        public object Tag { get; set; }
        public Brush Background { get; set; }
        public Brush Foreground { get; set; }
        public FontWeight? FontWeight { get; set; }
        public FontStyle? FontStyle { get; set; }
        public bool? TextWrapping { get; set; }

        /// <summary>True when marked selected, or when the grid's selected range covers this row or column.</summary>
        public bool Selected
        {
            get
            {
                if (_selected) return true;
                if (Grid == null || Collection == null) return false;
                CellRange sel = Grid.Selection;
                return sel.IsValid && (this is Row ? Collection == Grid.Rows && sel.ContainsRow(Index)
                                                   : Collection == Grid.Columns && sel.ContainsColumn(Index));
            }
            set => _selected = value;
        }

        /// <summary>The grid's cells panel, in which the data cells of this row or column lie.</summary>
        public GridPanel GridPanel => Grid?.Cells;
    }

    public class Row : RowCol
    {
        private readonly Dictionary<Column, object> _values = new Dictionary<Column, object>();
        internal bool HiddenByGroup;

        public Row() { }

        public Row(object dataItem) { DataItem = dataItem; }

        public object DataItem { get; set; }

        /// <summary>Height set for this row; a negative value means the rows' default size.</summary>
        public double Height { get; set; } = -1;

        public double ActualHeight
        {
            get
            {
                if (Height >= 0) return Height;
                double size = Grid?.Rows.DefaultSize ?? RowCollection.DefaultRowSize;
                return Grid != null ? Math.Max(size, Grid.MinRowHeight) : size;
            }
        }

        public override bool IsVisible => Visible && !HiddenByGroup;

        public Visibility Visibility
        {
            get => IsVisible ? Visibility.Visible : Visibility.Collapsed;
            set => Visible = value == Visibility.Visible;
        }

        public bool IsSelected
        {
            get => Selected;
            set => Selected = value;
        }

        public object this[int columnIndex]
        {
            get => this[Grid.Columns[columnIndex]];
            set => this[Grid.Columns[columnIndex]] = value;
        }

        public object this[string columnName]
        {
            get => this[Grid.Columns[columnName]];
            set => this[Grid.Columns[columnName]] = value;
        }

        /// <summary>
        /// The cell's value: the data item's bound property for a bound row, the column's Header for the last
        /// column-header row, else the value stored in the row.
        /// </summary>
        public object this[Column column]
        {
            get
            {
                if (column == null) return null;
                if (DataItem != null && column.BoundPropertyName != null)
                    return PropertyPath.GetValue(DataItem, column.BoundPropertyName);
                if (IsBottomHeaderRow) return column.Header;
                _values.TryGetValue(column, out object v);
                return v;
            }
            set
            {
                if (column == null) return;
                if (DataItem != null && column.BoundPropertyName != null)
                    PropertyPath.SetValue(DataItem, column.BoundPropertyName, value);
                else if (IsBottomHeaderRow)
                    column.Header = value?.ToString();
                else
                    _values[column] = value;
            }
        }

        private bool IsBottomHeaderRow
            => Grid != null && Collection == Grid.ColumnHeaders.Rows && Index == Collection.Count - 1;
    }

    /// <summary>A row that holds data, as opposed to a group header row.</summary>
    public class DataRow : Row
    {
        public DataRow(object dataItem) : base(dataItem) { }
    }

    /// <summary>The row the grid makes for one item of its ItemsSource.</summary>
    public class BoundRow : DataRow
    {
        public BoundRow(object dataItem) : base(dataItem) { }
    }

    /// <summary>An outline row: rows below it, up to the next group row of its level or above, are its children.</summary>
    public class GroupRow : Row
    {
        private bool _isCollapsed;
        private int _level;

        public int Level
        {
            get => _level;
            set { _level = value; Grid?.UpdateGroupVisibility(); }
        }

        public bool IsCollapsed
        {
            get => _isCollapsed;
            set
            {
                if (_isCollapsed == value) return;
                _isCollapsed = value;
                Grid?.UpdateGroupVisibility();
            }
        }

        /// <summary>The collection view group this row stands for, when the grid grouped its items.</summary>
        public CollectionViewGroup Group { get; internal set; }

        /// <summary>What the row stands for: its data item, or the name of its view group.</summary>
        public object Item => DataItem ?? Group?.Name;

        /// <summary>True when the next row of the grid is a child of this one.</summary>
        public bool HasChildren
        {
            get
            {
                int next = Index + 1;
                if (Grid == null || Index < 0 || next >= Grid.Rows.Count) return false;
                return !(Grid.Rows[next] is GroupRow g) || g.Level > Level;
            }
        }
    }

    public class Column : RowCol
    {
        /// <summary>The binding that links the column to a property of each row's data item.</summary>
        public BindingBase Binding { get; set; }

        /// <summary>Path of the bound property, or null for an unbound column.</summary>
        public string BoundPropertyName => (Binding as System.Windows.Data.Binding)?.Path?.Path;

        private string _columnName;

        /// <summary>Name used to find the column; the bound property's name when not set.</summary>
        public string ColumnName
        {
            get => _columnName ?? BoundPropertyName;
            set => _columnName = value;
        }

        public string Header { get; set; }
        public HorizontalAlignment? HeaderHorizontalAlignment { get; set; }
        public DataTemplate CellTemplate { get; set; }
        public DataTemplate CellEditingTemplate { get; set; }
        public double MinWidth { get; set; } = -1;
        public GridLength Width { get; set; } = GridLength.Auto;

        /// <summary>Width in pixels: the set width, or the columns' default size when it is not absolute.</summary>
        public double ActualWidth
            => Width.IsAbsolute ? Width.Value : (Grid?.Columns.DefaultSize ?? ColumnCollection.DefaultColumnSize);
    }

    /// <summary>Reads and writes a dotted property path on an object.</summary>
    internal static class PropertyPath
    {
        public static object GetValue(object item, string path)
        {
            object current = item;
            foreach (string part in path.Split('.'))
            {
                if (current == null) return null;
                PropertyInfo p = current.GetType().GetProperty(part);
                if (p == null) return null;
                current = p.GetValue(current, null);
            }
            return current;
        }

        public static void SetValue(object item, string path, object value)
        {
            string[] parts = path.Split('.');
            object target = item;
            for (int i = 0; i < parts.Length - 1 && target != null; i++)
            {
                target = target.GetType().GetProperty(parts[i])?.GetValue(target, null);
            }
            PropertyInfo p = target?.GetType().GetProperty(parts[parts.Length - 1]);
            if (p == null || !p.CanWrite) return;
            p.SetValue(target, ChangeType(value, p.PropertyType), null);
        }

        private static object ChangeType(object value, Type type)
        {
            if (value == null || type.IsInstanceOfType(value)) return value;
            Type target = Nullable.GetUnderlyingType(type) ?? type;
            if (value is string s && s.Length == 0 && target != typeof(string))
            {
                return type.IsValueType && Nullable.GetUnderlyingType(type) == null ? Activator.CreateInstance(type) : null;
            }
            if (target.IsEnum) return Enum.Parse(target, value.ToString());
            return Convert.ChangeType(value, target, CultureInfo.CurrentCulture);
        }
    }
}
