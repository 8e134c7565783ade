using BeldeDor.Win.ZaoJiaDb.Models;

namespace BeldeDor.Win.ZaoJia.Views.Dgctzzj
{
    /// <summary>
    /// 单个非实体测试类
    /// </summary>
    public class CostItem
    {
        /// <summary>
        /// 原不计
        /// </summary>
        public decimal PriceBase { get; set; }


        /// <summary>
        /// 现不计
        /// </summary>
        public decimal PriceAdjust { get; set; }

        /// <summary>
        /// 系数
        /// </summary>
        public decimal Coefficient { get; set; }

        /// <summary>
        /// 投资比例
        /// </summary>
        public decimal InvestRatio { get; set; }

        /// <summary>
        /// 调整的名称
        /// </summary>
        public string Name { get; set; }

    }

}
