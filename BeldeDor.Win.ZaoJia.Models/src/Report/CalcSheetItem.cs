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
    /// One line of a calculation sheet. It only holds values; no property checks, rounds or derives
    /// anything. Strings start as null and decimals as 0 until set.
    /// </summary>
    public class CalcSheetItem
    {
        private string _xh;

        public string Xh
        {
            get { return _xh; }
            set { _xh = value; }
        }
        private string _caogao;

        public string Caogao
        {
            get { return _caogao; }
            set { _caogao = value; }
        }
        private string _weizhi;

        public string Weizhi
        {
            get { return _weizhi; }
            set { _weizhi = value; }
        }
        private string _jssmc;

        public string Jssmc
        {
            get { return _jssmc; }
            set { _jssmc = value; }
        }
        private string _zmmc;

        public string Zmmc
        {
            get { return _zmmc; }
            set { _zmmc = value; }
        }
        private string _qdtz;

        public string Qdtz
        {
            get { return _qdtz; }
            set { _qdtz = value; }
        }
        private string _dw;

        public string DW
        {
            get { return _dw; }
            set { _dw = value; }
        }
        private decimal _xtsl;

        /// <summary>
        /// Stored as given. Nothing ties Xtsl to Zj, so a caller that changes one must update the
        /// other itself.
        /// </summary>
        public decimal Xtsl
        {
            get { return _xtsl; }
            set { _xtsl = value; }
        }
        private decimal _zj;

        public decimal Zj
        {
            get { return _zj; }
            set { _zj = value; }
        }
        /// <summary>
        /// Fbcch is set to -1 here, so a fresh item can be told apart from one explicitly given 0.
        /// Code that reads Fbcch should treat -1 as "not assigned" rather than as a valid index.
        /// </summary>
        public CalcSheetItem()
        {
            this.Fbcch = -1;
        }

        private int _fbcch;
        
        /// <summary>
        /// Defaults to -1 through the constructor, unlike SummaryRow.Fbcch, which starts at 0.
        /// </summary>
        public int Fbcch
        {
            get => _fbcch;
            set => _fbcch = value;
        }

    }
}
