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
	/// 工作内容。
	/// </summary>
	public class WorkContent
	{
		/// <summary>
		/// Work content text, keyed by RecordKey and WorkContentId, and matched by
		/// UnitCostAnalysis.WorkContentId.
		/// </summary>
		private string recordKey;

		private int workContentId;

		private string workContentText;

		public string RecordKey
		{
			get => recordKey;
			set => recordKey = value;
		}

		public int WorkContentId
		{
			get => workContentId;
			set => workContentId = value;
		}

		public string WorkContentText
		{
			get => workContentText;
			set => workContentText = value;
		}

		public WorkContent()
		{
		}
	}
}
