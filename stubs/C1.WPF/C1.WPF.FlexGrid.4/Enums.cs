// Stand-in for ComponentOne FlexGrid for WPF: the enumerations the grid's settings take.
using System;

namespace C1.WPF.FlexGrid
{
    public enum SelectionMode { None, Cell, CellRange, Row, RowRange, ListBox }

    [Flags]
    public enum HeadersVisibility { None = 0, Column = 1, Row = 2, All = 3 }

    [Flags]
    public enum GridLinesVisibility { None = 0, Horizontal = 1, Vertical = 2, Both = 3, All = 3 }

    public enum ClipboardCopyMode { None, ExcludeHeader }

    [Flags]
    public enum AllowDragging { None = 0, Columns = 1, Rows = 2, Both = 3 }

    [Flags]
    public enum AllowResizing { None = 0, Columns = 1, Rows = 2, Both = 3 }

    [Flags]
    public enum AllowMerging { None = 0, Cells = 1, ColumnHeaders = 2, RowHeaders = 4, AllHeaders = 6, All = 7 }

    public enum KeyAction { None, MoveDown, MoveAcross, MoveAcrossOut, Cycle, Edit, Custom }

    /// <summary>How a printed grid is scaled onto the page.</summary>
    public enum ScaleMode { ActualSize, PageWidth, SinglePage }

    public enum CellType { None, Cell, ColumnHeader, RowHeader, TopLeft }
}
