using System;
using System.ComponentModel.DataAnnotations;

namespace BeldeDor.Win.Estimate.Models
{
    /// <summary>
    /// Labour or material price row. It carries three sets of tax-inclusive price, rate and trial
    /// price, each set kept separately.
    /// </summary>
    public class LaborMaterialDetail
    {
        public string Department { get; set; }

        public System.Int32 LaborId { get; set; }

        public System.Int32 MaterialId { get; set; }

        public string CategoryCode { get; set; }

        public decimal UnitPrice { get; set; }

        public string Unit { get; set; }

        public string FeeCode { get; set; }

        public string Specification { get; set; }

        public string HintSource { get; set; }

        /// <summary>
        /// Flags only; nothing here ties IsChaiFen or IsPbItem to the other fields.
        /// </summary>
        public System.Boolean IsChaiFen { get; set; }

        public System.Boolean IsPbItem { get; set; }

        public string Path { get; set; }

        public string Name { get; set; }

        public System.Int32 PbCategory { get; set; }

        public System.Int32 PerCategory { get; set; }

        public string RankCode { get; set; }

        public System.Int32 LaborCategory { get; set; }

        public System.Int32 LaborCategoryDetail { get; set; }

        public System.Int32 ProductionFlag { get; set; }

        public string ReferenceCode { get; set; }

        /// <summary>
        /// Quantities, AnnualQuota and Pipeline are held as strings, so any numeric use needs
        /// parsing by the caller.
        /// </summary>
        public string Quantities { get; set; }

        public string AnnualQuota { get; set; }

        public string Pipeline { get; set; }

        public string UnitPriceCode { get; set; }

        /// <summary>
        /// First price set; the 2 and 3 sets below follow the same layout.
        /// </summary>
        public decimal TaxInclusivePrice { get; set; }

        public decimal ActualRate { get; set; }

        public decimal TrialPrice { get; set; }

        public decimal TaxInclusivePrice2 { get; set; }

        public decimal ActualRate2 { get; set; }

        public decimal TrialPrice2 { get; set; }

        public decimal TaxInclusivePrice3 { get; set; }

        public decimal ActualRate3 { get; set; }

        public decimal TrialPrice3 { get; set; }
    }
}
