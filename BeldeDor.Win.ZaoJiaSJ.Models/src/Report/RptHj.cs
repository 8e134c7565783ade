#if ZAOJIASJ
namespace BeldeDor.Win.ZaoJiaSJ.Models.Report
#else
namespace BeldeDor.WPF.ZaoJia.Models.Report
#endif
{
    /// <summary>
    /// 总合价信息
    /// </summary>
    public partial class RptHj
    {
        /// <summary>
        /// 合计名称
        /// </summary>
        public string SubtotalName { get; set; }
        
        /// <summary>
        /// 直接费
        /// </summary>
        public decimal TaxFreeAmount { get; set; }


        /// <summary>
        /// 投标直接费
        /// </summary>
        public decimal TaxFreeBidAmount { get; set; }


        /// <summary>
        /// Decimal, so it reads 0 when unset; a total row that never sets it prints 0, not blank.
        /// </summary>
        public decimal ProvisionalAmount { get; set; }
    }
}
