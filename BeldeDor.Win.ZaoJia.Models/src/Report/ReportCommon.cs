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
    /// Shared report record of totals, rates and cost parts. Every member is a plain stored value
    /// with no checks, so negative, zero or out-of-range values pass through. Strings start as null
    /// and decimals as 0.
    /// </summary>
    public class ReportCommon
    {


        private string _xh;

        public string Xh
        {
            get => _xh;
            set => _xh = value;
        }

        private string _mc;

        public string Mc
        {
            get => _mc;
            set => _mc = value;
        }

        /// <summary>
        /// No total here is computed from the parts below. Zzj, FbfxHj, CsxmHj and the other *Hj
        /// members must be set so that they agree with each other.
        /// </summary>
        private decimal _zzj;

        public decimal Zzj
        {
            get => _zzj;
            set => _zzj = value;
        }

        private decimal _fbfxHj;

        public decimal FbfxHj
        {
            get => _fbfxHj;
            set => _fbfxHj = value;
        }

        private decimal _csxmHj;

        public decimal CsxmHj
        {
            get => _csxmHj;
            set => _csxmHj = value;
        }

        private decimal _aqwm;

        public decimal Aqwm
        {
            get => _aqwm;
            set => _aqwm = value;
        }

        private decimal _dfzj;

        public decimal Dfzj
        {
            get => _dfzj;
            set => _dfzj = value;
        }

        /// <summary>
        /// Stored as given. No scale, such as a fraction or a percentage, is enforced, so the
        /// producer and the consumer must agree on it.
        /// </summary>
        private decimal _zjbl;

        public decimal Zjbl
        {
            get => _zjbl;
            set => _zjbl = value;
        }

        private decimal _djCsxmHj;

        public decimal DjCsxmHj
        {
            get => _djCsxmHj;
            set => _djCsxmHj = value;
        }

        private decimal _gfHj;

        public decimal GfHj
        {
            get => _gfHj;
            set => _gfHj = value;
        }

        private decimal _qtxmHj;

        public decimal QtxmHj
        {
            get => _qtxmHj;
            set => _qtxmHj = value;
        }

        private decimal _sjHj;

        public decimal SjHj
        {
            get => _sjHj;
            set => _sjHj = value;
        }

        private decimal _xmmj;

        public decimal Xmmj
        {
            get => _xmmj;
            set => _xmmj = value;
        }

        private decimal _zgj;

        public decimal Zgj
        {
            get => _zgj;
            set => _zgj = value;
        }

        private decimal _zlje;

        public decimal Zlje
        {
            get => _zlje;
            set => _zlje = value;
        }

        private decimal _zygczgj;

        public decimal Zygczgj
        {
            get => _zygczgj;
            set => _zygczgj = value;
        }

        private decimal _zcbfwf;

        public decimal Zcbfwf
        {
            get => _zcbfwf;
            set => _zcbfwf = value;
        }

        private decimal _jgclf;

        public decimal Jgclf
        {
            get => _jgclf;
            set => _jgclf = value;
        }

        private decimal _clzgj;

        public decimal Clzgj
        {
            get => _clzgj;
            set => _clzgj = value;
        }

        /// <summary>
        /// Members ending in "fl" pair by name with the amounts below: Jbffl with Jbf, Bhzjffl with
        /// Bhzjf, Ycwrfzffl with Ycwrfzf, Gcazljfl with Gcazlj, Shbxffl with Shbxf and Zfgjjfl with
        /// Zfgjj. Nothing multiplies a rate into its amount, so changing one leaves the other
        /// stale. The rate scale is not fixed here.
        /// </summary>
        private decimal _jbffl;

        public decimal Jbffl
        {
            get => _jbffl;
            set => _jbffl = value;
        }

        private decimal _bhzjffl;

        public decimal Bhzjffl
        {
            get => _bhzjffl;
            set => _bhzjffl = value;
        }

        private decimal _ycwrfzffl;

        public decimal Ycwrfzffl
        {
            get => _ycwrfzffl;
            set => _ycwrfzffl = value;
        }

        private decimal _gcazljfl;

        public decimal Gcazljfl
        {
            get => _gcazljfl;
            set => _gcazljfl = value;
        }

        private decimal _shbxffl;

        public decimal Shbxffl
        {
            get => _shbxffl;
            set => _shbxffl = value;
        }

        private decimal _zfgjjfl;

        public decimal Zfgjjfl
        {
            get => _zfgjjfl;
            set => _zfgjjfl = value;
        }

        /// <summary>
        /// Gcpwffl and Sjfl have no amount member named to match them. SjHj is the closest name,
        /// but it is not linked to Sjfl in code.
        /// </summary>
        private decimal _gcpwffl;

        public decimal Gcpwffl
        {
            get => _gcpwffl;
            set => _gcpwffl = value;
        }

        /// <summary>
        /// A zero rate and an unset rate look the same, since decimal defaults to 0.
        /// </summary>
        private decimal _sjfl;

        public decimal Sjfl
        {
            get => _sjfl;
            set => _sjfl = value;
        }

        private decimal _jbf;

        public decimal Jbf
        {
            get => _jbf;
            set => _jbf = value;
        }

        private decimal _bhzjf;

        public decimal Bhzjf
        {
            get => _bhzjf;
            set => _bhzjf = value;
        }

        private decimal _ycwrfzf;

        public decimal Ycwrfzf
        {
            get => _ycwrfzf;
            set => _ycwrfzf = value;
        }

        private decimal _gcazlj;

        public decimal Gcazlj
        {
            get => _gcazlj;
            set => _gcazlj = value;
        }

        private decimal _zfgjj;

        public decimal Zfgjj
        {
            get => _zfgjj;
            set => _zfgjj = value;
        }

        private decimal _shbxf;

        public decimal Shbxf
        {
            get => _shbxf;
            set => _shbxf = value;
        }

        /// <summary>
        /// Hjbhs, Bdj and Hj1 are independent stored values. No relation between them is kept here.
        /// </summary>
        private decimal _hjbhs;

        public decimal Hjbhs
        {
            get => _hjbhs;
            set => _hjbhs = value;
        }

        private decimal _bdj;

        public decimal Bdj
        {
            get => _bdj;
            set => _bdj = value;
        }

        private decimal _hj1;

        public decimal Hj1
        {
            get => _hj1;
            set => _hj1 = value;
        }

        /// <summary>
        /// Zy is the only text member besides Xh and Mc, and it may be null.
        /// </summary>
        private string _zy;

        public string Zy
        {
            get => _zy;
            set => _zy = value;
        }

        /// <summary>
        /// Xs is stored as given and is not applied to any other member here.
        /// </summary>
        private decimal _xs;

        public decimal Xs
        {
            get => _xs;
            set => _xs = value;
        }

        /// <summary>
        /// The parts from Rgf to Sbf are stored separately. Their sum is not checked against any
        /// total in this record.
        /// </summary>
        private decimal _rgf;

        public decimal Rgf
        {
            get => _rgf;
            set => _rgf = value;
        }

        private decimal _jxf;

        public decimal Jxf
        {
            get => _jxf;
            set => _jxf = value;
        }

        private decimal _glf;

        public decimal Glf
        {
            get => _glf;
            set => _glf = value;
        }

        private decimal _lr;

        public decimal Lr
        {
            get => _lr;
            set => _lr = value;
        }

        private decimal _zcf;

        public decimal Zcf
        {
            get => _zcf;
            set => _zcf = value;
        }

        private decimal _fcf;

        public decimal Fcf
        {
            get => _fcf;
            set => _fcf = value;
        }

        private decimal _sbf;

        public decimal Sbf
        {
            get => _sbf;
            set => _sbf = value;
        }
    }
}
