using System;
using System.ComponentModel.DataAnnotations;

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
    /// Quota line item; only IsChoose and IsHasXz raise change notification, so bound views refresh
    /// only when those two change.
    /// </summary>
    [System.Serializable]
    public partial class ZaoJia_GC_Mbgj : ModelBase
    {
        public string Bz { get; set; }

        public string DekID { get; set; }
        /// <summary>
        /// The bill line the template is applied to, and the line it is linked with (a negative id
        /// marks a link kept in reverse).
        /// </summary>
        public int Ysid { get; set; }
        public int Ysid_gl { get; set; }
        public string Debh { get; set; }

        public string Debh_hnt { get; set; }

        public System.Int32 QuotaId { get; set; }

        public System.Int32 QuotaIdHint { get; set; }

        public string QuotaCategoryCode { get; set; }

        public System.Int32 Lx { get; set; }

        public decimal Sl { get; set; }

        public string Demc { get; set; }

        public string Dw { get; set; }

        public decimal Dj { get; set; }

        public System.Boolean IsSys { get; set; }

        private bool _IsChoose;

        public bool IsChoose
        {
            get
            {
                return _IsChoose;
            }
            set
            {
                // The equality guard raises PropertyChanged only on a real change, so setting the
                // same value twice sends no event.
                if (_IsChoose != value)
                {
                    _IsChoose = value;
                    this.OnPropertyChanged("IsChoose");
                }
            }
        }

        private bool _IsHasXz;

        public bool IsHasXz
        {
            get
            {
                return _IsHasXz;
            }
            set
            {
                if (_IsHasXz != value)
                {
                    // Same guard as IsChoose: repeated assignment of an equal value stays silent.
                    _IsHasXz = value;
                    this.OnPropertyChanged("IsHasXz");
                }
            }
        }

        public string SourceLabel { get; set; }
    }
}
