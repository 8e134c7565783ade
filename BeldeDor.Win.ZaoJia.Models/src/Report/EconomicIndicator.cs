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
	/// One row of the key economic indicator report.
	/// </summary>
	public class EconomicIndicator
	{
		private string _dw;
		private string _mc;
		private decimal _shuzhi;
		private string _pjzb;
		
		/// <summary>
		/// 计量单位
		/// </summary>
		public string Unit
		{
			get { return _dw; }
			set { _dw = value; }
		}
		/// <summary>
		/// 名称
		/// </summary>
		public string IndicatorName
		{
			get { return _mc; }
			set { _mc = value; }
		}
		/// <summary>
		/// 数值
		/// </summary>
		public decimal Shuzhi
		{
			get { return _shuzhi; }
			set { _shuzhi = value; }
		}

		/// <summary>
		/// Average indicator is kept as text, so it can hold a formatted figure and is not used in
		/// arithmetic here.
		/// </summary>
		public string AverageIndicator
		{
			get { return _pjzb; }
			set { _pjzb = value; }
		}
	}

}
