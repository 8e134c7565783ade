// Stand-in for Aspose.Cells' Worksheet, PageSetup, comments and page breaks (a paid library): hands the work on
// to an NPOI sheet. Margins are in centimetres as the callers give them (NPOI keeps inches).
using System.Text.RegularExpressions;
using NPOI.SS.UserModel;
using NPOI.SS.Util;

namespace Aspose.Cells
{
    public class Worksheet
    {
        internal readonly Workbook Workbook;
        internal readonly ISheet Sheet;

        internal Worksheet(Workbook workbook, ISheet sheet)
        {
            Workbook = workbook;
            Sheet = sheet;
            Cells = new Cells(this);
            PageSetup = new PageSetup(sheet);
            Comments = new CommentCollection(this);
            HorizontalPageBreaks = new HorizontalPageBreakCollection(sheet);
        }

        private int Index { get { return Workbook.Book.GetSheetIndex(Sheet); } }

        public string Name
        {
            get { return Sheet.SheetName; }
            set { Workbook.Book.SetSheetName(Index, value); }
        }

        public Cells Cells { get; }
        public PageSetup PageSetup { get; }
        public CommentCollection Comments { get; }
        public HorizontalPageBreakCollection HorizontalPageBreaks { get; }

        public bool IsSelected
        {
            get { return Sheet.IsSelected; }
            set { Sheet.IsSelected = value; }
        }

        public bool IsVisible
        {
            get { return !Workbook.Book.IsSheetHidden(Index); }
            set { Workbook.Book.SetSheetHidden(Index, value ? SheetState.Visible : SheetState.Hidden); }
        }
    }

    public enum PageOrientationType { Landscape, Portrait }

    public class PageSetup
    {
        private readonly ISheet sheet;
        private string printTitleRows = "";

        internal PageSetup(ISheet sheet) { this.sheet = sheet; }

        /// <summary>Rows repeated on each printed page, e.g. "$1:$3" (1-based, as in Excel).</summary>
        public string PrintTitleRows
        {
            get { return printTitleRows; }
            set
            {
                printTitleRows = value;
                Match rows = Regex.Match(value ?? "", @"(\d+):\$?(\d+)");
                if (rows.Success)
                    sheet.RepeatingRows = new CellRangeAddress(int.Parse(rows.Groups[1].Value) - 1, int.Parse(rows.Groups[2].Value) - 1, -1, -1);
            }
        }

        /// <summary>Sets the left (0), centre (1) or right (2) part of the page header (Excel header codes).</summary>
        public void SetHeader(int section, string headerScript)
        {
            if (section == 0) sheet.Header.Left = headerScript;
            else if (section == 1) sheet.Header.Center = headerScript;
            else sheet.Header.Right = headerScript;
        }

        public PageOrientationType Orientation
        {
            get { return sheet.PrintSetup.Landscape ? PageOrientationType.Landscape : PageOrientationType.Portrait; }
            set { sheet.PrintSetup.Landscape = value == PageOrientationType.Landscape; }
        }

        public double LeftMargin { get { return Get(MarginType.LeftMargin); } set { Set(MarginType.LeftMargin, value); } }
        public double RightMargin { get { return Get(MarginType.RightMargin); } set { Set(MarginType.RightMargin, value); } }
        public double TopMargin { get { return Get(MarginType.TopMargin); } set { Set(MarginType.TopMargin, value); } }
        public double BottomMargin { get { return Get(MarginType.BottomMargin); } set { Set(MarginType.BottomMargin, value); } }
        public double HeaderMargin { get { return Get(MarginType.HeaderMargin); } set { Set(MarginType.HeaderMargin, value); } }
        public double FooterMargin { get { return Get(MarginType.FooterMargin); } set { Set(MarginType.FooterMargin, value); } }

        public bool CenterHorizontally { get { return sheet.HorizontallyCenter; } set { sheet.HorizontallyCenter = value; } }
        public bool CenterVertically { get { return sheet.VerticallyCenter; } set { sheet.VerticallyCenter = value; } }

        private double Get(MarginType margin) { return sheet.GetMargin(margin) * 2.54; }
        private void Set(MarginType margin, double centimetres) { sheet.SetMargin(margin, centimetres / 2.54); }
    }

    public class HorizontalPageBreakCollection
    {
        private readonly ISheet sheet;

        internal HorizontalPageBreakCollection(ISheet sheet) { this.sheet = sheet; }

        /// <summary>Breaks the page above the given row (0-based).</summary>
        public void Add(int row, int column)
        {
            if (row > 0) sheet.SetRowBreak(row - 1);
        }
    }

    public class CommentCollection
    {
        private readonly Worksheet worksheet;

        internal CommentCollection(Worksheet worksheet) { this.worksheet = worksheet; }

        /// <summary>Adds an empty comment to the named cell (e.g. "C3").</summary>
        public void Add(string cellName)
        {
            ISheet sheet = worksheet.Sheet;
            Cell cell = worksheet.Cells[cellName];
            IDrawing drawing = sheet.DrawingPatriarch ?? sheet.CreateDrawingPatriarch();
            IClientAnchor anchor = worksheet.Workbook.Book.GetCreationHelper().CreateClientAnchor();
            anchor.Col1 = cell.Column + 1;
            anchor.Col2 = cell.Column + 4;
            anchor.Row1 = cell.Row;
            anchor.Row2 = cell.Row + 4;
            cell.Create(false).CellComment = drawing.CreateCellComment(anchor);
        }

        public Comment this[string cellName]
        {
            get
            {
                ICell cell = worksheet.Cells[cellName].Find();
                return cell == null || cell.CellComment == null ? null : new Comment(worksheet.Workbook.Book, cell.CellComment);
            }
        }
    }

    public class Comment
    {
        private readonly IWorkbook book;
        private readonly IComment comment;

        internal Comment(IWorkbook book, IComment comment)
        {
            this.book = book;
            this.comment = comment;
        }

        public string Note
        {
            get { return comment.String == null ? "" : comment.String.String; }
            set { comment.String = book.GetCreationHelper().CreateRichTextString(value); }
        }

        public bool IsVisible { get { return comment.Visible; } set { comment.Visible = value; } }

        /// <summary>Kept only: the comment box keeps the size it was given when added.</summary>
        public bool AutoSize { get; set; }
    }
}
