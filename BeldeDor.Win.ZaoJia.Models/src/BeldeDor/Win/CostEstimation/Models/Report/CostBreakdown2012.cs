/*
 * Holds one report record of cost figures as plain decimals with no logic between them: every
 * property only reads or writes its own private field, so nothing here computes, rounds or checks
 * a value. The figures come in three parallel sets that repeat the same fee and rate items. The
 * first set has unsuffixed properties. A Bid set is backed by fields ending in bd, and a Current
 * set by fields ending in xx (TaxFeeCurrent reads _sjxxxx). Whoever fills the object keeps totals,
 * fees and rates consistent, since changing one never updates another. Every decimal starts at
 * zero, so an item never set reads as 0, the same as a real zero.
 */
namespace BeldeDor.Win.CostEstimation.Models.Report
{
    /// <summary>
    /// Instances are made with the parameterless constructor and filled one property at a time. The
    /// type has no constructor taking values and no method that copies or compares one set against
    /// another.
    /// </summary>
    public class CostBreakdown2012
    {
        /// <summary>
        /// _zzj is read by TotalCost. That property sits in the 比对 region with the Bid items rather
        /// than next to the other unsuffixed properties, so search by field name rather than by
        /// region.
        /// </summary>
        private decimal _zzj;
        /// <summary>
        /// First set: each field ending in _fbfx backs a property ending in Division. The plain
        /// fields after them back the unsuffixed fee, rate and amount properties.
        /// </summary>
        private decimal _rgf_fbfx;
        /// <summary>
        /// Backs LaborQuantityDivision, the one Division item named as a quantity rather than a
        /// fee. The type carries no unit, so it holds whatever number is assigned, in the same
        /// decimal form as the money amounts.
        /// </summary>
        private decimal _rgsl_fbfx;
        private decimal _clf_fbfx;
        /// <summary>
        /// These three fields back ManagedMaterialFeeDivision, SuppliedMaterialFeeDivision and
        /// SubcontractFeeDivision, which exist only in the first set. The Bid and Current sets have
        /// no properties for them, so these three items cannot be lined up across sets.
        /// </summary>
        private decimal _jgclf_fbfx;
        private decimal _ygclf_fbfx;
        private decimal _fcf_fbfx;
        private decimal _zdclf_fbfx;
        private decimal _jxf_fbfx;
        private decimal _glf_fbfx;
        private decimal _lr_fbfx;
        /// <summary>
        /// From here on, the fields come in rate/amount pairs, with the rate field (such as _jbfl)
        /// beside its amount (_jbf). The amount is never derived from the rate: changing
        /// BasicFeeRate from 3 to 4 leaves BasicFee at whatever was last assigned.
        /// </summary>
        private decimal _jbfl;
        private decimal _jbf;
        private decimal _kpfl;
        private decimal _kpf;
        private decimal _jlfl;
        private decimal _jlf;
        private decimal _kjzf;
        private decimal _zlje;
        private decimal _zygczgj;
        /// <summary>
        /// Backs DirectLabor. It has a Bid counterpart, _jrgbd, but no Current one.
        /// </summary>
        private decimal _jrg;
        private decimal _zcbfwf;
        private decimal _fxf;
        private decimal _qtf;
        private decimal _gcpwf;
        private decimal _gcpwfl;
        private decimal _jzaqf;
        private decimal _jzaqfl;
        private decimal _shbxf;
        private decimal _shbxfl;
        private decimal _zfgjj;
        private decimal _zfgjjfl;
        private decimal _qtgf;
        private decimal _qtgfl;
        private decimal _sj;
        private decimal _sjfl;

