#if WPF
using BeldeDor.WPF.ZaoJia.Common;
#else
using BeldeDor.Win.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Common;
#endif

namespace BeldeDor.WPF.ZaoJia.Models
{
    /// <summary>
    /// Region holds a plain auto property with no PropertyChanged, despite the ModelBase base
    /// class.
    /// </summary>
    public class RegionItem : ModelBase
    {
        /// <summary>
        /// 地区
        /// </summary>
       public string Region { get; set; }
    }
}
