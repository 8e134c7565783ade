using System;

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
    [Serializable]
    public class ZaoJia_GC_Gcdlf : ModelBase
    {
        /// <summary>
        /// Sjxh is a decimal here, while it is a double in CostLineItem and a string in
        /// CostUnitSummary.
        /// </summary>
        public decimal Sjxh { get; set; }

        public string Xh { get; set; }

        private string _Mc;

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
        private string _Bh;

        public string Bh
        {
            get { return _Bh; }
            set
            {
                if (_Bh != value)
                {
                    _Bh = value;
                    OnPropertyChanged("Bh");
                }
            }
        }

        private string _Dw;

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
        private decimal _Dj;

        public decimal Dj
        {
            get { return _Dj; }
            set
            {
                if (_Dj != value)
                {
                    _Dj = value;
                    OnPropertyChanged("Dj");
                }
            }
        }

        private decimal _Sl;

        public decimal Sl
        {
            get { return _Sl; }
            set
            {
                if (_Sl != value)
                {
                    _Sl = value;
                    OnPropertyChanged("Sl");
                }
            }
        }

        private decimal _Hj;

        /// <summary>
        /// Hj is stored as given and is not recomputed from Dj and Sl. The caller keeps the three
        /// values consistent.
        /// </summary>
        public decimal Hj
        {
            get { return _Hj; }
            set
            {
                if (_Hj != value)
                {
                    _Hj = value;
                    OnPropertyChanged("Hj");
                }
            }
        }

        private string _Cd;

        public string Cd
        {
            get { return _Cd; }
            set
            {
                if (_Cd != value)
                {
                    _Cd = value;
                    OnPropertyChanged("Cd");
                }
            }
        }
    }
}
