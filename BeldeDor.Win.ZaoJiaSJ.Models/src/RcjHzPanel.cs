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
    /// 人材机汇总的工程
    /// </summary>
    public class RcjHz_UI
    {
        /// <summary>
        /// ListRcjTree is left null here and must be assigned before use.
        /// </summary>
        public RcjHz_UI()
        {

        }

        /// <summary>
        /// 工程类别对应级别
        /// </summary>
        public List<RcjHzTree_UI> ListRcjTree;

    }
}
