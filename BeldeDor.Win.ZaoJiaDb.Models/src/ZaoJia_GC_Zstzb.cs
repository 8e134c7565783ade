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
    /// <summary>增值税调整表: a main-equipment row of the VAT adjustment list: code, name, spec and unit with the
    /// weight (Qz_B), base price (JbJ_F0) and current price (Xxj_Ft) of the adjustment.</summary>
    [Serializable]
    public class ZaoJia_GC_Zstzb : ModelBase, IKey
    {
        [NonSerialized]
        private ulong _Key;
        public ulong Key { get { return _Key; } set { _Key = value; } }
        public string Xh { get; set; }
        public string Bh { get; set; }
        public string Mc { get; set; }
        public string Gg { get; set; }
        public string Dw { get; set; }
        public decimal Qz_B { get; set; }
        public decimal JbJ_F0 { get; set; }
        public decimal Xxj_Ft { get; set; }
        public string Bz { get; set; }
    }
}
