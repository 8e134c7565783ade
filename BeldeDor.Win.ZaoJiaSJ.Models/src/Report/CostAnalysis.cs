/*
 * Holds one set of project cost figures as decimal properties. Each is a plain get/set over a
 * private field and tagged with a DisplayAttribute label. There are no methods, so every value is
 * exactly what a caller last assigned. The first region carries amounts such as total, labor and
 * material costs; the second pairs many fee amounts with a separate rate property. Nothing here
 * computes, validates or rounds, so totals and rate-based amounts must be filled in by the code
 * that builds the object, in any order.
 */
using System.ComponentModel.DataAnnotations;

namespace BeldeDor.Win.ZaoJiaSJ.Models.Report
{
    /// <summary>
    /// 三师成本测算分析
    /// </summary>
    public class CostAnalysis
    {
        #region

        /// <summary>
        /// 总造价
        /// </summary>
        private decimal _zzj = 0;
        /// <summary>
        /// Every backing field starts at 0, which is also the decimal default, so a new instance
        /// reports zero for all figures; negative or unrounded values are stored exactly as given.
        /// </summary>
        [Display(Name="总造价")]
        public decimal TotalCost { get { return _zzj; } set { _zzj = value; } }

        /// <summary>
        /// 人工费
        /// </summary>
        private decimal _rgf_fbfx = 0;
        [Display(Name = "人工费")]
        public decimal LaborCost { get { return _rgf_fbfx; } set { _rgf_fbfx = value; } }

        /// <summary>
        /// 人工数量
        /// </summary>
        private decimal _rgsl_fbfx = 0;
        /// <summary>
        /// LaborQuantity is a count of labor units held as a decimal, so fractional quantities are
        /// allowed; nothing ties it to LaborCost.
        /// </summary>
        [Display(Name = "人工数量")]
        public decimal LaborQuantity { get { return _rgsl_fbfx; } set { _rgsl_fbfx = value; } }

        /// <summary>
        /// 材料费
        /// </summary>
        private decimal _clf_fbfx = 0;
        [Display(Name = "材料费")]
        public decimal MaterialCost { get { return _clf_fbfx; } set { _clf_fbfx = value; } }

        /// <summary>
        /// Code binds to the property name, while a consumer reading DisplayAttribute shows the
        /// label text, which here ends in a space; any comparison on that text must include it, as
        /// for ManagementFee below.
        /// </summary>
        private decimal _jgclf_fbfx = 0;
        [Display(Name = "机械费 ")]
        public decimal OwnerMaterialCost { get { return _jgclf_fbfx; } set { _jgclf_fbfx = value; } }

        private decimal _ygclf_fbfx = 0;
        [Display(Name = "仪器仪表费")]
        public decimal ProvidedMaterialCost { get { return _ygclf_fbfx; } set { _ygclf_fbfx = value; } }

        private decimal _fcf_fbfx = 0;
        [Display(Name = "防腐费")]
        public decimal SubcontractCost { get { return _fcf_fbfx; } set { _fcf_fbfx = value; } }

        /// <summary>
        /// 直接材料费
        /// </summary>
        private decimal _zdclf_fbfx = 0;
        /// <summary>
        /// MainMaterialCost is held apart from MaterialCost, and no code here adds either into
        /// TotalCost.
        /// </summary>
        [Display(Name = "直接材料费")]
        public decimal MainMaterialCost { get { return _zdclf_fbfx; } set { _zdclf_fbfx = value; } }

        private decimal _jxf_fbfx = 0;
        [Display(Name = "间接费")]
        public decimal MachineryCost { get { return _jxf_fbfx; } set { _jxf_fbfx = value; } }

        /// <summary>
        /// 管理费
        /// </summary>
        private decimal _glf_fbfx = 0;
        [Display(Name = "管理费 ")]
        public decimal ManagementFee { get { return _glf_fbfx; } set { _glf_fbfx = value; } }

        /// <summary>
        /// 利润
        /// </summary>
        private decimal _lr_fbfx = 0;
        [Display(Name = "利润")]
        public decimal ProfitAmount { get { return _lr_fbfx; } set { _lr_fbfx = value; } }

        #endregion

        #region 

        /// <summary>
        /// 基本费
        /// </summary>
        private decimal _jbf = 0;
        /// <summary>
        /// Each rate field sits beside its amount field, but nothing derives one from the other:
        /// setting BaseFeeRate leaves BaseFee unchanged, and the class never checks that they
        /// agree.
        /// </summary>
        private decimal _jbfl = 0;
        [Display(Name = "基本费")]
        public decimal BaseFee { get { return _jbf; } set { _jbf = value; } }
        /// <summary>
        /// Rates are plain decimals with no fixed scale; whether 3 means three percent or 0.03 is
        /// settled only by the code that fills and reads them, and both sides must use the same
        /// convention.
        /// </summary>
        [Display(Name = "基本费率")]
        public decimal BaseFeeRate { get { return _jbfl; } set { _jbfl = value; } }

