/*
 * Holds user-defined settings: basic options, colors, fonts, Dog, save options, and lists of
 * entries, column sets and report tips. The constructor creates every field, so a new instance has
 * no null member.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Forms;
using BeldeDor.Win.ZaoJia.Common;
using BeldeDor.Win.ZaoJia.Common.Helpers;

namespace BeldeDor.Win.ZaoJiaSJ.Models
{
    public class XtSet_UserDef
    {
        public UserDefBasic Basic;

        public UserDef_Colors Colors;

        public UserDef_Fonts Fonts;

        public UserDef_Dog Dog;

        public UserDef_Save Save;

        public List<UserDef_CyDwList> lstCydw;

        public List<UserDef_DwWsList> lstDwWs;

        /// <summary>
        /// QdxmColSet and CsxmColSet hold the same ColSet type but are separate lists.
        /// </summary>
        public List<ColSet> QdxmColSet;

        public List<ColSet> CsxmColSet;

        public List<ReportTip> ReportSetTips;

        /// <summary>
        /// Every list starts empty.
        /// </summary>
        public XtSet_UserDef()
        {
            Basic = new UserDefBasic();
            Colors = new UserDef_Colors();
            Dog = new UserDef_Dog();
            Save = new UserDef_Save();
            lstCydw = new List<UserDef_CyDwList>();
            lstDwWs = new List<UserDef_DwWsList>();
            QdxmColSet = new List<ColSet>();
            CsxmColSet = new List<ColSet>();
            ReportSetTips = new List<ReportTip>();
            // Fonts is assigned last, after the lists, yet still before the constructor returns.
            Fonts = new UserDef_Fonts();
        }
    }
}
