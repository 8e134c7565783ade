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
    /// One freight leg of a price record, holding its origin, transport mode, distance and rates,
    /// handling and other fees, and the freight surcharge rate Yfzj. Nothing here computes one value
    /// from the others.
    /// </summary>
    [Serializable()]
    public class CostGroup : ModelBase
    {
        #region
        /// <summary>
        /// Public backing fields; assigning them directly skips change notification.
        /// </summary>
        public string RawReference;
        public string RawTransportMode;
        public decimal RawWeight;
        public decimal RawMaterialPrice;
        public decimal RawFreight;
        public decimal RawFreightRate;
        public decimal RawFreightDistance;
        public decimal RawCount;
        public decimal RawLaborRate;
        public decimal RawOtherFees;
        public decimal RawSubtotal;
        public string Qqdd
        {
            get { return RawReference; }
            set
            {
                if (RawReference != value)
                {
                    RawReference = value;
                    this.OnPropertyChanged("Qqdd");
                }
            }
        }
        public string Ysfs
        {
            get { return RawTransportMode; }
            set
            {
                // The comparison is written the other way round from the other setters, but string
                // != is symmetric, so it behaves the same.
                if (value != RawTransportMode)
                {
                    RawTransportMode = value;
                    this.OnPropertyChanged("Ysfs");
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
        public decimal ClYj
        {
            get { return RawMaterialPrice; }
            set
            {
                if (RawMaterialPrice != value)
                {
                    RawMaterialPrice = value;
                    this.OnPropertyChanged("ClYj");
                }
            }
        }
        /// <summary>
        /// Yunfei, Yunjia, Yunju, Zxcs, Zxdj and Qtfy are independent
        /// values; changing one never updates another or Yfzj.
        /// </summary>
        public decimal Yunfei
        {
            get { return RawFreight; }
            set
            {
                if (RawFreight != value)
                {
                    RawFreight = value;
                    this.OnPropertyChanged("Yunfei");
                }
            }
        }
        public decimal Yunjia
        {
            get { return RawFreightRate; }
            set
            {
                if (RawFreightRate != value)
                {
                    RawFreightRate = value;
                    this.OnPropertyChanged("Yunjia");
                }
            }
        }
        public decimal Yunju
        {
            get { return RawFreightDistance; }
            set
            {
                if (RawFreightDistance != value)
                {
                    RawFreightDistance = value;
                    this.OnPropertyChanged("Yunju");
                }
            }
        }
        public decimal Zxcs
        {
            get { return RawCount; }
            set
            {
                if (RawCount != value)
                {
                    RawCount = value;
                    this.OnPropertyChanged("Zxcs");
                }
            }
        }
        public decimal Zxdj
        {
            get { return RawLaborRate; }
            set
            {
                if (RawLaborRate != value)
                {
                    RawLaborRate = value;
                    this.OnPropertyChanged("Zxdj");
                }
            }
        }
        public decimal Qtfy
        {
            get { return RawOtherFees; }
            set
            {
                if (RawOtherFees != value)
                {
                    RawOtherFees = value;
                    this.OnPropertyChanged("Qtfy");
                }
            }
        }
        /// <summary>
        /// Yfzj (运费增加, a percentage) is only a holder. It notifies when set, but nothing in this
        /// class ties it to the fields above.
        /// </summary>
        public decimal Yfzj
        {
            get { return RawSubtotal; }
            set
            {
                if (RawSubtotal != value)
                {
                    RawSubtotal = value;
                    this.OnPropertyChanged("Yfzj");
                }
            }
        }
        /// <summary>
        /// Main materials carried on this leg. Replacing the collection notifies "ListZcde";
        /// changes to the items inside are reported by the collection itself.
        /// </summary>
        ObservableCollection<CostMaterial> _ListZcde;
        public ObservableCollection<CostMaterial> ListZcde
        {
            get { return _ListZcde; }
            set
            {
                if (!Object.Equals(_ListZcde, value))
                {
                    _ListZcde = value;
                    this.OnPropertyChanged("ListZcde");
                }
            }
        }

        /// <summary>
        /// Auxiliary materials carried on this leg, kept apart from the main materials because
        /// CostAuxiliary holds an ActualPrice that CostMaterial does not.
        /// </summary>
        ObservableCollection<CostAuxiliary> _ListZbysde;
        public ObservableCollection<CostAuxiliary> ListZbysde
        {
            get { return _ListZbysde; }
            set
            {
                if (!Object.Equals(_ListZbysde, value))
                {
                    _ListZbysde = value;
                    this.OnPropertyChanged("ListZbysde");
                }
            }
        }
        #endregion
        /// <summary>
        /// Both lists start empty rather than null, so screens can bind to them straight away.
        /// </summary>
        public CostGroup()
        {
            this.ListZcde = new ObservableCollection<CostMaterial>();
            this.ListZbysde = new ObservableCollection<CostAuxiliary>();
        }

    }

}
