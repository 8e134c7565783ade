/*
 * Helper row for the summary: it wraps a ZaoJia_GC_RcjHz record together with extra working
 * fields. Xfxs, IsSel, ClXxj and RcjHz raise change notifications through ModelBase's
 * OnPropertyChanged; the other public fields and auto-properties notify nothing. ListRcjDetail
 * holds more rows of the same type, so one row can carry its own detail rows.
 */
using BeldeDor.Win.ZaoJia.Common;
using BeldeDor.Win.ZaoJia.Common.Helpers;
using System.Collections.ObjectModel;
using System.Text;
using System.Windows;
using System.Windows.Forms;

namespace BeldeDor.Win.ZaoJiaSJ.Models
{
    /// <summary>
    /// 人材机汇总 用于人材机汇总的辅助类
    /// </summary>
    public class StrcutRcjHz : ModelBase
    {
        public string GcGuid;
        /// <summary>
        /// Backing field for RcjHz; the constructor fills it, so a new row never starts with a null
        /// record.
        /// </summary>
        private ZaoJia_GC_RcjHz _RcjHz;
        public decimal Xs;
        public ZaoJia_GC_Zgjclb Zgcl;
        public ZaoJia_GC_Zgjclb Jgcl;
        public ZaoJia_GC_Zgjclb Jpcl;
        public ZaoJia_GC_Cetzb Cecl;
        public ZaoJia_GC_Zstzb Zscl;
        public bool Change;
        /// <summary>
        /// Starts as fifteen '0' characters, set in the constructor, so callers may edit by
        /// position without first growing it.
        /// </summary>
        public System.Text.StringBuilder StrbulBuilder;
        /// <summary>
        /// Child rows of the same type; created empty, never null on a new instance.
        /// </summary>
        public ObservableCollection<StrcutRcjHz> ListRcjDetail;
        private decimal _Xfxs;
        private bool _IsSel;
        private decimal _ClXxj;

        public decimal Xfxs
        {
            get { return _Xfxs; }
            // This setter, like the ones for IsSel and ClXxj, notifies on every assignment, even
            // when the value is the same.
            set
            {
                _Xfxs = value;
                base.OnPropertyChanged("Xfxs");
            }
        }

        public bool IsSel
        {
            get { return _IsSel; }
            set
            {
                _IsSel = value;
                base.OnPropertyChanged("IsSel");
            }
        }

        public decimal ClXxj
        {
            get { return _ClXxj; }
            set
            {
                _ClXxj = value;
                base.OnPropertyChanged("ClXxj");
            }
        }


        /// <summary>
        /// Assigning through the properties means RcjHz and Xfxs already raise notifications during
        /// construction; Xfxs starts at 1 instead of the default 0.
        /// </summary>
        public StrcutRcjHz()
        {
            this.RcjHz = new ZaoJia_GC_RcjHz();
            this.StrbulBuilder = new StringBuilder("000000000000000");
            this.ListRcjDetail = new ObservableCollection<StrcutRcjHz>();
            this.Xfxs = 1m;
        }

        public ZaoJia_GC_RcjHz RcjHz
        {
            get { return this._RcjHz; }
            set
            {
                // Assigning the same instance again is skipped, so no notification is raised.
                if (this._RcjHz != value)
                {
                    this._RcjHz = value;
                    base.OnPropertyChanged("RcjHz");
                }
            }
        }

        /// <summary>
        /// Not filled by the constructor, so it stays null until a caller assigns a copy.
        /// </summary>
        public ZaoJia_GC_RcjHz RcjHzCopy { get; set; }

        public string CustomBm { get; set; }

        public string ClGuid { get; set; }

        public string strXm { get; set; }

        public string strZy { get; set; }


        public string NewBh { get; set; }

        public string NewMc { get; set; }

        public string NewDw { get; set; }

        public decimal NewDej { get; set; }

        public int NewRcjLbMx { get; set; }
    }
}
