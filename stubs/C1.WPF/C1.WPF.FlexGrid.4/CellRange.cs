// Stand-in for ComponentOne FlexGrid for WPF: CellRange, a block of cells given by two corner cells.
using System;

namespace C1.WPF.FlexGrid
{
    public struct CellRange : IEquatable<CellRange>
    {
        /// <summary>A range with no cell in it (all indexes -1).</summary>
        public CellRange() : this(-1, -1, -1, -1) { }

        public CellRange(int row, int column) : this(row, column, row, column) { }

        public CellRange(int row, int column, int row2, int column2)
        {
            Row = row;
            Column = column;
            Row2 = row2;
            Column2 = column2;
        }

        public int Row { get; set; }
        public int Column { get; set; }
        public int Row2 { get; set; }
        public int Column2 { get; set; }

        public int TopRow => Math.Min(Row, Row2);
        public int BottomRow => Math.Max(Row, Row2);
        public int LeftColumn => Math.Min(Column, Column2);
        public int RightColumn => Math.Max(Column, Column2);

        public bool IsValid => Row > -1 && Column > -1 && Row2 > -1 && Column2 > -1;

        public bool Contains(int row, int column) => ContainsRow(row) && ContainsColumn(column);
        public bool Contains(CellRange range) => Contains(range.Row, range.Column) && Contains(range.Row2, range.Column2);
        public bool ContainsRow(int row) => row >= TopRow && row <= BottomRow;
        public bool ContainsColumn(int column) => column >= LeftColumn && column <= RightColumn;

        public bool Equals(CellRange other)
            => Row == other.Row && Column == other.Column && Row2 == other.Row2 && Column2 == other.Column2;

        public override bool Equals(object obj) => obj is CellRange other && Equals(other);
        public override int GetHashCode() => (Row, Column, Row2, Column2).GetHashCode();
        public static bool operator ==(CellRange a, CellRange b) => a.Equals(b);
        public static bool operator !=(CellRange a, CellRange b) => !a.Equals(b);
        public override string ToString() => $"({Row},{Column})-({Row2},{Column2})";
    }
}
