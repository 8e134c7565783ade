using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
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
    /// A row in an expandable amount tree. Parent, Width, IsVisible and IsExpand together drive
    /// indentation and collapse in the grid.
    /// </summary>
    [Serializable]
    public class ZaoJia_GC_Zlje : ModelBase, IDefGroupRow, IKey
    {
        /// <summary>
        /// Key is not serialized, so it reads 0 after a serialization round trip until it is
        /// assigned again.
        /// </summary>
        [NonSerialized]
        private ulong _Key;
        private int _Sjxh = 0;
        private string _Xh;
        private string _Mc;
        private string _Dw;
        private string _Jsgs;
        private decimal _Fl;
        private decimal _Je;
        private int _Xmlb = 0;
        private string _Bz;
        private ZaoJia_GC_Zlje _parent;
        private List<ZaoJia_GC_Zlje> _Items;
        private int _width = 12;
        private bool _isexpand = true;
        private bool _isvisible = true;
        public string Bz
        {
            get { return _Bz; }
            set
            {
                // Text longer than 255 characters is ignored without notice, and the previous
                // remark stays.
                if (_Bz != value && (value == null || value.Length <= 255))
                {
                    _Bz = value;
                    OnPropertyChanged("Bz");
                }

            }
        }

        /// <summary>
        /// Always reflects Items.Count. Assigning to it has no effect.
        /// </summary>
        public int Count
        {
            get { return Items.Count; }
            set { }
        }

        public string Dw
        {
            get { return _Dw; }
            set
            {
                // Units longer than 20 characters are ignored and the old unit stays.
                if (_Dw != value && (value == null || value.Length <= 20))
                {
                    _Dw = value;
                    OnPropertyChanged("Dw");
                }
            }
        }

        public decimal Fl
        {
            get { return _Fl; }
            set
            {
                // The comparison uses the unrounded input. Setting 0.12345 stores 0.1235, and
                // setting 0.12345 again still passes this check and raises Fl.
                if (_Fl != value)
                {
                    _Fl = decimal.Round(value,4,MidpointRounding.AwayFromZero);
                    OnPropertyChanged("Fl");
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
                    // Descendant visibility is updated before IsExpand is announced, so listeners
                    // see a consistent tree.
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

        public List<ZaoJia_GC_Zlje> Items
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
                // Names longer than 255 characters are ignored.
                if (_Mc != value && (value == null || value.Length <= 255))
                {
                    // _Mc must be stored before property is assigned. property writes back into
                    // Mc, and that call stops at the equality check only because _Mc already holds
                    // the value.
                    _Mc = value;
                    property = value;
                    OnPropertyChanged("Mc");
                }
            }
        }

        public ZaoJia_GC_Zlje Parent
        {
            get { return _parent; }
            set
            {
                // Setting null only clears the link. Width and IsVisible keep their last values.
                if (value == _parent)
                {
                }
                else
                {
                    _parent = value;
                    if (_parent != null)
                    {
                        // Indentation grows by 12 per level: root 12, child 24, grandchild 36.
                        this.Width = this.Parent.Width + 12;
                        // Only the direct parent's IsExpand is consulted, not the state of higher
                        // ancestors.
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
        /// Sjxh and Xmlb raise no notification, so bound views do not refresh when they change.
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

        public ZaoJia_GC_Zlje()
        {
            // Jsgs starts as empty text here rather than null.
            Jsgs = "";
            Items = new List<ZaoJia_GC_Zlje>();
        }

        /// <summary>
        /// Collapsing hides every descendant regardless of its own IsExpand. Expanding shows direct
        /// children and descends only into those whose IsExpand is true. The IsExpand flags of
        /// descendants are never changed, so their folded state comes back on re-expand.
        /// </summary>
        public void Expand(IDefGroupRow data, bool IsExpand)
        {
            foreach (ZaoJia_GC_Zlje item in (data as ZaoJia_GC_Zlje).Items)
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
