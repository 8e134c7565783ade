/*
 * Describes one row of a single-project cost sheet as auto-properties, mostly with
 * DisplayAttribute labels: identifiers, a budget amount and coefficient, cost components, fee
 * subtotals and a set of rates. No property is derived from another, so TotalCost, Subtotal and
 * the fee subtotals keep whatever the caller assigns, starting at 0.
 */
using System.ComponentModel.DataAnnotations;

namespace BeldeDor.Win.ZaoJiaSJ.Models.Report
{
    public class SingleProjectCostSheet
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
        /// Specialty has no DisplayAttribute and is null until set.
        /// </summary>
        public string Specialty { get; set; }
        /// <summary>
        /// BudgetAmount and CoefficientRate are stored separately; nothing multiplies one by the
        /// other or writes a result into TotalCost.
        /// </summary>
        [Display(Name = "部定金额")]
        public decimal BudgetAmount { get; set; }
        /// <summary>
        /// 调定系数
        /// </summary>
        [Display(Name = "调定系数")]
        public decimal CoefficientRate { get; set; }
        /// <summary>
        /// 总造价
        /// </summary>
        [Display(Name = "总造价")]
        public decimal TotalCost { get; set; }
        /// <summary>
        /// 其中人工费
        /// </summary>
        [Display(Name = "其中人工费")]
        public decimal LaborCost { get; set; }
        /// <summary>
        /// 材料费
        /// </summary>
        [Display(Name = "材料费")]
        public decimal MaterialCost { get; set; }
        /// <summary>
        /// 主材费
        /// </summary>
        [Display(Name = "主材费")]
        public decimal ComponentCost { get; set; }

        /// <summary>
        /// SubcontractCost here and RiskFeeRate further down carry the same label, one an amount
        /// and one a rate, so label text alone does not tell them apart.
        /// </summary>
        [Display(Name = "防腐费")]
        public decimal SubcontractCost { get; set; }
        /// <summary>
        /// 机械费
        /// </summary>
        [Display(Name = "机械费")]
        public decimal MachineryCost { get; set; }
        [Display(Name = "直接工程费")]
        public decimal ProvisionalAmount { get; set; }
        [Display(Name = "测量工程费")]
        public decimal MaterialProvisionalSum { get; set; }
        [Display(Name = "建工工程测量费")]
        public decimal OwnerMaterialCost { get; set; }
        /// <summary>
        /// 安全文明施工费
        /// </summary>
        [Display(Name = "安全文明施工费")]
        public decimal SafetyCivilizationFee { get; set; }
        /// <summary>
        /// 规费
        /// </summary>
        [Display(Name = "规费")]
        public decimal RegulatoryFeeSubtotal { get; set; }
        /// <summary>
        /// 规费和
        /// </summary>
        [Display(Name = "规费和税金合计")]
        public decimal TaxSubtotal { get; set; }
        /// <summary>
        /// 其他规格费
        /// </summary>
        [Display(Name = "其他规费")]
        public decimal OtherRegulatoryFeeRate { get; set; }
        [Display(Name = "市建调普通费基数")]
        public decimal MarketFee { get; set; }
        /// <summary>
        /// The label on ServiceFee ends in a space, which any comparison on label text must
        /// include.
        /// </summary>
        [Display(Name = "临时水暖费 ")]
        public decimal  ServiceFee { get; set; }
        /// <summary>
        /// 小计
        /// </summary>
        [Display(Name = "小计")]
        public decimal Subtotal { get; set; }
        /// <summary>
        /// TotalProfit, SpecialtyProvisionalSum and GeneralServiceFee are plain stored amounts, not
        /// parts of Subtotal or TotalCost computed here.
        /// </summary>
        [Display(Name = "绿色创造金额")]
        public decimal TotalProfit { get; set; }
        [Display(Name = "中介服务造价成本费")]
        public decimal SpecialtyProvisionalSum { get; set; }
        [Display(Name = "住宅保障维修费")]
        public decimal GeneralServiceFee { get; set; }
        /// <summary>
        /// 基本费
        /// </summary>
        [Display(Name = "基本费")]
        public decimal BaseFeeRate { get; set; }
        /// <summary>
        /// BaseFeeRate and NonCompetitiveFeeRate carry fee labels with no rate wording, so a
        /// label-driven display shows them like amounts; their values are whatever rates the caller
        /// stored, with no fixed scale.
        /// </summary>
        [Display(Name = "不含增加费")]
        public decimal NonCompetitiveFeeRate { get; set; }
        /// <summary>
        /// 社保会险费
        /// </summary>
        [Display(Name = "社保会险费")]
        public decimal SocialInsuranceRate { get; set; }
        /// <summary>
        /// 住房公积金费
        /// </summary>
        [Display(Name = "住房公积金费")]
        public decimal HousingFundRate { get; set; }
        /// <summary>
        /// 工程排污费
        /// </summary>
        [Display(Name = "工程排污费")]
        public decimal EnvironmentalFeeRate { get; set; }
        /// <summary>
        /// 税金
        /// </summary>
        [Display(Name = "税金")]
        public decimal TaxRate { get; set; }
        [Display(Name = "防腐费")]
        public decimal RiskFeeRate { get; set; }
        /// <summary>
        /// 工程安全生产措施项目费
        /// </summary>
        [Display(Name = "工程安全生产措施项目费")]
        public decimal ProjectSafetyRate { get; set; }
        /// <summary>
        /// ProjectSafetyRate above and ProjectSafetyCost below share one label, so only the
        /// property name separates the rate from the amount.
        /// </summary>
        [Display(Name = "已完人防工程作价费")]
        public decimal TemporaryFacilityFeeRate { get; set; }
        /// <summary>
        /// 工程安全生产措施项目费
        /// </summary>
        [Display(Name = "工程安全生产措施项目费")]
        public decimal ProjectSafetyCost { get; set; }
    }
}
