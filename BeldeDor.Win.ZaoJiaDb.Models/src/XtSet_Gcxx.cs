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
    /// Every field is a string, including ShuZhi, so even a numeric value is held as text.
    /// </summary>
    public partial class XtSet_Gcxx
    {
        /// <summary>
        /// 编号
        /// </summary>
        public string Bh { get; set; }
        /// <summary>
        /// 名称
        /// </summary>
        public string Mc { get; set; }
        /// <summary>
        /// 数值
        /// </summary>
        public string ShuZhi { get; set; }
        /// <summary>
        /// 描述
        /// </summary>
        public string Description { get; set; }
    }
}
