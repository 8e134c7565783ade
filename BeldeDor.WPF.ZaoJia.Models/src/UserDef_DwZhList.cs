#if WPF
using BeldeDor.WPF.ZaoJia.Common;
#else
using BeldeDor.Win.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Common;
#endif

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
    /// One user-defined conversion between unit Dw1 and unit Dw2; factor Xs is an integer only.
    /// </summary>
    public class UserDef_DwZhList : ModelBase
    {
        public string Dw1 { get; set; }
        public string Dw2 { get; set; } 
        public int Xs { get; set; }
    }
}
