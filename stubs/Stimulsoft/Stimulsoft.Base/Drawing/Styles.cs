// Stand-in for the drawing styles of Stimulsoft Reports (Stimulsoft.Base.Drawing: StiBrush, StiSolidBrush,
// StiBorder, StiBorderSides, StiTextHorAlignment, StiVertAlignment). They keep their values; nothing is drawn.
using System;
using System.Drawing;

namespace Stimulsoft.Base.Drawing
{
    /// <summary>
    /// Only None, Top and Left exist in this stub, while Stimulsoft's enum also has Right, Bottom
    /// and All.
    /// </summary>
    [Flags]
    public enum StiBorderSides
    {
        None = 0,
        Top = 1,
        Left = 2,
    }

    public enum StiTextHorAlignment
    {
        Left,
        Center,
        Right,
    }

    public enum StiVertAlignment
    {
        Top,
        Center,
    }

    public abstract class StiBrush : ICloneable
    {
        public object Clone()
        {
            return MemberwiseClone();
        }
    }

    public class StiSolidBrush : StiBrush
    {
        public StiSolidBrush() : this(Color.Transparent) { }

        public StiSolidBrush(Color color)
        {
            Color = color;
        }

        public Color Color { get; set; }
    }

    public class StiBorder : ICloneable
    {
        public StiBorder()
        {
            Side = StiBorderSides.None;
            Size = 1;
            Color = Color.Black;
        }

        public StiBorderSides Side { get; set; }
        public double Size { get; set; }
        public Color Color { get; set; }
        public bool DropShadow { get; set; }

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
