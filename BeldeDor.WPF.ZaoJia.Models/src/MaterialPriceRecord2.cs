/*
 * Holds one priced material line for a profile's main-material cost: identity, descriptive text,
 * price, quantity, total, delivery details and bid figures, for binding in the WPF layer. Text
 * properties read back as an empty string when unset, and several reject over-long input by
 * keeping the old value. Property setters raise a change notice only when the value really
 * differs, through OnPropertyChanged from ModelBase. Total is stored as given, not derived from
 * UnitPrice and Quantity here, so whoever changes price or quantity must set it too.
 */
using System;

namespace BeldeDor.WPF.ZaoJia.Models
{
	/// <summary>
	/// 型材主材费用
	/// </summary>
	[Serializable]
	public class MaterialPriceRecord2 : ModelBase, IKey
	{

		/// <summary>
		/// Marked NonSerialized, so the key is not kept through binary serialization and reads as 0
		/// after deserializing until reassigned.
		/// </summary>
		[NonSerialized]
		private UInt64 _Key;

		private string _SerialNo;
		/// <summary>
		/// 材料型号
		/// </summary>
		public string SerialNo
		{
			get
			{
				if (_SerialNo == null)
				{
					return string.Empty;
				}
				else
					return _SerialNo;
			}
			set
			{
				if (_SerialNo != value)
				{
					// A value over 20 characters is dropped without error: the field keeps its old
					// value and no notice is raised, so a 21-character serial number leaves the
					// previous one in place.
					if (value != null && value.Length > 20)
						return;

					_SerialNo = value;
					OnPropertyChanged("SerialNo");
				}
			}
		}

		private string _Code;
		/// <summary>
		/// 材料编号
		/// </summary>
		public string Code
		{
			get
			{
				if (_Code == null)
				{
					return string.Empty;
				}
				else
					return _Code;
			}
			set
			{
				if (_Code != value)
				{
					if (value != null && value.Length > 20)
						return;

					_Code = value;
					// The notice is raised under "Bh", not "Code", so a listener keyed on "Code"
					// is not told of this change.
					OnPropertyChanged("Bh");
				}
			}
		}

		private string _Name;
		/// <summary>
		/// 材料名称
		/// </summary>
		public string Name
		{
			get
			{
				if (_Name == null)
				{
					return string.Empty;
				}
				else
					return _Name;
			}
			set
			{
				if (_Name != value)
				{
					// Name and Specification allow up to 255 characters; a 256-character value is
					// ignored the same way.
					if (value != null && value.Length > 255)
						return;

					_Name = value;
					// Raised under "Mc" rather than "Name".
					OnPropertyChanged("Mc");
				}
			}
		}

		private string _Specification;
		/// <summary>
		/// 材料规格
		/// </summary>
		public string Specification
		{
			get
			{
				if (_Specification == null)
				{
					return string.Empty;
				}
				else
					return _Specification;
			}
			set
			{
				if (_Specification != value)
				{
					if (value != null && value.Length > 255)
						return;

					_Specification = value;
					OnPropertyChanged("Specification");
				}
			}
		}

		private string _Unit;
		/// <summary>
		/// 材料单位
		/// </summary>
		public string Unit
		{
			get
			{
				if (_Unit == null)
				{
					return string.Empty;
				}
				else
					return _Unit;
			}
			set
			{
				if (_Unit != value)
				{

					// Unit shares the 20-character limit of SerialNo and Code.
					if (value != null && value.Length > 20)
						return;

					_Unit = value;
					// Raised under "Dw" rather than "Unit".
					OnPropertyChanged("Dw");
				}
			}
		}

		private decimal _UnitPrice;
		/// <summary>
		/// 材料单价
		/// </summary>
		public decimal UnitPrice
		{
			get
			{
				return _UnitPrice;
			}
			set
			{
				if (_UnitPrice != value)
				{
					_UnitPrice = value;
					OnPropertyChanged("UnitPrice");
				}
			}
		}

		private decimal _Quantity;
		/// <summary>
		/// 材料数量
		/// </summary>
		public decimal Quantity
		{
			get
			{
				return _Quantity;
			}
			set
			{
				if (_Quantity != value)
				{
					_Quantity = value;
					// Raised under "Sl" rather than "Quantity".
					OnPropertyChanged("Sl");
				}
			}
		}

		private decimal _Total;
		/// <summary>
		/// 材料合计
		/// </summary>
		public decimal Total
		{
			get
			{
				return _Total;
			}
			set
			{
				if (_Total != value)
				{
					_Total = value;
					OnPropertyChanged("Total");
				}
			}
		}

