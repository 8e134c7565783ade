using System;
using System.Collections.Generic;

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
    /// Serializable fee category holding its rate items; the item list starts empty.
    /// </summary>
    [Serializable]
    public partial class PricingFeeCategory
    {
        public List<PricingFeeCategoryItem> jjcxFlBcItems { get; set; }
        public string Mc { get; set; }
        public string Base { get; set; }
        public PricingFeeCategory()
        {
            jjcxFlBcItems = new List<PricingFeeCategoryItem>();
        }
    }
    /// <summary>
    /// One rate item of a category, with its rate, formula and detail text.
    /// </summary>
    [Serializable]
    public partial class PricingFeeCategoryItem
    {
        public string Mc { get; set; }
        public decimal Fl { get; set; }
        public string Fdz { get; set; }
        public string Flxx { get; set; }
    }
}
