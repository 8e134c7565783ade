using System;
#if WPF
using BeldeDor.WPF.ZaoJia.Common;
#else
using BeldeDor.Win.ZaoJiaDb.Common;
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
    /// 工程 经济措施
    /// </summary>
    [Serializable]
    public partial class ZaoJia_GC_JjcxList : ModelBase
    {
        private bool mrqf;
        private bool _IsSelected;

      

        private string _Gclb;
        /// <summary>
        /// Raises PropertyChanged only when the value really changes.
        /// </summary>
        public string Gclb
        {
            get { return _Gclb; }
            set
            {
                if (value == _Gclb) return;

                _Gclb = value;
                OnPropertyChanged("Gclb");
            }
        }

        /// <summary>
        /// Unlike Gclb, this raises PropertyChanged on every assignment, even when the value is the
        /// same. Mrqf behaves the same way.
        /// </summary>
        public virtual bool IsSelected
        {
            get
            {
                return _IsSelected;
            }
            set
            {
                _IsSelected = value;
                OnPropertyChanged("IsSelected");
            }
        }


        /// <summary>
        /// 名
        /// </summary>
        public virtual string Mc { get; set; }

        /// <summary>
        /// 默认取费
        /// </summary>
        public virtual bool Mrqf
        {
            get
            {
                return mrqf;
            }
            set
            {
                mrqf = value;
                OnPropertyChanged("Mrqf");
            }
        }

        /// <summary>
        /// 取费工种
        /// </summary>
        public virtual int Qfid{get;set;}

        public virtual int Sjxh { get; set; }

        public virtual int ZyID { get; set; }

        /// <summary>
        /// Gclb is set through its setter, so construction runs OnPropertyChanged. Mc, Qfid, Sjxh
        /// and ZyID never notify.
        /// </summary>
        public ZaoJia_GC_JjcxList()
        {
            Gclb = string.Empty;
            Mc = string.Empty;
        }

        public int Fxm { get; set; }
        public string Lbmc { get; set; }
        /// <summary>The same as Mc, under the name some callers use.</summary>
        public string Name { get { return Mc; } set { Mc = value; } }
    }
}