        private decimal _kpf = 0;
        private decimal _kpfl = 0;
        /// <summary>
        /// The amount and rate labels differ only by the trailing 率, which is how a consumer driven
        /// by label text tells the pair apart.
        /// </summary>
        [Display(Name = "康盘费")]
        public decimal InvoiceFee { get { return _kpf; } set { _kpf = value; } }
        [Display(Name = "康盘费率")]
        public decimal InvoiceFeeRate { get { return _kpfl; } set { _kpfl = value; } }

        private decimal _jlf = 0;
        private decimal _jlfl = 0;
        [Display(Name = "砖基砌体增加费")]
       public decimal ComprehensiveFee { get { return _jlf; } set { _jlf = value; } }
        [Display(Name = "砖基砌体增加费率")]
       public decimal ComprehensiveFeeRate { get { return _jlfl; } set { _jlfl = value; } }

        /// <summary>
        /// From here to OtherFee the amounts have no rate partner in this class.
        /// </summary>
        private decimal _kjzf = 0;
        [Display(Name = "空间占费用")]
        public decimal ContingencyFee { get { return _kjzf; } set { _kjzf = value; } }

        /// <summary>
        /// TotalProfit is a stored amount, not a sum of ProfitAmount or any other property.
        /// </summary>
        private decimal _zlje = 0;
        [Display(Name = "绿色金额")]
        public decimal TotalProfit { get { return _zlje; } set { _zlje = value; } }

        private decimal _zygczgj = 0;
        [Display(Name = "中跌工程造价费")]
        public decimal SpecialtyProvisionalSum { get { return _zygczgj; } set { _zygczgj = value; } }

        private decimal _jrg = 0;
        [Display(Name = "不含增作费")]
        public decimal LabourSurcharge { get { return _jrg; } set { _jrg = value; } }

        private decimal _zcbfwf = 0;
        [Display(Name = "住宅保障维修费")]
        public decimal GeneralServiceFee { get { return _zcbfwf; } set { _zcbfwf = value; } }

        private decimal _fxf = 0;
        [Display(Name = "社保会机产")]
        public decimal RiskFee { get { return _fxf; } set { _fxf = value; } }

        /// <summary>
        /// 其他费用
        /// </summary>
        private decimal _qtf = 0;
        [Display(Name = "其他费用")]
        public decimal OtherFee { get { return _qtf; } set { _qtf = value; } }

        /// <summary>
        /// 工程排污费
        /// </summary>
        private decimal _gcpwf = 0;
        private decimal _gcpwfl = 0;
        /// <summary>
        /// EnvironmentalFee and EnvironmentalFeeRate carry the same Display label, as do the
        /// SafetyFee, SocialInsurance, HousingFund, OtherRegulatoryFee and Tax pairs below. A
        /// lookup keyed on label text therefore cannot tell amount from rate, so key such lookups
        /// on the property name.
        /// </summary>
        [Display(Name = "工程排污费")]
        public decimal EnvironmentalFee { get { return _gcpwf; } set { _gcpwf = value; } }
        [Display(Name = "工程排污费")]
        public decimal EnvironmentalFeeRate { get { return _gcpwfl; } set { _gcpwfl = value; } }

        private decimal _jzaqf = 0;
        private decimal _jzaqfl = 0;
        [Display(Name = "金净安全消计价")]
        public decimal SafetyFee { get { return _jzaqf; } set { _jzaqf = value; } }
        [Display(Name="金净安全消计价")]
        public decimal SafetyFeeRate { get { return _jzaqfl; } set { _jzaqfl = value; } }

        /// <summary>
        /// 社保会险费
        /// </summary>
        private decimal _shbxf = 0;
        private decimal _shbxfl = 0;
        [Display(Name = "社保会险费")]
        public decimal SocialInsuranceFee { get { return _shbxf; } set { _shbxf = value; } }
        [Display(Name = "社保会险费")]
        public decimal SocialInsuranceRate { get { return _shbxfl; } set { _shbxfl = value; } }

        /// <summary>
        /// 住房公积金费
        /// </summary>
        private decimal _zfgjj = 0;
        private decimal _zfgjjfl = 0;
        [Display(Name = "住房公积金费")]
        public decimal HousingFund { get { return _zfgjj; } set { _zfgjj = value; } }
        [Display(Name = "住房公积金费")]
        public decimal HousingFundRate { get { return _zfgjjfl; } set { _zfgjjfl = value; } }

        /// <summary>
        /// 其他规费
        /// </summary>
        private decimal _qtgf = 0;
        private decimal _qtgfl = 0;
        [Display(Name = "其他规费")]
        public decimal OtherRegulatoryFee { get { return _qtgf; } set { _qtgf = value; } }
        [Display(Name = "其他规费")]
        public decimal OtherRegulatoryFeeRate { get { return _qtgfl; } set { _qtgfl = value; } }

        /// <summary>
        /// 税金
        /// </summary>
        private decimal _sj = 0;
        private decimal _sjfl = 0;
        /// <summary>
        /// Tax is stored, not computed from TaxRate, and assigning it does not change TotalCost.
        /// </summary>
        [Display(Name = "税金")]
        public decimal Tax { get { return _sj; } set { _sj = value; } }
        [Display(Name = "税金")]
        public decimal TaxRate { get { return _sjfl; } set { _sjfl = value; } }

        #endregion
    }
}
