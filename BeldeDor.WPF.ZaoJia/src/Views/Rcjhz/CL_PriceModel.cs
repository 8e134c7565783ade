/*
 * Holds one price row as plain auto-properties. It has no change notification, so values set after
 * binding do not refresh a bound view.
 */
using System;

namespace BeldeDor.WPF.ZaoJia.Views.Rcjhz
{
    public class CL_PriceModel
    {
        public int RowID { get; set; }
        public string PriceRowGuid { get; set; }
        public string YearFlag { get; set; }
        public string Title { get; set; }
        public string AreaGuid { get; set; }
        public string PeriodGuid { get; set; }
        public string CLGuid { get; set; }
        public string CLBM { get; set; }
        public string CLMC { get; set; }
        public string GGXH { get; set; }
        public string Unit { get; set; }
        public string Remark { get; set; }
        public string Version { get; set; }

        /// <summary>
        /// These four values are nullable and stay null when no date, price or sort order is
        /// supplied.
        /// </summary>
        public DateTime? UpdateTime { get; set; }
        public Decimal? TaxPrice { get; set; }
        public Decimal? UnTaxPrice { get; set; }
        public int? SortSQ { get; set; }
        public string recordType { get; set; }

        /// <summary>
        /// IsNoticed and IsSelected default to false.
        /// </summary>
        public bool IsNoticed { get; set; }

        public bool IsSelected { get; set; }
    }
}
