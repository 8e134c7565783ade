// Stand-in for Stimulsoft.Report.Components.StiText (Stimulsoft Reports): a text cell with its text,
// alignment, font, border, margins and number format; nothing is drawn.
using System.Drawing;
using Stimulsoft.Base.Drawing;
using Stimulsoft.Report.Components.TextFormats;

namespace Stimulsoft.Report.Components
{
    public class StiText : StiComponent
    {
        public StiText() : this(new RectangleD()) { }

        public StiText(RectangleD rect)
        {
            ClientRectangle = rect;
            Border = new StiBorder();
            Font = new Font(FontFamily.GenericSansSerif, 8);
            TextQuality = StiTextQuality.Standard;
            VertAlignment = StiVertAlignment.Top;
        }

        public string Text { get; set; }
        public StiTextHorAlignment HorAlignment { get; set; }
        public StiVertAlignment VertAlignment { get; set; }
        public bool WordWrap { get; set; }
        public bool Editable { get; set; }
        public StiTextQuality TextQuality { get; set; }
        public Font Font { get; set; }
        public StiBorder Border { get; set; }
        public StiBrush Brush { get; set; }
        public StiMargins Margins { get; set; }
        public StiFormatService TextFormat { get; set; }

        /// <summary>Whether a zero value shows as an empty cell.</summary>
        public bool HideZeros { get; set; }

        /// <summary>Whether the font shrinks until the text fits the cell.</summary>
        public bool ShrinkFontToFit { get; set; }

        /// <summary>The smallest font size that shrinking may reach.</summary>
        public float ShrinkFontToFitMinimumSize { get; set; }

        public override object Clone()
        {
            var copy = (StiText)base.Clone();
            if (Border != null) copy.Border = (StiBorder)Border.Clone();
            if (Brush != null) copy.Brush = (StiBrush)Brush.Clone();
            return copy;
        }
    }
}
