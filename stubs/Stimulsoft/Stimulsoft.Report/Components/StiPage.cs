// Stand-in for Stimulsoft.Report.Components.StiPage (Stimulsoft Reports): a report page with its paper,
// margins, orientation, Excel sheet name and components.
using System.Drawing.Printing;

namespace Stimulsoft.Report.Components
{
    /// <summary>An expression whose text the report evaluates; the stand-in keeps the text.</summary>
    public class StiExcelSheetExpression
    {
        public string Value { get; set; }
    }

    public class StiPage : StiContainer
    {
        public StiPage()
        {
            // An A4 portrait page in centimetres with 1 cm margins, the report's starting unit.
            PageWidth = 21;
            PageHeight = 29.7;
            Margins = new StiMargins(1, 1, 1, 1);
            PaperSize = PaperKind.A4;
            ExcelSheet = new StiExcelSheetExpression();
        }

        public double PageWidth { get; set; }
        public double PageHeight { get; set; }
        public StiMargins Margins { get; set; }
        public StiPageOrientation Orientation { get; set; }
        public PaperKind PaperSize { get; set; }

        /// <summary>The expression of the sheet name this page goes to on Excel export.</summary>
        public StiExcelSheetExpression ExcelSheet { get; set; }

        /// <summary>The sheet name of a rendered page.</summary>
        public string ExcelSheetValue { get; set; }

        public bool ExcelSheetHideGridLines { get; set; }

        /// <summary>The printable width: the page width less the left and right margins.</summary>
        public override double Width
        {
            get { return PageWidth - Margins.Left - Margins.Right; }
            set { PageWidth = value + Margins.Left + Margins.Right; }
        }

        /// <summary>The printable height: the page height less the top and bottom margins.</summary>
        public override double Height
        {
            get { return PageHeight - Margins.Top - Margins.Bottom; }
            set { PageHeight = value + Margins.Top + Margins.Bottom; }
        }

        public override object Clone()
        {
            var copy = (StiPage)base.Clone();
            copy.ExcelSheet = new StiExcelSheetExpression { Value = ExcelSheet == null ? null : ExcelSheet.Value };
            return copy;
        }
    }
}
