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
	/// Apportioned fee line. UnitCoefficient is decimal and IsApportioned starts false, so an unset
	/// row is counted as not apportioned.
	/// </summary>
	public class SharedFeeItem
	{
		private string itemCode;

		private int entryId;

		private string recordKey;

		private decimal unitCoefficient;

		private bool isApportioned;

		private string name;

		private double serialNo;

		public string ItemCode
		{
			get => itemCode;
			set => itemCode = value;
		}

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

		public decimal UnitCoefficient
		{
			get => unitCoefficient;
			set => unitCoefficient = value;
		}

		public bool IsApportioned
		{
			get => isApportioned;
			set => isApportioned = value;
		}

		public string Name
		{
			get => name;
			set => name = value;
		}

		public double SerialNo
		{
			get => serialNo;
			set => serialNo = value;
		}

		public SharedFeeItem()
		{
		}
	}
}
