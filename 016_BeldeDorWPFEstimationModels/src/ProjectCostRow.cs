using System;
using C1.WPF.FlexGrid;

namespace BeldeDor.WPF.Estimation.Models
{
    /// <summary>
    /// 差额投资表
    /// </summary>
    [Serializable]
    public class ProjectCostRow : ModelBase, IKey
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
        public string SequenceNo 
        {
            // Never returns null. An unset value reads as an empty string.
            get { return (_SequenceNo == null) ? string.Empty : _SequenceNo; } 
            set 
            { 
                // A value longer than 20 characters is ignored and the old value is kept. For
                // example, a 21-character string leaves SequenceNo unchanged.
                if(_SequenceNo != value && value.Length <= 20)
                {
                    _SequenceNo = value; 
                    OnPropertyChanged("SequenceNo"); 
                }   
            } 
        }

        private string _Code;
        /// <summary>
        /// 编号
        /// </summary>
        public string Code 
        {
            get { return _Code; } 
            // Like every setter here, this raises a notification only when the value actually
            // changes, so assigning the same value again does not update the grid.
            set
            {
                if (_Code != value)
                {
                    _Code = value; 
                    OnPropertyChanged("Code");
                }
            }
        }

        private string _Name;
        /// <summary>
        /// 名称
        /// </summary>
        public string Name 
        { 
            get { return _Name; }
            set
            {
                if (_Name != value)
                {
                    _Name = value;
                    OnPropertyChanged("Name");
                }
            }
        }

        private string _Spec;
        /// <summary>
        /// 规格
        /// </summary>
        public string Spec 
        {
            get { return _Spec; } 
            set
            {
                if (_Spec != value)
                {
                    _Spec = value; 
                    OnPropertyChanged("Spec");
                }
            }
        }
       
        private string _Unit;
        /// <summary>
        /// 单位
        /// </summary>
        public string Unit 
        {
            get { return _Unit; } 
            set
            {
                if (_Unit != value)
                {
                    _Unit = value;
                    OnPropertyChanged("Unit");
                }
            }
        }

        private decimal _Quantity;
        /// <summary>
        /// 数量
        /// </summary>
        public decimal Quantity 
        {
            get { return _Quantity; } 
            set
            {
                if (_Quantity != value)
                {
                    _Quantity = value;
                    OnPropertyChanged("Quantity");
                }
            }
        }

        private decimal _BidUnitPrice;
        /// <summary>
        /// 投标单价
        /// </summary>
        public decimal BidUnitPrice 
        {
            get { return _BidUnitPrice; } 
            set
            {
                if (_BidUnitPrice != value)
                {
                    _BidUnitPrice = value;
                    OnPropertyChanged("BidUnitPrice");
                }
            }
        }

        private decimal _BaseUnitPrice;
        /// <summary>
        /// 基准单价
        /// </summary>
        public decimal BaseUnitPrice 
        {
            get { return _BaseUnitPrice; } 
            set
            {
                if (_BaseUnitPrice != value)
                {
                    _BaseUnitPrice = value;
                    OnPropertyChanged("BaseUnitPrice");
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
        public decimal RiskCoefficient 
        {
            get { return _RiskCoefficient; } 
            set
            {
                if (_RiskCoefficient != value)
                {
                    _RiskCoefficient = value;
                    OnPropertyChanged("RiskCoefficient");
                }
            }
        }

        private string _Remark;
        /// <summary>
        /// 备注
        /// </summary>
        public string Remark 
        {
            get { return _Remark; } 
            set
            {
                if (_Remark != value)
                {
                    _Remark = value;
                    OnPropertyChanged("Remark");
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
