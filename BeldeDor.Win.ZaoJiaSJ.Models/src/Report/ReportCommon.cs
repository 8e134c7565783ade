/*
 * Describes one line of a cost report as auto-properties: identifying text, section subtotals, fee
 * amounts and their rates, most tagged with a DisplayAttribute label. There is no logic, so
 * strings start null, decimals start at 0, and every total, share or rate-based amount is whatever
 * the caller stored.
 */
using System.ComponentModel.DataAnnotations;

namespace BeldeDor.Win.ZaoJiaSJ.Models.Report
{
    public class ReportCommon
    {
        /// <summary>
        /// 序号
        /// </summary>
        [Display(Name = "序号")]
        public string SerialNo { get; set; }
        /// <summary>
        /// 名称
        /// </summary>
        [Display(Name = "名称")]
        public string Name { get; set; }
        /// <summary>
        /// 总造价
        /// </summary>
        [Display(Name = "总造价")]
        public decimal TotalCost { get; set; }
        /// <summary>
        /// （不含税）分部分项
        /// </summary>
        public decimal ItemizedSubtotal { get; set; }
        /// <summary>
        /// 措施项目
        /// </summary>
        public decimal MeasureItemSubtotal { get; set; }
        /// <summary>
        /// 安全文明施工费
        /// </summary>
        [Display(Name = "安全文明施工费")]
        public decimal SafetyCivilizationFee { get; set; }
        /// <summary>
        /// LocalTotal, like ItemizedSubtotal and MeasureItemSubtotal above, has no
        /// DisplayAttribute, so a consumer that labels columns from that attribute gets no label
        /// for it.
        /// </summary>
        public decimal LocalTotal { get; set; }
        /// <summary>
        /// 规费和税金
        /// </summary>
        [Display(Name = "规费和税金")]
        public decimal TaxSubtotal { get; set; }
        /// <summary>
        /// 造价占比
        /// </summary>
        [Display(Name = "造价占比")]
        public decimal ProfitRate { get; set; }
        /// <summary>
        /// 单价措施项目合计
        /// </summary>
        [Display(Name = "单价措施项目合计")]
        public decimal QuotaMeasureSubtotal { get; set; }
        /// <summary>
        /// 规费合计
        /// </summary>
        [Display(Name = "规费合计")]
        public decimal RegulatoryFeeSubtotal { get; set; }
        /// <summary>
        /// 其他项目合计
        /// </summary>
        [Display(Name = "其他项目合计")]
        public decimal OtherItemSubtotal { get; set; }
        /// <summary>
        /// ProjectArea holds a decimal, so only numeric values can be stored whatever its label
        /// text reads.
        /// </summary>
        [Display(Name = "项目名称")]
        public decimal ProjectArea { get; set; }
        [Display(Name = "造价")]
        public decimal ProvisionalAmount { get; set; }
        [Display(Name = "绿色金额")]
        public decimal TotalProfit { get; set; }
        /// <summary>
        /// TotalProfit, SpecialtyProvisionalSum and GeneralServiceFee are stored amounts; none is
        /// derived from TotalCost or from another member.
        /// </summary>
        [Display(Name = "造价工程师费")]
        public decimal SpecialtyProvisionalSum { get; set; }
        [Display(Name = "住宅保障费维修费")]
        public decimal GeneralServiceFee { get; set; }
        [Display(Name = "检管测量费")]
        public decimal OwnerMaterialCost { get; set; }
        [Display(Name = "测量造价")]
        public decimal MaterialProvisionalSum { get; set; }
        /// <summary>
        /// 基本费费率
        /// </summary>
        [Display(Name = "基本费费率")]
        public decimal BaseFeeRate { get; set; }
        /// <summary>
        /// Each rate here is stored apart from its amount further down, such as
        /// NonCompetitiveFeeRate and NonCompetitiveFee; setting one does not change the other.
        /// </summary>
        [Display(Name = "不含增加费费率")]
        public decimal NonCompetitiveFeeRate { get; set; }
        /// <summary>
        /// Rates carry no fixed scale, so whether 3 means three percent or 0.03 is set by the code
        /// that fills and reads them.
        /// </summary>
        [Display(Name = "已完人防作费费率")]
        public decimal TemporaryFacilityFeeRate { get; set; }
        /// <summary>
        /// 工程安全生产措施项目费费率
        /// </summary>
        [Display(Name = "工程安全生产措施项目费费率")]
        public decimal ProjectSafetyRate { get; set; }
        /// <summary>
        /// 社会保险费费率
        /// </summary>
        [Display(Name = "社会保险费费率")]
        public decimal SocialInsuranceRate { get; set; }
        /// <summary>
        /// 住房公积金费率
        /// </summary>
        [Display(Name = "住房公积金费率")]
        public decimal HousingFundRate { get; set; }
        /// <summary>
        /// 工程排污费费率
        /// </summary>
        [Display(Name = "工程排污费费率")]
        public decimal EnvironmentalFeeRate { get; set; }
        /// <summary>
        /// 税金费率
        /// </summary>
        [Display(Name = "税金费率")]
        public decimal TaxRate { get; set; }
        /// <summary>
        /// 基本费
        /// </summary>
        [Display(Name = "基本费")]
        public decimal BaseFee { get; set; }
        [Display(Name = "不含增加费")]
        public decimal NonCompetitiveFee { get; set; }
        /// <summary>
        /// The label on TemporaryFacilityFee differs in wording from the one on
        /// TemporaryFacilityFeeRate beyond the rate suffix, so pairing them by label text fails;
        /// pair them by property name.
        /// </summary>
        [Display(Name = "已完人防作价费")]
        public decimal TemporaryFacilityFee { get; set; }
        /// <summary>
        /// 工程安全生产措施项目费
        /// </summary>
        [Display(Name = "工程安全生产措施项目费")]
        public decimal ProjectSafetyCost { get; set; }
        /// <summary>
        /// 住房公积金
        /// </summary>
        [Display(Name = "住房公积金")]
        public decimal HousingFund { get; set; }
        /// <summary>
        /// 社会保险费
        /// </summary>
        [Display(Name = "社会保险费")]
        public decimal SocialInsuranceFee { get; set; }
        /// <summary>
        /// 合计不含税
        /// </summary>
        [Display(Name = "合计不含税")]
        public decimal SubtotalExcludingTax { get; set; }
        /// <summary>
        /// 部定
        /// </summary>
        [Display(Name = "部定")]
        public decimal BaseUnitPrice { get; set; }
        /// <summary>
        /// 合计
        /// </summary>
        [Display(Name = "合计")]
        public decimal Subtotal1 { get; set; }
        /// <summary>
        /// Specialty and CoefficientRate have no DisplayAttribute; CoefficientRate is a stored
        /// decimal, not applied to any amount here.
        /// </summary>
        public string Specialty { get; set; }
        public decimal CoefficientRate { get; set; }
    }
}
