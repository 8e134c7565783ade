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
    public partial class MubanList
    {
        #region Properties

        /// <summary>
        /// 地德卡规则编号
        /// </summary>
        public string DekId { get; set; }

        /// <summary>
        /// 地区标识
        /// </summary>
        public string DiquMark { get; set; }

        /// <summary>
        /// 类型
        /// </summary>
        public string File { get; set; }

        /// <summary>
        /// PricingMethod, ZyMark and PricingBasis are free text with no default, so each is null
        /// until assigned.
        /// </summary>
        public string Jjff { get; set; }

        /// <summary>
        /// 模板名称
        /// </summary>
        public string Mc { get; set; }

        public string ZyMark { get; set; }

        public string Jjyj { get; set; }

        #endregion Properties
    }
}
