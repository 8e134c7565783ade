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
    public partial class ZaoJia_De_BaoWenMx
    {
        /// <summary>
        /// Every member keeps its default here: strings are null and numbers are 0.
        /// </summary>
        public ZaoJia_De_BaoWenMx()
        {
        }

        public string DekID { get; set; }

        public int ZhiJing { get; set; }

        public string BaoWenLx { get; set; }

        public string Debh { get; set; }

        public string Demc { get; set; }

        public string Dw { get; set; }

        public int HouDu1 { get; set; }

        public int HouDu2 { get; set; }

        public decimal Sl { get; set; }
    }
}
