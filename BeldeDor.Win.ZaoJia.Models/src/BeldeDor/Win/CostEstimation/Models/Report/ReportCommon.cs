/*
 * Defines two record types made only of auto-properties for fee summary reports. ReportCommon is
 * one row shared by the report kinds named in its comment, and SingleProjectSummary is one row of
 * a separate summary table. Neither type computes anything: totals, fees and rates are separate
 * values, so a row is only as consistent as the code that fills it. Decimals default to 0 and
 * strings to null.
 */
namespace BeldeDor.Win.CostEstimation.Models.Report
{
    //建筑安装工程费用汇总表、建筑安装工程费用级差表、建筑安装工程费用对比表（自定义）、材料价格汇总表、主要材料用量统计表
    public class ReportCommon
    {

        /// <summary>
        /// 工程项目序号
        /// </summary>
        public string SerialNo { get; set; }
        /// <summary>
        /// 工程项目名称
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 总造价
        /// </summary>
        public decimal TotalCost { get; set; }
        /// <summary>
        /// 分部分项合计（预算）
        /// </summary>
        public decimal DivisionSubtotal { get; set; }
        /// <summary>
        /// 措施项目合计（预算）
        /// </summary>
        public decimal MeasureItemsSubtotal { get; set; }
        /// <summary>
        /// 安全文明施工费（预算）
        /// </summary>
        public decimal SafetyAndCivilizedFee { get; set; }
        /// <summary>
        /// LocalTotal, FeeRatio and UnitMeasureItemsSubtotal are stored values with no link to the
        /// subtotals above. FeeRatio is not computed from any pair of them.
        /// </summary>
        public decimal LocalTotal { get; set; }
        public decimal FeeRatio { get; set; }
        public decimal UnitMeasureItemsSubtotal { get; set; }
        /// <summary>
        /// 规费（预算）
        /// </summary>
        public decimal RegulatoryFeeSubtotal { get; set; }
        /// <summary>
        /// 其他项目合计
        /// </summary>
        public decimal OtherItemsSubtotal { get; set; }
        /// <summary>
        /// 税金合计
        /// </summary>
        public decimal TaxSubtotal { get; set; }
        /// <summary>
        /// 面积
        /// </summary>
        public decimal ProjectArea { get; set; }
        /// <summary>
        /// Amount columns run from here to MaterialSubtotal. MaterialSubtotal is not summed from
        /// ManagedMaterialFee or any other property.
        /// </summary>
        public decimal MainWorkCost { get; set; }
        public decimal ProvisionalAmount { get; set; }
        public decimal MainProjectWorkCost { get; set; }
        public decimal ServiceFee { get; set; }
        public decimal ManagedMaterialFee { get; set; }
        public decimal MaterialSubtotal { get; set; }
        /// <summary>
        /// 基本费率
        /// </summary>
        public decimal BasicFeeRate { get; set; }
        /// <summary>
        /// ReservedFeeRate, UnforeseenFeeRate and ProjectInstallFeeRate each have an amount
        /// counterpart further down: ReservedFee, UnforeseenFee and ProjectInstallTotal. Assigning
        /// a rate leaves its amount as it was.
        /// </summary>
        public decimal ReservedFeeRate { get; set; }
        public decimal UnforeseenFeeRate { get; set; }
        public decimal ProjectInstallFeeRate { get; set; }
        /// <summary>
        /// 社会保险费（企业）
        /// </summary>
        public decimal SocialInsuranceRate { get; set; }
        /// <summary>
        /// Pairs with HousingFund below in name only; neither value is derived from the other.
        /// </summary>
        public decimal HousingFundRate { get; set; }
        /// <summary>
        /// 工程排污费
        /// </summary>
        public decimal PollutionFeeRate { get; set; }
        /// <summary>
        /// 税金费率
        /// </summary>
        public decimal TaxRate { get; set; }
        /// <summary>
        /// 基本费
        /// </summary>
        public decimal BasicFee { get; set; }
        public decimal ReservedFee { get; set; }
        public decimal UnforeseenFee { get; set; }
        public decimal ProjectInstallTotal { get; set; }
        public decimal HousingFund { get; set; }
        /// <summary>
        /// 社会保险费（企业）
        /// </summary>
        public decimal SocialInsurance { get; set; }
        /// <summary>
        /// 合计不含税
        /// </summary>
        public decimal TotalExclTax { get; set; }
        /// <summary>
        /// 单价
        /// </summary>
        public decimal UnitRate { get; set; }
        /// <summary>
        /// 合计
        /// </summary>
        public decimal Subtotal1 { get; set; }
        /// <summary>
        /// 专业
        /// </summary>
        public string Summary { get; set; }
        /// <summary>
        /// 系数
        /// </summary>
        public decimal Coefficient { get; set; }

        
    }

    /// <summary>
    /// 附件14 独立工程(安装)费汇总表
    /// </summary>
    public class SingleProjectSummary
    {
        /// <summary>
        /// Kept as a string, as is ReportCommon.SerialNo, so sorting rows by it compares text: "10"
        /// sorts before "2".
        /// </summary>
        public string SerialNo { get; set; }
        public string Name { get; set; }
        public string Summary { get; set; }
        /// <summary>
        /// ReportedAmount, Coefficient and TotalCost are separate values. TotalCost is not computed
        /// here as ReportedAmount times Coefficient.
        /// </summary>
        public decimal ReportedAmount { get; set; }
        public decimal Coefficient { get; set; }
        public decimal TotalCost { get; set; }
        public decimal LaborFee { get; set; }
        public decimal MaterialFee { get; set; }
        public decimal AuxiliaryFee { get; set; }
        public decimal SubcontractFee { get; set; }
        public decimal MechanicalFee { get; set; }
        public decimal MainWorkCost { get; set; }
        public decimal MaterialSubtotal { get; set; }
        public decimal ManagedMaterialFee { get; set; }
        public decimal SafetyAndCivilizedFee { get; set; }
        public decimal RegulatoryFeeSubtotal { get; set; }
        public decimal TaxSubtotal { get; set; }
        /// <summary>
        /// Rates and amounts are not paired in this type. OtherFeeRate, RiskFeeRate and
        /// BasicFeeRate, for example, have no amount properties of their own here.
        /// </summary>
        public decimal OtherFeeRate { get; set; }
        public decimal InspectionFee { get; set; }
        public decimal TemporaryFacilityFee { get; set; }
        public decimal ProvisionalAmount { get; set; }
        public decimal MainProjectWorkCost { get; set; }
        public decimal ServiceFee { get; set; }
        public decimal BasicFeeRate { get; set; }
        public decimal ReservedFeeRate { get; set; }
        public decimal SocialInsuranceRate { get; set; }
        public decimal HousingFundRate { get; set; }
        public decimal PollutionFeeRate { get; set; }
        public decimal TaxRate { get; set; }
        public decimal RiskFeeRate { get; set; }
        public decimal ProjectInstallFeeRate { get; set; }
        public decimal UnforeseenFeeRate { get; set; }
        public decimal ProjectInstallTotal { get; set; }
        /// <summary>
        /// Stored like every other figure; it is not summed from the fee properties above.
        /// </summary>
        public decimal SmallSubtotal { get; set; }
    }
}
