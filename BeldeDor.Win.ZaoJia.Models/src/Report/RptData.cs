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
    /// Flat holder for one printed report row. Properties only store and return their field: no
    /// check, rounding or derived value. Unset strings read as null, numbers as zero and flags as
    /// false, so a template sees "not set" and "zero" the same way.
    /// </summary>
    public class RptData
    {
        private string bh;

        private string mc;

        private string qdtz;

        private string dw;

        private string gg;

        private string fxxs;

        /// <summary>
        /// This is a double, while Dj, Sl and Hj are decimal. Mixing them in arithmetic needs an
        /// explicit cast, and converting to double can lose decimal digits.
        /// </summary>
        private double jzDj;

        private string qdJsgz;

        private string qdGznr;

        private string bz;

        /// <summary>
        /// Decimal, unlike the nearby double amounts. Code that multiplies this by Sl stays in
        /// decimal, with no binary rounding drift.
        /// </summary>
        private decimal dj;

        private string xh;

        private string jsjc;

        private string csfyBj;

        /// <summary>
        /// Stored as given. The scale of this value is not enforced here, so producers and
        /// templates must agree on it.
        /// </summary>
        private double fl;

        private string deliveryMode;

        private string deliveryPlace;

        private string newXh;

        private string fyMc;

        private string jsyj;

        /// <summary>
        /// Plain int with no range check. Any value, including zero when unset, reaches the report
        /// unchanged.
        /// </summary>
        private int xmlb;

        /// <summary>
        /// Decimal, while Yssl is double. The two are never synchronised here, so setting one
        /// leaves the other at its own value.
        /// </summary>
        private decimal sl;

        /// <summary>
        /// An int that defaults to zero. Zero cannot be told apart from a value that was never set.
        /// </summary>
        private int fbcch;

        /// <summary>
        /// False by default. A row built without setting it behaves as if the flag were off.
        /// </summary>
        private bool isBzj;

        private double yssl;

        /// <summary>
        /// Double, while Hj is decimal. Nothing here keeps them consistent.
        /// </summary>
        private double je;

        private string xmjz;

        private string fwnr;

        private string gcnr;

        private string jsgs;

        private double tbDj;

        private decimal hj;

        private double zhhj;

        private double zgj;

        private double zzj;

        private double csxmHj;

        private double aqwm;

        private double gfHj;

        /// <summary>
        /// False unless set. A consumer that honours this flag will treat every unset row as if it
        /// were included.
        /// </summary>
        private bool isNotHj;

        private double zj;

        private double rgf;

        private double jxf;

        private double clf;

        private double sjgcl;

        private double rgjj;

        private double zghj;

        private double qrj;

        /// <summary>
        /// Kept beside Fl as a separate value. Neither property updates the other, so a caller must
        /// set both if a before-and-after pair is printed.
        /// </summary>
        private double flBefore;

        /// <summary>
        /// Independent of Zhhj. Assigning one never changes the other.
        /// </summary>
        private double zhhjBefore;

        private string bt;

        public string Bh
        {
            get
            {
                return this.bh;
            }
            set
            {
                this.bh = value;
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

        public string Qdtz
        {
            get
            {
                return this.qdtz;
            }
            set
            {
                this.qdtz = value;
            }
        }

        public string Dw
        {
            get
            {
                return this.dw;
            }
            set
            {
                this.dw = value;
            }
        }

        public string Gg
        {
            get
            {
                return this.gg;
            }
            set
            {
                this.gg = value;
            }
        }

        public string Fxxs
        {
            get
            {
                return this.fxxs;
            }
            set
            {
                this.fxxs = value;
            }
        }

        public double JzDj
        {
            get
            {
                return this.jzDj;
            }
            set
            {
                this.jzDj = value;
            }
        }

        public string QdJsgz
        {
            get
            {
                return this.qdJsgz;
            }
            set
            {
                this.qdJsgz = value;
            }
        }

        public string QdGznr
        {
            get
            {
                return this.qdGznr;
            }
            set
            {
                this.qdGznr = value;
            }
        }

        public string Bz
        {
            get
            {
                return this.bz;
            }
            set
            {
                this.bz = value;
            }
        }

        public decimal Dj
        {
            get
            {
                return this.dj;
            }
            set
            {
                this.dj = value;
            }
        }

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

        public string Jsjc
        {
            get
            {
                return this.jsjc;
            }
            set
            {
                this.jsjc = value;
            }
        }

        public string CsfyBj
        {
            get
            {
                return this.csfyBj;
            }
            set
            {
                this.csfyBj = value;
            }
        }

        public double Fl
        {
            get
            {
                return this.fl;
            }
            set
            {
                this.fl = value;
            }
        }

        public string DeliveryMode
        {
            get
            {
                return this.deliveryMode;
            }
            set
            {
                this.deliveryMode = value;
            }
        }

        public string DeliveryPlace
        {
            get
            {
                return this.deliveryPlace;
            }
            set
            {
                this.deliveryPlace = value;
            }
        }

        public string NewXh
        {
            get
            {
                return this.newXh;
            }
            set
            {
                this.newXh = value;
            }
        }

        public string FyMc
        {
            get
            {
                return this.fyMc;
            }
            set
            {
                this.fyMc = value;
            }
        }

        public string Jsyj
        {
            get
            {
                return this.jsyj;
            }
            set
            {
                this.jsyj = value;
            }
        }

        public int Xmlb
        {
            get
            {
                return this.xmlb;
            }
            set
            {
                this.xmlb = value;
            }
        }

        public decimal Sl
        {
            get
            {
                return this.sl;
            }
            set
            {
                this.sl = value;
            }
        }

        public int Fbcch
        {
            get
            {
                return this.fbcch;
            }
            set
            {
                this.fbcch = value;
            }
        }

        public bool IsBzj
        {
            get
            {
                return this.isBzj;
            }
            set
            {
                this.isBzj = value;
            }
        }

        public double Yssl
        {
            get
            {
                return this.yssl;
            }
            set
            {
                this.yssl = value;
            }
        }

        public double Je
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

        public string Xmjz
        {
            get
            {
                return this.xmjz;
            }
            set
            {
                this.xmjz = value;
            }
        }

        public string Fwnr
        {
            get
            {
                return this.fwnr;
            }
            set
            {
                this.fwnr = value;
            }
        }

        public string Gcnr
        {
            get
            {
                return this.gcnr;
            }
            set
            {
                this.gcnr = value;
            }
        }

        public string Jsgs
        {
            get
            {
                return this.jsgs;
            }
            set
            {
                this.jsgs = value;
            }
        }

        public double TbDj
        {
            get
            {
                return this.tbDj;
            }
            set
            {
                this.tbDj = value;
            }
        }

        public decimal Hj
        {
            get
            {
                return this.hj;
            }
            set
            {
                this.hj = value;
            }
        }

        public double Zhhj
        {
            get
            {
                return this.zhhj;
            }
            set
            {
                this.zhhj = value;
            }
        }

        public double Zgj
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

        public double Zzj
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

        public double CsxmHj
        {
            get
            {
                return this.csxmHj;
            }
            set
            {
                this.csxmHj = value;
            }
        }

        public double Aqwm
        {
            get
            {
                return this.aqwm;
            }
            set
            {
                this.aqwm = value;
            }
        }

        public double GfHj
        {
            get
            {
                return this.gfHj;
            }
            set
            {
                this.gfHj = value;
            }
        }

        public bool IsNotHj
        {
            get
            {
                return this.isNotHj;
            }
            set
            {
                this.isNotHj = value;
            }
        }

        public double Zj
        {
            get
            {
                return this.zj;
            }
            set
            {
                this.zj = value;
            }
        }

        public double Rgf
        {
            get
            {
                return this.rgf;
            }
            set
            {
                this.rgf = value;
            }
        }

        public double Jxf
        {
            get
            {
                return this.jxf;
            }
            set
            {
                this.jxf = value;
            }
        }

        public double Clf
        {
            get
            {
                return this.clf;
            }
            set
            {
                this.clf = value;
            }
        }

        public double Sjgcl
        {
            get
            {
                return this.sjgcl;
            }
            set
            {
                this.sjgcl = value;
            }
        }

        public double Rgjj
        {
            get
            {
                return this.rgjj;
            }
            set
            {
                this.rgjj = value;
            }
        }

        public double Zghj
        {
            get
            {
                return this.zghj;
            }
            set
            {
                this.zghj = value;
            }
        }

        public double Qrj
        {
            get
            {
                return this.qrj;
            }
            set
            {
                this.qrj = value;
            }
        }

        /// <summary>
        /// The underscore in this name differs from the flBefore field. Templates that bind by
        /// property name must use Fl_Before.
        /// </summary>
        public double Fl_Before
        {
            get
            {
                return this.flBefore;
            }
            set
            {
                this.flBefore = value;
            }
        }

        /// <summary>
        /// Bound by this exact name, Zhhj_Before, not by the field name.
        /// </summary>
        public double Zhhj_Before
        {
            get
            {
                return this.zhhjBefore;
            }
            set
            {
                this.zhhjBefore = value;
            }
        }

        public string Bt
        {
            get
            {
                return this.bt;
            }
            set
            {
                this.bt = value;
            }
        }
    }
}
