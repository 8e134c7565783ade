#if ZAOJIADB
namespace BeldeDor.Win.ZaoJiaDb.Models.Report
#elif ZAOJIA
namespace BeldeDor.Win.ZaoJia.Models.Report
#elif ZAOJIASJ
namespace BeldeDor.Win.ZaoJiaSJ.Models.Report
#else
namespace BeldeDor.WPF.ZaoJia.Models.Report
#endif
{
    /// <summary>
    /// Plain holder for one subtotal row; setters store values unchecked, so null names and
    /// negative or zero totals pass through.
    /// </summary>
    public class ReportSubtotal 
    {
        private string _hjmc;
        private decimal _zzj, _zgj;

        public string SubtotalName
        {
            get { return _hjmc; }
            set { _hjmc = value; }
        }

        public decimal TotalAmount
        {
            get { return _zzj; }
            set { _zzj = value; }
        }

        public decimal TotalCost
        {
            get { return _zgj; }
            set { _zgj = value; }
        }
    }
}
