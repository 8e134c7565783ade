// Stand-in for ComponentOne FlexGrid for WPF: the cell factory (ICellFactory, CellFactory) that makes the
// element of each cell, the merge manager interface, and CellStyle. Cells are plain Borders holding a
// TextBlock, the column's template or a text box; nothing is drawn.
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace C1.WPF.FlexGrid
{
    public interface ICellFactory
    {
        FrameworkElement CreateCell(C1FlexGrid grid, CellType cellType, CellRange range);
        void DisposeCell(C1FlexGrid grid, CellType cellType, FrameworkElement cell);
    }

    public interface IMergeManager
    {
        CellRange GetMergedRange(C1FlexGrid grid, CellType cellType, CellRange range);
    }

    public class CellFactory : ICellFactory
    {
        /// <summary>Makes a Border for the cell, styles it and fills it according to the cell's kind.</summary>
        public virtual FrameworkElement CreateCell(C1FlexGrid grid, CellType cellType, CellRange range)
        {
            var bdr = new Border();
            ApplyCellStyles(grid, cellType, range, bdr);
            switch (cellType)
            {
                case CellType.Cell:
                    if (grid.IsEditing && grid.EditRange.Contains(range.Row, range.Column))
                        CreateCellContentEditor(grid, bdr, range);
                    else
                        CreateCellContent(grid, bdr, range);
                    break;
                case CellType.ColumnHeader:
                    CreateColumnHeaderContent(grid, bdr, range);
                    break;
                case CellType.RowHeader:
                    CreateRowHeaderContent(grid, bdr, range);
                    break;
            }
            return bdr;
        }

        public virtual void DisposeCell(C1FlexGrid grid, CellType cellType, FrameworkElement cell)
        {
            if (cell is Border bdr) bdr.Child = null;
        }

        /// <summary>
        /// Shows the cell's value as text, or the column's cell template over the row's data item; a group row
        /// shows its group's name in its first cell, through the grid's GroupHeaderConverter when set.
        /// </summary>
        public virtual void CreateCellContent(C1FlexGrid grid, Border bdr, CellRange rng)
        {
            Row row = grid.Rows[rng.Row];
            Column col = grid.Columns[rng.Column];
            if (row is GroupRow group && group.Group != null)
            {
                if (rng.Column != 0) return;
                object header = group.Group.Name;
                if (grid.GroupHeaderConverter != null)
                    header = grid.GroupHeaderConverter.Convert(header, typeof(string), group, CultureInfo.CurrentCulture);
                bdr.Child = new TextBlock { Text = header?.ToString() ?? string.Empty };
            }
            else if (col.CellTemplate != null)
            {
                bdr.Child = new ContentPresenter { Content = row.DataItem, ContentTemplate = col.CellTemplate };
            }
            else
            {
                bdr.Child = new TextBlock { Text = row[col]?.ToString() ?? string.Empty };
            }
        }

        /// <summary>Puts the cell's editor in the border: the column's editing template, or a text box.</summary>
        public virtual void CreateCellContentEditor(C1FlexGrid grid, Border bdr, CellRange rng)
        {
            Row row = grid.Rows[rng.Row];
            Column col = grid.Columns[rng.Column];
            if (col.CellEditingTemplate != null)
            {
                bdr.Child = new ContentPresenter { Content = row.DataItem, ContentTemplate = col.CellEditingTemplate };
            }
            else
            {
                bdr.Child = new TextBox { Text = row[col]?.ToString() ?? string.Empty };
            }
        }

        public virtual void CreateColumnHeaderContent(C1FlexGrid grid, Border bdr, CellRange rng)
        {
            object header = grid.ColumnHeaders[rng.Row, rng.Column];
            bdr.Child = new TextBlock { Text = header?.ToString() ?? string.Empty };
        }

        public virtual void CreateRowHeaderContent(C1FlexGrid grid, Border bdr, CellRange rng)
        {
            object header = grid.RowHeaders[rng.Row, rng.Column];
            if (header != null) bdr.Child = new TextBlock { Text = header.ToString() };
        }

        /// <summary>Gives the border the background of its row or column, when one is set.</summary>
        public virtual void ApplyCellStyles(C1FlexGrid grid, CellType cellType, CellRange rng, Border bdr)
        {
            if (cellType != CellType.Cell) return;
            Brush background = grid.Rows[rng.Row].Background ?? grid.Columns[rng.Column].Background;
            if (background != null) bdr.Background = background;
        }
    }

    /// <summary>Colours that are put on a cell's border and its text.</summary>
    public class CellStyle
    {
        public Brush Background { get; set; }
        public Brush Foreground { get; set; }

        public void Apply(Border bdr)
        {
            if (Background != null) bdr.Background = Background;
            if (Foreground != null && bdr.Child is TextBlock tb) tb.Foreground = Foreground;
        }
    }
}
