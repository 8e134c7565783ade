using System;
#if WPF
using C1.WPF.FlexGrid;
#endif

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
    /// 差额投资表
    /// </summary>
    [Serializable]
    public partial class ZaoJia_GC_Cetzb : ModelBase, IKey
    {
        /// <summary>
        /// Not serialized, so after a round trip through serialization the key is back at 0 and has
        /// to be assigned again.
        /// </summary>
        [NonSerialized]
        private ulong _Key;

        #region 属性
        private string _SequenceNo;
        /// <summary>
        /// 序号
        /// </summary>
        public string Xh 
        {
            // Never returns null. An unset value reads as an empty string.
            get { return (_SequenceNo == null) ? string.Empty : _SequenceNo; } 
            set 
            { 
                // A value longer than 20 characters is ignored and the old value is kept. For
                // example, a 21-character string leaves SequenceNo unchanged.
                if(_SequenceNo != value && (value == null || value.Length <= 20))
                {
                    _SequenceNo = value; 
                    OnPropertyChanged("Xh"); 
                }   
            } 
        }

        private string _Code;
        /// <summary>
        /// 编号
        /// </summary>
        public string Bh 
        {
            get { return _Code; } 
            // Like every setter here, this raises a notification only when the value actually
            // changes, so assigning the same value again does not update the grid.
            set
            {
                if (_Code != value)
                {
                    _Code = value; 
                    OnPropertyChanged("Bh");
                }
            }
        }

        private string _Name;
        /// <summary>
        /// 名称
        /// </summary>
        public string Mc 
        { 
            get { return _Name; }
            set
            {
                if (_Name != value)
                {
                    _Name = value;
                    OnPropertyChanged("Mc");
                }
            }
        }

        private string _Spec;
        /// <summary>
        /// 规格
        /// </summary>
        public string Gg 
        {
            get { return _Spec; } 
            set
            {
                if (_Spec != value)
                {
                    _Spec = value; 
                    OnPropertyChanged("Gg");
                }
            }
        }
       
        private string _Unit;
        /// <summary>
        /// 单位
        /// </summary>
        public string Dw 
        {
            get { return _Unit; } 
            set
            {
                if (_Unit != value)
                {
                    _Unit = value;
                    OnPropertyChanged("Dw");
                }
            }
        }

        private decimal _Quantity;
        /// <summary>
        /// 数量
        /// </summary>
        public decimal Sl 
        {
            get { return _Quantity; } 
            set
            {
                if (_Quantity != value)
                {
                    _Quantity = value;
                    OnPropertyChanged("Sl");
                }
            }
        }

        private decimal _BidUnitPrice;
        /// <summary>
        /// 投标单价
        /// </summary>
        public decimal TbDj 
        {
            get { return _BidUnitPrice; } 
            set
            {
                if (_BidUnitPrice != value)
                {
                    _BidUnitPrice = value;
                    OnPropertyChanged("TbDj");
                }
            }
        }

        private decimal _BaseUnitPrice;
        /// <summary>
        /// 基准单价
        /// </summary>
        public decimal JzDj 
        {
            get { return _BaseUnitPrice; } 
            set
            {
                if (_BaseUnitPrice != value)
                {
                    _BaseUnitPrice = value;
                    OnPropertyChanged("JzDj");
                }
            }
        }

        private decimal _PurchaseTotal;
        public decimal PurchaseTotal 
        {
            get { return _PurchaseTotal; } 
            set
            {
                if (_PurchaseTotal != value)
                {
                    _PurchaseTotal = value;
                    OnPropertyChanged("PurchaseTotal");
                }
            }
        }

        private decimal _ConfirmedPrice;
        /// <summary>
        /// 签认(调整)价
        /// </summary>
        public decimal ConfirmedPrice
        {
            get { return _ConfirmedPrice; } 
            set
            {
                if (_ConfirmedPrice != value)
                {
                    _ConfirmedPrice = value;
                    OnPropertyChanged("ConfirmedPrice");
                }
            }
        }

        private decimal _RiskCoefficient;
        /// <summary>
        /// 风险系数
        /// </summary>
        public decimal Fxxs 
        {
            get { return _RiskCoefficient; } 
            set
            {
                if (_RiskCoefficient != value)
                {
                    _RiskCoefficient = value;
                    OnPropertyChanged("Fxxs");
                }
            }
        }

        private string _Remark;
        /// <summary>
        /// 备注
        /// </summary>
        public string Bz 
        {
            get { return _Remark; } 
            set
            {
                if (_Remark != value)
                {
                    _Remark = value;
                    OnPropertyChanged("Bz");
                }
            }
        }

        /// <summary>
        /// Does not notify, so bound views do not pick up changes to it.
        /// </summary>
        public bool IsPrimaryMaterial { get; set; }

        /// <summary>
        /// The key is used through IKey. It is not persisted, because the backing field is
        /// NonSerialized.
        /// </summary>
        public ulong Key
        {
            get { return _Key; }
            set { _Key = value; }
        }
        #endregion
    }
}
