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
    /// Material entry under a quota, carrying a quantity; Category holds an integer code, not a
    /// QuotaCategory object.
    /// </summary>
    public class QuotaMaterial
    {
        public string MaterialCode { get; set; }

        public System.Int32 MaterialId { get; set; }

        public System.Int32 Category { get; set; }

        public string PartCode { get; set; }

        public decimal Quantity { get; set; }
    }
}
