using System;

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
    [Serializable()]
    public class ZaoJia_GC_Qfblb : ModelBase
    {
        public int BlLb { get; set; }

        private decimal _Blsz;

        /// <summary>
        /// There is no equality check, so every assignment raises Blsz, even with the same value.
        /// The other properties here raise nothing.
        /// </summary>
        public decimal Blsz
        {
            get { return _Blsz; }
            set
            {
                _Blsz = value;
                OnPropertyChanged("Blsz");
            }
        }

        public string FyBh { get; set; }

        public string FyMc { get; set; }

        public bool IsAdd { get; set; }

        public bool IsShow { get; set; }

        public int Qfid { get; set; }

        public double sjxh { get; set; }




    }
}
