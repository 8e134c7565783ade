using System;
using System.ComponentModel.DataAnnotations;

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
    /// Labour or material price row. It carries three sets of tax-inclusive price, rate and trial
    /// price, each set kept separately.
    /// </summary>
    public partial class ZaoJia_De_RcjMx
    {
        public string DekID { get; set; }

        public System.Int32 RcjID { get; set; }

        public System.Int32 MaterialId { get; set; }

        public string FlBh { get; set; }

        public decimal Dj { get; set; }

        public string Dw { get; set; }

        public string FeeCode { get; set; }

        public string Gg { get; set; }

        public string HintSource { get; set; }

        /// <summary>
        /// Flags only; nothing here ties IsChaiFen or IsPbItem to the other fields.
        /// </summary>
        public System.Boolean IsChaiFen { get; set; }

        public System.Boolean IsPb { get; set; }

        public string Lj { get; set; }

        public string Mc { get; set; }

        public System.Int32 PbLb { get; set; }

        public System.Int32 PerLB { get; set; }

        public string RankCode { get; set; }

        public System.Int32 RcjLb { get; set; }

        public System.Int32 RcjLbMx { get; set; }

        public System.Int32 ScBj { get; set; }

        public string Bm { get; set; }

        /// <summary>
        /// Quantities, AnnualQuota and Pipeline are held as strings, so any numeric use needs
        /// parsing by the caller.
        /// </summary>
        public string Quantities { get; set; }

        public string AnnualQuota { get; set; }

        public string Pipeline { get; set; }

        public string DjBh { get; set; }

        /// <summary>
        /// First price set; the 2 and 3 sets below follow the same layout.
        /// </summary>
        public decimal Hsdj { get; set; }

        public decimal Sjfl { get; set; }

        public decimal Csdj { get; set; }

        public decimal Hsdj2 { get; set; }

        public decimal Sjfl2 { get; set; }

        public decimal Csdj2 { get; set; }

        public decimal Hsdj3 { get; set; }

        public decimal Sjfl3 { get; set; }

        public decimal Csdj3 { get; set; }

        /// <summary>采保费率 (procurement and storage rate, percent).</summary>
        public decimal Cbffl { get; set; }
    }
}
