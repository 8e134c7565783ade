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
	/// Machinery rate row. BidUnitPrice is decimal, to avoid binary rounding in money sums, and
	/// starts at zero when unset.
	/// </summary>
	public class ZaoJia_De_Dxjx
	{
		private int entryId;

		private string recordKey;

		/// <summary>
		/// Holds a rate code as text. It is not checked against any existing rate.
		/// </summary>
		private string correspondingRate;

		private string rateCode;

		private string rateName;

		private string unit;

		private decimal bidUnitPrice;

		public int EntryId
		{
			get => entryId;
			set => entryId = value;
		}

		public string RecordKey
		{
			get => recordKey;
			set => recordKey = value;
		}

		public string CorrespondingRate
		{
			get => correspondingRate;
			set => correspondingRate = value;
		}

		public string RateCode
		{
			get => rateCode;
			set => rateCode = value;
		}

		public string RateName
		{
			get => rateName;
			set => rateName = value;
		}

		public string Unit
		{
			get => unit;
			set => unit = value;
		}

		public decimal BidUnitPrice
		{
			get => bidUnitPrice;
			set => bidUnitPrice = value;
		}

		public ZaoJia_De_Dxjx()
		{
		}
	}
}
