using System;
using System.ComponentModel.DataAnnotations;
using System.Collections.ObjectModel;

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
    /// Bill item feature row. Only IsHuan, IsShow, LstXmtzMs and XmtzMs raise change notifications,
    /// and each raises only when the value actually changes.
    /// </summary>
    [Serializable()]
    public partial class ZaoJia_GC_Qdtz : ModelBase
    {
        #region Fields (2) 

        private bool _IsHuan;
        private bool _IsShow;

        /// <summary>
        /// Binary deserialization does not run the constructor, so this field comes back null and
        /// readers of LstXmtzMs must allow for that.
        /// </summary>
        [NonSerialized()]
        private ObservableCollection<string> _LstXmtzMs;
        private string _XmtzMs;

        #endregion Fields 

        #region Properties (22) 

       
        public bool IsHuan
        {
            get { return _IsHuan; }
            set
            {
                if (_IsHuan != value)
                {
                    _IsHuan = value;
                    OnPropertyChanged("IsHuan");
                }
            }
        }
        public bool IsShow
        {
            get { return _IsShow; }
            set
            {
                if (_IsShow != value)
                {
                    _IsShow = value;
                    OnPropertyChanged("IsShow");
                }
            }
        }

        public ObservableCollection<string> LstXmtzMs
        {
            get { return _LstXmtzMs; }
            set
            {
                if (_LstXmtzMs != value)
                {
                    _LstXmtzMs = value;
                    OnPropertyChanged("LstXmtzMs");
                }
            }
        }

        public double Sjxh { get; set; }

        public int Tzid { get; set; }

        public string Xmtz { get; set; }

        public string XmtzMs
        {
            get { return _XmtzMs; }
            set
            {
                if (_XmtzMs != value)
                {
                    _XmtzMs = value;
                    OnPropertyChanged("XmtzMs");
                }
            }
        }
        public int Ysid { get; set; }

        #endregion Properties 

        #region Constructors (1) 

        /// <summary>
        /// Strings start empty rather than null.
        /// </summary>
        public ZaoJia_GC_Qdtz()
        {
            LstXmtzMs = new ObservableCollection<string>();
            Xmtz = "";
            XmtzMs = "";
        }

        #endregion Constructors 
    }
}
