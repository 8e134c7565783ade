namespace BeldeDor.Win.CostEstimating.Models
{
    /// <summary>
    /// 人材机汇总界面列表
    /// </summary>
    public class RcjHzTreeNode
    {
        /// <summary>
        /// 类别
        /// </summary>
        public string Leibie { get; set; }
        /// <summary>
        /// 级别
        /// </summary>
        public int Lever { get; set; }
        /// <summary>
        /// 工程类别
        /// </summary>
        public int RcjCategoryCode { get; set; }
        /// <summary>
        /// 是否可见
        /// </summary>
        public bool Visible { get; set; }
    }
}
