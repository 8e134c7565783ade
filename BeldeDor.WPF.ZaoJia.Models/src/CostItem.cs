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
    /// Root of a price record: each CostItem owns its freight legs in ListYzf, and each leg owns
    /// the materials and auxiliaries it feeds. Serializable so the whole tree can be copied or
    /// persisted in one pass.
    /// </summary>
    [Serializable()]
    public partial class ZaoJia_GC_Clysj : ModelBase
    {
        #region
        /// <summary>
        /// Dw and Dej are plain auto-properties and raise no change notification, so a
        /// bound screen will not refresh when they are set in code.
        /// </summary>
        public string Dw { get; set; }
        public decimal Dej { get; set; }
        /// <summary>Code (Bm) of the summary material whose price this record computes.</summary>
        public string RcjClysj { get { return Bh; } set { Bh = value; } }
        /// <summary>
        /// The backing fields are public; writing them directly skips OnPropertyChanged, so bound
        /// views keep showing the old value until some property raises an event.
        /// </summary>
        public string RawCode;
        public string RawName;
        public decimal RawBaseCost;
        public decimal RawPrice;
        public decimal RawUnitValue;
        public decimal _Yssh;
        public decimal RawSurcharge;
        public decimal RawProcurementRate;
        public decimal RawCoefficient;
        public decimal RawAdvance;
        /// <summary>
        /// Each setter raises an event only when the value really changes, so assigning the same
        /// value again never causes a redundant refresh.
        /// </summary>
        public string Bh
        {
            get { return RawCode; }
            set
            {
                if (RawCode != value)
                {
                    RawCode = value;
                    this.OnPropertyChanged("Bh");
                }
            }
        }
        public string Mc
        {
            get { return RawName; }
            set
            {
                if (RawName != value)
                {
                    RawName = value;
                    this.OnPropertyChanged("Mc");
                }
            }
        }
        public decimal Yj
        {
            get { return RawBaseCost; }
            set
            {
                if (RawBaseCost != value)
                {
                    RawBaseCost = value;
                    this.OnPropertyChanged("Yj");
                }
            }
        }
        public decimal Ysj
        {
            get { return RawPrice; }
            set
            {
                if (RawPrice != value)
                {
                    RawPrice = value;
                    this.OnPropertyChanged("Ysj");
                }
            }
        }
        public decimal Dwmz
        {
            get { return RawUnitValue; }
            set
            {
                if (RawUnitValue != value)
                {
                    RawUnitValue = value;
                    this.OnPropertyChanged("Dwmz");
                }
            }
        }
        public decimal Yssh
        {
            get { return _Yssh; }
            set
            {
                if (_Yssh != value)
                {
                    _Yssh = value;
                    this.OnPropertyChanged("Yssh");
                }
            }
        }
        public decimal Yzf
        {
            get { return RawSurcharge; }
            set
            {
                if (RawSurcharge != value)
                {
                    RawSurcharge = value;
                    this.OnPropertyChanged("Yzf");
                }
            }
        }
        public decimal Cgbgfl
        {
            get { return RawProcurementRate; }
            set
            {
                if (RawProcurementRate != value)
                {
                    RawProcurementRate = value;
                    this.OnPropertyChanged("Cgbgfl");
                }
            }
        }
        public decimal Zxsh
        {
            get { return RawCoefficient; }
            set
            {
                if (RawCoefficient != value)
                {
                    RawCoefficient = value;
                    this.OnPropertyChanged("Zxsh");
                }
            }
        }
        public decimal Hs
        {
            get { return RawAdvance; }
            set
            {
                if (RawAdvance != value)
                {
                    RawAdvance = value;
                    this.OnPropertyChanged("Hs");
                }
            }
        }

        /// <summary>
        /// Replacing the whole collection raises "ListYzf"; adding or removing legs is reported by
        /// the ObservableCollection itself, not by this class.
        /// </summary>
        ObservableCollection<CostGroup> _ListYzf;
        public ObservableCollection<CostGroup> ListYzf
        {
            get { return _ListYzf; }
            set
            {
                // Object.Equals compares references for collections, so handing in a different
                // collection with the same contents still counts as a change and notifies.
                if (!Object.Equals(_ListYzf, value))
                {
                    _ListYzf = value;
                    this.OnPropertyChanged("ListYzf");
                }
            }
        }
        #endregion
        /// <summary>
        /// The constructor starts with an empty list rather than null, so bindings and loops can
        /// read ListYzf at once. Deserialization bypasses this constructor, so the stored value
        /// comes from the serialized data instead.
        /// </summary>
        public ZaoJia_GC_Clysj()
        {
            this.ListYzf = new ObservableCollection<CostGroup>();
        }

    }
}
