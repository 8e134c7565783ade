/*
 * Holds one row of a settlement summary as auto-properties: a Specialty, eight numbered item
 * groups, matching contract amounts and several subtotal fields. Each item group has a name plus
 * total, tax, construction, subtotal and profit amounts. There is no logic, so strings start null,
 * decimals start at 0, and an unused group simply stays at those values.
 */
namespace BeldeDor.Win.ZaoJiaSJ.Models.Report
{
    public class ProjectSettlementSummary
    {
        /// <summary>
        /// Specialty is free text with no restriction on its values.
        /// </summary>
        public string Specialty { get; set; }
        /// <summary>
        /// The unnumbered ItemName through ProfitAmount form the first group, with ProfitSubtotal
        /// standing beside it; groups two to eight repeat the pattern with a numeric suffix.
        /// </summary>
        public string ItemName { get; set; }
        public decimal TotalCost { get; set; }
        public decimal Tax { get; set; }
        public decimal ConstructionCost { get; set; }
        public decimal SubtotalCost { get; set; }
        public decimal ProfitAmount { get; set; }
        public decimal ProfitSubtotal { get; set; }
        public string ItemName2 { get; set; }
        public decimal TotalCost2 { get; set; }
        public decimal Tax2 { get; set; }
        public decimal ConstructionCost2 { get; set; }
        public decimal SubtotalCost2 { get; set; }
        public decimal ProfitAmount2 { get; set; }
        /// <summary>
        /// TotalCostSubtotal, TaxSubtotal, ConstructionCostSubtotal, GrandSubtotalCost and
        /// ProfitSubtotal are stored values; nothing sums the numbered groups into them, so each
        /// stays 0 unless assigned.
        /// </summary>
        public decimal TotalCostSubtotal { get; set; }
        public decimal TaxSubtotal { get; set; }
        public decimal ConstructionCostSubtotal { get; set; }
        public decimal GrandSubtotalCost { get; set; }
        public string ItemName3 { get; set; }
        public decimal TotalCost3 { get; set; }
        public decimal Tax3 { get; set; }
        public decimal ConstructionCost3 { get; set; }
        public decimal SubtotalCost3 { get; set; }
        public decimal ProfitAmount3 { get; set; }
        public string ItemName4 { get; set; }
        public decimal TotalCost4 { get; set; }
        public decimal Tax4 { get; set; }
        public decimal ConstructionCost4 { get; set; }
        public decimal SubtotalCost4 { get; set; }
        public decimal ProfitAmount4 { get; set; }
        public string ItemName5 { get; set; }
        public decimal TotalCost5 { get; set; }
        public decimal Tax5 { get; set; }
        public decimal ConstructionCost5 { get; set; }
        public decimal SubtotalCost5 { get; set; }
        public decimal ProfitAmount5 { get; set; }
        public string ItemName6 { get; set; }
        public decimal TotalCost6 { get; set; }
        public decimal Tax6 { get; set; }
        public decimal ConstructionCost6 { get; set; }
        public decimal SubtotalCost6 { get; set; }
        public decimal ProfitAmount6 { get; set; }
        public string ItemName7 { get; set; }
        public decimal TotalCost7 { get; set; }
        public decimal Tax7 { get; set; }
        public decimal ConstructionCost7 { get; set; }
        public decimal SubtotalCost7 { get; set; }
        public decimal ProfitAmount7 { get; set; }
        public string ItemName8 { get; set; }
        public decimal TotalCost8 { get; set; }
        public decimal Tax8 { get; set; }
        public decimal ConstructionCost8 { get; set; }
        public decimal SubtotalCost8 { get; set; }
        public decimal ProfitAmount8 { get; set; }
        /// <summary>
        /// ContractAmount to ContractAmount8 follow the group numbering, and ContractAmountSubtotal
        /// is again stored rather than their sum.
        /// </summary>
        public decimal ContractAmount { get; set; }
        public decimal ContractAmount2 { get; set; }
        public decimal ContractAmount3 { get; set; }
        public decimal ContractAmount4 { get; set; }
        public decimal ContractAmount5 { get; set; }
        public decimal ContractAmount6 { get; set; }
        public decimal ContractAmount7 { get; set; }
        public decimal ContractAmount8 { get; set; }
        public decimal ContractAmountSubtotal { get; set; }
    }
}
