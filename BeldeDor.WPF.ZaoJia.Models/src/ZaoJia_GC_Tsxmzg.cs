using System;
using System.Collections.Generic;
#if WPF
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Common;
#else
using BeldeDor.Win.ZaoJia.Common.Extensions;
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
    /// Tree row built like ZaoJia_GC_Qtxm. Bz, Dw, Mc and Xh reject over-length text, while Gcnr
    /// and Jsgs take any length. All text fields start null, since the constructor sets none of
    /// them.
    /// </summary>
    [Serializable()]
    public class ZaoJia_GC_Tsxmzg : ModelBase, IDefGroupRow, IKey
    {
        #region Fields (30) 
        private bool _isexpand;
        private bool _isvisible;
        private ZaoJia_GC_Tsxmzg _parent;
        /// <summary>
        /// This field is not serialized, so Key is 0 after deserialization and has to be assigned
        /// again.
        /// </summary>
        [NonSerialized()]
        private ulong _Key;

        private List<ZaoJia_GC_Tsxmzg> _Items;

        private int _width;

        private int _Sjxh;
        private string _Xh;

        private string _Mc;

        private string _Gcnr;

        private string _Jsgs;

        private string _Dw;

        private decimal _Je;

        private int _Xmlb;

        private string _Bz;
        #endregion Fields 

        #region Properties (13) 
        public string Bz
        {
            get { return _Bz; }
            set
            {
                // The limit is 255; longer text is ignored silently. Null is accepted only while
                // _Bz is still null; otherwise the Length check throws.
                if (_Bz != value && value.Length <= 255)
                {
                    _Bz = value;
                    OnPropertyChanged("Bz");
                }
            }
        }

        /// <summary>
        /// The setter discards its value. Count throws if Items was set to null.
        /// </summary>
        public int Count { get { return this.Items.Count; } set { } }

        public string Dw
        {
            get { return _Dw; }
            set
            {
                // The limit is 20; longer input is ignored without error.
                if (_Dw != value && value.Length <= 20)
                {
                    _Dw = value;
                    OnPropertyChanged("Dw");
                }
            }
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
                // The field is set before Expand, and IsExpand is raised only after the children
                // are updated.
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

        public List<ZaoJia_GC_Tsxmzg> Items
        {
            get { return _Items; }
            set{ _Items=value;}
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
            get { return _Key; }
            set { _Key = value; }
        }

        public string Mc
        {
            get { return _Mc; }
            set
            {
                if (_Mc != value && value.Length <= 255)
                {
                    // _Mc is set before property, so the nested write-back sees an equal value and
                    // stops. Text over 255 characters leaves both untouched.
                    _Mc = value;
                    property = value;
                    OnPropertyChanged("Mc");
                }
            }
        }

        public ZaoJia_GC_Tsxmzg Parent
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
                    // The width is the parent's Width plus 12, so a root is 12, a child 24 and a
                    // grandchild 36. It is fixed at attach time only.
                    Width = Parent.Width + 12;
                    // Visibility copies the parent's IsExpand when the row is attached. Clearing
                    // Parent changes neither Width nor IsVisible, and the parent's Items is not
                    // updated here.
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
                Mc = value.ToString();

                OnPropertyChanged("property");

            }
        }

        /// <summary>
        /// Sjxh and Xmlb raise no notification.
        /// </summary>
        public int Sjxh
        {
            get { return _Sjxh; }
            set { _Sjxh = value; }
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
                // The limit is 10; longer input is ignored.
                if (_Xh != value && value.Length <= 10)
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

        public ZaoJia_GC_Tsxmzg()
        {
            _width = 12;
            _isexpand = true;
            _isvisible = true;
            Items = new List<ZaoJia_GC_Tsxmzg>();
        }

        #endregion Constructors 

        #region Methods (1) 

        // Public Methods (1) 
        /// <summary>
        /// 扩展
        /// </summary>
        /// <param name="data"></param>
        /// <param name="IsExpand"></param>
        public void Expand(IDefGroupRow data, bool IsExpand)
        {
            // data must be a ZaoJia_GC_Tsxmzg with non-null Items, or this throws. Collapsing
            // hides every descendant but keeps their IsExpand, so expanding again restores the
            // earlier shape: a child that was collapsed before stays collapsed and its rows stay
            // hidden.
            foreach (var row in (data as ZaoJia_GC_Tsxmzg).Items)
            {
                if (!IsExpand)
                {
                    row.IsVisible = false;
                    this.Expand(row, false);
                }
                else
                {
                    row.IsVisible = true;
                    this.Expand(row, row.IsExpand);
                }
            }
        }

        #endregion Methods 
    }
}
