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
    /// <summary>甲供材料表: a material row supplied by the employer. It has the fields of every material price row.</summary>
    [Serializable]
    public partial class ZaoJia_GC_Jgclb : MaterialPriceRecord
    {
    }
}
