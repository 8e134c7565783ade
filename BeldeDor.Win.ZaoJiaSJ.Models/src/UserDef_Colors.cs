/*
 * Holds System.Drawing.Color values for display colouring, 31 in all, with no logic. Because Color
 * is a struct, an unassigned property holds default(Color), which equals Color.Empty with an ARGB
 * value of 0. Code that reads these values should check IsEmpty if an unset colour must be told
 * apart from a chosen one.
 */
using System.Windows;
using System.Windows.Forms;
using BeldeDor.Win.ZaoJia.Common;
using BeldeDor.Win.ZaoJia.Common.Helpers;
using System.Drawing;

namespace BeldeDor.Win.ZaoJiaSJ.Models
{
    public class UserDef_Colors
    {
        public Color ColorLTop { get; set; }
        public Color ColorLQdElse { get; set; }
        public Color ColorDjBt { get; set; }
        public Color ColorDw { get; set; }
        public Color ColorDx { get; set; }
        public Color ColorGreater { get; set; }
        public Color ColorJg { get; set; }
        public Color ColorJp { get; set; }
        /// <summary>
        /// ColorL runs from 0 to 7 but ColorFontL only runs from 0 to 5, so ColorL6 and ColorL7
        /// have no ColorFont counterpart.
        /// </summary>
        public Color ColorL0 { get; set; }
        public Color ColorL1 { get; set; }
        public Color ColorL2 { get; set; }
        public Color ColorL3 { get; set; }
        public Color ColorL4 { get; set; }
        public Color ColorL5 { get; set; }
        public Color ColorFontL0 { get; set; }
        public Color ColorFontL1 { get; set; }
        public Color ColorFontL2 { get; set; }
        public Color ColorFontL3 { get; set; }
        public Color ColorFontL4 { get; set; }
        public Color ColorFontL5 { get; set; }
        public Color ColorL6 { get; set; }
        public Color ColorL7 { get; set; }
        public Color ColorLess { get; set; }
        public Color ColorQtxmBt { get; set; }
        public Color ColorQtxmMx { get; set; }
        public Color ColorSb { get; set; }
        public Color ColorSbZero { get; set; }
        public Color ColorXm { get; set; }
        public Color ColorZc { get; set; }
        public Color ColorZcZero { get; set; }
        public Color ColorZg { get; set; }
    }
}
