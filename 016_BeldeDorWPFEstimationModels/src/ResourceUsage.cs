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
        /// <summary>
        /// Code is stored in _Debh but raises "Debh", so a binding on "Code" does not refresh when
        /// it changes.
        /// </summary>
        public string Code
        {
            get { return _Debh; }
            set
            {
                if (_Debh != value)
                {
                    _Debh = value;
                    this.OnPropertyChanged("Debh");
                }
            }
        }
        /// <summary>
        /// Name raises "Demc" in the same way, so bindings on "Name" miss the change.
        /// </summary>
        public string Name
        {
            get { return _Demc; }
            set
            {
                if (_Demc != value)
                {
                    _Demc = value;
                    this.OnPropertyChanged("Demc");
                }
            }
        }

        public string Kind
        {
            get { return RawKind; }
            set
            {
                if (RawKind != value)
                {
                    RawKind = value;
                    this.OnPropertyChanged("Kind");
                }
            }
        }
        public string Unit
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
        public decimal UnitPrice
        {
            get { return RawUnitPrice; }
            set
            {
                if (RawUnitPrice != value)
                {
                    RawUnitPrice = value;
                    this.OnPropertyChanged("UnitPrice");
                }
            }
        }
        public decimal BasePrice
        {
            get { return RawBasePrice; }
            set
            {
                if (RawBasePrice != value)
                {
                    RawBasePrice = value;
                    this.OnPropertyChanged("BasePrice");
                }
            }
        }
        /// <summary>
        /// UnitPrice, BasePrice, Dexh and Adjustment are stored independently; none is computed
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
        public decimal Adjustment
        {
            get { return RawAdjustment; }
            set
            {
                if (RawAdjustment != value)
                {
                    RawAdjustment = value;
                    this.OnPropertyChanged("Adjustment");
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
