/*
 * A plain data row for one item's full fee breakdown: code and sequence texts, description texts,
 * quantity, composite price and totals, and per-category fee amounts. Every member is a settable
 * auto-property with no validation or computation, so any sum relations among the fee fields must
 * be kept by the code that fills the row.
 */
namespace BeldeDor.WPF.ZaoJia.Models
{
    public class FullFeeAnalysis
    {
        #region Properties

        public string Code { get; set; }

        public string SequenceNo { get; set; }

        /// <summary>
        /// An integer, unlike the text SequenceNo, so it sorts numerically: 10 comes after 9, where
        /// as text "10" would come before "9".
        /// </summary>
        public int SectionSequence { get; set; }

        public string DisplayName { get; set; }

        public string ItemWorkContent { get; set; }

        public string Unit { get; set; }

        public bool IsDeposit { get; set; }

        public string ItemFeature { get; set; }

        /// <summary>
        /// Quantities and money use decimal to avoid binary rounding, and unset values read as 0.
        /// </summary>
        public decimal BudgetQuantity { get; set; }

        public decimal CompositeUnitPrice { get; set; }

        public decimal CompositeTotal { get; set; }

        public decimal ApprovedTotal { get; set; }

        public decimal LaborFee { get; set; }

        public decimal MaterialFee { get; set; }

        public decimal RiskFee { get; set; }

        public decimal MainMaterialFee { get; set; }

        public decimal MachineryFee { get; set; }

        public decimal ManagementFee { get; set; }

        public decimal Profit { get; set; }

        public decimal CompositeCoefficient { get; set; }

        public decimal ListItemFee { get; set; }

        public decimal MeasureItemFee { get; set; }

        public decimal OtherItemFee { get; set; }

        /// <summary>
        /// 规费
        /// </summary>
        public decimal FeeAmount { get; set; }

        /// <summary>
        /// 税金
        /// </summary>
        public decimal TaxAmount { get; set; }

        #endregion Properties
    }
}
