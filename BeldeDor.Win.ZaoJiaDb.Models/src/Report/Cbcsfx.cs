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
    /// 单方统计
    /// </summary>
    public class Cbcsfx
    {
        /// <summary>
        /// These members have the same names and field mapping as the unsuffixed set in
        /// Szcbcsfx2012, without the bd and xx sets or Xmmc. A rename here breaks that
        /// name-for-name match.
        /// </summary>
        private decimal _zzj;
        private decimal _rgf_fbfx;
        private decimal _rgsl_fbfx;
        private decimal _clf_fbfx;
        private decimal _jgclf_fbfx;
        private decimal _ygclf_fbfx;
        private decimal _fcf_fbfx;
        private decimal _zdclf_fbfx;
        private decimal _jxf_fbfx;
        private decimal _glf_fbfx;
        private decimal _lr_fbfx;
        /// <summary>
        /// All members are decimals that default to 0 and are never checked. No amount is derived
        /// from its rate or from the others, Zzj included.
        /// </summary>
        private decimal _jbfl;
        private decimal _jbf;
        private decimal _kpfl;
        private decimal _kpf;
        private decimal _jlfl;
        private decimal _jlf;
        private decimal _kjzf;
        private decimal _zlje;
        private decimal _zygczgj;
        private decimal _jrg;
        private decimal _zcbfwf;
        private decimal _fxf;
        private decimal _qtf;
        private decimal _gcpwf;
        private decimal _gcpwfl;
        private decimal _jzaqf;
        private decimal _jzaqfl;
        private decimal _shbxf;
        private decimal _shbxfl;
        private decimal _zfgjj;
        private decimal _zfgjjfl;
        private decimal _qtgf;
        private decimal _qtgfl;
        private decimal _sj;
        private decimal _sjfl;

        public decimal Rgf_fbfx
        {
            get { return _rgf_fbfx; }
            set { _rgf_fbfx = value; }
        }

        public decimal Rgsl_fbfx
        {
            get { return _rgsl_fbfx; }
            set { _rgsl_fbfx = value; }
        }

        public decimal Clf_fbfx
        {
            get { return _clf_fbfx; }
            set { _clf_fbfx = value; }
        }

        public decimal Jgclf_fbfx
        {
            get { return _jgclf_fbfx; }
            set { _jgclf_fbfx = value; }
        }

        public decimal Ygclf_fbfx
        {
            get { return _ygclf_fbfx; }
            set { _ygclf_fbfx = value; }
        }
        public decimal Fcf_fbfx
        {
            get { return _fcf_fbfx; }
            set { _fcf_fbfx = value; }
        }

        public decimal Zdclf_fbfx
        {
            get { return _zdclf_fbfx; }
            set { _zdclf_fbfx = value; }
        }
        public decimal Jxf_fbfx
        {
            get { return _jxf_fbfx; }
            set { _jxf_fbfx = value; }
        }
        public decimal Glf_fbfx
        {
            get { return _glf_fbfx; }
            set { _glf_fbfx = value; }
        }
        public decimal Lr_fbfx
        {
            get { return _lr_fbfx; }
            set { _lr_fbfx = value; }
        }

        public decimal Jbf
        {
            get { return _jbf; }
            set { _jbf = value; }
        }

        public decimal Jbfl
        {
            get { return _jbfl; }
            set { _jbfl = value; }
        }

        public decimal Kpf
        {
            get { return _kpf; }
            set { _kpf = value; }
        }
        public decimal Kpfl
        {
            get { return _kpfl; }
            set { _kpfl = value; }
        }
        public decimal Jlf
        {
            get { return _jlf; }
            set { _jlf = value; }
        }
        public decimal Jlfl
        {
            get { return _jlfl; }
            set { _jlfl = value; }
        }
        public decimal Kjzf
        {
            get { return _kjzf; }
            set { _kjzf = value; }
        }

        public decimal Zlje
        {
            get { return _zlje; }
            set { _zlje = value; }
        }

        public decimal Zygczgj
        {
            get { return _zygczgj; }
            set { _zygczgj = value; }
        }

        public decimal Jrg
        {
            get { return _jrg; }
            set { _jrg = value; }
        }

        public decimal Zcbfwf
        {
            get { return _zcbfwf; }
            set { _zcbfwf = value; }
        }

        public decimal Fxf
        {
            get { return _fxf; }
            set { _fxf = value; }
        }
        public decimal Qtf
        {
            get { return _qtf; }
            set { _qtf = value; }
        }
        public decimal Gcpwf
        {
            get { return _gcpwf; }
            set { _gcpwf = value; }
        }
        public decimal Gcpwfl
        {
            get { return _gcpwfl; }
            set { _gcpwfl = value; }
        }
        /// <summary>
        /// Jzaq is stored in _jzaqf, and Shbz and Shbzfl are stored in _shbxf and _shbxfl. Property
        /// and field spellings differ here.
        /// </summary>
        public decimal Jzaq
        {
            get { return _jzaqf; }
            set { _jzaqf = value; }
        }
        public decimal Jzaqfl
        {
            get { return _jzaqfl; }
            set { _jzaqfl = value; }
        }
        public decimal Shbz
        {
            get { return _shbxf; }
            set { _shbxf = value; }
        }

        public decimal Shbzfl
        {
            get { return _shbxfl; }
            set { _shbxfl = value; }
        }

        public decimal Zfgjj
        {
            get { return _zfgjj; }
            set { _zfgjj = value; }
        }

        public decimal Zfgjjfl
        {
            get { return _zfgjjfl; }
            set { _zfgjjfl = value; }
        }

        public decimal Qtgf
        {
            get { return _qtgf; }
            set { _qtgf = value; }
        }
        public decimal Qtgfl
        {
            get { return _qtgfl; }
            set { _qtgfl = value; }
        }
        public decimal Sj
        {
            get { return _sj; }
            set { _sj = value; }
        }
        public decimal Sjfl
        {
            get { return _sjfl; }
            set { _sjfl = value; }
        }
        public decimal Zzj
        {
            get { return _zzj; }
            set { _zzj = value; }
        }
    }
}
