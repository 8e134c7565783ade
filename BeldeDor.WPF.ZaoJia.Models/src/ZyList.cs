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
    /// Plain lookup row with no change notification and no Serializable mark.
    /// </summary>
    public class ZyList
    {
        public string StandardCode2008 { get; set; }

        public string StandardCode2013 { get; set; }

        public string Markup { get; set; }

        public string Name { get; set; }
    }
}
