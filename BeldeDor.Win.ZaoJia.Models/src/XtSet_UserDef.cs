/*
 * Groups the per-user settings parts and lists, and the constructor assigns all ten public fields,
 * so a new instance holds no null member until a caller reassigns one.
 */
using System.Collections.Generic;

namespace BeldeDor.Win.ZaoJia.Models
{
    /// <summary>
    /// 独立设置类
    /// </summary>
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
        /// QdxmColSet and CsxmColSet are separate lists of the same ColSet type, so editing one
        /// column layout leaves the other unchanged.
        /// </summary>
        public List<ColSet> QdxmColSet;
        public List<ColSet> CsxmColSet;
        public List<ReportTip> ReportSetTips;

        /// <summary>
        /// The lists start empty. Network holds the dongle settings, whose Equals compares IsNet,
        /// Ip and Port.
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
            // Fonts is created after the lists. The order is free, since no constructor step reads
            // another field.
            Fonts = new UserDef_Fonts();
        }
    }
}
