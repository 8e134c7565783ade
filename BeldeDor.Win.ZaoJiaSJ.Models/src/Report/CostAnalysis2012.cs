/*
 * Holds three parallel sets of cost figures for one named item, each in its own region: an
 * unsuffixed set, a set whose property names end in Budget and a set whose names end in Revised.
 * Every figure is a decimal property over a private field that starts at 0; only ProjectName is an
 * auto-property, left null until assigned. No member computes, compares or validates, so any
 * difference or total across the sets has to be worked out by the caller. The sets differ in shape
 * and in some labels, so members pair across them by property name rather than by label.
 */
using System.ComponentModel.DataAnnotations;

namespace BeldeDor.Win.ZaoJiaSJ.Models.Report
{
    /// <summary>
    /// 2012版
    /// </summary>
    public class CostAnalysis2012
    {
        #region constructor

        /// <summary>
        /// The constructor has no body to run: the field initializers already set every decimal to
        /// 0, and ProjectName stays null until assigned.
        /// </summary>
        public CostAnalysis2012()
        {
          
        }

        #endregion

        #region property

        #region 分部分项

        /// <summary>
        /// 名称
        /// </summary>
        [Display(Name = "名称")]
        public string ProjectName { get; set; }

        /// <summary>
        /// 总造价
        /// </summary>
        private decimal _zzj = 0;
        /// <summary>
        /// The unsuffixed properties in this region use the same names as CostAnalysis, plus
        /// ProjectName, but the two classes share no base type and nothing here converts one into
        /// the other.
        /// </summary>
        [Display(Name = "总造价")]
        public decimal TotalCost { get { return _zzj; } set { _zzj = value; } }

        /// <summary>
        /// 人工费
        /// </summary>
        private decimal _rgf_fbfx = 0;
        /// <summary>
        /// Each unsuffixed figure is independent of its Budget and Revised counterparts; changing
        /// LaborCost never touches LaborCostBudget or LaborCostRevised.
        /// </summary>
        [Display(Name = "人工费")]
        public decimal LaborCost { get { return _rgf_fbfx; } set { _rgf_fbfx = value; } }

        /// <summary>
        /// 人工数量
        /// </summary>
        private decimal _rgsl_fbfx = 0;
        /// <summary>
        /// LaborQuantity has a Budget counterpart but no Revised one, so code that walks the three
        /// sets in step by name must handle its absence in the last region.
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
        /// This label ends in a space, so any comparison on label text must include it.
        /// </summary>
        private decimal _jgclf_fbfx = 0;
        [Display(Name = "机械费 ")]
        public decimal OwnerMaterialCost { get { return _jgclf_fbfx; } set { _jgclf_fbfx = value; } }

        /// <summary>
        /// OwnerMaterialCost, ProvidedMaterialCost and SubcontractCost exist only in this region;
        /// the Budget and Revised regions hold OtherMaterialCostBudget and OtherMaterialCostRevised
        /// instead, so these three have no partner to compare against by name.
        /// </summary>
        private decimal _ygclf_fbfx = 0;
        [Display(Name = "仪器仪表费")]
        public decimal ProvidedMaterialCost { get { return _ygclf_fbfx; } set { _ygclf_fbfx = value; } }

        private decimal _fcf_fbfx = 0;
        [Display(Name = "防腐作费")]
        public decimal SubcontractCost { get { return _fcf_fbfx; } set { _fcf_fbfx = value; } }

        /// <summary>
        /// 直接材料费
        /// </summary>
        private decimal _zdclf_fbfx = 0;
        /// <summary>
        /// MainMaterialCost is held apart from MaterialCost, and no component in this region is
        /// summed into TotalCost; the builder of the object must set TotalCost itself.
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
        /// <summary>
        /// Unlike the one in CostAnalysis, this ManagementFee label has no trailing space, so label
        /// text for the same property name is not identical between the two classes.
        /// </summary>
        [Display(Name = "管理费")]
        public decimal ManagementFee { get { return _glf_fbfx; } set { _glf_fbfx = value; } }

        /// <summary>
        /// 利润
        /// </summary>
        private decimal _lr_fbfx = 0;
        [Display(Name = "利润")]
        public decimal ProfitAmount { get { return _lr_fbfx; } set { _lr_fbfx = value; } }