        /// <summary>
        /// Bid set: fields ending in bd, read by properties ending in Bid. In place of the three
        /// first-set items noted above, it has a single _qtclf_fbfxbd, read by
        /// OtherMaterialFeeDivisionBid, which has no first-set counterpart.
        /// </summary>
        private decimal _zzjbd;
        private decimal _rgf_fbfxbd;
        private decimal _rgsl_fbfxbd;
        private decimal _clf_fbfxbd;
        private decimal _qtclf_fbfxbd;
        private decimal _zdclf_fbfxbd;
        private decimal _jxf_fbfxbd;
        private decimal _glf_fbfxbd;
        private decimal _lr_fbfxbd;
        private decimal _jbflbd;
        private decimal _jbfbd;
        private decimal _kpflbd;
        private decimal _kpfbd;
        private decimal _jlflbd;
        private decimal _jlfbd;
        private decimal _kjzfbd;
        private decimal _zljebd;
        private decimal _zygczgjbd;
        private decimal _zcbfwfbd;
        private decimal _fxfbd;
        private decimal _qtfbd;
        private decimal _gcpwfbd;
        private decimal _gcpwflbd;
        private decimal _jzaqfbd;
        private decimal _jzaqflbd;
        private decimal _shbxfbd;
        private decimal _shbxflbd;
        private decimal _zfgjjbd;
        /// <summary>
        /// Declared among the housing fund fields, but DirectLaborBid reads it like any other
        /// field. Declaration order has no effect on behaviour.
        /// </summary>
        private decimal _jrgbd;
        private decimal _zfgjjflbd;
        private decimal _qtgfbd;
        private decimal _qtgflbd;
        private decimal _sjbd;
        private decimal _sjflbd;

        /// <summary>
        /// Current set: fields ending in xx, read by properties ending in Current. It keeps the
        /// same rate/amount pairs as the first set, but it has no labor-quantity or direct-labor
        /// item.
        /// </summary>
        private decimal _zzjxx;
        private decimal _rgf_fbfxxx;
        private decimal _clf_fbfxxx;
        private decimal _qtclf_fbfxxx;
        private decimal _zdclf_fbfxxx;
        private decimal _jxf_fbfxxx;
        private decimal _glf_fbfxxx;
        private decimal _lr_fbfxxx;
        private decimal _jbflxx;
        private decimal _jbfxx;
        private decimal _kpflxx;
        private decimal _kpfxx;
        private decimal _jlflxx;
        private decimal _jlfxx;
        private decimal _kjzfxx;
        private decimal _zljexx;
        private decimal _zygczgjxx;
        private decimal _zcbfwfxx;
        private decimal _fxfxx;
        private decimal _qtfxx;
        private decimal _gcpwfxx;
        private decimal _gcpwflxx;
        private decimal _jzaqfxx;
        private decimal _jzaqflxx;
        private decimal _shbxfxx;
        private decimal _shbxflxx;
        private decimal _zfgjjxx;
        private decimal _zfgjjflxx;
        private decimal _qtgfxx;
        private decimal _qtgflxx;
        private decimal _sjxxxx;
        private decimal _sjflxx;


        /// <summary>
        /// First-set properties start here. Each returns exactly the value last assigned, with no
        /// rounding or range check, so negative values and any number of decimal places are kept as
        /// given.
        /// </summary>
        public decimal LaborFeeDivision
        {
            get { return _rgf_fbfx; }
            set { _rgf_fbfx = value; }
        }

