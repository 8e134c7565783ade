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
    /// Flattened tree row: ChildLevel gives depth and SequenceNo gives order, so rows need sorting
    /// by SequenceNo before display.
    /// </summary>
    public class ZaoJia_De_RcjTree
    {
        public System.Int32 MaterialId { get; set; }

        public System.Int32 ChildLevel { get; set; }

        public string FeeCode { get; set; }

        public System.Boolean IsPbItem { get; set; }

        public string Name { get; set; }

        public System.Int32 LaborCategory { get; set; }

        public System.Double SequenceNo { get; set; }
    }
}