        /// <summary>
        /// 基本费
        /// </summary>
        private decimal _jbf = 0;
        /// <summary>
        /// BaseFee and BaseFeeRate are separate fields: setting the rate does not recompute the
        /// fee, and no check ties them together. The same holds for every amount-rate pair in all
        /// three regions.
        /// </summary>
        private decimal _jbfl = 0;
        [Display(Name = "基本费")]
        public decimal BaseFee { get { return _jbf; } set { _jbf = value; } }
        /// <summary>
        /// Rates are bare decimals with no fixed scale, so whether a value of 3 means three percent
        /// or 0.03 depends on the code that fills and reads them. The Budget and Revised rates must
        /// follow the same convention for side-by-side figures to line up.
        /// </summary>
        [Display(Name = "基本费率")]
        public decimal BaseFeeRate { get { return _jbfl; } set { _jbfl = value; } }

        /// <summary>
        /// The InvoiceFee and InvoiceFeeRate labels differ only by the trailing 率, which is the one
        /// textual cue separating amount from rate for a label-driven consumer.
        /// </summary>
        private decimal _kpf = 0;
        private decimal _kpfl = 0;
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
        /// ContingencyFee through OtherFee have no rate partner in this class; any rate used to
        /// reach them is applied elsewhere.
        /// </summary>
        private decimal _kjzf = 0;
        [Display(Name = "空间占费用")]
        public decimal ContingencyFee { get { return _kjzf; } set { _kjzf = value; } }

        private decimal _zlje = 0;
        [Display(Name = "绿色金额")]
        public decimal TotalProfit { get { return _zlje; } set { _zlje = value; } }

        private decimal _zygczgj = 0;
        [Display(Name = "中跌工程造价费")]
        public decimal SpecialtyProvisionalSum { get { return _zygczgj; } set { _zygczgj = value; } }

        /// <summary>
        /// LabourSurcharge, like LaborQuantity, has a Budget counterpart but no Revised one.
        /// </summary>
        private decimal _jrg = 0;
        [Display(Name = "不含增作费")]
        public decimal LabourSurcharge { get { return _jrg; } set { _jrg = value; } }

        /// <summary>
        /// The label on GeneralServiceFee differs in wording from those on GeneralServiceFeeBudget
        /// and GeneralServiceFeeRevised, so matching the three by label text fails; match by
        /// property name.
        /// </summary>
        private decimal _zcbfwf = 0;
        [Display(Name = "住宅保障维修费")]
        public decimal GeneralServiceFee { get { return _zcbfwf; } set { _zcbfwf = value; } }

        /// <summary>
        /// RiskFee's label is not the one used by RiskFeeBudget and RiskFeeRevised, which both read
        /// 防腐费; pair these across regions by property name.
        /// </summary>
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
        /// EnvironmentalFee and EnvironmentalFeeRate share one label, as do the safety, social
        /// insurance, housing fund, other regulatory and tax pairs below. A lookup keyed on label
        /// text cannot tell amount from rate, so key it on the property name.
        /// </summary>
        [Display(Name = "工程排污费")]
        public decimal EnvironmentalFee { get { return _gcpwf; } set { _gcpwf = value; } }
        [Display(Name = "工程排污费")]
        public decimal EnvironmentalFeeRate { get { return _gcpwfl; } set { _gcpwfl = value; } }

        private decimal _jzaqf = 0;
        private decimal _jzaqfl = 0;
        [Display(Name = "金净安全消计价")]
        public decimal SafetyFee { get { return _jzaqf; } set { _jzaqf = value; } }
         [Display(Name = "金净安全消计价")]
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
        /// Tax is stored rather than computed from TaxRate, and assigning it does not change
        /// TotalCost.
        /// </summary>
        [Display(Name = "税金")]
        public decimal Tax { get { return _sj; } set { _sj = value; } }
        [Display(Name = "税金")]
        public decimal TaxRate { get { return _sjfl; } set { _sjfl = value; } }

        #endregion

        #region 部定

        /// <summary>
        /// 总造价
        /// </summary>
        private decimal _zzjbd = 0;
        /// <summary>
        /// From here to TaxRateBudget every property ends in Budget and most reuse a label from the
        /// first region, so a display that shows only DisplayAttribute text cannot tell a Budget
        /// column from its unsuffixed partner.
        /// </summary>
        [Display(Name = "总造价")]
        public decimal TotalCostBudget { get { return _zzjbd; } set { _zzjbd = value; } }

