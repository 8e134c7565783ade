
namespace BeldeDor.WPF.ZaoJia.Models
{
    /// <summary>
    /// Either font may be null, since neither property is initialised here.
    /// </summary>
    public class UserDef_Fonts
    {
        /// <summary>
        /// 预算书字体
        /// </summary>
        public UserDef_FontStyle YssFont { get; set; }
        /// <summary>
        /// 结算书字体
        /// </summary>
        public UserDef_FontStyle JssFont { get; set; }
    }
}
