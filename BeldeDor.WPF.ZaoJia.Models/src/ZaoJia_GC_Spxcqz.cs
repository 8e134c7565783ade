using System;
using System.Collections.Generic;
#if WPF
using BeldeDor.WPF.ZaoJia.Common;
#else
using BeldeDor.Win.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Common;
#endif
using System.ComponentModel.DataAnnotations;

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
    /// Tree row built like ZaoJia_GC_Qtxm, but no text property here has a length limit.
    /// </summary>
    [Serializable()]
    public class ZaoJia_GC_Spxcqz : ModelBase, IDefGroupRow, IKey
    {
        #region Fields (29) 
        private bool _isexpand;
        private bool _isvisible;
        private ZaoJia_GC_Spxcqz _parent;
        /// <summary>
        /// This field is not serialized, so Key is 0 after deserialization and has to be assigned
        /// again.
        /// </summary>
        [NonSerialized()]
        private ulong _Key;
        private List<ZaoJia_GC_Spxcqz> _Items;
        private int _width;

        private int _sjxh;
        private string _Xh;

        private string _Mc;

        private string _Dw;

        private decimal _Sl;
        private decimal _Dj;

        private decimal _Hj;

        private int _Xmlb;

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

        private string _Bz;
        #endregion Fields 

        #region Properties (12) 
        /// <summary>
        /// The setter discards its value. Count throws if Items was set to null.
        /// </summary>
        public int Count { get { return this.Items.Count; } set { } }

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

        public decimal Hj
        {
            get { return _Hj; }
            set
            {
                // Hj is stored as given; nothing in this class derives it from Sl and Dj.
                if (_Hj != value)
                {
                    _Hj = value;
                    OnPropertyChanged("Hj");
                }
            }
        }

        public bool IsExpand
        {
            get { return _isexpand; }
            set
            {
                // The field is set first, then the children are updated, then IsExpand is raised,
                // so listeners see the final subtree visibility.
                if (value == _isexpand)
                    return;
                _isexpand = value;
                Expand(this, _isexpand);
                OnPropertyChanged("IsExpand");
            }
        }

        public bool IsVisible
        {
            get { return _isvisible; }
            set
            {
                if (_isvisible != value)
                {
                    _isvisible = value;
                    OnPropertyChanged("IsVisible");
                }
            }
        }

        public List<ZaoJia_GC_Spxcqz> Items
        {
            get { return _Items; }
            set{ _Items=value;}
        }

        public ulong Key
        {
            get { return _Key; }
            set { _Key = value; }
        }

        public string Mc
        {
            get { return _Mc; }
            set
            {
                if (_Mc != value)
                {
                    // _Mc must be set before property. property writes back through this setter,
                    // sees an equal value and stops, so the pair does not recurse.
                    _Mc = value;
                    property = value;
                    OnPropertyChanged("Mc");
                }
            }
        }

        public ZaoJia_GC_Spxcqz Parent
        {
            get
            {
                return _parent;
            }
            set
            {
                if (value==_parent)
                {
                    return;
                }
                _parent = value;
                if (_parent != null)
                {
                    // The indent is the parent's Width plus 12. With the default of 12, a root is
                    // 12, a child 24 and a grandchild 36. It is computed only on attach, so later
                    // changes to the parent's Width are not carried down.
                    Width = Parent.Width + 12;
                    // Visibility copies the parent's IsExpand at attach time. Clearing Parent
                    // leaves Width and IsVisible unchanged, and the row is never added to the
                    // parent's Items here.
                    if (!_parent.IsExpand)
                    {
                        IsVisible = false;
                    }
                    else
                    {
                        IsVisible = true;
                    }
                }

                OnPropertyChanged("Parent");
            }
        }
        public object property
        {
            get
            {
                return Mc;
            }
            set
            {
                // A null value clears Mc, and "property" is raised even when Mc did not
                // change.
                Mc = value == null ? null : value.ToString();

                OnPropertyChanged("property");

            }
        }

        /// <summary>
        /// sjxh and Xmlb have plain setters and raise no notification.
        /// </summary>
        public int sjxh
        {
            get { return _sjxh; }
            set { _sjxh = value; }
        }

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

      
        public int Width
        {
            get { return _width; }
            set
            {
                if (_width == value)
                    return;
                _width = value;
                OnPropertyChanged("Width");
            }
        }
        public string Xh
        {
            get { return _Xh; }
            set
            {
                if (_Xh != value)
                {
                    _Xh = value;
                    OnPropertyChanged("Xh");
                }
            }
        }

        public int Xmlb
        {
            get { return _Xmlb; }
            set { _Xmlb = value; }
        }
        #endregion Properties 

        #region Constructors (1) 

        public ZaoJia_GC_Spxcqz()
        {
            _width = 12;
            _isexpand = true;
            _isvisible = true;
            Bz = "";
            Items = new List<ZaoJia_GC_Spxcqz>();
        }

        #endregion Constructors 

        #region Methods (1) 

        // Public Methods (1) 
        /// <summary>
        /// 扩展
        /// </summary>
        public void Expand(IDefGroupRow data, bool IsExpand)
        {
            // data must be a ZaoJia_GC_Spxcqz with non-null Items, or this throws. Collapsing
            // hides all descendants without clearing their own IsExpand. Expanding shows the
            // children and recurses with each child's own flag, so sub-branches collapsed earlier
            // stay hidden.
            foreach (ZaoJia_GC_Spxcqz row in (data as ZaoJia_GC_Spxcqz).Items)
            {
                if (!IsExpand)
                {
                    row.IsVisible = IsExpand;
                    Expand(row, IsExpand);
                }
                else
                {
                    row.IsVisible = true;
                    Expand(row, row.IsExpand);
                }
            }
        }

        #endregion Methods 
    }
}