        /// <summary>
        /// The Budget set has its own backing fields, all starting at 0, so an object whose Budget
        /// figures were never assigned reads as zero rather than as missing.
        /// </summary>
        private decimal _rgf_fbfxbd = 0;
        [Display(Name = "人工费")]
        public decimal LaborCostBudget { get { return _rgf_fbfxbd; } set { _rgf_fbfxbd = value; } }

        /// <summary>
        /// 人工数量
        /// </summary>
        private decimal _rgsl_fbfxbd = 0;
        [Display(Name = "人工数量")]
        public decimal LaborQuantityBudget { get { return _rgsl_fbfxbd; } set { _rgsl_fbfxbd = value; } }

        /// <summary>
        /// 材料费
        /// </summary>
        private decimal _clf_fbfxbd = 0;
        [Display(Name = "材料费")]
        public decimal MaterialCostBudget { get { return _clf_fbfxbd; } set { _clf_fbfxbd = value; } }

        /// <summary>
        /// OtherMaterialCostBudget has no unsuffixed partner, and nothing here sums
        /// OwnerMaterialCost, ProvidedMaterialCost or SubcontractCost into it.
        /// </summary>
        private decimal _qtclf_fbfxbd = 0;
        [Display(Name = "构成材料机械作费")]
        public decimal OtherMaterialCostBudget { get { return _qtclf_fbfxbd; } set { _qtclf_fbfxbd = value; } }

        /// <summary>
        /// 直接材料费
        /// </summary>
        private decimal _zdclf_fbfxbd = 0;
        [Display(Name = "直接材料费")]
        public decimal MainMaterialCostBudget { get { return _zdclf_fbfxbd; } set { _zdclf_fbfxbd = value; } }

        /// <summary>
        /// MachineryCostBudget and the other Budget figures are stored without reference to their
        /// unsuffixed partners; nothing keeps them equal or in a fixed ratio.
        /// </summary>
        private decimal _jxf_fbfxbd = 0;
        [Display(Name = "间接费")]
        public decimal MachineryCostBudget { get { return _jxf_fbfxbd; } set { _jxf_fbfxbd = value; } }

        /// <summary>
        /// 管理费
        /// </summary>
        private decimal _glf_fbfxbd = 0;
        [Display(Name = "管理费")]
        public decimal ManagementFeeBudget { get { return _glf_fbfxbd; } set { _glf_fbfxbd = value; } }

        /// <summary>
        /// 利润
        /// </summary>
        private decimal _lr_fbfxbd = 0;
        [Display(Name = "利润")]
        public decimal ProfitAmountBudget { get { return _lr_fbfxbd; } set { _lr_fbfxbd = value; } }

        /// <summary>
        /// 基本费
        /// </summary>
        private decimal _jbfbd = 0;
        /// <summary>
        /// As in the first region, each Budget rate is stored beside its amount with no derivation
        /// in either direction.
        /// </summary>
        private decimal _jbflbd = 0;
        [Display(Name = "基本费")]
        public decimal BaseFeeBudget { get { return _jbfbd; } set { _jbfbd = value; } }
        [Display(Name = "基本费率")]
        public decimal BaseFeeRateBudget { get { return _jbflbd; } set { _jbflbd = value; } }

        private decimal _kpfbd = 0;
        private decimal _kpflbd = 0;
        [Display(Name = "康盘费")]
        public decimal InvoiceFeeBudget { get { return _kpfbd; } set { _kpfbd = value; } }
        [Display(Name = "康盘费率")]
        public decimal InvoiceFeeRateBudget { get { return _kpflbd; } set { _kpflbd = value; } }

        private decimal _jlfbd = 0;
        private decimal _jlflbd = 0;
        [Display(Name = "砖基砌体增加费")]
        public decimal ComprehensiveFeeBudget { get { return _jlfbd; } set { _jlfbd = value; } }
        [Display(Name = "砖基砌体增加费率")]
        public decimal ComprehensiveFeeRateBudget { get { return _jlflbd; } set { _jlflbd = value; } }

        private decimal _kjzfbd = 0;
        [Display(Name = "空间占费用")]
        public decimal ContingencyFeeBudget { get { return _kjzfbd; } set { _kjzfbd = value; } }

