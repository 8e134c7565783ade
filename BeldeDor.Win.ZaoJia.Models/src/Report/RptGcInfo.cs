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
    /// Header values for one report template. Each property only stores its value. Totals, their
    /// text forms and dates are all set independently by the caller.
    /// </summary>
    public class RptGcInfo
    {
        private string xmmc;

        private string dxgcmc;

        private string bdmc;

        private string dwgcmc;

        private string softInfo;

        /// <summary>
        /// Zzj_Ucase is a separate string and is not derived from this amount. Changing Zzj without
        /// resetting Zzj_Ucase prints a mismatched pair.
        /// </summary>
        private decimal zzj;

        /// <summary>
        /// Free text filled by the caller. Nothing here formats it from Zzj, so its agreement with
        /// the figure depends on whoever sets both.
        /// </summary>
        private string zzjUcase;

        /// <summary>
        /// Independent of Zzj and of Zzj_Ucase. Each text variant must be filled separately, or it
        /// prints as null.
        /// </summary>
        private string zzjUcaseZbDlf;

        private string zzjUcaseTbDlf;

        /// <summary>
        /// Decimal, and zero when unset. Any ratio a caller computes from this must handle zero
        /// first, because decimal division by zero throws.
        /// </summary>
        private decimal xmmj;

        private string jsdw;

        private string jglx;

        private string czzt;

        private string xmbh;

        private string zbZbr;

        private string zbZxr;

        private string zbZbrDb;

        private string zbZxrDb;

        private string zbBzr;

        private string zbFhr;

        /// <summary>
        /// Dates are kept as strings, so no parsing or format check happens. The template prints
        /// exactly what was assigned.
        /// </summary>
        private string zbBzRq;

        private string zbFhRq;

        private string tbZbr;

        private string tbr;

        private string tbrDb;

        private string tbBzr;

        private string tbBzRq;

        /// <summary>
        /// Js_Zbj_Ucase is not kept in step with this amount. Set both together.
        /// </summary>
        private decimal jsZbj;

        private string jsZbjUcase;

        private string jsFbr;

        private string jsFbrDb;

        private string jsCbr;

        private string jsCbrDb;

        private string jsZxr;

        private string jsZxrDb;

        private string jsBzr;

        private string jsFhr;

        private string jsBzRq;

        private string jsFhRq;

        /// <summary>
        /// False by default. A layout that depends on it uses the non-economised form unless told
        /// otherwise.
        /// </summary>
        private bool isEconomizePaper;

        private string zbZsm;

        private string zbkzZsm;

        private string tbFhRq;

        private string tbZsm;

        private string jsZsm;

        /// <summary>
        /// The _Dwgc values are held apart from Zzj, Jjzb and Sszj, with no relation enforced
        /// between the two sets.
        /// </summary>
        private decimal zzjDwgc;

        /// <summary>
        /// Text for Zzj_Dwgc, supplied by the caller. It is not computed from the decimal.
        /// </summary>
        private string zzjUcaseDwgc;

        private string reportBiaoTi;

        /// <summary>
        /// Decimal, defaulting to zero. Divide by it only after a zero check, since decimal
        /// division by zero throws.
        /// </summary>
        private decimal jzmjDwgc;

        private decimal jjzb;

        private decimal jjzbDwgc;

        private decimal sszj;

        private decimal sszjDwgc;

        private string jgcc;

        /// <summary>
        /// Zb_Zbdlf and Tb_Zbdlf are independent decimals. The matching _Ucase_..._Dlf strings are
        /// not derived from them.
        /// </summary>
        private decimal zbZbdlf;

        private decimal tbZbdlf;

        /// <summary>
        /// A string, not a DateTime. The current date is not captured here, so Rq_Now holds
        /// whatever text the caller assigned, or null.
        /// </summary>
        private string rqNow;

        public string Xmmc
        {
            get
            {
                return this.xmmc;
            }
            set
            {
                this.xmmc = value;
            }
        }

        public string Dxgcmc
        {
            get
            {
                return this.dxgcmc;
            }
            set
            {
                this.dxgcmc = value;
            }
        }

        public string Bdmc
        {
            get
            {
                return this.bdmc;
            }
            set
            {
                this.bdmc = value;
            }
        }

        public string Dwgcmc
        {
            get
            {
                return this.dwgcmc;
            }
            set
            {
                this.dwgcmc = value;
            }
        }

        public string SoftInfo
        {
            get
            {
                return this.softInfo;
            }
            set
            {
                this.softInfo = value;
            }
        }

        public decimal Zzj
        {
            get
            {
                return this.zzj;
            }
            set
            {
                this.zzj = value;
            }
        }

        /// <summary>
        /// Templates bind to the underscored property name, not to the field zzjUcase.
        /// </summary>
        public string Zzj_Ucase
        {
            get
            {
                return this.zzjUcase;
            }
            set
            {
                this.zzjUcase = value;
            }
        }

        public string Zzj_Ucase_Zb_Dlf
        {
            get
            {
                return this.zzjUcaseZbDlf;
            }
            set
            {
                this.zzjUcaseZbDlf = value;
            }
        }

        public string Zzj_Ucase_Tb_Dlf
        {
            get
            {
                return this.zzjUcaseTbDlf;
            }
            set
            {
                this.zzjUcaseTbDlf = value;
            }
        }

        public decimal Xmmj
        {
            get
            {
                return this.xmmj;
            }
            set
            {
                this.xmmj = value;
            }
        }

        public string Jsdw
        {
            get
            {
                return this.jsdw;
            }
            set
            {
                this.jsdw = value;
            }
        }

        public string Jglx
        {
            get
            {
                return this.jglx;
            }
            set
            {
                this.jglx = value;
            }
        }

        public string Czzt
        {
            get
            {
                return this.czzt;
            }
            set
            {
                this.czzt = value;
            }
        }

        public string Xmbh
        {
            get
            {
                return this.xmbh;
            }
            set
            {
                this.xmbh = value;
            }
        }

        public string Zb_Zbr
        {
            get
            {
                return this.zbZbr;
            }
            set
            {
                this.zbZbr = value;
            }
        }

        public string Zb_Zxr
        {
            get
            {
                return this.zbZxr;
            }
            set
            {
                this.zbZxr = value;
            }
        }

        public string Zb_ZbrDb
        {
            get
            {
                return this.zbZbrDb;
            }
            set
            {
                this.zbZbrDb = value;
            }
        }

        public string Zb_ZxrDb
        {
            get
            {
                return this.zbZxrDb;
            }
            set
            {
                this.zbZxrDb = value;
            }
        }

        public string Zb_Bzr
        {
            get
            {
                return this.zbBzr;
            }
            set
            {
                this.zbBzr = value;
            }
        }

        public string Zb_Fhr
        {
            get
            {
                return this.zbFhr;
            }
            set
            {
                this.zbFhr = value;
            }
        }

        public string Zb_BzRq
        {
            get
            {
                return this.zbBzRq;
            }
            set
            {
                this.zbBzRq = value;
            }
        }

        public string Zb_FhRq
        {
            get
            {
                return this.zbFhRq;
            }
            set
            {
                this.zbFhRq = value;
            }
        }

        public string Tb_Zbr
        {
            get
            {
                return this.tbZbr;
            }
            set
            {
                this.tbZbr = value;
            }
        }

        public string Tbr
        {
            get
            {
                return this.tbr;
            }
            set
            {
                this.tbr = value;
            }
        }

        public string TbrDb
        {
            get
            {
                return this.tbrDb;
            }
            set
            {
                this.tbrDb = value;
            }
        }

        public string Tb_Bzr
        {
            get
            {
                return this.tbBzr;
            }
            set
            {
                this.tbBzr = value;
            }
        }

        public string Tb_BzRq
        {
            get
            {
                return this.tbBzRq;
            }
            set
            {
                this.tbBzRq = value;
            }
        }

        public decimal Js_Zbj
        {
            get
            {
                return this.jsZbj;
            }
            set
            {
                this.jsZbj = value;
            }
        }

        public string Js_Zbj_Ucase
        {
            get
            {
                return this.jsZbjUcase;
            }
            set
            {
                this.jsZbjUcase = value;
            }
        }

        public string Js_Fbr
        {
            get
            {
                return this.jsFbr;
            }
            set
            {
                this.jsFbr = value;
            }
        }

        public string Js_FbrDb
        {
            get
            {
                return this.jsFbrDb;
            }
            set
            {
                this.jsFbrDb = value;
            }
        }

        public string Js_Cbr
        {
            get
            {
                return this.jsCbr;
            }
            set
            {
                this.jsCbr = value;
            }
        }

        public string Js_CbrDb
        {
            get
            {
                return this.jsCbrDb;
            }
            set
            {
                this.jsCbrDb = value;
            }
        }

        public string Js_Zxr
        {
            get
            {
                return this.jsZxr;
            }
            set
            {
                this.jsZxr = value;
            }
        }

        public string Js_ZxrDb
        {
            get
            {
                return this.jsZxrDb;
            }
            set
            {
                this.jsZxrDb = value;
            }
        }

        public string Js_Bzr
        {
            get
            {
                return this.jsBzr;
            }
            set
            {
                this.jsBzr = value;
            }
        }

        public string Js_Fhr
        {
            get
            {
                return this.jsFhr;
            }
            set
            {
                this.jsFhr = value;
            }
        }

        public string Js_BzRq
        {
            get
            {
                return this.jsBzRq;
            }
            set
            {
                this.jsBzRq = value;
            }
        }

        public string Js_FhRq
        {
            get
            {
                return this.jsFhRq;
            }
            set
            {
                this.jsFhRq = value;
            }
        }

        /// <summary>
        /// Read by whichever report layout consumes it. Setting this has no effect inside the
        /// class.
        /// </summary>
        public bool IsEconomizePaper
        {
            get
            {
                return this.isEconomizePaper;
            }
            set
            {
                this.isEconomizePaper = value;
            }
        }

        public string Zb_Zsm
        {
            get
            {
                return this.zbZsm;
            }
            set
            {
                this.zbZsm = value;
            }
        }

        public string Zbkz_Zsm
        {
            get
            {
                return this.zbkzZsm;
            }
            set
            {
                this.zbkzZsm = value;
            }
        }

        public string Tb_FhRq
        {
            get
            {
                return this.tbFhRq;
            }
            set
            {
                this.tbFhRq = value;
            }
        }

        public string Tb_Zsm
        {
            get
            {
                return this.tbZsm;
            }
            set
            {
                this.tbZsm = value;
            }
        }

        public string Js_Zsm
        {
            get
            {
                return this.jsZsm;
            }
            set
            {
                this.jsZsm = value;
            }
        }

        public decimal Zzj_Dwgc
        {
            get
            {
                return this.zzjDwgc;
            }
            set
            {
                this.zzjDwgc = value;
            }
        }

        public string Zzj_Ucase_Dwgc
        {
            get
            {
                return this.zzjUcaseDwgc;
            }
            set
            {
                this.zzjUcaseDwgc = value;
            }
        }

        public string ReportBiaoTi
        {
            get
            {
                return this.reportBiaoTi;
            }
            set
            {
                this.reportBiaoTi = value;
            }
        }

        public decimal Jzmj_Dwgc
        {
            get
            {
                return this.jzmjDwgc;
            }
            set
            {
                this.jzmjDwgc = value;
            }
        }

        public decimal Jjzb
        {
            get
            {
                return this.jjzb;
            }
            set
            {
                this.jjzb = value;
            }
        }

        public decimal Jjzb_Dwgc
        {
            get
            {
                return this.jjzbDwgc;
            }
            set
            {
                this.jjzbDwgc = value;
            }
        }

        public decimal Sszj
        {
            get
            {
                return this.sszj;
            }
            set
            {
                this.sszj = value;
            }
        }

        public decimal Sszj_Dwgc
        {
            get
            {
                return this.sszjDwgc;
            }
            set
            {
                this.sszjDwgc = value;
            }
        }

        public string Jgcc
        {
            get
            {
                return this.jgcc;
            }
            set
            {
                this.jgcc = value;
            }
        }

        public decimal Zb_Zbdlf
        {
            get
            {
                return this.zbZbdlf;
            }
            set
            {
                this.zbZbdlf = value;
            }
        }

        public decimal Tb_Zbdlf
        {
            get
            {
                return this.tbZbdlf;
            }
            set
            {
                this.tbZbdlf = value;
            }
        }

        public string Rq_Now
        {
            get
            {
                return this.rqNow;
            }
            set
            {
                this.rqNow = value;
            }
        }
    }
}
