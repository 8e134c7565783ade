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
    /// <summary>
    /// 其他项目界面对象
    /// </summary>
    public class Qtxm_UI
    {
        /// <summary>
        /// 其他项目列表
        /// </summary>
        public List<QtxmList> QtxmList;

        public Qtxm_UI()
        {
            // Created here so callers can add items without a null check.
            QtxmList = new List<QtxmList>();
        }
    }
}
