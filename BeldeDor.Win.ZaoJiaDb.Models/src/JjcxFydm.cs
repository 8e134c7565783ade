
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
    /// <summary>计价程序费用代码: a fee code and its name, from DeData's JjcxFydm list.</summary>
    public partial class JjcxFydm
    {
        public string Bh { get; set; }
        public string Mc { get; set; }
    }
}