        private decimal _zljebd = 0;
        [Display(Name = "绿色金额")]
        public decimal TotalProfitBudget { get { return _zljebd; } set { _zljebd = value; } }

        private decimal _zygczgjbd = 0;
        [Display(Name = "中跌工程造价费")]
        public decimal SpecialtyProvisionalSumBudget { get { return _zygczgjbd; } set { _zygczgjbd = value; } }

        /// <summary>
        /// The label text here differs by one character from LabourSurcharge's, so label matching
        /// does not pair them.
        /// </summary>
        private decimal _jrgbd = 0;
        [Display(Name = "不含增加费")]
        public decimal LabourSurchargeBudget { get { return _jrgbd; } set { _jrgbd = value; } }

        private decimal _zcbfwfbd = 0;
        [Display(Name = "住宅保障费")]
        public decimal GeneralServiceFeeBudget { get { return _zcbfwfbd; } set { _zcbfwfbd = value; } }

        /// <summary>
        /// RiskFeeBudget is labelled 防腐费 while RiskFee is not, so a label lookup for that text
        /// finds the Budget and Revised members but not the unsuffixed one.
        /// </summary>
        private decimal _fxfbd = 0;
        [Display(Name = "防腐费")]
        public decimal RiskFeeBudget { get { return _fxfbd; } set { _fxfbd = value; } }

        /// <summary>
        /// 其他费用
        /// </summary>
        private decimal _qtfbd = 0;
        [Display(Name = "其他费用")]
        public decimal OtherFeeBudget { get { return _qtfbd; } set { _qtfbd = value; } }

        /// <summary>
        /// 工程排污费
        /// </summary>
        private decimal _gcpwfbd = 0;
        private decimal _gcpwflbd = 0;
        [Display(Name = "工程排污费")]
        public decimal EnvironmentalFeeBudget { get { return _gcpwfbd; } set { _gcpwfbd = value; } }
        [Display(Name = "工程排污费")]
        public decimal EnvironmentalFeeRateBudget { get { return _gcpwflbd; } set { _gcpwflbd = value; } }

        private decimal _jzaqfbd = 0;
        private decimal _jzaqflbd = 0;
        [Display(Name = "金净安全消计价")]
        public decimal SafetyFeeBudget { get { return _jzaqfbd; } set { _jzaqfbd = value; } }
        [Display(Name = "金净安全消计价")]
        public decimal SafetyFeeRateBudget { get { return _jzaqflbd; } set { _jzaqflbd = value; } }

        /// <summary>
        /// 社保会险费
        /// </summary>
        private decimal _shbxfbd = 0;
        private decimal _shbxflbd = 0;
        [Display(Name = "社保会险费")]
        public decimal SocialInsuranceFeeBudget { get { return _shbxfbd; } set { _shbxfbd = value; } }
        [Display(Name = "社保会险费")]
        public decimal SocialInsuranceRateBudget { get { return _shbxflbd; } set { _shbxflbd = value; } }

        /// <summary>
        /// 住房公积金费
        /// </summary>
        private decimal _zfgjjbd = 0;
        private decimal _zfgjjflbd = 0;
        [Display(Name = "住房公积金费")]
        public decimal HousingFundBudget { get { return _zfgjjbd; } set { _zfgjjbd = value; } }
        [Display(Name = "住房公积金费")]
        public decimal HousingFundRateBudget { get { return _zfgjjflbd; } set { _zfgjjflbd = value; } }

        /// <summary>
        /// 其他规费
        /// </summary>
        private decimal _qtgfbd = 0;
        private decimal _qtgflbd = 0;
        [Display(Name = "其他规费")]
        public decimal OtherRegulatoryFeeBudget { get { return _qtgfbd; } set { _qtgfbd = value; } }
        [Display(Name = "其他规费")]
        public decimal OtherRegulatoryFeeRateBudget { get { return _qtgflbd; } set { _qtgflbd = value; } }

        /// <summary>
        /// 税金
        /// </summary>
        private decimal _sjbd = 0;
        private decimal _sjflbd = 0;
        /// <summary>
        /// TaxBudget is assigned directly; TotalCostBudget is not recalculated when it changes.
        /// </summary>
        [Display(Name = "税金")]
        public decimal TaxBudget { get { return _sjbd; } set { _sjbd = value; } }
        /// <summary>
        /// Unlike TaxRate and TaxRateRevised, TaxRateBudget does not share its amount's label, so
        /// label-based lookups treat the three tax rates differently.
        /// </summary>
        [Display(Name = "税金飞利浦")]
        public decimal TaxRateBudget { get { return _sjflbd; } set { _sjflbd = value; } }