        public decimal LaborQuantityDivision
        {
            get { return _rgsl_fbfx; }
            set { _rgsl_fbfx = value; }
        }
        public decimal MaterialFeeDivision
        {
            get { return _clf_fbfx; }
            set { _clf_fbfx = value; }
        }
        public decimal ManagedMaterialFeeDivision
        {
            get { return _jgclf_fbfx; }
            set { _jgclf_fbfx = value; }
        }
        public decimal SuppliedMaterialFeeDivision
        {
            get { return _ygclf_fbfx; }
            set { _ygclf_fbfx = value; }
        }
        public decimal SubcontractFeeDivision
        {
            get { return _fcf_fbfx; }
            set { _fcf_fbfx = value; }
        }
        public decimal MainMaterialFeeDivision
        {
            get { return _zdclf_fbfx; }
            set { _zdclf_fbfx = value; }
        }
        public decimal MechanicalFeeDivision
        {
            get { return _jxf_fbfx; }
            set { _jxf_fbfx = value; }
        }
        public decimal ManagementFeeDivision
        {
            get { return _glf_fbfx; }
            set { _glf_fbfx = value; }
        }
        public decimal ProfitDivision
        {
            get { return _lr_fbfx; }
            set { _lr_fbfx = value; }
        }
        /// <summary>
        /// BasicFee and BasicFeeRate map to _jbf and _jbfl. The properties list the amount before
        /// the rate, which is the reverse of the field order, so match a new pair by field name
        /// rather than by position.
        /// </summary>
        public decimal BasicFee
        {
            get { return _jbf; }
            set { _jbf = value; }
        }
        public decimal BasicFeeRate
        {
            get { return _jbfl; }
            set { _jbfl = value; }
        }
        public decimal InvoiceFee
        {
            get { return _kpf; }
            set { _kpf = value; }
        }
        public decimal InvoiceFeeRate
        {
            get { return _kpfl; }
            set { _kpfl = value; }
        }
        public decimal MeasureFee
        {
            get { return _jlf; }
            set { _jlf = value; }
        }
        public decimal MeasureFeeRate
        {
            get { return _jlfl; }
            set { _jlfl = value; }
        }
        /// <summary>
        /// AdvanceFee through OtherFee are amounts with no rate property. From PollutionFee on,
        /// each amount is followed by its rate.
        /// </summary>
        public decimal AdvanceFee
        {
            get { return _kjzf; }
            set { _kjzf = value; }
        }
        public decimal ProvisionalAmount
        {
            get { return _zlje; }
            set { _zlje = value; }
        }
        public decimal MainProjectWorkCost
        {
            get { return _zygczgj; }
            set { _zygczgj = value; }
        }
        public decimal DirectLabor
        {
            get { return _jrg; }
            set { _jrg = value; }
        }
        public decimal ServiceFee
        {
            get { return _zcbfwf; }
            set { _zcbfwf = value; }
        }
        public decimal RiskFee
        {
            get { return _fxf; }
            set { _fxf = value; }
        }
        public decimal OtherFee
        {
            get { return _qtf; }
            set { _qtf = value; }
        }
        public decimal PollutionFee
        {
            get { return _gcpwf; }
            set { _gcpwf = value; }
        }
        public decimal PollutionFeeRate
        {
            get { return _gcpwfl; }
            set { _gcpwfl = value; }
        }
        public decimal SafetyFee
        {
            get { return _jzaqf; }
            set { _jzaqf = value; }
        }
        public decimal SafetyFeeRate
        {
            get { return _jzaqfl; }
            set { _jzaqfl = value; }
        }
        public decimal SocialInsuranceFee
        {
            get { return _shbxf; }
            set { _shbxf = value; }
        }
        public decimal SocialInsuranceRate
        {
            get { return _shbxfl; }
            set { _shbxfl = value; }
        }
        public decimal HousingFund
        {
            get { return _zfgjj; }
            set { _zfgjj = value; }
        }
        public decimal HousingFundRate
        {
            get { return _zfgjjfl; }
            set { _zfgjjfl = value; }
        }
        public decimal OtherMiscFee
        {
            get { return _qtgf; }
            set { _qtgf = value; }
        }
        public decimal OtherMiscFeeRate
        {
            get { return _qtgfl; }
            set { _qtgfl = value; }
        }
        public decimal TaxFee
        {
            get { return _sj; }
            set { _sj = value; }
        }
        public decimal TaxRate
        {
            get { return _sjfl; }
            set { _sjfl = value; }
        }

        #region 比对
        /// <summary>
        /// Reads _zzj, the first set's total, although it is placed with the Bid properties. The
        /// Bid total and the Current total likewise each sit one region after the rest of their
        /// set.
        /// </summary>
        public decimal TotalCost
        {
            get { return _zzj; }
            set { _zzj = value; }
        }
        /// <summary>
        /// Bid properties run from here to TaxRateBid. They mirror the first set item for item,
        /// except as noted on the fields, and are independent of it: setting LaborFeeDivision does
        /// not touch LaborFeeDivisionBid.
        /// </summary>
        public decimal LaborFeeDivisionBid
        {
            get { return _rgf_fbfxbd; }
            set { _rgf_fbfxbd = value; }
        }

