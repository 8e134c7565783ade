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
    /// 总承包服务费: a general-contractor service fee row of the other-items tree (Xmlb 1 is a group row):
    /// the value of the work it serves (Xmjz), the service content, the basis, the rate and the amount.
    /// </summary>
    [Serializable]
    public class ZaoJia_GC_Zcbfwf : ModelBase, IDefGroupRow, IKey
    {
        [NonSerialized]
        private ulong _Key;
        private ZaoJia_GC_Zcbfwf _parent;
        private bool _isexpand = true;
        private bool _isvisible = true;
        private int _width = 12;

        public ZaoJia_GC_Zcbfwf()
        {
            Items = new List<ZaoJia_GC_Zcbfwf>();
        }

        public ulong Key { get { return _Key; } set { _Key = value; } }
        public int Sjxh { get; set; }
        public string Xh { get; set; }
        public string Mc { get; set; }
        public decimal Xmjz { get; set; }
        public string Fwnr { get; set; }
        public string Jsjc { get; set; }
        public decimal Fl { get; set; }
        public decimal Je { get; set; }
        public int Xmlb { get; set; }
        public string Bz { get; set; }
        public List<ZaoJia_GC_Zcbfwf> Items { get; set; }
        public int Count { get { return Items.Count; } }

        /// <summary>
        /// Attaching a row indents it 12 past its parent and shows it only while the parent is
        /// expanded; the parent's Items is not changed here.
        /// </summary>
        public ZaoJia_GC_Zcbfwf Parent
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
            foreach (var row in (data as ZaoJia_GC_Zcbfwf).Items)
            {
                row.IsVisible = IsExpand;
                this.Expand(row, IsExpand && row.IsExpand);
            }
        }
    }
}
