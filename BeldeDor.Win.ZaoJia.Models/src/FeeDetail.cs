#if ZAOJIADB
namespace BeldeDor.Win.ZaoJiaDb.Models
#elif ZAOJIA
namespace BeldeDor.Win.ZaoJia.Models
#elif ZAOJIASJ
namespace BeldeDor.Win.ZaoJiaSJ.Models
#else
namespace BeldeDor.WPF.ZaoJia.Models
#endif
{
	/// <summary>
	/// One fee item; all flags default to false until set.
	/// </summary>
	public class FeeDetail
	{
		private string feeCode;
		private string feeName;
		private bool isUnitSummary;
		private bool isOtherItem;
		private bool isShow;
		private bool isOrganizationMeasure;
		
		public string FeeCode
		{
			get
			{
				return feeCode;
			}
			set
			{
				feeCode=value;
			}
		}
		
		public string FeeName
		{
			get
			{
				return feeName;
			}
			set
			{
				feeName=value;
			}
		}
		
		public bool IsUnitSummary
		{
			get
			{
				return isUnitSummary;
			}
			set
			{
				isUnitSummary=value;
			}
		}
		
		public bool IsOtherItem
		{
			get
			{
				return isOtherItem;
			}
			set
			{
				isOtherItem=value;
			}
		}
		
		/// <summary>
		/// A plain flag with no side effects; the setter does not validate or notify.
		/// </summary>
		public bool IsShow
		{
			get
			{
				return isShow;
			}
			set
			{
				isShow=value;
			}
		}
		
		public bool IsOrganizationMeasure
		{
			get
			{
				return isOrganizationMeasure;
			}
			set
			{
				isOrganizationMeasure=value;
			}
		}
		
		public FeeDetail()
		{
		}
	}
}
