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
	/// 分组。
	/// </summary>
	public class ItemGroup
	{
		/// <summary>
		/// Joined to UnitCostAnalysis through RecordKey together with GroupId.
		/// </summary>
		private string recordKey;

		private int groupId;

		private string groupText;

		public string RecordKey
		{
			get => recordKey;
			set => recordKey = value;
		}

		public int GroupId
		{
			get => groupId;
			set => groupId = value;
		}

		public string GroupText
		{
			get => groupText;
			set => groupText = value;
		}

		public ItemGroup()
		{
		}
	}
}
