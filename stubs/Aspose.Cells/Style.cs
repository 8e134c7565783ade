// Stand-in for Aspose.Cells' Style, Font, borders and StyleFlag (a paid library): a detached copy of an NPOI
// cell style whose font size and borders can be changed; putting it on a cell finds or makes the matching NPOI
// style in that workbook (made ones are kept and reused, so a workbook does not run out of styles).
using System;
using System.Collections.Generic;
using NPOI.HSSF.Util;
using NPOI.SS.UserModel;
using Color = System.Drawing.Color;

namespace Aspose.Cells
{
    public enum BorderType { TopBorder, BottomBorder, LeftBorder, RightBorder }

    public enum CellBorderType { None, Thin, Medium, Dashed, Dotted, Thick, Double, Hair }

    public class StyleFlag
    {
        public bool All { get; set; }
    }

    public class Font
    {
        public double Size { get; set; }
    }

    public class Border
    {
        internal BorderStyle Line;
        internal short ColorIndex;

        public CellBorderType LineStyle
        {
            // A line style that NPOI has and this enum lacks, such as a dash-dot, reads back as
            // Thin; Aspose's CellBorderType has those kinds.
            get { CellBorderType type; return Enum.TryParse(Line.ToString(), out type) ? type : CellBorderType.Thin; }
            set { Line = (BorderStyle)Enum.Parse(typeof(BorderStyle), value.ToString()); }
        }

        /// <summary>The nearest colour of Excel's standard palette.</summary>
        public Color Color
        {
            get
            {
                HSSFColor color;
                if (!HSSFColor.GetIndexHash().TryGetValue(ColorIndex, out color)) return Color.Black;
                byte[] rgb = color.GetTriplet();
                return Color.FromArgb(rgb[0], rgb[1], rgb[2]);
            }
            // The colour snaps to the nearest standard palette entry, so other RGB values change;
            // Aspose keeps the colour as given.
            set
            {
                int best = int.MaxValue;
                foreach (KeyValuePair<int, HSSFColor> entry in HSSFColor.GetIndexHash())
                {
                    byte[] rgb = entry.Value.GetTriplet();
                    int d = (rgb[0] - value.R) * (rgb[0] - value.R) + (rgb[1] - value.G) * (rgb[1] - value.G) + (rgb[2] - value.B) * (rgb[2] - value.B);
                    if (d < best) { best = d; ColorIndex = (short)entry.Key; }
                }
            }
        }
    }

    public class BorderCollection
    {
        private readonly Border[] borders = { new Border(), new Border(), new Border(), new Border() };

        public Border this[BorderType type] { get { return borders[(int)type]; } }

        internal string Key()
        {
            string key = "";
            foreach (Border b in borders) key += "|" + b.Line + "," + b.ColorIndex;
            return key;
        }
    }

    public class Style
    {
        private readonly Workbook source;
        private readonly ICellStyle sourceStyle;
        private readonly double sourceSize;
        private readonly string sourceBorders;

        internal Style(Workbook workbook, ICellStyle style)
        {
            source = workbook;
            sourceStyle = style;
            sourceSize = style.GetFont(workbook.Book).FontHeightInPoints;
            Font = new Font { Size = sourceSize };
            Set(Borders[BorderType.TopBorder], style.BorderTop, style.TopBorderColor);
            Set(Borders[BorderType.BottomBorder], style.BorderBottom, style.BottomBorderColor);
            Set(Borders[BorderType.LeftBorder], style.BorderLeft, style.LeftBorderColor);
            Set(Borders[BorderType.RightBorder], style.BorderRight, style.RightBorderColor);
            sourceBorders = Borders.Key();
        }

        public Font Font { get; }
        public BorderCollection Borders { get; } = new BorderCollection();

        /// <summary>The NPOI style of the target workbook that looks like this one.</summary>
        internal ICellStyle For(Workbook target)
        {
            ICellStyle baseStyle = target == source ? sourceStyle : SheetCopy.ConvertStyle(source.Book, sourceStyle, target.Book, new Dictionary<short, ICellStyle>());
            string key = baseStyle.Index + "|" + Font.Size + Borders.Key();
            if (Font.Size == sourceSize && Borders.Key() == sourceBorders) return baseStyle;
            ICellStyle style;
            if (target.Styles.TryGetValue(key, out style)) return style;
            style = target.Book.CreateCellStyle();
            style.CloneStyleFrom(baseStyle);
            if (Font.Size != sourceSize)
                style.SetFont(SheetCopy.FindFont(target.Book, baseStyle.GetFont(target.Book), Font.Size));
            Border top = Borders[BorderType.TopBorder], bottom = Borders[BorderType.BottomBorder];
            Border left = Borders[BorderType.LeftBorder], right = Borders[BorderType.RightBorder];
            style.BorderTop = top.Line; style.TopBorderColor = top.ColorIndex;
            style.BorderBottom = bottom.Line; style.BottomBorderColor = bottom.ColorIndex;
            style.BorderLeft = left.Line; style.LeftBorderColor = left.ColorIndex;
            style.BorderRight = right.Line; style.RightBorderColor = right.ColorIndex;
            return target.Styles[key] = style;
        }

        private static void Set(Border border, BorderStyle line, short color)
        {
            border.Line = line;
            border.ColorIndex = color;
        }
    }
}
