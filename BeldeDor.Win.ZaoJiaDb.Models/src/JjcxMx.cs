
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
    /// <summary>One line of a fee program: number, fee code and name, basis, formula and rate.</summary>
    public partial class JjcxMx
    {
        public string Xh { get; set; }
        public string Fybh { get; set; }
        public string Fymc { get; set; }
        public string Jsyj { get; set; }
        public string Jsgs { get; set; }
        public string Sjgs { get; set; }
        public decimal Fl { get; set; }
        public string Bz { get; set; }
        public int Jsxh { get; set; }
    }
}
