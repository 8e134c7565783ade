/*
 * Represents one material row. Its text properties never return null, store only values within a
 * length cap and notify through the base class on change, while the decimal properties notify on
 * any numeric change. Key identifies the row through IKey but is marked NonSerialized, so binary
 * serialization drops it and a deserialized copy reads 0 until it is set again. MaterialId is a
 * plain auto-property.
 */
using System;
using System.ComponentModel.DataAnnotations;   
using System.Xml.Serialization;

namespace BeldeDor.WPF.ZaoJia.Models
{
    [Serializable()]
    public partial class ZaoJia_GC_Jpclb : ModelBase, IKey
    {

        [NonSerialized]
        private ulong _Key;


        string _Xh;
        public string Xh
        {
            // The getter maps null to an empty string, but the setter compares against the raw
            // field: with the field null, assigning "" stores it and raises Xh even though the
            // getter returned "" before and after.
            get { return (_Xh == null) ? string.Empty : _Xh; }
            set
            {
                // A null value clears the stored one, and a
                // 21-character code is silently ignored with no notification.
                if (_Xh != value && (value == null || value.Length <= 20))
                {
                    _Xh = value;
                    base.OnPropertyChanged("Xh");
                }
            }
        }
        string _Bh;
       
        public string Bh
        {
            get { return (_Bh == null) ? string.Empty : _Bh; }
            set
            {
                // Bh uses the same 20-character cap as Xh and Dw.
                if (_Bh != value && (value == null || value.Length <= 20))
                {
                     _Bh = value;
                    base.OnPropertyChanged("Bh");
                }
            }
        }

        string _Bz;
        public string Bz
        {
            get { return (_Bz == null) ? string.Empty : _Bz; }
            set
            {
                // Bz, Gg and Mc accept up to 255 characters; longer input
                // leaves the old value in place.
                if (_Bz != value && (value == null || value.Length <= 255))
                {
                    _Bz = value;
                    base.OnPropertyChanged("Bz");
                }
            }
        }
        decimal _Dj;
        public decimal Dj
        {
            get { return _Dj; }
            set
            {
                // Decimals compare by value, so 12.50 over a stored 12.5 is treated as unchanged
                // and the stored scale stays 12.5.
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
            get { return (_Dw == null) ? string.Empty : _Dw; }
            set
            {
                if (_Dw != value && (value == null || value.Length <= 20))
                {
                    _Dw = value;
                    base.OnPropertyChanged("Dw");
                }
            }
        }
        string _Gg;
        public string Gg
        {
            get { return (_Gg == null) ? string.Empty : _Gg; }
            set
            {
                if (_Gg != value && (value == null || value.Length <= 255))
                {
                    _Gg = value;
                    base.OnPropertyChanged("Gg");
                }
            }
        }
        decimal _Hj;
        /// <summary>
        /// Stored independently; never computed from Dj and Sl here, so callers keep
        /// it consistent.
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
            get { return (_Mc == null) ? string.Empty : _Mc; }
            set
            {
                if (_Mc != value && (value == null || value.Length <= 255))
                {
                    _Mc = value;                  
                    base.OnPropertyChanged("Mc");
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
        /// Setting Key raises no notification, and no uniqueness is checked here.
        /// </summary>
        public ulong Key
        {
            get { return _Key; }
            set { _Key = value; }
        }

        /// <summary>
        /// MaterialId has no length cap and may return null, unlike the text properties above.
        /// </summary>
        public string MaterialId { get; set; }
	
    }

}
