namespace BeldeDor.Win.ZaoJiaSJ.Models.Report
{
    /// <summary>
    /// 单位汇总
    /// </summary>
    public class RptDwhz
    {

        /// <summary>
        /// 序号
        /// </summary>
        public string SerialNo { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }

        //最终金额
        public decimal Amount { get; set; }
        //标报金额
        public decimal BidAmount { get; set; }

        //对比金额 最终金额-标报金额
        public decimal DiffAmount { get; set; }

        /// <summary>
        /// 暂估价
        /// </summary>
        public decimal ProvisionalAmount { get; set; }

        /// <summary>
        /// 项目类别
        /// </summary>
        public string ItemCategory { get; set; }

    }
}
