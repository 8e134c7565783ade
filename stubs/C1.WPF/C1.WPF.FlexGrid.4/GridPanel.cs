// Stand-in for ComponentOne FlexGrid for WPF: GridPanel, one part of the grid (cells, column headers, row
// headers) with its rows and columns; its cells' values are those of its rows. It lays nothing out.
using System.Windows.Controls;

namespace C1.WPF.FlexGrid
{
    public class GridPanel : Panel
    {
        internal GridPanel(CellType cellType, RowCollection rows, ColumnCollection columns)
        {
            CellType = cellType;
            Rows = rows;
            Columns = columns;
        }

        public CellType CellType { get; }
        public RowCollection Rows { get; }
        public ColumnCollection Columns { get; }

        public object this[int row, int column]
        {
            get => Rows[row][Columns[column]];
            set => Rows[row][Columns[column]] = value;
        }
    }
}
