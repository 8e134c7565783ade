/*
 * Declares a generic report type built only from ReportBase<T>'s three lists.
 */
namespace BeldeDor.Win.ZaoJiaSJ.Models.Report
{
    /// <summary>
    /// 审批现场签证
    /// </summary>
    public class CommodityPriceList<T>:ReportBase<T>
    {
        public CommodityPriceList():base(){}
    }
}
