using System;
using System.ComponentModel.DataAnnotations;

namespace BeldeDor.Win.Estimate.Models
{
    /// <summary>
    /// Quota line item; only IsChoose and IsHasXz raise change notification, so bound views refresh
    /// only when those two change.
    /// </summary>
    public class QuotaItem2 : ModelBase
    {
        public string Remark { get; set; }

        public string Debh { get; set; }

        public string Debh_hnt { get; set; }

        public System.Int32 QuotaId { get; set; }

        public System.Int32 QuotaIdHint { get; set; }

        public string QuotaCategoryCode { get; set; }

        public System.Int32 ItemType { get; set; }

        public decimal Quantity { get; set; }

        public string Demc { get; set; }

        public string Unit { get; set; }

        public decimal UnitPrice { get; set; }

        public System.Boolean IsSystem { get; set; }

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
