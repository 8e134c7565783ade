using System;
using System.Collections.Generic;
#if WPF
using BeldeDor.WPF.ZaoJia.Common;
#else
using BeldeDor.Win.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Common;
#endif


namespace BeldeDor.WPF.ZaoJia.Models
{
    [Serializable]
    public class CostFeeGroup : ModelBase, IDefGroupRow
    {
        public int FeeType;

        /// <summary>
        /// Returns FeeName when _isok is null. Otherwise it reports a missing ItemRef for 清单费用 and
        /// 措施费用 groups, and "OK" for everything else.
        /// </summary>
        public string StatusText{
            get {
                if (_isok == null) return FeeName;
                if (_lb==Fylb.清单费用&&ItemRef==null) return "未指定清单项";
                if (_lb == Fylb.措施费用 && ItemRef == null) return "未指定措施项";
                return "OK";
            }
        }
        public string _isok;

        public string FeeName
        {
            get;
            set;
            
        }
        public string LocationText { get {
            // FeeTypeName falls back to FeeName when _lb is Fylb.Null, so such groups show their
            // own name. Qdlb 1 shows only Mc; other kinds prefix Bh and a space.
            if (FeeTypeName == FeeName) return FeeName;
            if (ItemRef == null) return "";
            if (ItemRef.Qdlb == 1) return ItemRef.Mc ;
            return ItemRef.Bh + " " + ItemRef.Mc ;
        } }
        /// <summary>
        /// 取费属于 分部分项还是措施项
        /// </summary>
        public Fylb _lb;
        public string FeeTypeName { get {return _lb==Fylb.Null?FeeName:_lb.ToString(); } set{
            // A value that does not parse leaves _lb at the enum's default, and both notifications
            // still fire.
            if (value != _lb.ToString()) { Enum.TryParse<Fylb>(value, out _lb);
            this.OnPropertyChanged("FeeTypeName");
            this.OnPropertyChanged("StatusText");
            }
        
        }}
        private ZaoJia_GC_Zhys _jqwz;
        public ZaoJia_GC_Zhys ItemRef {
            get { return _jqwz; }
            // Notifies LocationText and StatusText because both read ItemRef.
            set { if (_jqwz != value) {
            _jqwz = value;
            this.OnPropertyChanged("LocationText");
            this.OnPropertyChanged("StatusText");
            } }
        }

        private CostFeeGroup _Parent;
        public CostFeeGroup Parent
        {
            get
            {
                return _Parent;
            }
            set
            {
                // Width is raised together with Parent because the Width getter derives from
                // Parent.
                if (value != _Parent)
                {
                    _Parent = value;
                    OnPropertyChanged("Parent");
                    OnPropertyChanged("Width");
                }
            }
        }
        public List<CostFeeGroup> Children;
        public object property
        {
            get
            {
                return FeeName;
            }
            set
            {
                FeeName = (string)value;
                OnPropertyChanged("property");
            }
        }
        private int _width;
        public int Width
        {
            get
            {
                // With a parent, the stored width is ignored: root 12, child 24, grandchild 36.
                if (Parent != null)
                    return Parent.Width + 12;
                return _width;
            }
            set
            {
                if (_width != value)
                {
                    _width = value;
                    OnPropertyChanged("Width");
                }
            }
        }

        private bool _isexpand;
        public bool IsExpand
        {
            get
            {
                return _isexpand;
            }
            set
            {
                if (value != _isexpand)
                {
                    // Only the flag changes. Expand here does nothing, so the children's IsVisible
                    // is not touched.
                    _isexpand = value;

                    OnPropertyChanged("IsExpand");
                }
            }
        }
        public bool IsVisible { get; set; }

        private bool _Tx;
        /// <summary>
        /// 选中
        /// </summary>
        public bool IsChecked
        {
            get { return this._Tx; }
            set
            {
                if (this._Tx != value)
                {
                    this._Tx = value;

                    if (Children != null)
                    {
                        // Propagates down the whole subtree; each descendant notifies only if its
                        // own value changes.
                        Children.ForEach(s => s.IsChecked = value);
                    }
                    this.OnPropertyChanged("IsChecked");
                }
            }
        }


        public int Count
        {
            get
            {
                if (Children == null) return 0;
                return Children.Count;
            }
        }

        public CostFeeGroup(string mc, int _azlb)
        {
            // _isok starts as "OK", so StatusText falls back to FeeName only after _isok is set to
            // null.
            this._width = 12;
            this._isexpand = true;
            FeeName = mc;
            FeeType = _azlb;
            _isok = "OK";
            Children = new List<CostFeeGroup>();
        }

        public void Expand(IDefGroupRow data, bool IsExpand)
        {
        }


        private List<CostFeeDetail> _list_azfymx;
        /// <summary>
        /// 明细列表
        /// </summary>
        public List<CostFeeDetail> list_azfymx
        {
            get
            {
                // Created on first read, so callers never see null.
                if (this._list_azfymx == null)
                {
                    this._list_azfymx = new List<CostFeeDetail>();
                }
                return this._list_azfymx;
            }
        }
    }
}
