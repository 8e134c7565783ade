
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
    /// <summary>清单说明: the note (Sm) of a bill item (Bm).</summary>
    public class QdSm
    {
        public string Bm { get; set; }
        public string Sm { get; set; }
    }
}
