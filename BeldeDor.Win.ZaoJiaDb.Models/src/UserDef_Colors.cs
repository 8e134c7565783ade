using System.Drawing;

#if ZAOJIADB
namespace BeldeDor.Win.ZaoJiaDb.Models
#elif ZAOJIA
namespace BeldeDor.Win.ZaoJia.Models
#elif ZAOJIASJ
namespace BeldeDor.Win.ZaoJiaSJ.Models
#else
namespace BeldeDor.WPF.ZaoJia.Models
#endif
{
    /// <summary>
    /// 颜色设置
    /// </summary>
    public class UserDef_Colors
    {
        /// <summary>
        /// Color is a struct, so an unset colour is Color.Empty and never null. Test it with
        /// IsEmpty, because Color.Empty does not equal Color.Transparent even though both have an
        /// ARGB value of 0.
        /// </summary>
        public Color ColorLTop { get; set; }
        public Color ColorLQdElse { get; set; }
        public Color ColorDjBt { get; set; }
        public Color ColorDw { get; set; }
        public Color ColorDx { get; set; }
        public Color ColorGreater { get; set; }
        public Color ColorJg { get; set; }
        public Color ColorJp { get; set; }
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
        public Color ColorMbGj { get; set; }
    }
}
