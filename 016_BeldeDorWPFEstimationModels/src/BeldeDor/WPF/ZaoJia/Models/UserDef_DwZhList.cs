using BeldeDor.WPF.ZaoJia.Common;

namespace BeldeDor.WPF.ZaoJia.Models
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
