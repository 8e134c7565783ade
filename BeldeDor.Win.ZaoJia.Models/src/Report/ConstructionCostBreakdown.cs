#if ZAOJIADB
namespace BeldeDor.Win.ZaoJiaDb.Models.Report
#elif ZAOJIA
namespace BeldeDor.Win.ZaoJia.Models.Report
#elif ZAOJIASJ
namespace BeldeDor.Win.ZaoJiaSJ.Models.Report
#else
namespace BeldeDor.WPF.ZaoJia.Models.Report
#endif
{
    /// <summary>
    /// Project cost breakdown in three columns: original, change and revised. Each column has its
    /// own backing field and property. None is worked out from the other two, so a revised value is
    /// not the original plus the change unless the caller sets it so. For example, TotalCost 1000
    /// with TotalCostChange 50 leaves TotalCostRevised at zero until it is set to 1050. Every
    /// decimal starts at zero.
    /// </summary>
    public class ConstructionCostBreakdown
    {
        private decimal _totalCost;
        private decimal _divisionLaborCost;
        /// <summary>
        /// Labor quantity is a count rather than money. It has a change field but no revised field,
        /// unlike the cost figures beside it.
        /// </summary>
        private decimal _divisionLaborQuantity;
        private decimal _divisionMaterialCost;
        /// <summary>
        /// The owner, supplied and subcontract material costs exist only in the original column.
        /// The change and revised columns have an other-material cost in their place, so totals
        /// summed across columns do not line up field for field.
        /// </summary>
        private decimal _divisionOwnerMaterialCost;
        private decimal _divisionSuppliedMaterialCost;
        private decimal _divisionSubcontractCost;
        private decimal _divisionPrimaryMaterialCost;
        private decimal _divisionMachineryCost;
        private decimal _divisionManagementCost;
        private decimal _divisionProfit;
        /// <summary>
        /// Most fees come in a pair of fee and rate, and this holds in all three columns. A fee is
        /// never worked out from its rate here, so the two are set one by one.
        /// </summary>
        private decimal _basicFeeRate;
        private decimal _basicFee;
        private decimal _invoiceFeeRate;
        private decimal _invoiceFee;
        private decimal _measurementFeeRate;
        private decimal _measurementFee;
        private decimal _deductibleFee;
        private decimal _adjustedAmount;
        /// <summary>
        /// The adjusted, provisional and service amounts are plain sums with no rate beside them.
        /// </summary>
        private decimal _mainMaterialProvisional;
        /// <summary>
        /// CompositeLabor has a change field but no revised field. A revised report column for it
        /// has nothing to bind to in this class.
        /// </summary>
        private decimal _compositeLabor;
        private decimal _serviceFee;
        /// <summary>
        /// The risk and other fees have no rate field, unlike the pollution, safety and insurance
        /// fees that follow.
        /// </summary>
        private decimal _riskFee;
        private decimal _otherFee;
        private decimal _pollutionFee;
        private decimal _pollutionFeeRate;
        private decimal _safetyFee;
        private decimal _safetyFeeRate;
        private decimal _socialInsuranceFee;
        private decimal _socialInsuranceRate;
        private decimal _housingFund;
        private decimal _housingFundRate;
        private decimal _otherRegulatoryFee;
        private decimal _otherRegulatoryFeeRate;
        private decimal _taxFee;
        private decimal _taxRate;
        /// <summary>
        /// The change fields begin here, in the same order as the originals as far as they go.
        /// Fields that exist only in the original column have no change field.
        /// </summary>
        private decimal _totalCostChange;
        private decimal _divisionLaborCostChange;
        private decimal _divisionLaborQuantityChange;
        private decimal _divisionMaterialCostChange;
        private decimal _divisionOtherMaterialCostChange;
        private decimal _divisionPrimaryMaterialCostChange;
        private decimal _divisionMachineryCostChange;
        private decimal _divisionManagementCostChange;
        private decimal _divisionProfitChange;
        private decimal _basicFeeRateChange;
        private decimal _basicFeeChange;
        private decimal _invoiceFeeRateChange;
        private decimal _invoiceFeeChange;
        private decimal _measurementFeeRateChange;
        private decimal _measurementFeeChange;
        private decimal _deductibleFeeChange;
        private decimal _adjustedAmountChange;
        private decimal _mainMaterialProvisionalChange;
        private decimal _serviceFeeChange;
        private decimal _riskFeeChange;
        private decimal _otherFeeChange;
        private decimal _pollutionFeeChange;
        private decimal _pollutionFeeRateChange;
        private decimal _safetyFeeChange;
        private decimal _safetyFeeRateChange;
        private decimal _socialInsuranceFeeChange;
        private decimal _socialInsuranceRateChange;
        private decimal _housingFundChange;
        /// <summary>
        /// The composite labor change sits among the housing fund fields. The layout does not
        /// follow the order of the originals, so take care when mapping by position.
        /// </summary>
        private decimal _compositeLaborChange;
        private decimal _housingFundRateChange;
        private decimal _otherRegulatoryFeeChange;
        private decimal _otherRegulatoryFeeRateChange;
        private decimal _taxFeeChange;
        private decimal _taxRateChange;
        /// <summary>
        /// The revised column begins here. It has no labor quantity and no composite labor.
        /// </summary>
        private decimal _totalCostRevised;
        private decimal _divisionLaborCostRevised;
        private decimal _divisionMaterialCostRevised;
        private decimal _divisionOtherMaterialCostRevised;
        private decimal _divisionPrimaryMaterialCostRevised;
        private decimal _divisionMachineryCostRevised;
        private decimal _divisionManagementCostRevised;
        private decimal _divisionProfitRevised;
        private decimal _basicFeeRateRevised;
        private decimal _basicFeeRevised;
        private decimal _invoiceFeeRateRevised;
        private decimal _invoiceFeeRevised;
        private decimal _measurementFeeRateRevised;
        private decimal _measurementFeeRevised;
        private decimal _deductibleFeeRevised;
        private decimal _adjustedAmountRevised;
        private decimal _mainMaterialProvisionalRevised;
        private decimal _serviceFeeRevised;
        private decimal _riskFeeRevised;
        private decimal _otherFeeRevised;
        private decimal _pollutionFeeRevised;
        private decimal _pollutionFeeRateRevised;
        private decimal _safetyFeeRevised;
        private decimal _safetyFeeRateRevised;
        private decimal _socialInsuranceFeeRevised;
        private decimal _socialInsuranceRateRevised;
        private decimal _housingFundRevised;
        private decimal _housingFundRateRevised;
        private decimal _otherRegulatoryFeeRevised;
        private decimal _otherRegulatoryFeeRateRevised;
        private decimal _taxFeeRevised;
        private decimal _taxRateRevised;

        /// <summary>
        /// ProjectName is the only text field. It stays null until set.
        /// </summary>
        private string _projectName;
        /// <summary>
        /// The properties are not in the same order as the fields. Code or reports that bind by
        /// member order rather than by name would see a different sequence.
        /// </summary>
        public decimal DivisionLaborCost { get { return _divisionLaborCost; } set { _divisionLaborCost = value; } }
        public decimal DivisionLaborQuantity { get { return _divisionLaborQuantity; } set { _divisionLaborQuantity = value; } }
        public decimal DivisionMaterialCost { get { return _divisionMaterialCost; } set { _divisionMaterialCost = value; } }
        public decimal DivisionOwnerMaterialCost { get { return _divisionOwnerMaterialCost; } set { _divisionOwnerMaterialCost = value; } }
        public decimal DivisionSuppliedMaterialCost { get { return _divisionSuppliedMaterialCost; } set { _divisionSuppliedMaterialCost = value; } }
        public decimal DivisionSubcontractCost { get { return _divisionSubcontractCost; } set { _divisionSubcontractCost = value; } }
        public decimal DivisionPrimaryMaterialCost { get { return _divisionPrimaryMaterialCost; } set { _divisionPrimaryMaterialCost = value; } }
        public decimal DivisionMachineryCost { get { return _divisionMachineryCost; } set { _divisionMachineryCost = value; } }
        public decimal DivisionManagementCost { get { return _divisionManagementCost; } set { _divisionManagementCost = value; } }
        public decimal DivisionProfit { get { return _divisionProfit; } set { _divisionProfit = value; } }
        public decimal BasicFee { get { return _basicFee; } set { _basicFee = value; } }
        public decimal BasicFeeRate { get { return _basicFeeRate; } set { _basicFeeRate = value; } }
        public decimal InvoiceFee { get { return _invoiceFee; } set { _invoiceFee = value; } }
        public decimal InvoiceFeeRate { get { return _invoiceFeeRate; } set { _invoiceFeeRate = value; } }
        public decimal MeasurementFee { get { return _measurementFee; } set { _measurementFee = value; } }
        public decimal MeasurementFeeRate { get { return _measurementFeeRate; } set { _measurementFeeRate = value; } }
        public decimal DeductibleFee { get { return _deductibleFee; } set { _deductibleFee = value; } }
        public decimal AdjustedAmount { get { return _adjustedAmount; } set { _adjustedAmount = value; } }
        public decimal MainMaterialProvisional { get { return _mainMaterialProvisional; } set { _mainMaterialProvisional = value; } }
        public decimal CompositeLabor { get { return _compositeLabor; } set { _compositeLabor = value; } }
        public decimal ServiceFee { get { return _serviceFee; } set { _serviceFee = value; } }
        public decimal RiskFee { get { return _riskFee; } set { _riskFee = value; } }
        public decimal OtherFee { get { return _otherFee; } set { _otherFee = value; } }
        public decimal PollutionFee { get { return _pollutionFee; } set { _pollutionFee = value; } }
        public decimal PollutionFeeRate { get { return _pollutionFeeRate; } set { _pollutionFeeRate = value; } }
        public decimal SafetyFee { get { return _safetyFee; } set { _safetyFee = value; } }
        public decimal SafetyFeeRate { get { return _safetyFeeRate; } set { _safetyFeeRate = value; } }
        public decimal SocialInsuranceFee { get { return _socialInsuranceFee; } set { _socialInsuranceFee = value; } }
        public decimal SocialInsuranceRate { get { return _socialInsuranceRate; } set { _socialInsuranceRate = value; } }
        public decimal HousingFund { get { return _housingFund; } set { _housingFund = value; } }
        public decimal HousingFundRate { get { return _housingFundRate; } set { _housingFundRate = value; } }
        public decimal OtherRegulatoryFee { get { return _otherRegulatoryFee; } set { _otherRegulatoryFee = value; } }
        public decimal OtherRegulatoryFeeRate { get { return _otherRegulatoryFeeRate; } set { _otherRegulatoryFeeRate = value; } }
        public decimal TaxFee { get { return _taxFee; } set { _taxFee = value; } }
        public decimal TaxRate { get { return _taxRate; } set { _taxRate = value; } }
        public decimal TotalCost { get { return _totalCost; } set { _totalCost = value; } }
        public decimal DivisionLaborCostChange { get { return _divisionLaborCostChange; } set { _divisionLaborCostChange = value; } }
        public decimal DivisionLaborQuantityChange { get { return _divisionLaborQuantityChange; } set { _divisionLaborQuantityChange = value; } }
        public decimal DivisionMaterialCostChange { get { return _divisionMaterialCostChange; } set { _divisionMaterialCostChange = value; } }
        public decimal DivisionOtherMaterialCostChange { get { return _divisionOtherMaterialCostChange; } set { _divisionOtherMaterialCostChange = value; } }
        public decimal DivisionPrimaryMaterialCostChange { get { return _divisionPrimaryMaterialCostChange; } set { _divisionPrimaryMaterialCostChange = value; } }
        public decimal DivisionMachineryCostChange { get { return _divisionMachineryCostChange; } set { _divisionMachineryCostChange = value; } }
        public decimal DivisionManagementCostChange { get { return _divisionManagementCostChange; } set { _divisionManagementCostChange = value; } }
        public decimal DivisionProfitChange { get { return _divisionProfitChange; } set { _divisionProfitChange = value; } }
        public decimal BasicFeeChange { get { return _basicFeeChange; } set { _basicFeeChange = value; } }
        public decimal BasicFeeRateChange { get { return _basicFeeRateChange; } set { _basicFeeRateChange = value; } }
        public decimal InvoiceFeeChange { get { return _invoiceFeeChange; } set { _invoiceFeeChange = value; } }
        public decimal InvoiceFeeRateChange { get { return _invoiceFeeRateChange; } set { _invoiceFeeRateChange = value; } }
        public decimal MeasurementFeeChange { get { return _measurementFeeChange; } set { _measurementFeeChange = value; } }
        public decimal MeasurementFeeRateChange { get { return _measurementFeeRateChange; } set { _measurementFeeRateChange = value; } }
        public decimal DeductibleFeeChange { get { return _deductibleFeeChange; } set { _deductibleFeeChange = value; } }
        public decimal AdjustedAmountChange { get { return _adjustedAmountChange; } set { _adjustedAmountChange = value; } }
        public decimal MainMaterialProvisionalChange { get { return _mainMaterialProvisionalChange; } set { _mainMaterialProvisionalChange = value; } }
        public decimal CompositeLaborChange { get { return _compositeLaborChange; } set { _compositeLaborChange = value; } }
        public decimal ServiceFeeChange { get { return _serviceFeeChange; } set { _serviceFeeChange = value; } }
        public decimal RiskFeeChange { get { return _riskFeeChange; } set { _riskFeeChange = value; } }
        public decimal OtherFeeChange { get { return _otherFeeChange; } set { _otherFeeChange = value; } }
        public decimal PollutionFeeChange { get { return _pollutionFeeChange; } set { _pollutionFeeChange = value; } }
        public decimal PollutionFeeRateChange { get { return _pollutionFeeRateChange; } set { _pollutionFeeRateChange = value; } }
        public decimal SafetyFeeChange { get { return _safetyFeeChange; } set { _safetyFeeChange = value; } }
        public decimal SafetyFeeRateChange { get { return _safetyFeeRateChange; } set { _safetyFeeRateChange = value; } }
        public decimal SocialInsuranceFeeChange { get { return _socialInsuranceFeeChange; } set { _socialInsuranceFeeChange = value; } }
        public decimal SocialInsuranceRateChange { get { return _socialInsuranceRateChange; } set { _socialInsuranceRateChange = value; } }
        public decimal HousingFundChange { get { return _housingFundChange; } set { _housingFundChange = value; } }
        public decimal HousingFundRateChange { get { return _housingFundRateChange; } set { _housingFundRateChange = value; } }
        public decimal OtherRegulatoryFeeChange { get { return _otherRegulatoryFeeChange; } set { _otherRegulatoryFeeChange = value; } }
        public decimal OtherRegulatoryFeeRateChange { get { return _otherRegulatoryFeeRateChange; } set { _otherRegulatoryFeeRateChange = value; } }
        public decimal TaxFeeChange { get { return _taxFeeChange; } set { _taxFeeChange = value; } }
        public decimal TaxRateChange { get { return _taxRateChange; } set { _taxRateChange = value; } }
        /// <summary>
        /// ProjectName sits in the middle of the change properties, between the rate changes and
        /// TotalCostChange.
        /// </summary>
        public string ProjectName { get { return _projectName; } set { _projectName = value; } }
        public decimal TotalCostChange { get { return _totalCostChange; } set { _totalCostChange = value; } }
        public decimal DivisionLaborCostRevised { get { return _divisionLaborCostRevised; } set { _divisionLaborCostRevised = value; } }
        public decimal DivisionMaterialCostRevised { get { return _divisionMaterialCostRevised; } set { _divisionMaterialCostRevised = value; } }
        public decimal DivisionOtherMaterialCostRevised { get { return _divisionOtherMaterialCostRevised; } set { _divisionOtherMaterialCostRevised = value; } }
        public decimal DivisionPrimaryMaterialCostRevised { get { return _divisionPrimaryMaterialCostRevised; } set { _divisionPrimaryMaterialCostRevised = value; } }
        public decimal DivisionMachineryCostRevised { get { return _divisionMachineryCostRevised; } set { _divisionMachineryCostRevised = value; } }
        public decimal DivisionManagementCostRevised { get { return _divisionManagementCostRevised; } set { _divisionManagementCostRevised = value; } }
        public decimal DivisionProfitRevised { get { return _divisionProfitRevised; } set { _divisionProfitRevised = value; } }
        public decimal BasicFeeRevised { get { return _basicFeeRevised; } set { _basicFeeRevised = value; } }
        public decimal BasicFeeRateRevised { get { return _basicFeeRateRevised; } set { _basicFeeRateRevised = value; } }
        public decimal InvoiceFeeRevised { get { return _invoiceFeeRevised; } set { _invoiceFeeRevised = value; } }
        public decimal InvoiceFeeRateRevised { get { return _invoiceFeeRateRevised; } set { _invoiceFeeRateRevised = value; } }
        public decimal MeasurementFeeRevised { get { return _measurementFeeRevised; } set { _measurementFeeRevised = value; } }
        public decimal MeasurementFeeRateRevised { get { return _measurementFeeRateRevised; } set { _measurementFeeRateRevised = value; } }
        public decimal DeductibleFeeRevised { get { return _deductibleFeeRevised; } set { _deductibleFeeRevised = value; } }
        public decimal AdjustedAmountRevised { get { return _adjustedAmountRevised; } set { _adjustedAmountRevised = value; } }
        public decimal MainMaterialProvisionalRevised { get { return _mainMaterialProvisionalRevised; } set { _mainMaterialProvisionalRevised = value; } }
        public decimal ServiceFeeRevised { get { return _serviceFeeRevised; } set { _serviceFeeRevised = value; } }
        public decimal RiskFeeRevised { get { return _riskFeeRevised; } set { _riskFeeRevised = value; } }
        public decimal OtherFeeRevised { get { return _otherFeeRevised; } set { _otherFeeRevised = value; } }
        public decimal PollutionFeeRevised { get { return _pollutionFeeRevised; } set { _pollutionFeeRevised = value; } }
        public decimal PollutionFeeRateRevised { get { return _pollutionFeeRateRevised; } set { _pollutionFeeRateRevised = value; } }
        public decimal SafetyFeeRevised { get { return _safetyFeeRevised; } set { _safetyFeeRevised = value; } }
        public decimal SafetyFeeRateRevised { get { return _safetyFeeRateRevised; } set { _safetyFeeRateRevised = value; } }
        public decimal SocialInsuranceFeeRevised { get { return _socialInsuranceFeeRevised; } set { _socialInsuranceFeeRevised = value; } }
        public decimal SocialInsuranceRateRevised { get { return _socialInsuranceRateRevised; } set { _socialInsuranceRateRevised = value; } }
        public decimal HousingFundRevised { get { return _housingFundRevised; } set { _housingFundRevised = value; } }
        public decimal HousingFundRateRevised { get { return _housingFundRateRevised; } set { _housingFundRateRevised = value; } }
        public decimal OtherRegulatoryFeeRevised { get { return _otherRegulatoryFeeRevised; } set { _otherRegulatoryFeeRevised = value; } }
        public decimal OtherRegulatoryFeeRateRevised { get { return _otherRegulatoryFeeRateRevised; } set { _otherRegulatoryFeeRateRevised = value; } }
        public decimal TaxFeeRevised { get { return _taxFeeRevised; } set { _taxFeeRevised = value; } }
        public decimal TaxRateRevised { get { return _taxRateRevised; } set { _taxRateRevised = value; } }
        /// <summary>
        /// TotalCostRevised comes last among the properties but first among the revised fields.
        /// </summary>
        public decimal TotalCostRevised { get { return _totalCostRevised; } set { _totalCostRevised = value; } }
    }
}
