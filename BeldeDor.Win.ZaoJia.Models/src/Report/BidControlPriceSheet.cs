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
	/// Bid control price sheet for one tender section and up to ten sub-projects. Each sub-project
	/// occupies a numbered slot from 1 to 10 spread across parallel field groups. A slot that is
	/// never set reads as a null name and text and 0 prices.
	/// </summary>
	public class BidControlPriceSheet
	{
		/// <summary>
		/// Section-level totals, stored independently of the per-item values. Nothing here adds the
		/// items up into them.
		/// </summary>
		private decimal _sectionBidPrice;
		private decimal _sectionFeeBase;
		private decimal _sectionControlPrice;
		private string _feeInfoText;
		
		
		/// <summary>
		/// Slot n of every group below belongs to the same sub-project. Writing item 3's price into
		/// slot 4 of another group mixes two rows on the printed sheet.
		/// </summary>
		private string _itemName1;
		private string _itemName2;
		private string _itemName3;
		private string _itemName4;
		private string _itemName5;
		private string _itemName6;
		private string _itemName7;
		private string _itemName8;
		private string _itemName9;
		private string _itemName10;

		/// <summary>
		/// Bid price for each sub-project slot.
		/// </summary>
		private decimal _itemBidPrice1;
		private decimal _itemBidPrice2;
		private decimal _itemBidPrice3;
		private decimal _itemBidPrice4;
		private decimal _itemBidPrice5;
		private decimal _itemBidPrice6;
		private decimal _itemBidPrice7;
		private decimal _itemBidPrice8;
		private decimal _itemBidPrice9;
		private decimal _itemBidPrice10;

		/// <summary>
		/// Numeric fee base per slot. ItemFeeBaseText holds a separate printable form, and the two
		/// are never synchronised.
		/// </summary>
		private decimal _itemFeeBase1;
		private decimal _itemFeeBase2;
		private decimal _itemFeeBase3;
		private decimal _itemFeeBase4;
		private decimal _itemFeeBase5;
		private decimal _itemFeeBase6;
		private decimal _itemFeeBase7;
		private decimal _itemFeeBase8;
		private decimal _itemFeeBase9;
		private decimal _itemFeeBase10;
		
		private string _itemFeeBaseText1;
		private string _itemFeeBaseText2;
		private string _itemFeeBaseText3;
		private string _itemFeeBaseText4;
		private string _itemFeeBaseText5;
		private string _itemFeeBaseText6;
		private string _itemFeeBaseText7;
		private string _itemFeeBaseText8;
		private string _itemFeeBaseText9;
		private string _itemFeeBaseText10;
		
		/// <summary>
		/// Adjustment factor per slot.
		/// </summary>
		private decimal _itemAdjustFactor1;
		private decimal _itemAdjustFactor2;
		private decimal _itemAdjustFactor3;
		private decimal _itemAdjustFactor4;
		private decimal _itemAdjustFactor5;
		private decimal _itemAdjustFactor6;
		private decimal _itemAdjustFactor7;
		private decimal _itemAdjustFactor8;
		private decimal _itemAdjustFactor9;
		private decimal _itemAdjustFactor10;
		
		
		/// <summary>
		/// Control price per slot, stored as given rather than derived from the fee base and
		/// factor.
		/// </summary>
		private decimal _itemControlPrice1;
		private decimal _itemControlPrice2;
		private decimal _itemControlPrice3;
		private decimal _itemControlPrice4;
		private decimal _itemControlPrice5;
		private decimal _itemControlPrice6;
		private decimal _itemControlPrice7;
		private decimal _itemControlPrice8;
		private decimal _itemControlPrice9;
		private decimal _itemControlPrice10;
		
		/// <summary>
		/// Printable control price text per slot, independent of the decimal control price.
		/// </summary>
		private string _itemControlText1;
		private string _itemControlText2;
		private string _itemControlText3;
		private string _itemControlText4;
		private string _itemControlText5;
		private string _itemControlText6;
		private string _itemControlText7;
		private string _itemControlText8;
		private string _itemControlText9;
		private string _itemControlText10;
		
		/// <summary>
		/// Section bid price, backed by _sectionBidPrice.
		/// </summary>
		public decimal Bdj_BiaoDuan
		{
			get { return _sectionBidPrice; }
			set { _sectionBidPrice = value; }
		}
		/// <summary>
		/// Fee base for the whole section.
		/// </summary>
		public decimal SectionFeeBase
		{
			get { return _sectionFeeBase; }
			set { _sectionFeeBase = value; }
		}
		
		/// <summary>
		/// Control price for the whole section.
		/// </summary>
		public decimal SectionControlPrice
		{
			get { return _sectionControlPrice; }
			set { _sectionControlPrice = value; }
		}
		
		/// <summary>
		/// Free text for the section fee information, backed by _feeInfoText.
		/// </summary>
		public string str_Mc_Bxfbf_TsInfo
		{
			get { return _feeInfoText; }
			set { _feeInfoText = value; }
		}

		/// <summary>
		/// Sub-project names. A null name marks a slot the sheet has not filled.
		/// </summary>
		public string ItemName1
		{
			get { return _itemName1; }
			set { _itemName1 = value; }
		}
		public string ItemName2
		{
			get { return _itemName2; }
			set { _itemName2 = value; }
		}
		public string ItemName3
		{
			get { return _itemName3; }
			set { _itemName3 = value; }
		}
		public string ItemName4
		{
			get { return _itemName4; }
			set { _itemName4 = value; }
		}
		public string ItemName5
		{
			get { return _itemName5; }
			set { _itemName5 = value; }
		}
		public string ItemName6
		{
			get { return _itemName6; }
			set { _itemName6 = value; }
		}
		public string ItemName7
		{
			get { return _itemName7; }
			set { _itemName7 = value; }
		}
		public string ItemName8
		{
			get { return _itemName8; }
			set { _itemName8 = value; }
		}
		public string ItemName9
		{
			get { return _itemName9; }
			set { _itemName9 = value; }
		}
		public string ItemName10
		{
			get { return _itemName10; }
			set { _itemName10 = value; }
		}
		/// <summary>
		/// Bid prices per slot. An unused slot returns 0, which is indistinguishable from a real
		/// zero price.
		/// </summary>
		public decimal ItemBidPrice1
		{
			get { return _itemBidPrice1; }
			set { _itemBidPrice1 = value; }
		}
		public decimal ItemBidPrice2
		{
			get { return _itemBidPrice2;}
			set { _itemBidPrice2 = value; }
		}
		public decimal ItemBidPrice3
		{
			get { return _itemBidPrice3;}
			set { _itemBidPrice3 = value; }
		}
		public decimal ItemBidPrice4
		{
			get { return _itemBidPrice4; }
			set { _itemBidPrice4 = value; }
		}
		public decimal ItemBidPrice5
		{
			get { return _itemBidPrice5; }
			set { _itemBidPrice5 = value; }
		}
		public decimal ItemBidPrice6
		{
			get { return _itemBidPrice6;}
			set { _itemBidPrice6 = value; }
		}
		public decimal ItemBidPrice7
		{
			get { return _itemBidPrice7;}
			set { _itemBidPrice7 = value; }
		}
		public decimal ItemBidPrice8
		{
			get { return _itemBidPrice8; }
			set { _itemBidPrice8 = value; }
		}
		public decimal ItemBidPrice9
		{
			get { return _itemBidPrice9;}
			set { _itemBidPrice9 = value; }
		}
		public decimal ItemBidPrice10
		{
			get { return _itemBidPrice10;}
			set { _itemBidPrice10 = value; }
		}
		/// <summary>
		/// Numeric fee base per slot. It defaults to 0 when unset.
		/// </summary>
		public decimal ItemFeeBase1
		{
			get { return _itemFeeBase1;}
			set { _itemFeeBase1 = value; }
		}
		public decimal ItemFeeBase2
		{
			get { return _itemFeeBase2; }
			set { _itemFeeBase2 = value; }
		}
		public decimal ItemFeeBase3
		{
			get { return _itemFeeBase3; }
			set { _itemFeeBase3 = value; }
		}
		public decimal ItemFeeBase4
		{
			get { return _itemFeeBase4;}
			set { _itemFeeBase4 = value; }
		}
		public decimal ItemFeeBase5
		{
			get { return _itemFeeBase5;}
			set { _itemFeeBase5 = value; }
		}
		public decimal ItemFeeBase6
		{
			get { return _itemFeeBase6; }
			set { _itemFeeBase6 = value; }
		}
		public decimal ItemFeeBase7
		{
			get { return _itemFeeBase7; }
			set { _itemFeeBase7 = value; }
		}
		public decimal ItemFeeBase8
		{
			get { return _itemFeeBase8;}
			set { _itemFeeBase8 = value; }
		}
		public decimal ItemFeeBase9
		{
			get { return _itemFeeBase9; }
			set { _itemFeeBase9 = value; }
		}
		public decimal ItemFeeBase10
		{
			get { return _itemFeeBase10; }
			set { _itemFeeBase10 = value; }
		}
		/// <summary>
		/// Display text of the fee base per slot. It may be null while the numeric value is 0.
		/// </summary>
		public string ItemFeeBaseText1
		{
			get { return _itemFeeBaseText1; }
			set { _itemFeeBaseText1 = value; }
		}
		public string ItemFeeBaseText2
		{
			get { return _itemFeeBaseText2;}
			set { _itemFeeBaseText2 = value; }
		}
		public string ItemFeeBaseText3
		{
			get { return _itemFeeBaseText3; }
			set { _itemFeeBaseText3 = value; }
		}
		public string ItemFeeBaseText4
		{
			get { return _itemFeeBaseText4; }
			set { _itemFeeBaseText4 = value; }
		}
		public string ItemFeeBaseText5
		{
			get { return _itemFeeBaseText5;}
			set { _itemFeeBaseText5 = value; }
		}
		public string ItemFeeBaseText6
		{
			get { return _itemFeeBaseText6;}
			set { _itemFeeBaseText6 = value; }
		}
		public string ItemFeeBaseText7
		{
			get { return _itemFeeBaseText7; }
			set { _itemFeeBaseText7 = value; }
		}
		public string ItemFeeBaseText8
		{
			get { return _itemFeeBaseText8; }
			set { _itemFeeBaseText8 = value; }
		}
		public string ItemFeeBaseText9
		{
			get { return _itemFeeBaseText9; }
			set { _itemFeeBaseText9 = value; }
		}
		public string ItemFeeBaseText10
		{
			get { return _itemFeeBaseText10; }
			set { _itemFeeBaseText10 = value; }
		}
		/// <summary>
		/// Adjustment factors per slot. An unset factor is 0, not 1.
		/// </summary>
		public decimal ItemAdjustFactor1
		{
			get { return _itemAdjustFactor1; }
			set { _itemAdjustFactor1 = value; }
		}
		public decimal ItemAdjustFactor2
		{
			get { return _itemAdjustFactor2; }
			set { _itemAdjustFactor2 = value; }
		}
		public decimal ItemAdjustFactor3
		{
			get { return _itemAdjustFactor3; }
			set { _itemAdjustFactor3 = value; }
		}
		public decimal ItemAdjustFactor4
		{
			get { return _itemAdjustFactor4; }
			set { _itemAdjustFactor4 = value; }
		}
		public decimal ItemAdjustFactor5
		{
			get { return _itemAdjustFactor5; }
			set { _itemAdjustFactor5 = value; }
		}
		public decimal ItemAdjustFactor6
		{
			get { return _itemAdjustFactor6; }
			set { _itemAdjustFactor6 = value; }
		}
		public decimal ItemAdjustFactor7
		{
			get { return _itemAdjustFactor7; }
			set { _itemAdjustFactor7 = value; }
		}
		public decimal ItemAdjustFactor8
		{
			get { return _itemAdjustFactor8; }
			set { _itemAdjustFactor8 = value; }
		}
		public decimal ItemAdjustFactor9
		{
			get { return _itemAdjustFactor9; }
			set { _itemAdjustFactor9 = value; }
		}
		public decimal ItemAdjustFactor10
		{
			get { return _itemAdjustFactor10; }
			set { _itemAdjustFactor10 = value; }
		}

		
		/// <summary>
		/// Control prices per slot. They default to 0 when unset.
		/// </summary>
		public decimal ItemControlPrice1
		{
			get { return _itemControlPrice1; }
			set { _itemControlPrice1 = value; }
		}
		public decimal ItemControlPrice2
		{
			get { return _itemControlPrice2; }
			set { _itemControlPrice2 = value; }
		}
		public decimal ItemControlPrice3
		{
			get { return _itemControlPrice3; }
			set { _itemControlPrice3 = value; }
		}
		public decimal ItemControlPrice4
		{
			get { return _itemControlPrice4; }
			set { _itemControlPrice4 = value; }
		}
		public decimal ItemControlPrice5
		{
			get { return _itemControlPrice5; }
			set { _itemControlPrice5 = value; }
		}
		public decimal ItemControlPrice6
		{
			get { return _itemControlPrice6; }
			set { _itemControlPrice6 = value; }
		}
		public decimal ItemControlPrice7
		{
			get { return _itemControlPrice7; }
			set { _itemControlPrice7 = value; }
		}
		public decimal ItemControlPrice8
		{
			get { return _itemControlPrice8; }
			set { _itemControlPrice8 = value; }
		}
		public decimal ItemControlPrice9
		{
			get { return _itemControlPrice9; }
			set { _itemControlPrice9 = value; }
		}
		public decimal ItemControlPrice10
		{
			get { return _itemControlPrice10; }
			set { _itemControlPrice10 = value; }
		}

		/// <summary>
		/// Display text of the control price per slot. It defaults to null when unset.
		/// </summary>
		public string ItemControlText1
		{
			get { return _itemControlText1; }
			set { _itemControlText1 = value; }
		}
		public string ItemControlText2
		{
			get { return _itemControlText2; }
			set { _itemControlText2 = value; }
		}
		public string ItemControlText3
		{
			get { return _itemControlText3; }
			set { _itemControlText3 = value; }
		}
		public string ItemControlText4
		{
			get { return _itemControlText4; }
			set { _itemControlText4 = value; }
		}
		public string ItemControlText5
		{
			get { return _itemControlText5; }
			set { _itemControlText5 = value; }
		}
		public string ItemControlText6
		{
			get { return _itemControlText6; }
			set { _itemControlText6 = value; }
		}
		public string ItemControlText7
		{
			get { return _itemControlText7; }
			set { _itemControlText7 = value; }
		}
		public string ItemControlText8
		{
			get { return _itemControlText8; }
			set { _itemControlText8 = value; }
		}
		public string ItemControlText9
		{
			get { return _itemControlText9; }
			set { _itemControlText9 = value; }
		}
		public string ItemControlText10
		{
			get { return _itemControlText10; }
			set { _itemControlText10 = value; }
		}
	}
}
