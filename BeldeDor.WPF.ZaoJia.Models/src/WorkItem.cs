using System;
using System.Collections.Generic;
#if WPF
using BeldeDor.WPF.ZaoJia.Common;
#else
using BeldeDor.Win.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Common;
#endif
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
    /// A row in an expandable work-item tree. It shares the indentation and visibility rules of
    /// AmountItem.
    /// </summary>
    [Serializable]
    public class ZaoJia_GC_Zygczg : ModelBase, IDefGroupRow, IKey
    {
        /// <summary>
        /// Key is not serialized, so it reads 0 after a serialization round trip.
        /// </summary>
        [NonSerialized]
        private ulong _Key;
        private int _Sjxh = 0;
        private string _Xh;
        private string _Mc;
        private string _Gcnr;
        private string _Jsgs;
        private decimal _Je;
        private int _Xmlb = 0;
        private string _Bz;
        private ZaoJia_GC_Zygczg _parent;
        private List<ZaoJia_GC_Zygczg> _Items;
        private int _width = 12;
        private bool _isexpand = true;
        private bool _isvisible = true;
        private decimal _Dj;
        private decimal _Sl;
        private string _Dw;

        /// <summary>
        /// Free text with no notification. It is not tied to Quantity.
        /// </summary>
        public string CalculatedQuantity { get; set; }

        public string Bz
        {
            get { return _Bz; }
            set
            {
                // Remarks longer than 255 characters are ignored and the old one stays.
                if (_Bz != value && (value == null || value.Length <= 255))
                {
                    _Bz = value;
                    OnPropertyChanged("Bz");
                }

            }
        }

        /// <summary>
        /// Always reflects Items.Count. Assignments are discarded.
        /// </summary>
        public int Count
        {
            get { return Items.Count; }
            set { }
        }

        public string Gcnr
        {
            get { return _Gcnr; }
            set
            {
                if (_Gcnr != value)
                {
                    _Gcnr = value;
                    OnPropertyChanged("Gcnr");
                }
            }
        }

        public bool IsExpand
        {
            get { return _isexpand; }
            set
            {
                if (value == _isexpand)
                {
                }
                else
                {
                    _isexpand = value;
                    // Children are shown or hidden before IsExpand is announced.
                    Expand(this, _isexpand);
                    OnPropertyChanged("IsExpand");
                }
            }
        }

        public bool IsVisible
        {
            get { return _isvisible; }
            set
            {
                if (_isvisible == value)
                {

                }
                else
                {
                    _isvisible = value;
                    OnPropertyChanged("IsVisible");
                }
            }
        }

        public List<ZaoJia_GC_Zygczg> Items
        {
            get
            {
                return _Items;
            }
            set
            {
                _Items = value;
            }
        }

        /// <summary>
        /// Je is stored on its own. Nothing here derives it from UnitPrice and Quantity.
        /// </summary>
        public decimal Je
        {
            get { return _Je; }
            set
            {
                if (_Je != value)
                {
                    _Je = value;
                    OnPropertyChanged("Je");
                }
            }
        }

        public string Jsgs
        {
            get { return _Jsgs; }
            set
            {
                if (_Jsgs != value)
                {
                    _Jsgs = value;
                    OnPropertyChanged("Jsgs");
                }
            }
        }

        public ulong Key
        {
            get
            {
                return _Key;
            }
            set
            {
                _Key = value;
            }
        }

        public string Mc
        {
            get { return _Mc; }
            set
            {
                if (_Mc != value && (value == null || value.Length <= 255))
                {
                    // _Mc is stored before property is assigned. property calls back into Mc, and
                    // only the equality check on the stored value ends that loop.
                    _Mc = value;
                    property = value;
                    OnPropertyChanged("Mc");
                }
            }
        }

        public ZaoJia_GC_Zygczg Parent
        {
            get { return _parent; }
            set
            {
                // Setting null only clears the link. Width and IsVisible are left as they were.
                if (value == _parent)
                {
                }
                else
                {
                    _parent = value;
                    if (_parent != null)
                    {
                        // Indentation grows 12 per level: root 12, child 24, grandchild 36.
                        this.Width = this.Parent.Width + 12;
                        if (!_parent.IsExpand)
                        {
                            this.IsVisible = false;
                        }
                        else
                        {
                            this.IsVisible = true;
                        }

                    }
                    OnPropertyChanged("Parent");
                }
            }
        }

        public object property
        {
            get
            {
                return this.Mc;
            }
            set
            {
                this.Mc = value == null ? null : value.ToString();
                OnPropertyChanged("property");
            }
        }

        /// <summary>
        /// Sjxh and Xmlb raise no notification.
        /// </summary>
        public int Sjxh
        {
            get { return _Sjxh; }
            set
            {
                _Sjxh = value;
            }
        }

        public int Width
        {
            get { return _width; }
            set
            {
                if (_width == value)
                {
                }
                else
                {
                    _width = value;
                    OnPropertyChanged("Width");
                }
            }
        }

        public string Xh
        {
            get { return _Xh; }
            set
            {
                // Numbers longer than 10 characters are ignored.
                if (_Xh != value && (value == null || value.Length <= 10))
                {
                    _Xh = value;
                    OnPropertyChanged("Xh");
                }
            }
        }

        public int Xmlb
        {
            get { return _Xmlb; }
            set
            {
                _Xmlb = value;
            }
        }

        /// <summary>
        /// Unlike Mc, Xh and Bz, Dw, UnitPrice and Quantity have no length or range limit.
        /// </summary>
        public string Dw
        {
            get
            {
                return _Dw;
            }
            set
            {
                if (_Dw == value)
                {

                }
                else
                {
                    _Dw = value;
                    OnPropertyChanged("Dw");
                }
            }
        }

        public decimal UnitPrice
        {
            get
            {
                return _Dj;
            }
            set
            {
                if (_Dj == value)
                {

                }
                else
                {
                    _Dj = value;
                    OnPropertyChanged("UnitPrice");
                }
            }
        }

        public decimal Quantity
        {
            get
            {
                return _Sl;
            }
            set
            {
                if (_Sl == value)
                {

                }
                else
                {
                    _Sl = value;
                    OnPropertyChanged("Sl");
                }
            }
        }

        /// <summary>
        /// Jsgs is not initialised, so it starts null, unlike AmountItem.
        /// </summary>
        public ZaoJia_GC_Zygczg()
        {
            Items = new List<ZaoJia_GC_Zygczg>();
        }

        /// <summary>
        /// Collapsing hides all descendants. Expanding reopens only children whose own IsExpand is
        /// true, keeping their remembered folding.
        /// </summary>
        public void Expand(IDefGroupRow data, bool IsExpand)
        {
            foreach (ZaoJia_GC_Zygczg item in (data as ZaoJia_GC_Zygczg).Items)
            {
                if (!IsExpand)
                {
                    item.IsVisible = false;
                    this.Expand(item, false);
                }
                else
                {
                    item.IsVisible = true;
                    this.Expand(item, item.IsExpand);
                }
            }
        }
    }
}
