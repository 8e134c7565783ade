using System.Collections.ObjectModel;
using System.Text;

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
    public partial class StrcutRcjHz:ModelBase
    {
        public string GcGuid;
        private ZaoJia_GC_RcjHz _RcjHz  ;
        public ZaoJia_GC_Zgjclb Zgcl;
        public ZaoJia_GC_Zgjclb Jgcl;
        public ZaoJia_GC_Zgjclb Jpcl;
        public ZaoJia_GC_Cetzb Cecl;
        public ZaoJia_GC_Zstzb Zscl;
        public bool Change;
        public StringBuilder StrbulBuilder;
        /// <summary>
        /// 分工
        /// </summary>
        public decimal Xs;
        /// <summary>
        /// Creates RcjHz, the builder and the detail list, so none of them is null on a new
        /// instance, and sets Xfxs to 1 instead of the decimal default of 0.
        /// </summary>
        public StrcutRcjHz()
        {


            RcjHz = new ZaoJia_GC_RcjHz();
            // Starts as fifteen '0' characters, so positions 0 to 14 exist from the outset.
            StrbulBuilder = new StringBuilder("000000000000000");
            ListRcjDetail = new ObservableCollection<StrcutRcjHz>();
            // Goes through the property setter, so PropertyChanged is already raised during
            // construction.
            Xfxs = 1;
        }


  
        private decimal _Xfxs;
        //系数
        public decimal Xfxs
        {
            get { return _Xfxs; }
            set
            {
                _Xfxs = value;
                OnPropertyChanged("Xfxs");
            }
        } 

        public string CustomBm { get; set; }
        public string ClGuid{ get; set; }
        private bool _IsSel;
        public bool IsSel
        {
            get { return _IsSel; }
            set
            {
                _IsSel = value;
                OnPropertyChanged("IsSel"); 
            }
        }
        private decimal _ClXxj;
        public decimal ClXxj 
        {
            get { return _ClXxj; }
            set
            {
                _ClXxj = value;
                OnPropertyChanged("ClXxj");
            }
        }

        public ZaoJia_GC_RcjHz RcjHz
        {
            get{return _RcjHz;}
            set
            {
                // Notifies only when the new value differs by !=, so assigning the current
                // instance again raises nothing.
                if (_RcjHz != value)
                {
                    _RcjHz = value;
                    OnPropertyChanged("RcjHz");
                }
            }
        }
        public ZaoJia_GC_RcjHz RcjHzCopy { get; set; }
        /// <summary>
        /// This is a public field, not a property, so replacing the collection raises no change
        /// notification.
        /// </summary>
        public ObservableCollection<StrcutRcjHz> ListRcjDetail;
        public string strXm { get; set; }
        public string strZy { get; set; }
        public string NewBh { get; set; }
        public string NewMc { get; set; }
        public string NewDw { get; set; }
        public decimal NewDej { get; set; }
        public int NewRcjLbMx { get; set; }
        public bool NewIsChaiFen { get; set; }
        public decimal RcjHj { get; set; }
        public object objZdj { get; set; }
        public string RcjBz { get; set; }
    }
}
