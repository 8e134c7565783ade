using System;
using System.ComponentModel.DataAnnotations;
using System.Windows;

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
    /// One labour, material or machine usage row under a material or auxiliary. Kind holds the
    /// category as free text, with no check on its value.
    /// </summary>
    [Serializable()]
    public class ResourceUsage : ModelBase
    {
        #region
        public string _Debh;
        public string _Demc;
        public string RawKind;
        public string RawUnit;
        public decimal RawUnitPrice;
        public decimal RawBasePrice;
        public decimal _Dexh;
        public decimal RawAdjustment;
        public string Bh
        {
            get { return _Debh; }
            set
            {
                if (_Debh != value)
                {
                    _Debh = value;
                    this.OnPropertyChanged("Bh");
                }
            }
        }
        public string Mc
        {
            get { return _Demc; }
            set
            {
                if (_Demc != value)
                {
                    _Demc = value;
                    this.OnPropertyChanged("Mc");
                }
            }
        }

        public string Lx
        {
            get { return RawKind; }
            set
            {
                if (RawKind != value)
                {
                    RawKind = value;
                    this.OnPropertyChanged("Lx");
                }
            }
        }
        public string Dw
        {
            get { return RawUnit; }
            set
            {
                if (RawUnit != value)
                {
                    RawUnit = value;
                    this.OnPropertyChanged("Dw");
                }
            }
        }
        public decimal Csj
        {
            get { return RawUnitPrice; }
            set
            {
                if (RawUnitPrice != value)
                {
                    RawUnitPrice = value;
                    this.OnPropertyChanged("Csj");
                }
            }
        }
        public decimal Dej
        {
            get { return RawBasePrice; }
            set
            {
                if (RawBasePrice != value)
                {
                    RawBasePrice = value;
                    this.OnPropertyChanged("Dej");
                }
            }
        }
        /// <summary>
        /// Csj, Dej, Dexh and Tzxh are stored independently; none is computed
        /// from the others here.
        /// </summary>
        public decimal Dexh
        {
            get { return _Dexh; }
            set
            {
                if (_Dexh != value)
                {
                    _Dexh = value;
                    this.OnPropertyChanged("Dexh");
                }
            }
        }
        /// <summary>主材编码: the same code as Bh, under the name the price calculation joins on.</summary>
        public string Zcbm { get { return Bh; } set { Bh = value; } }

        public decimal Tzxh
        {
            get { return RawAdjustment; }
            set
            {
                if (RawAdjustment != value)
                {
                    RawAdjustment = value;
                    this.OnPropertyChanged("Tzxh");
                }
            }
        }
        #endregion
        /// <summary>
        /// There are no child collections, so the constructor has nothing to initialise.
        /// </summary>
        public ResourceUsage()
        {
        }

    }

}
