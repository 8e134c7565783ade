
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
    /// <summary>工程类型对应: the fee group (Qfid), measure, safety and regulatory fee tables of one project type.</summary>
    public class Gclxdy
    {
        public string Gclx { get; set; }
        public int Qfid { get; set; }
        public string CsDy { get; set; }
        public string AqwmDy { get; set; }
        public string GfDy { get; set; }
        public string Zy { get; set; }
        public string CsDyQt { get; set; }
        public string ExceptQfid { get; set; }
    }
}
