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
    /// <summary>认质认价材料: a material row whose quality and price the employer confirms. It has the fields of every material price row.</summary>
    [Serializable]
    public class ZaoJia_GC_Rzrjcl : MaterialPriceRecord
    {
    }
}
