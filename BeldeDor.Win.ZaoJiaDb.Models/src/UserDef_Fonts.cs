/*
 * Groups two font styles, YssFont and JssFont, and both stay null until set.
 */
namespace BeldeDor.Win.ZaoJiaDb.Models
{
    /// <summary>
    /// 字体设置
    /// </summary>
    public class UserDef_Fonts
    {
        public UserDef_FontStyle YssFont { get; set; }

        public UserDef_FontStyle JssFont { get; set; }

    }
}
