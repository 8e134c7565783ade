using System.Collections.Generic;

namespace BeldeDor.Win.CostEstimating.Models
{
    /// <summary>
    /// 人材机汇总的工程
    /// </summary>
    public class RcjHzPanel
    {
        /// <summary>
        /// ListRcjTree is left null here and must be assigned before use.
        /// </summary>
        public RcjHzPanel()
        {

        }

        /// <summary>
        /// 工程类别对应级别
        /// </summary>
        public List<RcjHzTreeNode> ListRcjTree;

    }
}
