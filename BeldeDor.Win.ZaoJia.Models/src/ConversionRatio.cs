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
	/// Conversion ratio for a material. Ratio is stored as text, so callers must parse it and deal
	/// with null or malformed values.
	/// </summary>
	public class ConversionRatio
	{
		private string ratio;

		private string ratioMaterialCode;

		private string debh;

		private int entryId;

		private string recordKey;

		public string Ratio
		{
			get => ratio;
			set => ratio = value;
		}

		public string RatioMaterialCode
		{
			get => ratioMaterialCode;
			set => ratioMaterialCode = value;
		}

		public string Debh
		{
			get => debh;
			set => debh = value;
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

		public ConversionRatio()
		{
		}
	}
}
