using System;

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
    /// <summary>规费费率: a regulatory fee rate of one project type; GfFl lists are keyed by markup table.</summary>
    [Serializable]
    public class GfFl
    {
        public string Gclx { get; set; }
        public string Mc { get; set; }
        public string Markup { get; set; }
        public decimal Fl { get; set; }
        public bool IsDuoFl { get; set; }
        public string CkFl { get; set; }
        public string Bz { get; set; }
        public string ZylbStr { get; set; }
        public string ZhXm { get; set; }
    }
}
