/*
 * Pairs two UserDef_FontStyle settings; neither is created here, so both stay null until assigned.
 */
using BeldeDor.Win.ZaoJia.Common;
using BeldeDor.Win.ZaoJia.Common.Helpers;
using System.Windows;
using System.Windows.Forms;

namespace BeldeDor.Win.ZaoJiaSJ.Models
{
    public class UserDef_Fonts
    {
        public UserDef_FontStyle YssFont { get; set; }

        public UserDef_FontStyle JssFont { get; set; }
    }
}
