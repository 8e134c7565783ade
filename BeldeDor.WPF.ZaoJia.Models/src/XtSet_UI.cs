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
    public class XtSet_UI
    {
        #region 属性
        public OtherItemsView ItemListUi;
        /// <summary>
        /// 人材机汇总
        /// </summary>
        public SummaryUi SummaryUi;
        #endregion

        /// <summary>
        /// Every part starts non-null, so views bound to ItemListUi and SummaryUi can read from
        /// them straight away.
        /// </summary>
        public XtSet_UI()
        {
            ItemListUi = new OtherItemsView();
            SummaryUi = new SummaryUi();
        }
    }

    public class XtSet_UserDef
    {
        public UserDefBasic Basic;
        public UserDef_Colors Colors;
        public UserDef_Fonts Fonts;
        public UserDef_Dog Watchdog;
        public UserDef_Save Save;
        public List<UserDef_CyDwList> CommonUnits;
        public List<UserDef_DwWsList> UnitPrecisions;
        public List<ColSet> QdxmColSet;
        public List<ColSet> CsxmColSet;
        public List<ReportTip> ReportSetTips;

        /// <summary>
        /// The lists start empty rather than null, so callers can add to them or loop over them
        /// without a null check.
        /// </summary>
        public XtSet_UserDef()
        {
            Basic = new UserDefBasic();
            Colors = new UserDef_Colors();
            Watchdog = new UserDef_Dog();
            Save = new UserDef_Save();
            CommonUnits = new List<UserDef_CyDwList>();
            UnitPrecisions = new List<UserDef_DwWsList>();
            QdxmColSet = new List<ColSet>();
            CsxmColSet = new List<ColSet>();
            ReportSetTips = new List<ReportTip>();
            Fonts = new UserDef_Fonts();
        }
    }
}
