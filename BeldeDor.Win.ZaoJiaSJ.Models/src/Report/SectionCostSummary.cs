/*
 * Holds one section's totals plus up to ten item slots. Each slot is spread across five numbered
 * properties, ItemName, UnitPrice, FeeResult, InvestmentFactor and ControlPrice, sharing a suffix
 * from 1 to 10. All are plain auto-properties with no logic, so unused slots keep null names and
 * zero amounts. A reader or binder has to match slots by suffix, since no array or list ties them
 * together.
 */
namespace BeldeDor.Win.ZaoJiaSJ.Models.Report
{
    public class SectionCostSummary
    {
        /// <summary>
        /// 标段价
        /// </summary>
        public decimal Bdj_BiaoDuan { get; set; }

        /// <summary>
        /// 不薪酬价格
        /// </summary>
        public decimal FeeResultSection { get; set; }
        /// <summary>
        /// Section-level counterpart of ControlPrice1 to ControlPrice10; nothing here sums the
        /// slots, so any total must be set by the caller.
        /// </summary>
        public decimal ControlPriceSection { get; set; }

        /// <summary>
        /// 工程名称
        /// </summary>
        public string ItemName1 { get; set; }
        /// <summary>
        /// Slot 2 of the ten item names; adding an eleventh slot means adding a property to each of
        /// the five groups.
        /// </summary>
        public string ItemName2 { get; set; }
        public string ItemName3 { get; set; }
        public string ItemName4 { get; set; }
        public string ItemName5 { get; set; }
        public string ItemName6 { get; set; }
        public string ItemName7 { get; set; }
        public string ItemName8 { get; set; }
        public string ItemName9 { get; set; }
        public string ItemName10 { get; set; }


        /// <summary>
        /// 标段价
        /// </summary>
        public decimal UnitPrice1 { get; set; }
        /// <summary>
        /// Pairs with ItemName2, because the same suffix marks the same slot.
        /// </summary>
        public decimal UnitPrice2 { get; set; }
        public decimal UnitPrice3 { get; set; }
        public decimal UnitPrice4 { get; set; }
        public decimal UnitPrice5 { get; set; }
        public decimal UnitPrice6 { get; set; }
        public decimal UnitPrice7 { get; set; }
        public decimal UnitPrice8 { get; set; }
        public decimal UnitPrice9 { get; set; }
        public decimal UnitPrice10 { get; set; }


        /// <summary>
        /// 不薪酬价
        /// </summary>
        public decimal FeeResult1 { get; set; }
        public decimal FeeResult2 { get; set; }
        public decimal FeeResult3 { get; set; }
        public decimal FeeResult4 { get; set; }
        public decimal FeeResult5 { get; set; }
        public decimal FeeResult6 { get; set; }
        public decimal FeeResult7 { get; set; }
        public decimal FeeResult8 { get; set; }
        public decimal FeeResult9 { get; set; }
        public decimal FeeResult10 { get; set; }


        /// <summary>
        /// 投资系数
        /// </summary>
        public string InvestmentFactor1 { get; set; }
        /// <summary>
        /// Text rather than decimal, unlike the other slot groups, so a factor is shown as given
        /// and is null when unset.
        /// </summary>
        public string InvestmentFactor2 { get; set; }
        public string InvestmentFactor3 { get; set; }
        public string InvestmentFactor4 { get; set; }
        public string InvestmentFactor5 { get; set; }
        public string InvestmentFactor6 { get; set; }
        public string InvestmentFactor7 { get; set; }
        public string InvestmentFactor8 { get; set; }
        public string InvestmentFactor9 { get; set; }
        public string InvestmentFactor10 { get; set; }


        /// <summary>
        /// 招标控制价
        /// </summary>
        public decimal ControlPrice1 { get; set; }
        public decimal ControlPrice2 { get; set; }
        public decimal ControlPrice3 { get; set; }
        public decimal ControlPrice4 { get; set; }
        public decimal ControlPrice5 { get; set; }
        public decimal ControlPrice6 { get; set; }
        public decimal ControlPrice7 { get; set; }
        public decimal ControlPrice8 { get; set; }
        public decimal ControlPrice9 { get; set; }
        public decimal ControlPrice10 { get; set; }
    }
}
