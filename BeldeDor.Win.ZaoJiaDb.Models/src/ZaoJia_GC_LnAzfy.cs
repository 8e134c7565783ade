using System;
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
    /// <summary>历年安装费用: an installation fee of the unit project and the values it was worked out from.</summary>
    [Serializable]
    public class ZaoJia_GC_LnAzfy : ModelBase
    {
        public string Bh { get; set; }
        public string Mc { get; set; }
        public decimal Je { get; set; }
        public List<ZaoJia_GC_LnAzfyValue> Values { get; set; }

        public ZaoJia_GC_LnAzfy()
        {
            Values = new List<ZaoJia_GC_LnAzfyValue>();
        }
    }
}
