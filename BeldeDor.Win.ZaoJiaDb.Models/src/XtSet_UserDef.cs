using System.Collections.Generic;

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
    public class XtSet_UserDef
    {
        public UserDefBasic Basic;
        public UserDef_Colors Colors;
        public UserDef_Fonts Fonts;
        public UserDef_Dog Dog;
        public UserDef_Save Save;
        public List<UserDef_CyDwList> lstCydw;
        public List<UserDef_DwWsList> lstDwWs;
        public List<UserDef_DwZhList> lstDwZh;
        /// <summary>
        /// 清单项目列集合
        /// </summary>
        public List<ColSet> QdxmColSet;
        /// <summary>
        /// 措施项目列集合
        /// </summary>
        public List<ColSet> CsxmColSet;
        /// <summary>
        /// 表达式下面提示框
        /// </summary>
        public List<ReportTip> ReportSetTips;
        /// <summary>
        /// Creates every member. The lists start empty.
        /// </summary>
        public XtSet_UserDef()
        {
            Basic = new UserDefBasic();
            Colors = new UserDef_Colors();
            this.Dog = new UserDef_Dog();
            this.Save = new UserDef_Save();
            this.lstCydw = new List<UserDef_CyDwList>();
            this.lstDwWs = new List<UserDef_DwWsList>();
            this.lstDwZh = new List<UserDef_DwZhList>();
            QdxmColSet = new List<ColSet>();
            CsxmColSet = new List<ColSet>();
            ReportSetTips = new List<ReportTip>();
            this.Fonts=new UserDef_Fonts();
        }
    }
}
