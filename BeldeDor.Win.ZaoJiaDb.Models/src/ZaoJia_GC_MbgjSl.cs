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
    /// <summary>模板构件数量: the template (Mbbh) chosen for a bill line (Ysid) and its quantity.</summary>
    [Serializable]
    public class ZaoJia_GC_MbgjSl
    {
        public int Ysid { get; set; }
        public string Mbbh { get; set; }
        public decimal Sl { get; set; }
    }
}
