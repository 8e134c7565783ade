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
    /// 计价方式
    /// </summary>
    public enum EnumJJFF
    {
        /// <summary>
        /// 采用定额计价法
        /// </summary>
        定额计价法 = 1,
        /// <summary>
        /// 采用清单计价法
        /// </summary>
        清单计价法 = 2
    }
}
