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
    /// An auxiliary material on a freight leg. It mirrors CostMaterial without Weight and adds
    /// ActualPrice, which is stored separately from SupplyPrice and not derived from it.
    /// </summary>
    [Serializable()]
    public partial class CostAuxiliary : ModelBase
    {

        #region
        /// <summary>
        /// Public backing fields; writing them directly skips change notification.
        /// </summary>
        public string _Debh;
        public string _Demc;
        public string RawUnit;
        public decimal RawQuantity;
        public int RawCategory;
        public decimal RawLoss;
        public decimal RawSupplyPrice;
        public decimal RawActualPrice;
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
        /// <summary>
        /// Like CostMaterial, this raises "Jjcx"; it also raises "Qfid" so a binding on Qfid
        /// refreshes.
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
        /// Sjyj is set only from outside; changing Gysg or Fzsc never updates it.
        /// </summary>
        public decimal Sjyj
        {
            get { return RawActualPrice; }
            set
            {
                if (RawActualPrice != value)
                {
                    RawActualPrice = value;
                    this.OnPropertyChanged("Sjyj");
                }
            }
        }

        /// <summary>
        /// Usage rows behind this auxiliary; replacing the list notifies "ListZcrcj".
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
        public CostAuxiliary()
        {
            this.ListZcrcj = new ObservableCollection<ResourceUsage>();
        }

    }
}