        public decimal LaborQuantityDivisionBid
        {
            get { return _rgsl_fbfxbd; }
            set { _rgsl_fbfxbd = value; }
        }
        public decimal MaterialFeeDivisionBid
        {
            get { return _clf_fbfxbd; }
            set { _clf_fbfxbd = value; }
        }
        public decimal OtherMaterialFeeDivisionBid
        {
            get { return _qtclf_fbfxbd; }
            set { _qtclf_fbfxbd = value; }
        }
        public decimal MainMaterialFeeDivisionBid
        {
            get { return _zdclf_fbfxbd; }
            set { _zdclf_fbfxbd = value; }
        }
        public decimal MechanicalFeeDivisionBid
        {
            get { return _jxf_fbfxbd; }
            set { _jxf_fbfxbd = value; }
        }
        public decimal ManagementFeeDivisionBid
        {
            get { return _glf_fbfxbd; }
            set { _glf_fbfxbd = value; }
        }
        public decimal ProfitDivisionBid
        {
            get { return _lr_fbfxbd; }
            set { _lr_fbfxbd = value; }
        }
        public decimal BasicFeeBid
        {
            get { return _jbfbd; }
            set { _jbfbd = value; }
        }
        public decimal BasicFeeRateBid
        {
            get { return _jbflbd; }
            set { _jbflbd = value; }
        }
        public decimal InvoiceFeeBid
        {
            get { return _kpfbd; }
            set { _kpfbd = value; }
        }
        public decimal InvoiceFeeRateBid
        {
            get { return _kpflbd; }
            set { _kpflbd = value; }
        }
        public decimal MeasureFeeBid
        {
            get { return _jlfbd; }
            set { _jlfbd = value; }
        }
        public decimal MeasureFeeRateBid
        {
            get { return _jlflbd; }
            set { _jlflbd = value; }
        }
        public decimal AdvanceFeeBid
        {
            get { return _kjzfbd; }
            set { _kjzfbd = value; }
        }
        public decimal ProvisionalAmountBid
        {
            get { return _zljebd; }
            set { _zljebd = value; }
        }
        public decimal MainProjectWorkCostBid
        {
            get { return _zygczgjbd; }
            set { _zygczgjbd = value; }
        }
        public decimal DirectLaborBid
        {
            get { return _jrgbd; }
            set { _jrgbd = value; }
        }
        public decimal ServiceFeeBid
        {
            get { return _zcbfwfbd; }
            set { _zcbfwfbd = value; }
        }
        public decimal RiskFeeBid
        {
            get { return _fxfbd; }
            set { _fxfbd = value; }
        }
        public decimal OtherFeeBid
        {
            get { return _qtfbd; }
            set { _qtfbd = value; }
        }
        public decimal PollutionFeeBid
        {
            get { return _gcpwfbd; }
            set { _gcpwfbd = value; }
        }
        public decimal PollutionFeeRateBid
        {
            get { return _gcpwflbd; }
            set { _gcpwflbd = value; }
        }
        public decimal SafetyFeeBid
        {
            get { return _jzaqfbd; }
            set { _jzaqfbd = value; }
        }
        public decimal SafetyFeeRateBid
        {
            get { return _jzaqflbd; }
            set { _jzaqflbd = value; }
        }
        public decimal SocialInsuranceFeeBid
        {
            get { return _shbxfbd; }
            set { _shbxfbd = value; }
        }
        public decimal SocialInsuranceRateBid
        {
            get { return _shbxflbd; }
            set { _shbxflbd = value; }
        }
        public decimal HousingFundBid
        {
            get { return _zfgjjbd; }
            set { _zfgjjbd = value; }
        }
        public decimal HousingFundRateBid
        {
            get { return _zfgjjflbd; }
            set { _zfgjjflbd = value; }
        }
        public decimal OtherMiscFeeBid
        {
            get { return _qtgfbd; }
            set { _qtgfbd = value; }
        }
        public decimal OtherMiscFeeRateBid
        {
            get { return _qtgflbd; }
            set { _qtgflbd = value; }
        }
        public decimal TaxFeeBid
        {
            get { return _sjbd; }
            set { _sjbd = value; }
        }
        public decimal TaxRateBid
        {
            get { return _sjflbd; }
            set { _sjflbd = value; }
        }
        /// <summary>
        /// The only non-decimal member. As a string auto-property it stays null until assigned.
        /// </summary>
        public string ProjectName { get; set; }
        #endregion

        #region 按下载项目【项目1】
        /// <summary>
        /// Reads _zzjbd, the Bid set's total, even though it sits at the head of the Current
        /// properties.
        /// </summary>
        public decimal TotalCostBid
        {
            get { return _zzjbd; }
            set { _zzjbd = value; }
        }
        /// <summary>
        /// Current properties run from here to TaxRateCurrent. Like the other sets, they keep only
        /// what was assigned to them.
        /// </summary>
        public decimal LaborFeeDivisionCurrent
        {
            get { return _rgf_fbfxxx; }
            set { _rgf_fbfxxx = value; }
        }

