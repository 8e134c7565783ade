/*
 * Holds one totals row for a report: a name plus decimal subtotals for labor, material, machine
 * and management costs, up to tax and a grand total. Nothing here adds the parts together, so each
 * figure must be set by the caller.
 */
namespace BeldeDor.WPF.ZaoJia.Models.Report
{
    /// <summary>
    /// 合计行
    /// </summary>
    public class ReportSubtotal
    {
        public string SubtotalName { get; set; }
        public decimal TotalCost { get; set; }
        public decimal DirectCost { get; set; }
        public decimal LaborCostSubtotal { get; set; }
        public decimal MaterialCostSubtotal { get; set; }
        public decimal MachineCostSubtotal { get; set; }
        public decimal ManagementCostSubtotal { get; set; }
        public decimal SpecialProjectSubtotal { get; set; }
        public decimal OtherProjectSubtotal { get; set; }
        public decimal EconomicSubtotal { get; set; }
        public decimal ProfitSubtotal { get; set; }
        public decimal TaxSubtotal { get; set; }
        public decimal GrandTotal { get; set; }
    }
}
