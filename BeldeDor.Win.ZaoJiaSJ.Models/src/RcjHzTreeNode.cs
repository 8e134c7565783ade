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
    /// 人材机汇总界面列表
    /// </summary>
    public class RcjHzTree_UI
    {
        /// <summary>
        /// 类别
        /// </summary>
        public string Leibie { get; set; }
        /// <summary>
        /// 级别
        /// </summary>
        public int Lever { get; set; }
        /// <summary>
        /// 工程类别
        /// </summary>
        public int RcjLb { get; set; }
        /// <summary>
        /// 是否可见
        /// </summary>
        public bool Visible { get; set; }
    }
}
