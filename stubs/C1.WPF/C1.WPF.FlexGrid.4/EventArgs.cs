// Stand-in for ComponentOne FlexGrid for WPF: the arguments of the grid's events, which tell the cell and
// can cancel what is about to happen.
using System.ComponentModel;

namespace C1.WPF.FlexGrid
{
    public class CellRangeEventArgs : CancelEventArgs
    {
        public CellRangeEventArgs(int row, int column)
        {
            Row = row;
            Column = column;
        }

        public int Row { get; }
        public int Column { get; }
    }

    public class CellEditEventArgs : CellRangeEventArgs
    {
        public CellEditEventArgs(int row, int column) : base(row, column) { }
    }
}
