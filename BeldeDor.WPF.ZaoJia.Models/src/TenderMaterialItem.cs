/*
 * Holds one tender material row for binding, pairing the stored price and quantity with separate
 * bid values and four flags. Text setters first test for a change and then, for the capped fields,
 * the length: Xh, Bh and Dw take at most 20 characters, and Bz, Gg and Mc take at most 255.
 * Getters turn null into an empty string. The key is excluded from binary serialization, so it
 * reads 0 after a round trip.
 */
using System;
using System.ComponentModel.DataAnnotations;   
using System.Xml.Serialization;

namespace BeldeDor.WPF.ZaoJia.Models
{
    /// <summary>
    /// Serializable tender material row; length-limited setters drop values that are too long,
    /// while Cd, Gys, Pinpai and Zldj accept any length.
    /// </summary>
    [Serializable()]
    public class ZaoJia_GC_Zbss : ModelBase, IKey
    {
        [NonSerialized]
        private ulong _Key;


        string _Xh;
        public string Xh
        {
            get { return (_Xh == null) ? String.Empty : _Xh; }
            set
            {
                // With the field null, assigning an empty string passes the change test and raises
                // Xh, although the getter returns an empty string both before and after.
                if (_Xh != value)
                {
                    // The length check dereferences value, so assigning null while a value is
                    // stored throws NullReferenceException; null is accepted only when the field
                    // is already null, where the equality test makes it a no-op.
                    if (value.Length <= 20)
                    {
                        _Xh = value;
                        base.OnPropertyChanged("Xh");
                    }
                }
            }
        }
        string _Bh;
        public string Bh
        {
            get { return (_Bh == null) ? String.Empty : _Bh; }
            set
            {
                if (_Bh != value)
                {
                    if (value.Length <= 20)
                    {
                         _Bh = value;
                        base.OnPropertyChanged("Bh");
                    }
                }
            }
        }

        string _Bz;
        public string Bz
        {
            get { return (_Bz == null) ? String.Empty : _Bz; }
            set
            {
                if (_Bz != value)
                {
                    // A 255-character remark is stored; a 256-character one leaves the previous
                    // remark in place and raises nothing, so the view keeps showing the old text.
                    if (value.Length <= 255)
                    {
                        _Bz = value;
                        base.OnPropertyChanged("Bz");
                    }
                }
            }
        }
        string _Cd;
        public string Cd
        {
            get { return (_Cd == null) ? String.Empty : _Cd; }
            set
            {
                // Cd, Gys, Pinpai and Zldj skip the length test, so unlike the capped fields they
                // also accept null, which clears the field and reads back as an empty string.
                if (_Cd != value)
                {
                    _Cd = value;
                    base.OnPropertyChanged("Cd");
                }
            }
        }

        /// <summary>
        /// These flags are auto-properties that never notify, so a view bound to them does not
        /// update when they change in code.
        /// </summary>
        public bool IsSupplierProvided { get; set; }
        public bool IsPriced { get; set; }
        public bool IsProvisional { get; set; }
        public bool IsTenderMaterial { get; set; }
        decimal _Dj;
        public decimal Dj
        {
            get { return _Dj; }
            set
            {
                // Decimal equality is numeric, so assigning 3.00 over a stored 3 is no change, and
                // neither the value nor its scale is replaced.
                if (_Dj != value)
                {
                    _Dj = value;
                    base.OnPropertyChanged("Dj");
                }
            }
        }
        string _Dw;
        public string Dw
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
        public string Gg
        {
            get { return (_Gg == null) ? String.Empty : _Gg; }
            set
            {
                if (_Gg != value)
                {
                    if (value.Length <= 255)
                    {
                        _Gg = value;
                        base.OnPropertyChanged("Gg");
                    }
                }
            }
        }
        string _Gys;
        public string Gys
        {
            get { return (_Gys == null) ? String.Empty : _Gys; }
            set
            {
                if (_Gys != value)
                {
                    _Gys = value;
                    base.OnPropertyChanged("Gys");
                }
            }
        }
        decimal _Hj;
        /// <summary>
        /// Stored value only; not derived from Dj times Sl or from the bid values.
        /// </summary>
        public decimal Hj
        {
            get { return _Hj; }
            set
            {
                if (_Hj != value)
                {
                    _Hj = value;
                    base.OnPropertyChanged("Hj");
                }
            }
        }
        string _Mc;
        public string Mc
        {
            get { return (_Mc == null) ? String.Empty : _Mc; }
            set
            {
                if (_Mc != value)
                {
                    if (value.Length <= 255)
                    {
                        _Mc = value;
                        base.OnPropertyChanged("Mc");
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
        public decimal Sl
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
        /// Bid price and quantity are kept apart from Dj and Sl and do not notify.
        /// </summary>
        public decimal BidUnitPrice { get; set; }
        public decimal BidQuantity { get; set; }
        string _Zldj;
        public string Zldj
        {
            get { return (_Zldj == null) ? String.Empty : _Zldj; }
            set
            {
                if (_Zldj != value)
                {
                    // Replacing Zldj has no effect on Dj, Hj or the bid values; each is set on its
                    // own.
                    _Zldj = value;
                    base.OnPropertyChanged("Zldj");
                }
            }
        }

        /// <summary>
        /// Key is read and written without notification, and nothing here assigns or checks it.
        /// </summary>
        public ulong Key
        {
            get { return _Key; }
            set { _Key = value; }
        }
        
    }
}
