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
    /// <summary>暂估价材料表: a provisional-price material row of the unit project summary. It has the fields of every material price row.</summary>
    [Serializable]
    public partial class ZaoJia_GC_Zgjclb : MaterialPriceRecord
    {
    }
}
