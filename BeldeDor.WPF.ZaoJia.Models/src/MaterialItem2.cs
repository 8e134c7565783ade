/*
 * Holds one material line item with change notification for data binding. Every string property
 * reads back as an empty string when its field is null. Several string setters cap length by
 * dropping longer input, so the stored value stays as it was and no event fires. The backed
 * properties notify only when the value differs. The auto-implemented flags and the settlement and
 * bid figures store values without any notification.
 */
using System;

namespace BeldeDor.WPF.ZaoJia.Models
{
    [Serializable]
    public class MaterialItem2 : ModelBase, IKey
    {
        /// <summary>
        /// Excluded from binary serialization, so a deserialized item has Key 0 until it is
        /// assigned again.
        /// </summary>
        [NonSerialized]
        private ulong _Key;
        private string _Code;
        private string _SerialNumber;
        private string _Name;
        private string _Specification;
        private string _Unit;
        private decimal _UnitPrice;
        private decimal _Quantity;
        private decimal _Total;
        private string _Supplier;
        private string _Origin;
        private string _Pinpai;
        private string _QualityGrade;
        private string _Remarks;
        private string _DeliveryMode;
        private string _DeliveryPlace;
        private bool _IsEquipment;
        /// <summary>
        /// Leaves every field at its default. The string getters turn those null fields into empty
        /// strings on read.
        /// </summary>
        public MaterialItem2()
        {
        }

        public string Remarks
        {
            get
            {
                return _Remarks == null ? string.Empty : _Remarks;
            }
            set
            {
                // The check compares the raw field, not the getter. Assigning an empty string over
                // a null field therefore counts as a change and raises Remarks, although the
                // getter returned an empty string before and after.
                if (_Remarks != value)
                {
                    // Input over 255 characters is dropped without notification. A null value
                    // reaches Length and throws unless the field is already null, because only
                    // then does the equality check return first.
                    if (value.Length > 255)
                    {
                        return;
                    }

                    _Remarks = value;
                    OnPropertyChanged("Remarks");
                }
            }
        }

        public string Origin
        {
            get
            {
                return _Origin == null ? string.Empty : _Origin;
            }
            set
            {
                // Origin has no length cap and no Length call, so null is accepted here and reads
                // back as an empty string.
                if (_Origin != value)
                {
                    _Origin = value;
                    OnPropertyChanged("Origin");
                }
            }
        }

        public string DeliveryMode
        {
            get
            {
                return _DeliveryMode == null ? string.Empty : _DeliveryMode;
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

        public string DeliveryPlace
        {
            get
            {
                return _DeliveryPlace == null ? string.Empty : _DeliveryPlace;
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

        public decimal UnitPrice
        {
            get
            {
                return _UnitPrice;
            }
            set
            {
                // Setting UnitPrice leaves Total untouched. Total, UnitPrice and Quantity are each
                // stored on their own, and none of these setters derives one from the others.
                if (_UnitPrice != value)
                {
                    _UnitPrice = value;
                    OnPropertyChanged("UnitPrice");
                }
            }
        }

        public string Unit
        {
            get
            {
                return _Unit == null ? string.Empty : _Unit;
            }
            set
            {
                if (_Unit != value)
                {
                    // Unit allows at most 20 characters, so a 21-character value is dropped and
                    // the old one kept. An accepted change is announced under the name Dw.
                    if (value.Length > 20)
                    {
                        return;
                    }
                    _Unit = value;
                    OnPropertyChanged("Dw");
                }
            }
        }

        public string Specification
        {
            get
            {
                return _Specification == null ? string.Empty : _Specification;
            }
            set
            {
                if (_Specification != value)
                {
                    if (value.Length > 255)
                    {
                        return;
                    }
                    _Specification = value;
                    OnPropertyChanged("Specification");
                }
            }
        }

        public string Supplier
        {
            get
            {
                return _Supplier == null ? string.Empty : _Supplier;
            }
            set
            {
                if (_Supplier != value)
                {
                    _Supplier = value;
                    OnPropertyChanged("Supplier");
                }
            }
        }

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

        /// <summary>
        /// None of these auto-properties raises change notification, so assigning them never fires
        /// an event from this class.
        /// </summary>
        public bool IsAppraised { get; set; }

        public bool IsCompetitive { get; set; }

        public bool IsMainMaterial { get; set; }

        public bool IsSupplied { get; set; }

        public decimal SettlementUnitPrice { get; set; }

        public decimal SettlementQuantity { get; set; }
        public string Name
        {
            get
            {
                return _Name == null ? string.Empty : _Name;
            }
            set
            {
                if (_Name != value)
                {
                    // Name caps at 255 characters like Remarks. An accepted change is announced as
                    // Mc.
                    if (value.Length > 255)
                    {
                        return;
                    }
                    _Name = value;
                    OnPropertyChanged("Mc");
                }
            }
        }


        public string Pinpai
        {
            get
            {
                return _Pinpai == null ? string.Empty : _Pinpai;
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

        public decimal Quantity
        {
            get
            {
                return _Quantity;
            }
            set
            {
                // Any decimal is stored as given, with no rounding or range check. Zero and
                // negative quantities are accepted.
                if (_Quantity != value)
                {
                    _Quantity = value;
                    // Quantity changes are announced under the name Sl.
                    OnPropertyChanged("Sl");
                }
            }
        }

        public decimal BidUnitPrice { get; set; }

        public decimal BidQuantity { get; set; }

        public string Code
        {
            get
            {
                return _Code == null ? string.Empty : _Code;
            }
            set
            {
                if (_Code != value)
                {
                    // Code allows up to 20 characters, and an accepted change raises Bh.
                    if (value.Length > 20)
                    {
                        return;
                    }
                    _Code = value;
                    OnPropertyChanged("Bh");
                }
            }
        }
        public string QualityGrade
        {
            get
            {
                return _QualityGrade == null ? string.Empty : _QualityGrade;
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

        public string SerialNumber
        {
            get
            {
                return _SerialNumber == null ? string.Empty : _SerialNumber;
            }
            set
            {
                if (_SerialNumber != value)
                {
                    // SerialNumber has the same 20-character cap, and longer input is dropped
                    // without notification.
                    if (value.Length > 20)
                    {
                        return;
                    }
                    _SerialNumber = value;
                    OnPropertyChanged("SerialNumber");
                }
            }
        }

        public bool IsEquipment
        {
            get { return _IsEquipment; }
            set
            {
                // Returns before assigning when the flag is unchanged, so IsEquipment is raised
                // only on a real change from false to true or back.
                if (_IsEquipment == value) return;
                _IsEquipment = value;
                OnPropertyChanged("IsEquipment");
            }
        }

        public ulong Key
        {
            get
            {
                return _Key;
            }
            set
            {
                // Stores any value, including 0, and raises no notification.
                _Key = value;
            }
        }
    }
}
