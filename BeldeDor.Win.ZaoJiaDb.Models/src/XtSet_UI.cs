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
    /// <summary>
    /// 自定义界面
    /// </summary>
    public class XtSet_UI  
    {
        public Qtxm_UI QtxmUI;
        public RcjHz_UI RcjHzUI;
        /// <summary>
        /// Creates both parts, so a new instance has no null member.
        /// </summary>
        public XtSet_UI()
        {
            QtxmUI = new Qtxm_UI();
            RcjHzUI = new RcjHz_UI();
        }
    }
}
