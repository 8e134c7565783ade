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
    /// One line of a cost summary report, holding plain values only. No property computes or checks
    /// anything, so a total, a subtotal or a fee is never derived from the rates here and must be
    /// filled in by the caller. Every decimal starts at zero and every string at null until it is
    /// set.
    /// </summary>
    public class CostSummaryRow
    {
        private string _serialNumber;
        private string _itemName;
        private string _summary;
        /// <summary>
        /// Carries a change amount next to the figures. Nothing in this class ties it to TotalCost
        /// or Subtotal, so the two may disagree unless the caller keeps them matched.
        /// </summary>
        private decimal _changeAmount;
        private decimal _coefficient;
        private decimal _totalCost;
        private decimal _laborCost;
        private decimal _materialCost;
        private decimal _managementFee;
        private decimal _subcontractFee;
        private decimal _machineryFee;
        private decimal _provisionalPrice;
        private decimal _materialProvisionalPrice;
        private decimal _ownerSuppliedMaterialFee;
        private decimal _safetyCivilizationFee;
        private decimal _regulatoryFeeSubtotal;
        private decimal _taxSubtotal;
        /// <summary>
        /// Rates and fees sit side by side with no link between them. Changing a rate does not
        /// change its fee.
        /// </summary>
        private decimal _otherFeeRate;
        private decimal _productionFee;
        private decimal _laborSocialInsuranceFee;
        private decimal _subtotal;
        private decimal _adjustedAmount;
        private decimal _mainMaterialProvisional;
        private decimal _serviceFee;
        /// <summary>
        /// The rates are stored as they are given. The class does not fix whether a rate is a
        /// fraction or a percentage, so 0.03 and 3 are both accepted as they stand.
        /// </summary>
        private decimal _basicFeeRate;
        private decimal _protectionFeeRate;
        private decimal _socialInsuranceRate;
        private decimal _housingFundRate;
        private decimal _pollutionFeeRate;
        private decimal _taxRate;
        private decimal _riskFeeRate;
        private decimal _safetyOperationFeeRate;
        private decimal _dustControlFeeRate;
        private decimal _safetyOperationFee;

        /// <summary>
        /// A null SerialNumber or ItemName is kept as null, not turned into an empty string, so a
        /// caller that formats these must handle null.
        /// </summary>
        public string SerialNumber { get { return _serialNumber; } set { _serialNumber = value; } }
        public string ItemName { get { return _itemName; } set { _itemName = value; } }
        public string Summary { get { return _summary; } set { _summary = value; } }
        public decimal ChangeAmount { get { return _changeAmount; } set { _changeAmount = value; } }
        public decimal Coefficient { get { return _coefficient; } set { _coefficient = value; } }
        public decimal TotalCost { get { return _totalCost; } set { _totalCost = value; } }
        public decimal LaborCost { get { return _laborCost; } set { _laborCost = value; } }
        public decimal MaterialCost { get { return _materialCost; } set { _materialCost = value; } }
        public decimal ManagementFee { get { return _managementFee; } set { _managementFee = value; } }
        public decimal SubcontractFee { get { return _subcontractFee; } set { _subcontractFee = value; } }
        public decimal MachineryFee { get { return _machineryFee; } set { _machineryFee = value; } }
        public decimal ProvisionalPrice { get { return _provisionalPrice; } set { _provisionalPrice = value; } }
        public decimal MaterialProvisionalPrice { get { return _materialProvisionalPrice; } set { _materialProvisionalPrice = value; } }
        public decimal OwnerSuppliedMaterialFee { get { return _ownerSuppliedMaterialFee; } set { _ownerSuppliedMaterialFee = value; } }
        public decimal SafetyCivilizationFee { get { return _safetyCivilizationFee; } set { _safetyCivilizationFee = value; } }
        public decimal RegulatoryFeeSubtotal { get { return _regulatoryFeeSubtotal; } set { _regulatoryFeeSubtotal = value; } }
        public decimal TaxSubtotal { get { return _taxSubtotal; } set { _taxSubtotal = value; } }
        public decimal OtherFeeRate { get { return _otherFeeRate; } set { _otherFeeRate = value; } }
        public decimal ProductionFee { get { return _productionFee; } set { _productionFee = value; } }
        public decimal LaborSocialInsuranceFee { get { return _laborSocialInsuranceFee; } set { _laborSocialInsuranceFee = value; } }
        public decimal Subtotal { get { return _subtotal; } set { _subtotal = value; } }
        public decimal AdjustedAmount { get { return _adjustedAmount; } set { _adjustedAmount = value; } }
        public decimal MainMaterialProvisional { get { return _mainMaterialProvisional; } set { _mainMaterialProvisional = value; } }
        public decimal ServiceFee { get { return _serviceFee; } set { _serviceFee = value; } }
        public decimal BasicFeeRate { get { return _basicFeeRate; } set { _basicFeeRate = value; } }
        public decimal ProtectionFeeRate { get { return _protectionFeeRate; } set { _protectionFeeRate = value; } }
        public decimal SocialInsuranceRate { get { return _socialInsuranceRate; } set { _socialInsuranceRate = value; } }
        public decimal HousingFundRate { get { return _housingFundRate; } set { _housingFundRate = value; } }
        public decimal PollutionFeeRate { get { return _pollutionFeeRate; } set { _pollutionFeeRate = value; } }
        public decimal TaxRate { get { return _taxRate; } set { _taxRate = value; } }
        public decimal RiskFeeRate { get { return _riskFeeRate; } set { _riskFeeRate = value; } }
        public decimal SafetyOperationFeeRate { get { return _safetyOperationFeeRate; } set { _safetyOperationFeeRate = value; } }
        public decimal DustControlFeeRate { get { return _dustControlFeeRate; } set { _dustControlFeeRate = value; } }
        /// <summary>
        /// SafetyOperationFee sits apart from SafetyOperationFeeRate and from the other fees.
        /// Nothing here derives one from the other.
        /// </summary>
        public decimal SafetyOperationFee { get { return _safetyOperationFee; } set { _safetyOperationFee = value; } }
    }
}
