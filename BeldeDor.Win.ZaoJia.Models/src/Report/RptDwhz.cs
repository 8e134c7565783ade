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
    /// Minimal summary row: a label pair and two decimal amounts. No validation, and amounts
    /// default to zero.
    /// </summary>
    public class RptDwhz
    {
        private string xh;

        private string mc;

        /// <summary>
        /// Decimal here, whereas RptData.Je is double. Copying from that class needs an explicit
        /// conversion.
        /// </summary>
        private decimal je;

        private decimal zgj;

        public string Xh
        {
            get
            {
                return this.xh;
            }
            set
            {
                this.xh = value;
            }
        }

        public string Mc
        {
            get
            {
                return this.mc;
            }
            set
            {
                this.mc = value;
            }
        }

        public decimal Je
        {
            get
            {
                return this.je;
            }
            set
            {
                this.je = value;
            }
        }

        public decimal Zgj
        {
            get
            {
                return this.zgj;
            }
            set
            {
                this.zgj = value;
            }
        }
    }
}
