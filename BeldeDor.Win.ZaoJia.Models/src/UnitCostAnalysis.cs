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
	/// Unit cost breakdown for one rate item. The cost parts and UnitPrice are stored separately,
	/// and nothing here keeps UnitPrice equal to their sum, so each must be set on its own.
	/// </summary>
	public partial class ZaoJia_De_Dwgj
	{
		private string standardCode;

		private string debh;

		private decimal materialCost;

		private decimal unitPrice;

		private decimal managementFee;

		private int entryId;

		private decimal machineryCost;

		private string recordKey;

		private decimal profitAmount;

		private string demc;

		private decimal laborCost;

		private string unit;

		private int groupId;

		private int workContentId;

		private string workContent;

		/// <summary>
		/// HasGlde and HasTemplateRef are set apart from the Glde text, so a true flag does not
		/// ensure Glde is non-null.
		/// </summary>
		private bool hasGlde;

		private bool hasTemplateRef;

		private bool isChaoGao;

		private int zoneId;

		private double serialNo;

		private string elementCode;

		private int elementType;

		private string glde;

		/// <summary>
		/// Stored as int, so any fractional factor is lost before it reaches this record.
		/// </summary>
		private int combinationFactor;

		private int sizeLabel;

		private string replacementName;

		public string BzBh
		{
			get => standardCode;
			set => standardCode = value;
		}

		public string Debh
		{
			get => debh;
			set => debh = value;
		}

		public decimal DeClf
		{
			get => materialCost;
			set => materialCost = value;
		}

		public decimal DeDj
		{
			get => unitPrice;
			set => unitPrice = value;
		}

		public decimal DeGlf
		{
			get => managementFee;
			set => managementFee = value;
		}

		public int EntryId
		{
			get => entryId;
			set => entryId = value;
		}

		public decimal DeJxf
		{
			get => machineryCost;
			set => machineryCost = value;
		}

		public string DekID
		{
			get => recordKey;
			set => recordKey = value;
		}

		public decimal DeLr
		{
			get => profitAmount;
			set => profitAmount = value;
		}

		public string Demc
		{
			get => demc;
			set => demc = value;
		}

		public decimal DeRgf
		{
			get => laborCost;
			set => laborCost = value;
		}

		public string Dw
		{
			get => unit;
			set => unit = value;
		}

		public int GroupId
		{
			get => groupId;
			set => groupId = value;
		}

		public int WorkContentId
		{
			get => workContentId;
			set => workContentId = value;
		}

		public string Gznr
		{
			get => workContent;
			set => workContent = value;
		}

		public bool HasGlde
		{
			get => hasGlde;
			set => hasGlde = value;
		}

		public bool HasMbGj
		{
			get => hasTemplateRef;
			set => hasTemplateRef = value;
		}

		public bool IsChaoGao
		{
			get => isChaoGao;
			set => isChaoGao = value;
		}

		public int ZoneId
		{
			get => zoneId;
			set => zoneId = value;
		}

		public double Sjxh
		{
			get => serialNo;
			set => serialNo = value;
		}

		public string Zjh
		{
			get => elementCode;
			set => elementCode = value;
		}

		public int ElementType
		{
			get => elementType;
			set => elementType = value;
		}

		/// <summary>
		/// 关联定额。
		/// </summary>
		public string Glde
		{
			get => glde;
			set => glde = value;
		}

		/// <summary>
		/// 综合系数。
		/// </summary>
		public int Zhxs
		{
			get => combinationFactor;
			set => combinationFactor = value;
		}

		/// <summary>
		/// ZoneId starts at -111 rather than zero, unlike every other field. Code that checks
		/// whether a zone was assigned may compare against this value, so keep it when adding
		/// constructors.
		/// </summary>
		public ZaoJia_De_Dwgj()
		{
			ZoneId = -111;
		}

		public int SizeLabel
		{
			get => sizeLabel;
			set => sizeLabel = value;
		}

		public string Thmc
		{
			get => replacementName;
			set => replacementName = value;
		}
	}
}
