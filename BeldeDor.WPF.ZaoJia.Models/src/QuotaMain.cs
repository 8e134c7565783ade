/*
 * A flat record for a rate entry with no validation. The first region holds its codes, ids, flags,
 * sort order and quantity. The second region holds values that its heading says are needed when
 * importing data.
 */
using System.ComponentModel.DataAnnotations;
using System.Windows;
using System.Xml.Serialization;

namespace BeldeDor.WPF.ZaoJia.Models
{
    public class QuotaMain
    {
        #region 属性
        public string Code { get; set; }
        public int QuotaId { get; set; }
        public string QuotaCode { get; set; }
        public string QuotaKey { get; set; }
        public bool IsChaiFen { get; set; }
        public bool IsMeasure { get; set; }
        /// <summary>
        /// SortNo is a double, so a row can be ordered between two others, for example at 1.5
        /// between 1 and 2.
        /// </summary>
        public double SortNo { get; set; }
        public decimal Quantity { get; set; }
        #endregion

        #region 隐藏的属性 导入数据时需要用到
        public int ProcessId { get; set; }
        public decimal UnitPrice { get; set; }
        public string Unit { get; set; }
        public string CategoryCode { get; set; }
        public string Spec { get; set; }
        public string ConcreteGrade { get; set; }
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
        /// <summary>
        /// TaxInclusivePrice, TaxRate and MeasureUnitPrice form one price set, and the 2 and 3
        /// suffixed properties repeat it. Nothing here keeps the sets consistent, so update them
        /// together. OverheadRate is a single value outside the sets.
        /// </summary>
        public decimal TaxInclusivePrice { get; set; }
        public decimal TaxRate { get; set; }
        public decimal OverheadRate { get; set; }
        public decimal MeasureUnitPrice { get; set; }
        public string MachineRemark { get; set; }
        public decimal TaxInclusivePrice2 { get; set; }
        public decimal TaxRate2 { get; set; }
        public decimal MeasureUnitPrice2 { get; set; }
        public decimal TaxInclusivePrice3 { get; set; }
        public decimal TaxRate3 { get; set; }
        public decimal MeasureUnitPrice3 { get; set; }
        #endregion
    }
}
