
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
    /// <summary>计价程序费率表 entry of DeData's JjcxBl list (Settings reads Bh, Mc, IsShow and Bz).</summary>
    public class JjcxBl
    {
        public string Bh { get; set; }
        public string Mc { get; set; }
        public bool IsShow { get; set; }
        public string Bz { get; set; }
    }
}
