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
    /// Quota category node; Level and SequenceNo give its depth and sort order in the category
    /// tree.
    /// </summary>
    public class QuotaCategory
    {
        public string CategoryCode { get; set; }

        public string Category { get; set; }

        public string Name { get; set; }

        public System.Double SequenceNo { get; set; }

        public System.Int32 Level { get; set; }
    }
}
