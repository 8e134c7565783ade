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
    /// Only the values 1 and 2 are defined, so 0 matches no tax method.
    /// </summary>
    public enum EnumJSFF
    {
        增值税一般计税 = 1,
        增值税简易计税 = 2
    }
}