        #endregion

        #region 单项工程

        /// <summary>
        /// 总造价
        /// </summary>
        private decimal _zzjxx = 0;
        /// <summary>
        /// The Revised set mirrors the Budget set with its own fields starting at 0. It has no
        /// LaborQuantity or LabourSurcharge counterpart, so it holds two fewer figures.
        /// </summary>
        [Display(Name = "总造价")]
        public decimal TotalCostRevised { get { return _zzjxx; } set { _zzjxx = value; } }

        private decimal _rgf_fbfxxx = 0;
        [Display(Name = "人工费")]
        public decimal LaborCostRevised { get { return _rgf_fbfxxx; } set { _rgf_fbfxxx = value; } }

        /// <summary>
        /// 材料费
        /// </summary>
        private decimal _clf_fbfxxx = 0;
        [Display(Name = "材料费")]
        public decimal MaterialCostRevised { get { return _clf_fbfxxx; } set { _clf_fbfxxx = value; } }

        /// <summary>
        /// OtherMaterialCostRevised pairs with OtherMaterialCostBudget only; like it, it has no
        /// unsuffixed partner.
        /// </summary>
        private decimal _qtclf_fbfxxx = 0;
        [Display(Name = "构成材料机械作费")]
        public decimal OtherMaterialCostRevised { get { return _qtclf_fbfxxx; } set { _qtclf_fbfxxx = value; } }

        /// <summary>
        /// 直接材料费
        /// </summary>
        private decimal _zdclf_fbfxxx = 0;
        [Display(Name = "直接材料费")]
        public decimal MainMaterialCostRevised { get { return _zdclf_fbfxxx; } set { _zdclf_fbfxxx = value; } }

        private decimal _jxf_fbfxxx = 0;
        [Display(Name = "间接费")]
        public decimal MachineryCostRevised { get { return _jxf_fbfxxx; } set { _jxf_fbfxxx = value; } }

        /// <summary>
        /// 管理费
        /// </summary>
        private decimal _glf_fbfxxx = 0;
        [Display(Name = "管理费")]
        public decimal ManagementFeeRevised { get { return _glf_fbfxxx; } set { _glf_fbfxxx = value; } }

        /// <summary>
        /// 利润
        /// </summary>
        private decimal _lr_fbfxxx = 0;
        [Display(Name = "利润")]
        public decimal ProfitAmountRevised { get { return _lr_fbfxxx; } set { _lr_fbfxxx = value; } }

        /// <summary>
        /// 基本费
        /// </summary>
        private decimal _jbfxx = 0;
        private decimal _jbflxx = 0;
        [Display(Name = "基本费")]
        public decimal BaseFeeRevised { get { return _jbfxx; } set { _jbfxx = value; } }
        [Display(Name = "基本费率")]
        public decimal BaseFeeRateRevised { get { return _jbflxx; } set { _jbflxx = value; } }

        private decimal _kpfxx = 0;
        private decimal _kpflxx = 0;
        [Display(Name = "康盘费")]
        public decimal InvoiceFeeRevised { get { return _kpfxx; } set { _kpfxx = value; } }
        [Display(Name = "康盘费率")]
        public decimal InvoiceFeeRateRevised { get { return _kpflxx; } set { _kpflxx = value; } }

        private decimal _jlfxx = 0;
        private decimal _jlflxx = 0;
        [Display(Name = "砖基砌体增加费")]
        public decimal ComprehensiveFeeRevised { get { return _jlfxx; } set { _jlfxx = value; } }
        [Display(Name = "砖基砌体增加费率")]
        public decimal ComprehensiveFeeRateRevised { get { return _jlflxx; } set { _jlflxx = value; } }

        private decimal _kjzfxx = 0;
        [Display(Name = "空间占费用")]
        public decimal ContingencyFeeRevised { get { return _kjzfxx; } set { _kjzfxx = value; } }

        private decimal _zljexx = 0;
        [Display(Name = "绿色金额")]
        public decimal TotalProfitRevised { get { return _zljexx; } set { _zljexx = value; } }

