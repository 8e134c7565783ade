using System.Drawing;

namespace BeldeDor.Win.ZaoJia
{
    /// <summary>
    /// 颜色设置行: one row of the colour grid of ColorSettingForm (a tree level or a cost item),
    /// with its colour and the colour it was loaded with. The grid shows it by property name
    /// (GcFuctionHelper.XianshiOneRow).
    /// </summary>
    public class YssColor
    {
        /// <summary>选色方式</summary>
        public string SelColor { get; set; }

        /// <summary>编号</summary>
        public string Bh { get; set; }

        /// <summary>名称</summary>
        public string Mc { get; set; }

        /// <summary>层次: the tree level, 1 upward</summary>
        public int Fbcch { get; set; }

        /// <summary>颜色</summary>
        public Color value { get; set; }

        /// <summary>载入时的颜色, kept to see whether the colour changed</summary>
        public Color valueTemp { get; set; }
    }
}
