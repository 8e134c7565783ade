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
        清单计价法 = 2,
        // The names the callers use besides: the same value where the meaning is the same, else a value of its own.
        JJFF_FJTZ = 3,
        TZ = 4,
        反算 = 5,
        正算 = 6,
        混合计量 = 7,
        清单综合单价 = 8,
        省外 = 9,
        部颁 = 10,
        定额计价 = 定额计价法,
        Dejj = 定额计价法,
        清单计价 = 清单计价法,
        Qdjj = 清单计价法,
    }
}