        private decimal _zygczgjxx = 0;
        [Display(Name = "中跌工程造价费")]
        public decimal SpecialtyProvisionalSumRevised { get { return _zygczgjxx; } set { _zygczgjxx = value; } }

        /// <summary>
        /// GeneralServiceFeeRevised and RiskFeeRevised share their labels with the Budget members,
        /// not with the unsuffixed ones.
        /// </summary>
        private decimal _zcbfwfxx = 0;
        [Display(Name = "住宅保障费")]
        public decimal GeneralServiceFeeRevised { get { return _zcbfwfxx; } set { _zcbfwfxx = value; } }

        private decimal _fxfxx = 0;
        [Display(Name = "防腐费")]
        public decimal RiskFeeRevised { get { return _fxfxx; } set { _fxfxx = value; } }

        /// <summary>
        /// 其他费用
        /// </summary>
        private decimal _qtfxx = 0;
        [Display(Name = "其他费用")]
        public decimal OtherFeeRevised { get { return _qtfxx; } set { _qtfxx = value; } }

        /// <summary>
        /// 工程排污费
        /// </summary>
        private decimal _gcpwfxx = 0;
        private decimal _gcpwflxx = 0;
        [Display(Name = "工程排污费")]
        public decimal EnvironmentalFeeRevised { get { return _gcpwfxx; } set { _gcpwfxx = value; } }
        [Display(Name = "工程排污费")]
        public decimal EnvironmentalFeeRateRevised { get { return _gcpwflxx; } set { _gcpwflxx = value; } }

        /// <summary>
        /// The safety, social insurance, housing fund, other regulatory and tax pairs in this
        /// region again share a label between amount and rate, so only the property name separates
        /// them.
        /// </summary>
        private decimal _jzaqfxx = 0;
        private decimal _jzaqflxx = 0;
        [Display(Name = "金净安全消计价")]
        public decimal SafetyFeeRevised { get { return _jzaqfxx; } set { _jzaqfxx = value; } }
        [Display(Name = "金净安全消计价")]
        public decimal SafetyFeeRateRevised { get { return _jzaqflxx; } set { _jzaqflxx = value; } }

        /// <summary>
        /// 社保会险费
        /// </summary>
        private decimal _shbxfxx = 0;
        private decimal _shbxflxx = 0;
        [Display(Name = "社保会险费")]
        public decimal SocialInsuranceFeeRevised { get { return _shbxfxx; } set { _shbxfxx = value; } }
        [Display(Name = "社保会险费")]
        public decimal SocialInsuranceRateRevised { get { return _shbxflxx; } set { _shbxflxx = value; } }

        /// <summary>
        /// 住房公积金费
        /// </summary>
        private decimal _zfgjjxx = 0;
        private decimal _zfgjjflxx = 0;
        [Display(Name = "住房公积金费")]
        public decimal HousingFundRevised { get { return _zfgjjxx; } set { _zfgjjxx = value; } }
        [Display(Name = "住房公积金费")]
        public decimal HousingFundRateRevised { get { return _zfgjjflxx; } set { _zfgjjflxx = value; } }

        /// <summary>
        /// 其他规费
        /// </summary>
        private decimal _qtgfxx = 0;
        private decimal _qtgflxx = 0;
        [Display(Name = "其他规费")]
        public decimal OtherRegulatoryFeeRevised { get { return _qtgfxx; } set { _qtgfxx = value; } }
        [Display(Name = "其他规费")]
        public decimal OtherRegulatoryFeeRateRevised { get { return _qtgflxx; } set { _qtgflxx = value; } }

        /// <summary>
        /// 税金
        /// </summary>
        private decimal _sjxxxx = 0;
        private decimal _sjflxx = 0;
        /// <summary>
        /// TaxRevised is stored like every other figure, and no total over the Revised set is
        /// computed. TotalCostRevised must therefore be assigned explicitly even when all its
        /// components are filled.
        /// </summary>
        [Display(Name = "税金")]
        public decimal TaxRevised { get { return _sjxxxx; } set { _sjxxxx = value; } }
        [Display(Name = "税金")]
        public decimal TaxRateRevised { get { return _sjflxx; } set { _sjflxx = value; } }

        #endregion
 
        #endregion
    }
}
