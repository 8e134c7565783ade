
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
    /// <summary>定额地区: a rate-book area note of the WPF program's settings (DyjBzInfo).</summary>
    public partial class DjYjdq
    {
        public string Mc { get; set; }
        public string Bz { get; set; }
        public string Area { get; set; }
    }
}
