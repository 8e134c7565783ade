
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
    /// <summary>清单指引: a work content (Gznr) that the rate book lists under a bill item.</summary>
    public class ZaoJia_Qd_Qdzy
    {
        public string Gznr { get; set; }
    }
}
