/*
 * Holds one material price row for data binding: four text fields, three decimal values and a
 * tender flag. Each backed setter stores the value and raises a change notification only when it
 * differs from the stored one. Nothing is rounded, length-limited or derived from another field.
 */
using System;
using System.ComponentModel.DataAnnotations;


namespace BeldeDor.WPF.ZaoJia.Models
{
    [Serializable]
    public class MaterialPriceRecord3 : ModelBase
    {
        private string _Bh;
        private string _Mc;
        private string _Gg;
        private string _Dw;
        private decimal _Qz_B;
        private decimal _JbJ_F0;
        private decimal _Xxj_Ft;
        private string _Bz;

        public string Bh
        {
            get { return _Bh; }
            set
            {
                // Strings compare by value, so equal text in another instance raises nothing. Null
                // and empty count as different, so switching between them does notify.
                if (_Bh != value)
                {
                    _Bh = value;
                    OnPropertyChanged("Bh");
                }
            }
        }

        public string Bz
        {
            get { return _Bz; }
            set
            {
                if (_Bz != value)
                {
                    _Bz = value;
                    OnPropertyChanged("Bz");
                }
            }
        }

        public string Dw
        {
            get { return _Dw; }
            set
            {
                if (_Dw != value)
                {
                    _Dw = value;
                    OnPropertyChanged("Dw");
                }
            }
        }

        public string Gg
        {
            get { return _Gg; }
            set
            {
                if (_Gg != value)
                {
                    _Gg = value;
                    OnPropertyChanged("Gg");
                }
            }
        }

        /// <summary>
        /// This is an auto-property, so toggling it raises no notification and bound views will not
        /// refresh on their own.
        /// </summary>
        public bool IsTenderMaterial { get; set; }

        public decimal BasePrice
        {
            get { return _JbJ_F0; }
            set
            {
                // Decimal equality ignores scale, so changing 1.0 to 1.00 counts as no change and
                // the stored value keeps scale 1.0.
                if (_JbJ_F0 != value)
                {
                    _JbJ_F0 = value;
                    // Notifications use the public names BasePrice, Weight and ConsumptionFactor,
                    // not the backing field names.
                    OnPropertyChanged("BasePrice");
                }
            }
        }

        public string Mc
        {
            get { return _Mc; }
            set
            {
                if (_Mc != value)
                {
                    _Mc = value;
                    OnPropertyChanged("Mc");
                }
            }
        }

        public decimal Weight
        {
            get { return _Qz_B; }
            set
            {
                if (_Qz_B != value)
                {
                    _Qz_B = value;
                    OnPropertyChanged("Weight");
                }
            }
        }
        public decimal ConsumptionFactor
        {
            get { return _Xxj_Ft; }
            set
            {
                if (_Xxj_Ft != value)
                {
                    _Xxj_Ft = value;
                    OnPropertyChanged("ConsumptionFactor");
                }
            }
        }
    }
}
