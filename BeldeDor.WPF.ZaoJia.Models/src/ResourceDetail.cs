#if ZAOJIADB
namespace BeldeDor.Win.ZaoJiaDb.Models
#elif ZAOJIA
namespace BeldeDor.Win.ZaoJia.Models
#elif ZAOJIASJ
namespace BeldeDor.Win.ZaoJiaSJ.Models
#else
namespace BeldeDor.WPF.ZaoJia.Models
#endif
{
    /// <summary>
    /// A resource row for a rate. It carries the same three parallel price sets as QuotaMain, plus
    /// UnitPriceCode and NetWeight.
    /// </summary>
    public class ZaoJia_De_RcjMx
    {
        public string ResourceCode { get; set; }
        public int ResourceId { get; set; }
        public int ProcessId { get; set; }
        public string QuotaKey { get; set; }
        public decimal UnitPrice { get; set; }
        public string Unit { get; set; }
        public string CategoryCode { get; set; }
        public string Spec { get; set; }
        public string ConcreteGrade { get; set; }
        public bool IsChaiFen { get; set; }
        public bool IsMix { get; set; }
        public string Path { get; set; }
        public string Name { get; set; }
        public int MixCategory { get; set; }
        public int PersonCategory { get; set; }
        public string Ranking { get; set; }
        public int ResourceCategory { get; set; }
        public int ResourceSubCategory { get; set; }
        public int ProductionFlag { get; set; }
        public string DataCode { get; set; }
        public string Slope { get; set; }
        public string ConcreteRebar { get; set; }
        public string RecordTag { get; set; }
        public string UnitPriceCode { get; set; }
        /// <summary>
        /// Each numbered set has a tax-inclusive price, a tax rate and a measure unit price. Change
        /// the three sets together.
        /// </summary>
        public decimal TaxInclusivePrice { get; set; }        
        public decimal TaxRate { get; set; }
        public decimal MeasureUnitPrice { get; set; }
        public decimal OverheadRate { get; set; }
        public decimal TaxInclusivePrice2 { get; set; }
        public decimal TaxRate2 { get; set; }
        public decimal MeasureUnitPrice2 { get; set; }
        public decimal TaxInclusivePrice3 { get; set; }
        public decimal TaxRate3 { get; set; }
        public decimal MeasureUnitPrice3 { get; set; }
        public decimal NetWeight { get; set; }
    }
}
