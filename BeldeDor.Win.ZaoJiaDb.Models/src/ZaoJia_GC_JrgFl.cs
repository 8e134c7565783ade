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
    /// 计日工费率: a rate row of the day-work fees: the fee group (Qfid), the basis (Jsjc) and the rate (Fl).
    /// </summary>
    [Serializable]
    public partial class ZaoJia_GC_JrgFl : ModelBase, IDefGroupRow, IKey
    {
        [NonSerialized]
        private ulong _Key;
        private ZaoJia_GC_JrgFl _parent;
        private bool _isexpand = true;
        private bool _isvisible = true;
        private int _width = 12;

        public ZaoJia_GC_JrgFl()
        {
            Items = new List<ZaoJia_GC_JrgFl>();
        }

        public ulong Key { get { return _Key; } set { _Key = value; } }
        public int Sjxh { get; set; }
        public string Xh { get; set; }
        public string Mc { get; set; }
        public int Qfid { get; set; }
        public string Jsjc { get; set; }
        public decimal Fl { get; set; }
        public decimal Je { get; set; }
        public int Xmlb { get; set; }
        public string Bz { get; set; }
        public List<ZaoJia_GC_JrgFl> Items { get; set; }
        public int Count { get { return Items.Count; } }

        /// <summary>
        /// Attaching a row indents it 12 past its parent and shows it only while the parent is
        /// expanded; the parent's Items is not changed here.
        /// </summary>
        public ZaoJia_GC_JrgFl Parent
        {
            get { return _parent; }
            set
            {
                if (value == _parent) return;
                _parent = value;
                if (_parent != null)
                {
                    Width = _parent.Width + 12;
                    IsVisible = _parent.IsExpand;
                }
                OnPropertyChanged("Parent");
            }
        }

        public bool IsExpand
        {
            get { return _isexpand; }
            set
            {
                if (value == _isexpand) return;
                _isexpand = value;
                Expand(this, _isexpand);
                OnPropertyChanged("IsExpand");
            }
        }

        public bool IsVisible
        {
            get { return _isvisible; }
            set { if (_isvisible != value) { _isvisible = value; OnPropertyChanged("IsVisible"); } }
        }

        public int Width
        {
            get { return _width; }
            set { if (_width != value) { _width = value; OnPropertyChanged("Width"); } }
        }

        public object property
        {
            get { return Mc; }
            set { Mc = value.ToString(); OnPropertyChanged("property"); }
        }

        /// <summary>
        /// Collapsing hides every descendant; expanding shows the children and restores each
        /// child's own expanded state below it.
        /// </summary>
        public void Expand(IDefGroupRow data, bool IsExpand)
        {
            foreach (var row in (data as ZaoJia_GC_JrgFl).Items)
            {
                row.IsVisible = IsExpand;
                this.Expand(row, IsExpand && row.IsExpand);
            }
        }
    }
}
