/*
 * Wraps one labour-material-machine summary record for a bindable view and lets it nest further
 * rows of the same type through ListRcjDetail. Xfxs, IsSel, ClXxj and RcjHz raise change
 * notifications through the base class, but the public fields (Xs, Change, GcGuid and the material
 * records) never do. The constructor gives every instance a non-null summary record, a
 * fifteen-character builder and an empty child list.
 */
using System.Collections.ObjectModel;
using System.Text;

namespace BeldeDor.WPF.ZaoJia.Models
{
    public class StrcutRcjHz : ModelBase
    {
        /// <summary>
        /// 父级guid
        /// </summary>
        public string GcGuid;

        private ZaoJia_GC_RcjHz _RcjHz;
        public ZaoJia_GC_Zgjclb Zgcl;
        public ZaoJia_GC_Zgjclb Jgcl;
        public ZaoJia_GC_Zgjclb Jpcl;
        public ZaoJia_GC_Cetzb Cecl;
        public ZaoJia_GC_Zstzb Zscl;

        /// <summary>
        /// 是否更改
        /// </summary>
        public bool Change;

        /// <summary>
        /// 字符串处理集合
        /// </summary>
        public StringBuilder StrbulBuilder;

        /// <summary>
        /// 人材机汇总集合
        /// </summary>
        public ObservableCollection<StrcutRcjHz> ListRcjDetail;
        /// <summary>
        /// This is a plain field, so changing it notifies no binding, unlike Xfxs below.
        /// </summary>
        public decimal Xs;
        public decimal Xfxs
        {
            get { return _Xfxs; }
            // This setter raises the event on every assignment, even when the value is unchanged.
            set
            {
                _Xfxs = value;
                OnPropertyChanged("Xfxs");
            }
        }
        private decimal _Xfxs;

        public bool IsSel
        {
            get { return _IsSel; }
            set
            {
                _IsSel = value;
                OnPropertyChanged("IsSel");
            }
        }
        private bool _IsSel;

        public decimal ClXxj
        {
            get { return _ClXxj; }
            set
            {
                _ClXxj = value;
                OnPropertyChanged("ClXxj");
            }
        }
        private decimal _ClXxj;

        public ZaoJia_GC_RcjHz RcjHz
        {
            get { return _RcjHz; }
            set 
            {
                // The event is raised only when a different object is assigned. Re-assigning the
                // same instance is ignored, but a distinct object with equal content still raises
                // it.
                if (!ReferenceEquals(_RcjHz, value))
                {
                    _RcjHz = value;
                    OnPropertyChanged("RcjHz");
                }
            }
        }
        public ZaoJia_GC_RcjHz RcjHzCopy { get;  set; }
        public string CustomBm { get; set; }
        public string ClGuid { get; set; }
        public string strXm { get; set; }
        public string strZy { get; set; }

        public StrcutRcjHz()
        {
            // The record is assigned through the property, so a change event fires during
            // construction.
            RcjHz = new ZaoJia_GC_RcjHz();
            // The builder starts as fifteen '0' characters, so index-based edits at positions 0 to
            // 14 work without appending first.
            StrbulBuilder = new StringBuilder("000000000000000");
            ListRcjDetail = new ObservableCollection<StrcutRcjHz>();
        }
    }
}
