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
	/// Resource price entry. It holds three parallel price sets: PriceWithTax, ActualRate and
	/// TrialPrice, then the same names with suffix 2 and 3. Any change to one set must be made to
	/// all three, or they fall out of step.
	/// </summary>
	public partial class PriceEntry
	{
		private string itemCode;

		private int entryId;

		private string entryCode;

		private string recordKey;

		/// <summary>
		/// IsChaiFen, IsTrial and IsProvisional all start false. A caller that does not set them
		/// gets a plain, non-provisional entry.
		/// </summary>
		private bool isChaiFen;

		private bool isTrial;

		/// <summary>
		/// Ordering key, kept as double like the other SerialNo fields, so an entry can sit between
		/// two others.
		/// </summary>
		private double serialNo;

		private decimal quantity;

		private int processId;

		private decimal unitPrice;

		private string unit;

		private string categoryCode;

		private string specification;

		private string mixDescription;

		private bool isProvisional;

		private string path;

		private string name;

		/// <summary>
		/// Category and flag codes are plain ints with no range check, so any value is stored as
		/// given.
		/// </summary>
		private int provisionalCategory;

		private int personCategory;

		private string rankCode;

		private int toolCategory;

		private int toolCategoryDetail;

		private int productionFlag;

		private string dataCode;

		private string secondaryCode;

		private string implementationStage;

		private string basis;

		private decimal priceWithTax;

		private decimal actualRate;

		private decimal trialPrice;

		private decimal priceWithTax2;

		private decimal actualRate2;

		private decimal trialPrice2;

		private decimal priceWithTax3;

		private decimal actualRate3;

		private decimal trialPrice3;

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

		public string EntryCode
		{
			get => entryCode;
			set => entryCode = value;
		}

		public string RecordKey
		{
			get => recordKey;
			set => recordKey = value;
		}

		public bool IsChaiFen
		{
			get => isChaiFen;
			set => isChaiFen = value;
		}

		public bool IsTrial
		{
			get => isTrial;
			set => isTrial = value;
		}

		public double SerialNo
		{
			get => serialNo;
			set => serialNo = value;
		}

		public decimal Quantity
		{
			get => quantity;
			set => quantity = value;
		}

		public PriceEntry()
		{
		}

		public int ProcessId
		{
			get => processId;
			set => processId = value;
		}

		public decimal UnitPrice
		{
			get => unitPrice;
			set => unitPrice = value;
		}

		public string Unit
		{
			get => unit;
			set => unit = value;
		}

		public string CategoryCode
		{
			get => categoryCode;
			set => categoryCode = value;
		}

		public string Specification
		{
			get => specification;
			set => specification = value;
		}

		public string MixDescription
		{
			get => mixDescription;
			set => mixDescription = value;
		}

		public bool IsProvisional
		{
			get => isProvisional;
			set => isProvisional = value;
		}

		public string Path
		{
			get => path;
			set => path = value;
		}

		public string Name
		{
			get => name;
			set => name = value;
		}

		public int ProvisionalCategory
		{
			get => provisionalCategory;
			set => provisionalCategory = value;
		}

		public int PersonCategory
		{
			get => personCategory;
			set => personCategory = value;
		}

		public string RankCode
		{
			get => rankCode;
			set => rankCode = value;
		}

		/// <summary>
		/// 人材机类别。
		/// </summary>
		public int ToolCategory
		{
			get => toolCategory;
			set => toolCategory = value;
		}

		/// <summary>
		/// 人材机类别明细。
		/// </summary>
		public int ToolCategoryDetail
		{
			get => toolCategoryDetail;
			set => toolCategoryDetail = value;
		}

		public int ProductionFlag
		{
			get => productionFlag;
			set => productionFlag = value;
		}

		public string DataCode
		{
			get => dataCode;
			set => dataCode = value;
		}

		public string SecondaryCode
		{
			get => secondaryCode;
			set => secondaryCode = value;
		}

		public string ImplementationStage
		{
			get => implementationStage;
			set => implementationStage = value;
		}

		public string Basis
		{
			get => basis;
			set => basis = value;
		}

		public decimal PriceWithTax
		{
			get => priceWithTax;
			set => priceWithTax = value;
		}

		public decimal ActualRate
		{
			get => actualRate;
			set => actualRate = value;
		}

		public decimal TrialPrice
		{
			get => trialPrice;
			set => trialPrice = value;
		}

		public decimal PriceWithTax2
		{
			get => priceWithTax2;
			set => priceWithTax2 = value;
		}

		public decimal ActualRate2
		{
			get => actualRate2;
			set => actualRate2 = value;
		}

		public decimal TrialPrice2
		{
			get => trialPrice2;
			set => trialPrice2 = value;
		}

		public decimal PriceWithTax3
		{
			get => priceWithTax3;
			set => priceWithTax3 = value;
		}

		public decimal ActualRate3
		{
			get => actualRate3;
			set => actualRate3 = value;
		}

		public decimal TrialPrice3
		{
			get => trialPrice3;
			set => trialPrice3 = value;
		}
	}
}
