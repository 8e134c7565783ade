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
    /// <summary>
    /// Tree row for the cost grid. Width, IsExpand and IsVisible drive the indented, collapsible
    /// display. Key is not serialized and reads 0 after deserialization.
    /// </summary>
    [Serializable]
    public class CostGroupRow : ModelBase,IDefGroupRow,IKey
    {
        [NonSerialized]
        private ulong _Key;
        public ulong Key
        {
            get { return this._Key; }
            set { this._Key = value; }
        }
        private int _Sjxh;
        public int ParentSeq
        {
            get { return this._Sjxh; }
            set { this._Sjxh = value; }
        }

        private string _Xh;
        /// <summary>
        /// 序号
        /// </summary>
        public string SeqNo
        {
            // Values longer than 10 characters are dropped silently, and the old value is kept.
            get { return this._Xh; } set
            {
                if (this._Xh != value && value.Length <= 10)
                {
                    this._Xh = value;
                    this.OnPropertyChanged("SeqNo");
                }
            }
        }

        private string _Bh;
        public string Code
        {
            get { return this._Bh; }
            set { if (this._Bh != value) { this._Bh = value; this.OnPropertyChanged("Bh"); } }
        }

        private string _Mc;
        public string Name
        {

            get { return this._Mc; }
            set
            {
                // Names over 255 characters are dropped silently. _Mc is assigned first, so the
                // nested Name assignment made through property sees no change and returns. The net
                // effect is an extra "property" notification.
                if (this._Mc != value && value.Length <= 255)
                {
                    this._Mc = value;
                    this.property = value;//为了多文档修改
                    this.OnPropertyChanged("Mc");
                }
            }
        }

        private string _Gg;
        /// <summary>
        /// 规格
        /// </summary>
        public string Spec
        {
            get { return this._Gg; }
            set { if (this._Gg != value) { this._Gg = value; this.OnPropertyChanged("Gg"); } }
        }

        private string _Dw;
        /// <summary>
        /// 单位
        /// </summary>
        public string Unit
        {
            get { return this._Dw; }
            set
            {
                // Units longer than 20 characters are dropped silently.
                if (this._Dw != value && value.Length <= 20)
                {
                    this._Dw = value;
                    this.OnPropertyChanged("Dw");
                }
            }
        }
        private decimal _Sl;
        /// <summary>
        /// 数量
        /// </summary>
        public decimal Quantity
        {
            get { return this._Sl; }
            set { if (this._Sl != value) { this._Sl = value; this.OnPropertyChanged("Sl"); } }
        }
        private decimal _Dj;
        /// <summary>
        /// 单价
        /// </summary>
        public decimal UnitPrice
        {
            get { return this._Dj; }
            set { if (this._Dj != value) { this._Dj = value; this.OnPropertyChanged("UnitPrice"); } }
        }

        private decimal _Hj;
        /// <summary>
        /// 合价
        /// </summary>
        public decimal Total
        {
            get { return this._Hj; }
            set { if (this._Hj != value) { this._Hj = value; this.OnPropertyChanged("Total"); } }
        }


        private int _Xmlb;
        /// <summary>
        /// 项目类别
        /// </summary>
        public int ItemType
        {
            // ItemType and Depth raise no change notification.
            get { return this._Xmlb; }
            set { this._Xmlb = value; }
        }

        private string _Bz;
        /// <summary>
        /// 备注
        /// </summary>
        public string Remark
        {
            get { return this._Bz; }
            set { if (this._Bz != value) { this._Bz = value; this.OnPropertyChanged("Bz"); } }
        }


        private int _cch;
        /// <summary>
        /// 层次号
        /// </summary>
        public int Depth
        {
            get { return this._cch; }
            set { this._cch = value; }
        }

        private CostGroupRow _parent;
        /// <summary>
        /// 父节点对象
        /// </summary>
        public CostGroupRow Parent
        {
            get { return _parent; }
            set
            {
                // Attaching a row indents it 12 more than its parent, e.g. root 12, child 24,
                // grandchild 36. It also takes its visibility from the parent's expanded state.
                // Both are computed once, at attach time.
                if (value == this._parent) return;
                _parent = value;
                if (_parent != null)
                {
                    Width = Parent.Width + 12;
                    if (!_parent.IsExpand)
                    {
                        this.IsVisible = false;
                    }
                    else
                    {
                        this.IsVisible = true;
                    }
                }
                this.OnPropertyChanged("Parent");
            }
        }

        /// <summary>
        /// 绑定属性
        /// </summary>
        public object property { get { return this.Name; } set { this.Name = value.ToString(); this.OnPropertyChanged("property"); } }
        private List<CostGroupRow> _Items;
        public List<CostGroupRow> Items
        {
            get { return _Items; }
            set { _Items = value; }
        }
        private int _width;
        /// <summary>
        /// 宽度
        /// </summary>
        public int Width
        {
            get { return _width; }
            set { if (this._width == value) return; this._width = value; this.OnPropertyChanged("Width"); }
        }
        private bool _isexpand;
        /// <summary>
        /// 展开
        /// </summary>
        public bool IsExpand
        {
            get { return this._isexpand; }
            set
            {
                if (value == this._isexpand) return;
                this._isexpand = value;
                // Expand runs before the notification, so children are already shown or hidden
                // when listeners see IsExpand change.
                this.Expand(this, this._isexpand);
                this.OnPropertyChanged("IsExpand");
            }
        }
        private bool _isvisible;
        /// <summary>
        /// 可见
        /// </summary>
        public bool IsVisible
        {
            get { return this._isvisible; }
            set
            {
                if (this._isvisible == value) return;
                this._isvisible = value;
                this.OnPropertyChanged("IsVisible");
            }
        }

        /// <summary>
        /// 子节点
        /// </summary>
        public int Count
        {
            get
            {
                // Items must not be null here; the constructor sets an empty list.
                return this.Items.Count;
            }
            // Assignments to Count are ignored; the value always comes from Items.
            set { }
        }
        public CostGroupRow()
        {
            // New rows start as an expanded, visible root with width 12.
            _width = 12;
            _isexpand = true;
            _isvisible = true;
            this.Items = new List<CostGroupRow>();
        }

        /// <summary>
        /// data must be a CostGroupRow. Collapsing hides every descendant. Expanding shows the
        /// direct children and recurses with each child's own IsExpand, so subtrees that were
        /// collapsed stay hidden.
        /// </summary>
        public void Expand(IDefGroupRow data, bool IsExpand)
        {
            foreach (var item in (data as CostGroupRow).Items)
            {
                if (!IsExpand)
                {
                    item.IsVisible = false;
                    Expand(item, false);
                }
                else
                {
                    item.IsVisible = true;
                    Expand(item, item.IsExpand);
                }
            }
        }
    }
}
