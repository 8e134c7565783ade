using System.Collections.Generic;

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
    /// <summary>计价程序: the fee program of one project type (Gclx, fee group Qfid, specialty Zyid, rate book DyDekId);
    /// its chapter ranges Zmfw are split into LstJjcxZmfw when the settings are read.</summary>
    public partial class Jjcx
    {
        public string Gclx { get; set; }
        public int Qfid { get; set; }
        public int Zyid { get; set; }
        public string DyDekId { get; set; }
        public string Zmfw { get; set; }
#if WPF
        public string Jjyj { get; set; }
#endif
        public List<JjcxMx> LstJjcxMx { get; set; }
        public List<JjcxZmfw> LstJjcxZmfw { get; set; }

        public Jjcx()
        {
            LstJjcxMx = new List<JjcxMx>();
            LstJjcxZmfw = new List<JjcxZmfw>();
        }
    }
}