        public decimal MaterialFeeDivisionCurrent
        {
            get { return _clf_fbfxxx; }
            set { _clf_fbfxxx = value; }
        }
        public decimal OtherMaterialFeeDivisionCurrent
        {
            get { return _qtclf_fbfxxx; }
            set { _qtclf_fbfxxx = value; }
        }
        public decimal MainMaterialFeeDivisionCurrent
        {
            get { return _zdclf_fbfxxx; }
            set { _zdclf_fbfxxx = value; }
        }
        public decimal MechanicalFeeDivisionCurrent
        {
            get { return _jxf_fbfxxx; }
            set { _jxf_fbfxxx = value; }
        }
        public decimal ManagementFeeDivisionCurrent
        {
            get { return _glf_fbfxxx; }
            set { _glf_fbfxxx = value; }
        }
        public decimal ProfitDivisionCurrent
        {
            get { return _lr_fbfxxx; }
            set { _lr_fbfxxx = value; }
        }
        public decimal BasicFeeCurrent
        {
            get { return _jbfxx; }
            set { _jbfxx = value; }
        }
        public decimal BasicFeeRateCurrent
        {
            get { return _jbflxx; }
            set { _jbflxx = value; }
        }
        public decimal InvoiceFeeCurrent
        {
            get { return _kpfxx; }
            set { _kpfxx = value; }
        }
        public decimal InvoiceFeeRateCurrent
        {
            get { return _kpflxx; }
            set { _kpflxx = value; }
        }
        public decimal MeasureFeeCurrent
        {
            get { return _jlfxx; }
            set { _jlfxx = value; }
        }
        public decimal MeasureFeeRateCurrent
        {
            get { return _jlflxx; }
            set { _jlflxx = value; }
        }
        public decimal AdvanceFeeCurrent
        {
            get { return _kjzfxx; }
            set { _kjzfxx = value; }
        }
        public decimal ProvisionalAmountCurrent
        {
            get { return _zljexx; }
            set { _zljexx = value; }
        }
        public decimal MainProjectWorkCostCurrent
        {
            get { return _zygczgjxx; }
            set { _zygczgjxx = value; }
        }
        public decimal ServiceFeeCurrent
        {
            get { return _zcbfwfxx; }
            set { _zcbfwfxx = value; }
        }
        public decimal RiskFeeCurrent
        {
            get { return _fxfxx; }
            set { _fxfxx = value; }
        }
        public decimal OtherFeeCurrent
        {
            get { return _qtfxx; }
            set { _qtfxx = value; }
        }
        public decimal PollutionFeeCurrent
        {
            get { return _gcpwfxx; }
            set { _gcpwfxx = value; }
        }
        public decimal PollutionFeeRateCurrent
        {
            get { return _gcpwflxx; }
            set { _gcpwflxx = value; }
        }
        public decimal SafetyFeeCurrent
        {
            get { return _jzaqfxx; }
            set { _jzaqfxx = value; }
        }
        public decimal SafetyFeeRateCurrent
        {
            get { return _jzaqflxx; }
            set { _jzaqflxx = value; }
        }
        public decimal SocialInsuranceFeeCurrent
        {
            get { return _shbxfxx; }
            set { _shbxfxx = value; }
        }
        public decimal SocialInsuranceRateCurrent
        {
            get { return _shbxflxx; }
            set { _shbxflxx = value; }
        }
        public decimal HousingFundCurrent
        {
            get { return _zfgjjxx; }
            set { _zfgjjxx = value; }
        }
        public decimal HousingFundRateCurrent
        {
            get { return _zfgjjflxx; }
            set { _zfgjjflxx = value; }
        }
        public decimal OtherMiscFeeCurrent
        {
            get { return _qtgfxx; }
            set { _qtgfxx = value; }
        }
        public decimal OtherMiscFeeRateCurrent
        {
            get { return _qtgflxx; }
            set { _qtgflxx = value; }
        }
        public decimal TaxFeeCurrent
        {
            get { return _sjxxxx; }
            set { _sjxxxx = value; }
        }
        public decimal TaxRateCurrent
        {
            get { return _sjflxx; }
            set { _sjflxx = value; }
        }
        #endregion

        #region 按下载项目【合计】
        /// <summary>
        /// Reads _zzjxx and is the only member of its region. It is not summed from the Current
        /// items above, so it stays 0 unless assigned alongside them.
        /// </summary>
        public decimal TotalCostCurrent
        {
            get { return _zzjxx; }
            set { _zzjxx = value; }
        }
        #endregion

        /// <summary>
        /// Adds nothing beyond the field defaults: every decimal is 0 and ProjectName is null, so a
        /// new instance shows all-zero figures until it is filled.
        /// </summary>
        public CostBreakdown2012()
        { }

    }
}
