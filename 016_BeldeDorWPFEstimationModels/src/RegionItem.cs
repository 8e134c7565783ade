using BeldeDor.WPF.ZaoJia.Common;

namespace BeldeDor.WPF.Estimation.Models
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
