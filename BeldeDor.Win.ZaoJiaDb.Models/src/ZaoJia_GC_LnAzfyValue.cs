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
    /// <summary>One value of an installation fee: the bill line (Ysid) it comes from, its basis and amount.</summary>
    [Serializable]
    public class ZaoJia_GC_LnAzfyValue : ModelBase
    {
        public int Ysid { get; set; }
        public string Mc { get; set; }
        public decimal Jsjs { get; set; }
        public decimal Fl { get; set; }
        public decimal Je { get; set; }
    }
}