		private string _Supplier;
		/// <summary>
		/// 供应商
		/// </summary>
		public string Supplier
		{
			get
			{
				if (_Supplier == null)
				{
					return string.Empty;
				}
				else
					return _Supplier;
			}
			set
			{
				// Unlike SerialNo or Remark, Supplier, Origin, Pinpai, QualityGrade and the
				// delivery fields take any length; null is only mapped to an empty string on read.
				if (_Supplier != value)
				{
					_Supplier = value;
					OnPropertyChanged("Supplier");
				}
			}
		}

		private string _Origin;
		/// <summary>
		/// 产地
		/// </summary>
		public string Origin
		{
			get
			{
				if (_Origin == null)
				{
					return string.Empty;
				}
				else
					return _Origin;
			}
			set
			{
				if (_Origin != value)
				{
					_Origin = value;
					OnPropertyChanged("Origin");
				}
			}
		}

		private string _Pinpai;
		/// <summary>
		/// 品牌
		/// </summary>
		public string Pinpai
		{
			get
			{
				if (_Pinpai == null)
				{
					return string.Empty;
				}
				else
					return _Pinpai;
			}
			set
			{
				if (_Pinpai != value)
				{
					_Pinpai = value;
					OnPropertyChanged("Pinpai");
				}
			}
		}

		private string _QualityGrade;
		/// <summary>
		/// 质量等级
		/// </summary>
		public string QualityGrade
		{
			get
			{
				if (_QualityGrade == null)
				{
					return string.Empty;
				}
				else
					return _QualityGrade;
			}
			set
			{
				if (_QualityGrade != value)
				{
					_QualityGrade = value;
					OnPropertyChanged("QualityGrade");
				}
			}
		}

		private string _Remark;
		/// <summary>
		/// 备注
		/// </summary>
		public string Remark
		{
			get
			{
				if (_Remark == null)
				{
					return string.Empty;
				}
				else
					return _Remark;
			}
			set
			{
				if (_Remark != value)
				{

					if (value != null && value.Length > 255)
						return;

					_Remark = value;
					// Raised under "Bz" rather than "Remark", after the 255-character check.
					OnPropertyChanged("Bz");
				}
			}
		}

		private string _DeliveryMode;

		public string DeliveryMode
		{
			get
			{
				if (_DeliveryMode == null)
				{
					return string.Empty;
				}
				else
					return _DeliveryMode;
			}
			set
			{
				if (_DeliveryMode != value)
				{
					_DeliveryMode = value;
					OnPropertyChanged("DeliveryMode");
				}
			}
		}

		private string _DeliveryPlace;

		public string DeliveryPlace
		{
			get
			{
				if (_DeliveryPlace == null)
				{
					return string.Empty;
				}
				else
					return _DeliveryPlace;
			}
			set
			{
				if (_DeliveryPlace != value)
				{
					_DeliveryPlace = value;
					OnPropertyChanged("DeliveryPlace");
				}
			}
		}

		private string _DiscountRate;

		/// <summary>
		/// Kept as text, not a number, so any arithmetic with it needs parsing by the caller.
		/// </summary>
		public string DiscountRate
		{
			get
			{
				if (_DiscountRate == null)
				{
					return string.Empty;
				}
				else
					return _DiscountRate;
			}
			set
			{
				if (_DiscountRate != value)
				{
					_DiscountRate = value;
					OnPropertyChanged("DiscountRate");
				}
			}
		}

		private string _SbszPlace;

		public string SbszPlace
		{
			get
			{
				if (_SbszPlace == null)
				{
					return string.Empty;
				}
				else
					return _SbszPlace;
			}
			set
			{
				if (_SbszPlace != value)
				{
					_SbszPlace = value;
					OnPropertyChanged("SbszPlace");
				}
			}
		}

		private decimal _DirectCost;

		public decimal DirectCost
		{
			get
			{
				return _DirectCost;
			}
			set
			{
				if (_DirectCost != value)
				{
					_DirectCost = value;
					OnPropertyChanged("DirectCost");
				}
			}
		}

		/// <summary>
		/// All fields start null or 0, so string getters return an empty string and decimals return
		/// 0 until set.
		/// </summary>
		public MaterialPriceRecord2() { }

		public ulong Key
		{
			get
			{
				return this._Key;
			}
			// Stores the key without a change notice or range check; any ulong, including 0, is
			// accepted.
			set
			{
				this._Key = value;
			}
		}

		/// <summary>
		/// These auto-properties raise no change notice, so bound views do not refresh when code
		/// sets them.
		/// </summary>
		public string MaterialId { get; set; }

		public bool IsPriced { get; set; }
		public bool IsFlatRate { get; set; }
		public bool IsMainMaterial { get; set; }
		public bool IsProvisional { get; set; }

		/// <summary>
		/// BidUnitPrice and BidQuantity are kept apart from UnitPrice and Quantity; neither pair
		/// updates the other or Total.
		/// </summary>
		public decimal BidUnitPrice { get; set; }

		public decimal BidQuantity { get; set; }

	}
}
