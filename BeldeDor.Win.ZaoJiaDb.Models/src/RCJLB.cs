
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
    /// <summary>人材机类别: the resource kind stored in RcjLb (2 materials, 3 machines).</summary>
    public enum RCJLB
    {
        Clf = 2,
        Jxj = 3
    }
}
