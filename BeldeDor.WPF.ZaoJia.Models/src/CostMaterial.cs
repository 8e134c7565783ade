using System;
using System.ComponentModel.DataAnnotations;
using System.Collections.ObjectModel;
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
    /// A main material on a freight leg. ListZcrcj holds the labour, material and machine usage
    /// behind it.
    /// </summary>
    [Serializable()]
    public partial class CostMaterial : ModelBase
    {
        #region
        /// <summary>
        /// Debh and Demc use their fields under the same names as they stand; Id is an
        /// auto-property and raises no notification.
        /// </summary>
        public string _Debh;
        public string _Demc;
        public string RawUnit;
        public decimal RawQuantity;
        public decimal RawWeight;
        public Int32 RawCategory;
        public decimal RawLoss;
        public decimal RawSupplyPrice;
        public string Id { get; set; }
        public string Debh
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
        public string Demc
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
        public decimal Sl
        {
            get { return RawQuantity; }
            set
            {
                if (RawQuantity != value)
                {
                    RawQuantity = value;
                    this.OnPropertyChanged("Sl");
                }
            }
        }
        public decimal Qz
        {
            get { return RawWeight; }
            set
            {
                if (RawWeight != value)
                {
                    RawWeight = value;
                    this.OnPropertyChanged("Qz");
                }
            }
        }
        /// <summary>
        /// Qfid stores into RawCategory and raises both "Qfid" and "Jjcx", so a binding on either
        /// name is told of the change.
        /// </summary>
        public int Qfid
        {
            get { return RawCategory; }
            set
            {
                if (RawCategory != value)
                {
                    RawCategory = value;
                    this.OnPropertyChanged("Qfid");
                    this.OnPropertyChanged("Jjcx");
                }
            }
        }
        /// <summary>
        /// Fzsc and Gysg are stored as entered; nothing here applies the loss to the
        /// quantity or the price.
        /// </summary>
        public decimal Fzsc
        {
            get { return RawLoss; }
            set
            {
                if (RawLoss != value)
                {
                    RawLoss = value;
                    this.OnPropertyChanged("Fzsc");
                }
            }
        }
        public decimal Gysg
        {
            get { return RawSupplyPrice; }
            set
            {
                if (RawSupplyPrice != value)
                {
                    RawSupplyPrice = value;
                    this.OnPropertyChanged("Gysg");
                }
            }
        }

        /// <summary>
        /// Replacing the collection raises "ListZcrcj"; item-level changes are reported by the
        /// collection itself.
        /// </summary>
        ObservableCollection<ResourceUsage> _ListZcrcj;
        public ObservableCollection<ResourceUsage> ListZcrcj
        {
            get { return _ListZcrcj; }
            set
            {
                if (!Object.Equals(_ListZcrcj, value))
                {
                    _ListZcrcj = value;
                    this.OnPropertyChanged("ListZcrcj");
                }
            }
        }
        #endregion
        /// <summary>
        /// Starts with an empty usage list so that bindings never see null.
        /// </summary>
        public CostMaterial()
        {
            this.ListZcrcj = new ObservableCollection<ResourceUsage>();
        }

    }

}
