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
    /// Other-cost tree row. _parent and _Items are serialized with the row, so serializing one row
    /// takes its whole tree along.
    /// </summary>
    [Serializable()]
    public class ZaoJia_GC_Qtxm : ModelBase, IDefGroupRow, IKey
    {
#if ZAOJIADB
        /// <summary>Remark of the comparison views on this row (e.g. "不存在" when the other side lacks it).</summary>
        public string BzTemp { get; set; }
#endif
        #region Fields (2) 

        private bool _isexpand;
        private bool _isvisible;

        #endregion Fields 

        #region Properties (27) 
         #region Variables (24) 
      

         private string bz;

         private int cch;



        private string dw;


        private int editFlag;

        private decimal fl;


        private ZaoJia_GC_Qtxm _parent;
        /// <summary>
        /// This field is not serialized, so Key is 0 after deserialization and has to be assigned
        /// again.
        /// </summary>
        [NonSerialized()]
        private ulong _Key;

        private List<ZaoJia_GC_Qtxm> _Items;

        private int _width;

        private bool isNotHj;

        private decimal je;

        private string jsjc;

        private int jsxh;

        private string mc;
          

        private int sjxh;

        private string xh;

        private string xmlb;
        #endregion Variables 

        public string Bz
        {
            get { return bz; }
            set
            {
                // Text over 255 characters is dropped silently and the old text stays. Assigning
                // null while bz is non-null throws on the Length check.
                if (bz != value && value.Length <= 255)
                {
                    bz = value;
                    OnPropertyChanged("Bz");
                }
            }
        }

        public int Cch
        {
            get { return cch; }
            set
            {
                if (cch != value)
                {
                    cch = value;
                    OnPropertyChanged("Cch");
                }
            }
        }

        /// <summary>
        /// The setter discards its value. Count always follows Items and throws if Items was set to
        /// null.
        /// </summary>
        public int Count
        {
            get { return this.Items.Count; }
            set { }
        }

        public string Dw
        {
            get { return dw; }
            set
            {
                // The limit is 20 characters; longer input is ignored without error.
                if (dw != value && value.Length <= 20)
                {
                    dw = value;
                    OnPropertyChanged("Dw");
                }
            }
        }

        public int EditFlag
        {
            get { return editFlag; }
            set
            {
                if (editFlag != value)
                {
                    editFlag = value;
                    OnPropertyChanged("EditFlag");
                }
            }
        }

        public decimal Fl
        {
            get { return fl; }
            set
            {
                if (fl != value)
                {
                    fl = value;
                    OnPropertyChanged("Fl");
                }
            }
        }

        public bool IsExpand
        {
            get { return _isexpand; }
            set
            {
                // The field is set before Expand runs, and IsExpand is raised only after the
                // children are updated, so listeners see the final subtree visibility.
                if (value == _isexpand)
                    return;
                _isexpand = value;
                Expand(this, _isexpand);
                OnPropertyChanged("IsExpand");
            }
        }

        public bool IsNotHj
        {
            get { return isNotHj; }
            set
            {
                if (isNotHj != value)
                {
                    isNotHj = value;
                    OnPropertyChanged("IsNotHj");
                }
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

        public List<ZaoJia_GC_Qtxm> Items
        {
            get { return _Items; }
            set{ _Items=value;}
        }

        public decimal Je
        {
            get { return je; }
            set
            {
                if (je != value)
                {
                    je = value;
                    OnPropertyChanged("Je");
                }
            }
        }

        public string Jsjc
        {
            get { return jsjc; }
            set
            {
                if (jsjc != value)
                {
                    jsjc = value;
                    OnPropertyChanged("Jsjc");
                }
            }
        }

        public int Jsxh
        {
            get { return jsxh; }
            set
            {
                if (jsxh != value)
                {
                    jsxh = value;
                    OnPropertyChanged("Jsxh");
                }
            }
        }

        public ulong Key
        {
            get { return _Key; }
            set { _Key = value; }
        }

        public string Mc
        {
            get { return mc; }
            set
            {
                // mc must be assigned before property is set. property writes back through this
                // setter, finds an equal value and stops, which keeps the two setters from
                // recursing. Text over 255 characters leaves both untouched.
                if (mc != value && value.Length <= 255)
                {
                    mc = value;
                    property = value;
                    OnPropertyChanged("Mc");

                }
            }
        }

        public ZaoJia_GC_Qtxm Parent
        {
            get
            {
                return _parent;
            }
            set
            {
                if (value == _parent)
                {
                    return;
                }
                _parent = value;
                if (_parent != null)
                {
                    // Each level indents 12 from its parent. With the constructor default of 12, a
                    // root is 12, a child 24 and a grandchild 36. Width is set only here, so a
                    // later change to the parent's Width does not reach existing children.
                    Width = Parent.Width + 12;
                    // Visibility copies the parent's IsExpand at the moment of attachment. Setting
                    // Parent to null leaves Width and IsVisible as they were, and this setter
                    // never adds the row to the parent's Items.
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
            // value.ToString() throws on null. The text goes through Mc, so its length limit
            // applies, yet "property" is still raised when Mc rejected the text.
            set
            {
                Mc = value.ToString();

                OnPropertyChanged("property");

            }
        }

        public int Sjxh
        {
            get { return sjxh; }
            set
            {
                if (sjxh != value)
                {
                    sjxh = value;
                    OnPropertyChanged("Sjxh");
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
            get { return xh; }
            set
            {
                // The limit is 10 characters; longer input is ignored.
                if (xh != value && value.Length <= 10)
                {
                    xh = value;
                    OnPropertyChanged("Xh");
                }
            }
        }

        public string Xmlb
        {
            get { return xmlb; }
            set
            {
                // The limit is 50 characters; longer input is ignored.
                if (xmlb != value && value.Length <= 50)
                {
                    xmlb = value;
                    OnPropertyChanged("Xmlb");
                }
            }
        }

        private bool _IsBkjzf;
        public bool IsBkjzf
        {
            get { return _IsBkjzf; }
            set { if (_IsBkjzf != value) 
            { 
              _IsBkjzf=value;
              OnPropertyChanged("IsBkjzf");
            } }
        }

        #endregion Properties 

        /// <summary>
        /// New rows start expanded and visible, with the root width of 12.
        /// </summary>
        public ZaoJia_GC_Qtxm()
        {
            _width = 12;
            _isexpand = true;
            _isvisible = true;
            Jsjc = "";
            Items = new List<ZaoJia_GC_Qtxm>();
        }

        #region Methods (1) 

        // Public Methods (1) 

        public void Expand(IDefGroupRow data, bool IsExpand)
        {
            // data must be a ZaoJia_GC_Qtxm with non-null Items; any other IDefGroupRow casts to
            // null and throws here. Collapsing hides every descendant but leaves their own
            // IsExpand alone. Expanding shows the direct children and recurses with each child's
            // own flag. For example, collapse A and then expand it: child B shows again, but if
            // B.IsExpand is false, B's children stay hidden.
            foreach (ZaoJia_GC_Qtxm row in (data as ZaoJia_GC_Qtxm).Items)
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
