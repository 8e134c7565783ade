using System.Collections.Generic;

namespace BeldeDor.Win.Estimate.Models
{
    /// <summary>
    /// 独立设置类
    /// </summary>
    public class XtSet_UserDef
    {
        public UserDefBasic Basic;
        public UserDef_Colors Colors;
        public UserDef_Fonts Fonts;
        public UserDef_Dog Network;
        public UserDef_Save Save;
        public List<UserDef_CyDwList> CyDwList;
        public List<UserDef_DwWsList> DwWsList;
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
            Network = new UserDef_Dog();
            Save = new UserDef_Save();
            CyDwList = new List<UserDef_CyDwList>();
            DwWsList = new List<UserDef_DwWsList>();
            QdxmColSet = new List<ColSet>();
            CsxmColSet = new List<ColSet>();
            ReportSetTips = new List<ReportTip>();
            Fonts = new UserDef_Fonts();
        }
    }
}
