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
    /// Each row maps a Debh under a DekID to a FyID, and nothing here enforces uniqueness.
    /// </summary>
    public class ZaoJia_De_AzFydy
    {
        public string Debh { get; set; }

        public string DekID { get; set; }

        public int FyID { get; set; }
    }
}
