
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
    /// <summary>工作类型 of one pricing method (Jjff is the markup of its parent element).</summary>
    public partial class Gzlx
    {
        public string Jjff { get; set; }
        public string Mc { get; set; }
    }
}
