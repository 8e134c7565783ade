using System.Collections.Generic;

namespace BeldeDor.Win.CostEstimating.Models
{
    /// <summary>
    /// 其他项目界面对象
    /// </summary>
    public class QtxmPanel
    {
        /// <summary>
        /// 其他项目列表
        /// </summary>
        public List<QtxmList> QtxmList;

        public QtxmPanel()
        {
            // Created here so callers can add items without a null check.
            QtxmList = new List<QtxmList>();
        }
    }
}
