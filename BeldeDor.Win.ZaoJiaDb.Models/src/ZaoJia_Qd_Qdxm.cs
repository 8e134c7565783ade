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
    /// <summary>清单项目: a bill-of-quantities item of the list library (jd_qingdanxm): code, name, unit,
    /// chapter level, the list standard it comes from (QdGf) and its quantity rule (Jsgz).</summary>
    [Serializable]
    public partial class ZaoJia_Qd_Qdxm
    {
        public int QdID { get; set; }
        public string Qdbh { get; set; }
        public string Xmmc { get; set; }
        public string Dw { get; set; }
        public int Fbcch { get; set; }
        public string QdGf { get; set; }
        public string Jsgz { get; set; }
        public bool IsSel { get; set; }
    }
}
