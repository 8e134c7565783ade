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
    /// One summary row. It has no constructor, so Fbcch starts at 0, not at the -1 that
    /// CalcSheetItem uses. Code that mixes both types must not read 0 as "unset".
    /// </summary>
    public partial class SummaryRow
    {
        private string _xh;

        public string Xh
        {
            get { return _xh; }
            set { _xh = value; }
        }
        private string _dw;

        public string DW
        {
            get { return _dw; }
            set { _dw = value; }
        }
        private string _zhmc;

        public string Zhmc
        {
            get { return _zhmc; }
            set { _zhmc = value; }
        }
        private decimal _xmmj;

        /// <summary>
        /// Stored as given. Zhhj is not derived from Xmmj here, and a zero Xmmj is accepted without
        /// a check.
        /// </summary>
        public decimal Xmmj
        {
            get { return _xmmj; }
            set { _xmmj = value; }
        }
        private decimal _zhhj;

        public decimal Zhhj
        {
            get { return _zhhj; }
            set { _zhhj = value; }
        }

        private int _fbcch;

        public int Fbcch
        {
            get { return _fbcch; }
            set { _fbcch = value; }
        }
    }
}
