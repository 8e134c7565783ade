using System;
using System.ComponentModel.DataAnnotations;   
using System.Xml.Serialization;

namespace BeldeDor.WPF.ZaoJia.Models
{
    /// <summary>
    /// Serializable tender material row; length-limited setters drop values that are too long,
    /// while Origin, Supplier, Pinpai and QualityGrade accept any length.
    /// </summary>
    [Serializable()]
    public class TenderMaterialItem : ModelBase, IKey
    {
        /// <summary>
        /// NonSerialized, so the key resets to 0 after deserialization.
        /// </summary>
        [NonSerialized]
        private ulong _Key;


        string _Xh;
        public string SerialNumber
        {
            get { return (_Xh == null) ? String.Empty : _Xh; }
            set
            {
                // A null value that differs from the stored one reaches value.Length and throws;
                // assigning the current value returns before that check.
                if (_Xh != value)
                {
                    // Values over 20 characters are ignored silently and the previous value stays.
                    if (value.Length <= 20)
                    {
                        _Xh = value;
                        base.OnPropertyChanged("SerialNumber");
                    }
                }
            }
        }
        string _Bh;
        public string MaterialCode
        {
            get { return (_Bh == null) ? String.Empty : _Bh; }
            set
            {
                if (_Bh != value)
                {
                    if (value.Length <= 20)
                    {
                         _Bh = value;
                        base.OnPropertyChanged("MaterialCode");
                    }
                }
            }
        }

        string _Bz;
        public string Remark
        {
            get { return (_Bz == null) ? String.Empty : _Bz; }
            set
            {
                if (_Bz != value)
                {
                    if (value.Length <= 255)
                    {
                        _Bz = value;
                        base.OnPropertyChanged("Bz");
                    }
                }
            }
        }
        string _Cd;
        public string Origin
        {
            get { return (_Cd == null) ? String.Empty : _Cd; }
            set
            {
                // No length check here, unlike the code and text fields above.
                if (_Cd != value)
                {
                    _Cd = value;
                    base.OnPropertyChanged("Origin");
                }
            }
        }

        /// <summary>
        /// These flags are plain auto-properties and raise no notification, so bound checkboxes are
        /// not refreshed when code changes them.
        /// </summary>
        public bool IsSupplierProvided { get; set; }
        public bool IsPriced { get; set; }
        public bool IsProvisional { get; set; }
        public bool IsTenderMaterial { get; set; }
        decimal _Dj;
        public decimal UnitPrice
        {
            get { return _Dj; }
            set
            {
                if (_Dj != value)
                {
                    _Dj = value;
                    base.OnPropertyChanged("UnitPrice");
                }
            }
        }
        string _Dw;
        public string Unit
        {
            get { return (_Dw == null) ? String.Empty : _Dw; }
            set
            {
                if (_Dw != value)
                {
                    if (value.Length <= 20)
                    {
                        _Dw = value;
                        base.OnPropertyChanged("Dw");
                    }
                }
            }
        }
        string _Gg;
        public string Specification
        {
            get { return (_Gg == null) ? String.Empty : _Gg; }
            set
            {
                if (_Gg != value)
                {
                    if (value.Length <= 255)
                    {
                        _Gg = value;
                        base.OnPropertyChanged("Specification");
                    }
                }
            }
        }
        string _Gys;
        public string Supplier
        {
            get { return (_Gys == null) ? String.Empty : _Gys; }
            set
            {
                if (_Gys != value)
                {
                    _Gys = value;
                    base.OnPropertyChanged("Supplier");
                }
            }
        }
        decimal _Hj;
        /// <summary>
        /// Stored value only; not derived from UnitPrice times Quantity or from the bid values.
        /// </summary>
        public decimal TotalPrice
        {
            get { return _Hj; }
            set
            {
                if (_Hj != value)
                {
                    _Hj = value;
                    base.OnPropertyChanged("TotalPrice");
                }
            }
        }
        string _Mc;
        public string MaterialName
        {
            get { return (_Mc == null) ? String.Empty : _Mc; }
            set
            {
                if (_Mc != value)
                {
                    if (value.Length <= 255)
                    {
                        _Mc = value;
                        base.OnPropertyChanged("MaterialName");
                    }
                }
            }
        }
        string _Pinpai;
        public string Pinpai
        {
            get { return (_Pinpai == null) ? String.Empty : _Pinpai; }
            set
            {
                if (_Pinpai != value)
                {
                    _Pinpai = value;
                    base.OnPropertyChanged("Pinpai");
                }
            }
        }
        decimal _Sl;
        public decimal Quantity
        {
            get { return _Sl; }
            set
            {
                if (_Sl != value)
                {
                    _Sl = value;
                    base.OnPropertyChanged("Sl");
                }
            }
        }
        /// <summary>
        /// Bid price and quantity are kept apart from UnitPrice and Quantity and do not notify.
        /// </summary>
        public decimal BidUnitPrice { get; set; }
        public decimal BidQuantity { get; set; }
        string _Zldj;
        public string QualityGrade
        {
            get { return (_Zldj == null) ? String.Empty : _Zldj; }
            set
            {
                if (_Zldj != value)
                {
                    _Zldj = value;
                    base.OnPropertyChanged("QualityGrade");
                }
            }
        }

        /// <summary>
        /// Part of IKey; assigning it raises no change notification.
        /// </summary>
        public ulong Key
        {
            get { return _Key; }
            set { _Key = value; }
        }
        
    }
}
