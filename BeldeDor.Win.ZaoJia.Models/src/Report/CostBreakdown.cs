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
	/// Flat holder for one project's fee breakdown on a printed report. No property computes
	/// anything, so every total, fee and rate must be filled in by the caller. Unset values read as
	/// 0.
	/// </summary>
	public class CostBreakdown
	{
		/// <summary>
		/// Grand total for the project, exposed as TotalCost. It is stored, not summed from the
		/// fees below, so it stays as set even when a component changes.
		/// </summary>
		private decimal _zzj;
		private decimal _rgf_fbfx;
		private decimal _rgsl_fbfx;
		private decimal _clf_fbfx;
		private decimal _jgclf_fbfx;
		private decimal _ygclf_fbfx;
		private decimal _fcf_fbfx;
		private decimal _zdclf_fbfx;
		private decimal _jxf_fbfx;
		/// <summary>
		/// The _fbfx fields are the sub-item figures, exposed through the SubItem* properties.
		/// </summary>
		private decimal _glf_fbfx; 
		private decimal _lr_fbfx;
		/// <summary>
		/// Fees and their rates are stored as separate pairs (for example _jbf and _jbfl). Changing
		/// a rate never updates its fee, so set both together.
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
		private decimal _jrg;

		/// <summary>
		/// Second group: service, risk, other and statutory charges, each with its own rate field
		/// where one exists.
		/// </summary>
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

		public decimal SubItemLaborFee
		{
			get { return _rgf_fbfx; }
			set { _rgf_fbfx = value; }
		}
		public decimal SubItemLaborQuantity
		{
			get { return _rgsl_fbfx; }
			set { _rgsl_fbfx = value; }
		}

		public decimal SubItemMaterialFee
		{
			get { return _clf_fbfx; }
			set { _clf_fbfx = value; }
		}
		public decimal SubItemOwnerMaterialFee
		{
			get { return _jgclf_fbfx; }
			set { _jgclf_fbfx = value; }
		}

		public decimal SubItemGeneralMaterialFee
		{
			get { return _ygclf_fbfx; }
			set { _ygclf_fbfx = value; }
		}
		public decimal SubItemSubcontractFee
		{
			get { return _fcf_fbfx; }
			set { _fcf_fbfx = value; }
		}

		public decimal SubItemMainMaterialFee
		{
			get { return _zdclf_fbfx; }
			set { _zdclf_fbfx = value; }
		}

		public decimal SubItemMachineryFee
		{
			get { return _jxf_fbfx; }
			set { _jxf_fbfx = value; }
		}

		public decimal SubItemManagementFee
		{
			get { return _glf_fbfx; }
			set { _glf_fbfx = value; }
		}

		public decimal SubItemProfit
		{
			get { return _lr_fbfx; }
			set { _lr_fbfx = value; }
		}

		/// <summary>
		/// BaseFee and BaseFeeRate are independent values. A report that prints both needs them set
		/// consistently by the caller.
		/// </summary>
		public decimal BaseFee
		{
			get { return _jbf; }
			set { _jbf = value; }
		}
		public decimal BaseFeeRate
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
		/// ControlledPayment is a separate value, stored as given.
		/// </summary>
		public decimal ControlledPayment
		{
			get { return _kjzf; }
			set { _kjzf = value; }
		}
		public decimal TotalAmount
		{
			get { return _zlje; }
			set { _zlje = value; }
		}
		public decimal ProvisionalSpecialtyAmount
		{
			get { return _zygczgj; }
			set { _zygczgj = value; }
		}
		public decimal IncludedLabor
		{
			get { return _jrg; }
			set { _jrg = value; }
		}
		public decimal TenderServiceFee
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
		public decimal SafetyFeeRate {
			get { return _jzaqfl; }
			set { _jzaqfl = value; }
		}
		public decimal SocialInsuranceFee
		{
			get { return _shbxf; }
			set { _shbxf = value; }
		}
		public decimal SocialInsuranceFeeRate {
			get { return _shbxfl; }
			set { _shbxfl = value; }
		}
		public decimal HousingFundFee
		{
			get { return _zfgjj; }
			set { _zfgjj = value; }
		}
		public decimal HousingFundFeeRate {
			get { return _zfgjjfl; }
			set { _zfgjjfl = value; }
		}
		public decimal OtherStatutoryFee
		{
			get { return _qtgf; }
			set { _qtgf = value; }
		}
		public decimal OtherStatutoryFeeRate {
			get { return _qtgfl; }
			set { _qtgfl = value; }
		}
		public decimal TaxFee
		{
			get { return _sj; }
			set { _sj = value; }
		}
		public decimal TaxFeeRate
		{
			get { return _sjfl; }
			set { _sjfl = value; }
		}
		/// <summary>
		/// Reads _zzj, the first field declared. Nothing keeps it equal to the sum of the parts.
		/// </summary>
		public decimal TotalCost
		{
			get { return _zzj; }
			set { _zzj = value; }
		}
	}

}
