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
    public class Szcbcsfx2012
    {
        /// <summary>
        /// Every amount is a decimal field that defaults to 0, so a value never set reads as 0. A
        /// report cannot tell it apart from a real zero. The fields form three parallel sets:
        /// unsuffixed, ending in bd, and ending in xx.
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
        /// Pairs such as _jbfl and _jbf are stored independently. Nothing in this class works one
        /// out from the other, so callers must set both.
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
        /// <summary>
        /// The bd set starts here. It mirrors the unsuffixed set, except that _qtclf_fbfxbd stands
        /// where the unsuffixed set has _jgclf_fbfx, _ygclf_fbfx and _fcf_fbfx. A copy that matches
        /// members by name will not line these up.
        /// </summary>
        private decimal _zzjbd;
        private decimal _rgf_fbfxbd;
        private decimal _rgsl_fbfxbd;
        private decimal _clf_fbfxbd;
        private decimal _qtclf_fbfxbd;
        private decimal _zdclf_fbfxbd;
        private decimal _jxf_fbfxbd;
        private decimal _glf_fbfxbd;
        private decimal _lr_fbfxbd;
        private decimal _jbflbd;
        private decimal _jbfbd;
        private decimal _kpflbd;
        private decimal _kpfbd;
        private decimal _jlflbd;
        private decimal _jlfbd;
        private decimal _kjzfbd;
        private decimal _zljebd;
        private decimal _zygczgjbd;
        private decimal _zcbfwfbd;
        private decimal _fxfbd;
        private decimal _qtfbd;
        private decimal _gcpwfbd;
        private decimal _gcpwflbd;
        private decimal _jzaqfbd;
        private decimal _jzaqflbd;
        private decimal _shbxfbd;
        private decimal _shbxflbd;
        private decimal _zfgjjbd;
        private decimal _jrgbd;
        private decimal _zfgjjflbd;
        private decimal _qtgfbd;
        private decimal _qtgflbd;
        private decimal _sjbd;
        private decimal _sjflbd;
        /// <summary>
        /// The xx set starts here. It matches bd, except that Rgsl_fbfx and Jrg have no xx form.
        /// Code that walks the three sets by name must skip those two.
        /// </summary>
        private decimal _zzjxx;
        private decimal _rgf_fbfxxx;
        private decimal _clf_fbfxxx;
        private decimal _qtclf_fbfxxx;
        private decimal _zdclf_fbfxxx;
        private decimal _jxf_fbfxxx;
        private decimal _glf_fbfxxx;
        private decimal _lr_fbfxxx;
        private decimal _jbflxx;
        private decimal _jbfxx;
        private decimal _kpflxx;
        private decimal _kpfxx;
        private decimal _jlflxx;
        private decimal _jlfxx;
        private decimal _kjzfxx;
        private decimal _zljexx;
        private decimal _zygczgjxx;
        private decimal _zcbfwfxx;
        private decimal _fxfxx;
        private decimal _qtfxx;
        private decimal _gcpwfxx;
        private decimal _gcpwflxx;
        private decimal _jzaqfxx;
        private decimal _jzaqflxx;
        private decimal _shbxfxx;
        private decimal _shbxflxx;
        private decimal _zfgjjxx;
        private decimal _zfgjjflxx;
        private decimal _qtgfxx;
        private decimal _qtgflxx;
        /// <summary>
        /// This field backs Sjxx despite its doubled xx, so a search for _sjxx will not find it.
        /// </summary>
        private decimal _sjxxxx;
        private decimal _sjflxx;

        /// <summary>
        /// Every property passes its value straight through with no checks. Negative or
        /// out-of-range amounts and rates are stored as given.
        /// </summary>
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

        /// <summary>
        /// Jgclf_fbfx, Ygclf_fbfx and Fcf_fbfx exist only in the unsuffixed set. The bd and xx sets
        /// each have a single Qtclf value instead.
        /// </summary>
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
        /// The property name drops the f of its field, so Jzaq reads and writes _jzaqf. Jzaqbd and
        /// Jzaqxx follow the same pattern.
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
        /// <summary>
        /// Shbz is stored in _shbxf and Shbzfl in _shbxfl. Property and field spellings differ, so
        /// a rename by search must cover both forms. Shbzbd, Shbzflbd, Shbzxx and Shbzflxx follow
        /// the same pattern.
        /// </summary>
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
        /// <summary>
        /// Zzj is declared first among the fields but exposed last. It is a plain stored value and
        /// is not summed from the other members here.
        /// </summary>
        public decimal Zzj
        {
            get { return _zzj; }
            set { _zzj = value; }
        }

        public decimal Rgf_fbfxbd
        {
            get { return _rgf_fbfxbd; }
            set { _rgf_fbfxbd = value; }
        }

        public decimal Rgsl_fbfxbd
        {
            get { return _rgsl_fbfxbd; }
            set { _rgsl_fbfxbd = value; }
        }

        public decimal Clf_fbfxbd
        {
            get { return _clf_fbfxbd; }
            set { _clf_fbfxbd = value; }
        }

        /// <summary>
        /// Qtclf_fbfxbd has no unsuffixed partner in this class, only Qtclf_fbfxxx in the xx set.
        /// </summary>
        public decimal Qtclf_fbfxbd
        {
            get { return _qtclf_fbfxbd; }
            set { _qtclf_fbfxbd = value; }
        }

        public decimal Zdclf_fbfxbd
        {
            get { return _zdclf_fbfxbd; }
            set { _zdclf_fbfxbd = value; }
        }
        public decimal Jxf_fbfxbd
        {
            get { return _jxf_fbfxbd; }
            set { _jxf_fbfxbd = value; }
        }
        public decimal Glf_fbfxbd
        {
            get { return _glf_fbfxbd; }
            set { _glf_fbfxbd = value; }
        }
        public decimal Lr_fbfxbd
        {
            get { return _lr_fbfxbd; }
            set { _lr_fbfxbd = value; }
        }

        public decimal Jbfbd
        {
            get { return _jbfbd; }
            set { _jbfbd = value; }
        }

        public decimal Jbflbd
        {
            get { return _jbflbd; }
            set { _jbflbd = value; }
        }

        public decimal Kpfbd
        {
            get { return _kpfbd; }
            set { _kpfbd = value; }
        }
        public decimal Kpflbd
        {
            get { return _kpflbd; }
            set { _kpflbd = value; }
        }
        public decimal Jlfbd
        {
            get { return _jlfbd; }
            set { _jlfbd = value; }
        }
        public decimal Jlflbd
        {
            get { return _jlflbd; }
            set { _jlflbd = value; }
        }
        public decimal Kjzfbd
        {
            get { return _kjzfbd; }
            set { _kjzfbd = value; }
        }

        public decimal Zljebd
        {
            get { return _zljebd; }
            set { _zljebd = value; }
        }

        public decimal Zygczgjbd
        {
            get { return _zygczgjbd; }
            set { _zygczgjbd = value; }
        }

        public decimal Jrgbd
        {
            get { return _jrgbd; }
            set { _jrgbd = value; }
        }

        public decimal Zcbfwfbd
        {
            get { return _zcbfwfbd; }
            set { _zcbfwfbd = value; }
        }

        public decimal Fxfbd
        {
            get { return _fxfbd; }
            set { _fxfbd = value; }
        }
        public decimal Qtfbd
        {
            get { return _qtfbd; }
            set { _qtfbd = value; }
        }
        public decimal Gcpwfbd
        {
            get { return _gcpwfbd; }
            set { _gcpwfbd = value; }
        }
        public decimal Gcpwflbd
        {
            get { return _gcpwflbd; }
            set { _gcpwflbd = value; }
        }
        public decimal Jzaqbd
        {
            get { return _jzaqfbd; }
            set { _jzaqfbd = value; }
        }
        public decimal Jzaqflbd
        {
            get { return _jzaqflbd; }
            set { _jzaqflbd = value; }
        }
        public decimal Shbzbd
        {
            get { return _shbxfbd; }
            set { _shbxfbd = value; }
        }

        public decimal Shbzflbd
        {
            get { return _shbxflbd; }
            set { _shbxflbd = value; }
        }

        public decimal Zfgjjbd
        {
            get { return _zfgjjbd; }
            set { _zfgjjbd = value; }
        }

        public decimal Zfgjjflbd
        {
            get { return _zfgjjflbd; }
            set { _zfgjjflbd = value; }
        }

        public decimal Qtgfbd
        {
            get { return _qtgfbd; }
            set { _qtgfbd = value; }
        }
        public decimal Qtgflbd
        {
            get { return _qtgflbd; }
            set { _qtgflbd = value; }
        }
        public decimal Sjbd
        {
            get { return _sjbd; }
            set { _sjbd = value; }
        }
        public decimal Sjflbd
        {
            get { return _sjflbd; }
            set { _sjflbd = value; }
        }

        /// <summary>
        /// Xmmc is the only text member and the only auto-property. It starts as null, while every
        /// decimal starts at 0.
        /// </summary>
        public string Xmmc { get; set; }

        public decimal Zzjbd
        {
            get { return _zzjbd; }
            set { _zzjbd = value; }
        }
        public decimal Rgf_fbfxxx
        {
            get { return _rgf_fbfxxx; }
            set { _rgf_fbfxxx = value; }
        }

        public decimal Clf_fbfxxx
        {
            get { return _clf_fbfxxx; }
            set { _clf_fbfxxx = value; }
        }

        public decimal Qtclf_fbfxxx
        {
            get { return _qtclf_fbfxxx; }
            set { _qtclf_fbfxxx = value; }
        }

        public decimal Zdclf_fbfxxx
        {
            get { return _zdclf_fbfxxx; }
            set { _zdclf_fbfxxx = value; }
        }
        public decimal Jxf_fbfxxx
        {
            get { return _jxf_fbfxxx; }
            set { _jxf_fbfxxx = value; }
        }
        public decimal Glf_fbfxxx
        {
            get { return _glf_fbfxxx; }
            set { _glf_fbfxxx = value; }
        }
        public decimal Lr_fbfxxx
        {
            get { return _lr_fbfxxx; }
            set { _lr_fbfxxx = value; }
        }

        public decimal Jbfxx
        {
            get { return _jbfxx; }
            set { _jbfxx = value; }
        }

        public decimal Jbflxx
        {
            get { return _jbflxx; }
            set { _jbflxx = value; }
        }

        public decimal Kpfxx
        {
            get { return _kpfxx; }
            set { _kpfxx = value; }
        }
        public decimal Kpflxx
        {
            get { return _kpflxx; }
            set { _kpflxx = value; }
        }
        public decimal Jlfxx
        {
            get { return _jlfxx; }
            set { _jlfxx = value; }
        }
        public decimal Jlflxx
        {
            get { return _jlflxx; }
            set { _jlflxx = value; }
        }
        public decimal Kjzfxx
        {
            get { return _kjzfxx; }
            set { _kjzfxx = value; }
        }

        public decimal Zljexx
        {
            get { return _zljexx; }
            set { _zljexx = value; }
        }

        public decimal Zygczgjxx
        {
            get { return _zygczgjxx; }
            set { _zygczgjxx = value; }
        }

        public decimal Zcbfwfxx
        {
            get { return _zcbfwfxx; }
            set { _zcbfwfxx = value; }
        }

        public decimal Fxfxx
        {
            get { return _fxfxx; }
            set { _fxfxx = value; }
        }
        public decimal Qtfxx
        {
            get { return _qtfxx; }
            set { _qtfxx = value; }
        }
        public decimal Gcpwfxx
        {
            get { return _gcpwfxx; }
            set { _gcpwfxx = value; }
        }
        public decimal Gcpwflxx
        {
            get { return _gcpwflxx; }
            set { _gcpwflxx = value; }
        }
        public decimal Jzaqxx
        {
            get { return _jzaqfxx; }
            set { _jzaqfxx = value; }
        }
        public decimal Jzaqflxx
        {
            get { return _jzaqflxx; }
            set { _jzaqflxx = value; }
        }
        public decimal Shbzxx
        {
            get { return _shbxfxx; }
            set { _shbxfxx = value; }
        }

        public decimal Shbzflxx
        {
            get { return _shbxflxx; }
            set { _shbxflxx = value; }
        }

        public decimal Zfgjjxx
        {
            get { return _zfgjjxx; }
            set { _zfgjjxx = value; }
        }

        public decimal Zfgjjflxx
        {
            get { return _zfgjjflxx; }
            set { _zfgjjflxx = value; }
        }

        public decimal Qtgfxx
        {
            get { return _qtgfxx; }
            set { _qtgfxx = value; }
        }
        public decimal Qtgflxx
        {
            get { return _qtgflxx; }
            set { _qtgflxx = value; }
        }
        /// <summary>
        /// Sjxx is backed by _sjxxxx, not _sjxx.
        /// </summary>
        public decimal Sjxx
        {
            get { return _sjxxxx; }
            set { _sjxxxx = value; }
        }
        public decimal Sjflxx
        {
            get { return _sjflxx; }
            set { _sjflxx = value; }
        }
        public decimal Zzjxx
        {
            get { return _zzjxx; }
            set { _zzjxx = value; }
        }
    }
}
