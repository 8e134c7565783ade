namespace BeldeDor.WPF.ZaoJia.Models.Report
{
    /// <summary>
    /// 工程信息
    /// </summary>
    public class RptGcInfo
    {
        /// <summary>
        /// Fields keep their short pinyin-style names while the public properties carry English
        /// names, so a rename must touch both sides of each pair.
        /// </summary>
        private string _xmmc;
        private string _dxgcmc;
        private string _dwgcmc;
        private string _softInfo;
        private string _zsm;
        /// <summary>
        /// Text form of the total cost, held apart from the decimal total; nothing here keeps the
        /// two in step.
        /// </summary>
        private string _Zzj_Ucase;
        private decimal _xmmj;
        private decimal _zzj;
        private decimal _Sdzj;
        private decimal _jjzb;
        private string _jsdw;
        private string _czzt;
        private string _xmbh;
        private string _Zb_Zbr;
        private string _Zb_Zxr;
        private string _Zb_ZbrDb;
        private string _Zb_ZxrDb;
        private string _Zb_Bzr;
        private string _Zb_Fhr;
        /// <summary>
        /// Dates are held as strings, so no format or range is checked when they are set.
        /// </summary>
        private string _Zb_BzRq;
        private string _Zb_FhRq;
        private string _Zbkz_Zbr;
        private string _Zbkz_Zxr;
        private string _Zbkz_ZbrDb;
        private string _Zbkz_ZxrDb;
        private string _Zbkz_Bzr;
        private string _Zbkz_Fhr;
        private string _Zbkz_BzRq;
        private string _Zbkz_FhRq;
        private string _Tb_Zbr;
        private string _tbr;
        private string _tbrDb;
        private string _tbBzr;
        private string _tbBzRq;
        private string _jsZbj;
        private string _jsZbjUcase;
        private string _jsFbr;
        private string _jsFbrDb;
        private string _jsCbr;
        private string _jsCbrDb;
        private string _jsZxr;
        private string _jsZxrDb;
        private string _jsBzr;
        private string _jsHdr;
        private string _jsBzRq;
        private string _jsHqRq;
        /// <summary>
        /// Plain flag with no default set, so it starts as false.
        /// </summary>
        private bool _IsEconomizePaper;
        private string _zbZsm;
        private string _zbkzZsm;
        private string _tbFhRq;
        private string _tbZsm;
        private string _jsZsm;
        private string _Qzzh;
        private string _Zb_Bzrdw;
        private string _Bzr;
        private string _Fhr;
        private string _Bzdw;
        private string _Bzrq;
        /// <summary>
        /// The ten item-name slots are independent; an unset slot stays null.
        /// </summary>
        private string _Mc1;
        private string _Mc2;
        private string _Mc3;
        private string _Mc4;
        private string _Mc5;
        private string _Mc6;
        private string _Mc7;
        private string _Mc8;
        private string _Mc9;
        private string _Mc10;
        /// <summary>
        /// Rates are stored as given, with no range check or scaling applied here.
        /// </summary>
        private decimal _Lrfl;
        private decimal _Sjfl;

        /// <summary>
        /// Compiler, Checker, CompilerUnit and CompileDate are the general signers, separate from
        /// the bid, bid-control, tender and settlement ones below.
        /// </summary>
        public string Compiler
        {
            get { return _Bzr; }
            set { _Bzr = value; }
        }
        public string Checker
        {
            get { return _Fhr; }
            set { _Fhr = value; }
        }
        public string CompilerUnit
        {
            get { return _Bzdw; }
            set { _Bzdw = value; }
        }
        public string CompileDate
        {
            get { return _Bzrq; }
            set { _Bzrq = value; }
        }

        public decimal ProfitRate
        {
            get { return _Lrfl; }
            set { _Lrfl = value; }
        }

        public decimal TaxRate
        {
            get { return _Sjfl; }
            set { _Sjfl = value; }
        }

        public string ItemName1
        {
            get { return _Mc1; }
            set { _Mc1 = value; }
        }
        public string ItemName2
        {
            get { return _Mc2; }
            set { _Mc2 = value; }
        }
        public string ItemName3
        {
            get { return _Mc3; }
            set { _Mc3 = value; }
        }
        public string ItemName4
        {
            get { return _Mc4; }
            set { _Mc4 = value; }
        }
        public string ItemName5
        {
            get { return _Mc5; }
            set { _Mc5 = value; }
        }
        public string ItemName6
        {
            get { return _Mc6; }
            set { _Mc6 = value; }
        }
        public string ItemName7
        {
            get { return _Mc7; }
            set { _Mc7 = value; }
        }
        public string ItemName8
        {
            get { return _Mc8; }
            set { _Mc8 = value; }
        }
        public string ItemName9
        {
            get { return _Mc9; }
            set { _Mc9 = value; }
        }
        public string ItemName10
        {
            get { return _Mc10; }
            set { _Mc10 = value; }
        }

        public string SignNumber
        {
            get { return _Qzzh; }
            set { _Qzzh = value; }
        }

        public string BidCompilerUnit
        {
            get { return _Zb_Bzrdw; }
            set { _Zb_Bzrdw = value; }
        }
        
        public string ProjectName
        {
            get { return _xmmc; }
            set { _xmmc = value; }
        }

        public string SingleProjectName
        {
            get { return _dxgcmc; }
            set { _dxgcmc = value; }
        }

        public string UnitProjectName
        {
            get { return _dwgcmc; }
            set { _dwgcmc = value; }
        }

        public string SoftInfo
        {
            get { return _softInfo; }
            set { _softInfo = value; }
        }

        public string CertificateCode
        {
            get { return _zsm; }
            set { _zsm = value; }
        }

        /// <summary>
        /// Exposed under its field-style name, unlike most properties here, so renaming it changes
        /// the public name that callers and bindings see.
        /// </summary>
        public string Zzj_Ucase
        {
            get { return _Zzj_Ucase; }
            set { _Zzj_Ucase = value; }
        }
        

        /// <summary>
        /// Decimal fields start at zero when unset, so a zero area reads the same as a missing one.
        /// </summary>
        public decimal ProjectArea
        {
            get { return _xmmj; }
            set { _xmmj = value; }
        }

        /// <summary>
        /// TotalCost and TaxedTotal are set on their own; neither is worked out from the other or
        /// from the rates.
        /// </summary>
        public decimal TotalCost
        {
            get { return _zzj; }
            set { _zzj = value; }
        }

        public decimal TaxedTotal
        {
            get { return _Sdzj; }
            set { _Sdzj = value; }
        }

        /// <summary>
        /// Stored as given; it is not worked out from ProjectArea and TotalCost here.
        /// </summary>
        public decimal EconomicIndex
        {
            get { return _jjzb; }
            set { _jjzb = value; }
        }

        public string BuildingUnit
        {
            get { return _jsdw; }
            set { _jsdw = value; }
        }

        public string Status
        {
            get { return _czzt; }
            set { _czzt = value; }
        }

        public string ProjectNumber
        {
            get { return _xmbh; }
            set { _xmbh = value; }
        }

        /// <summary>
        /// Bid, bid-control, tender and settlement each have their own set of signer fields;
        /// filling one set leaves the others empty.
        /// </summary>
        public string BidPreparer
        {
            get { return _Zb_Zbr; }
            set { _Zb_Zbr = value; }
        }

        public string BidReviewer
        {
            get { return _Zb_Zxr; }
            set { _Zb_Zxr = value; }
        }

        /// <summary>
        /// Deputy fields hold a separate value and are not filled from the main signer.
        /// </summary>
        public string BidPreparerDeputy
        {
            get { return _Zb_ZbrDb; }
            set { _Zb_ZbrDb = value; }
        }
        public string BidReviewerDeputy
        {
            get { return _Zb_ZxrDb; }
            set { _Zb_ZxrDb = value; }
        }
        public string BidCompiler
        {
            get { return _Zb_Bzr; }
            set { _Zb_Bzr = value; }
        }

        public string BidChecker
        {
            get { return _Zb_Fhr; }
            set { _Zb_Fhr = value; }
        }

        public string BidCompileDate
        {
            get { return _Zb_BzRq; }
            set { _Zb_BzRq = value; }
        }

        public string BidCheckDate
        {
            get { return _Zb_FhRq; }
            set { _Zb_FhRq = value; }
        }

        public string BidControlPreparer
        {
            get { return _Zbkz_Zbr; }
            set { _Zbkz_Zbr = value; }
        }

        public string BidControlReviewer
        {
            get { return _Zbkz_Zxr; }
            set { _Zbkz_Zxr = value; }
        }

        public string BidControlPreparerDeputy
        {
            get { return _Zbkz_ZbrDb; }
            set { _Zbkz_ZbrDb = value; }
        }

        public string BidControlReviewerDeputy
        {
            get { return _Zbkz_ZxrDb; }
            set { _Zbkz_ZxrDb = value; }
        }

        public string BidControlCompiler
        {
            get { return _Zbkz_Bzr; }
            set { _Zbkz_Bzr = value; }
        }

        public string BidControlChecker
        {
            get { return _Zbkz_Fhr; }
            set { _Zbkz_Fhr = value; }
        }

        public string BidControlCompileDate
        {
            get { return _Zbkz_BzRq; }
            set { _Zbkz_BzRq = value; }
        }

        public string BidControlCheckDate
        {
            get { return _Zbkz_FhRq; }
            set { _Zbkz_FhRq = value; }
        }

        public string TenderPreparer
        {
            get { return _Tb_Zbr; }
            set { _Tb_Zbr = value; }
        }

        public string Tenderer
        {
            get { return _tbr; }
            set { _tbr = value; }
        }

        public string TendererDeputy
        {
            get { return _tbrDb; }
            set { _tbrDb = value; }
        }

        public string TenderCompiler
        {
            get { return _tbBzr; }
            set { _tbBzr = value; }
        }

        public string TenderCompileDate
        {
            get { return _tbBzRq; }
            set { _tbBzRq = value; }
        }

        /// <summary>
        /// Settlement bid amount is text, unlike TotalCost, so no numeric check or rounding
        /// applies.
        /// </summary>
        public string SettlementBid
        {
            get { return _jsZbj; }
            set { _jsZbj = value; }
        }

        /// <summary>
        /// Another field-style public name; its text form is not tied to SettlementBid.
        /// </summary>
        public string Js_Zbj_Ucase
        {
            get { return _jsZbjUcase; }
            set { _jsZbjUcase = value; }
        }
        public string SettlementIssuer
        {
            get { return _jsFbr; }
            set { _jsFbr = value; }
        }
        public string SettlementIssuerDeputy
        {
            get { return _jsFbrDb; }
            set { _jsFbrDb = value; }
        }
        public string SettlementContractor
        {
            get { return _jsCbr; }
            set { _jsCbr = value; }
        }
        public string SettlementContractorDeputy
        {
            get { return _jsCbrDb; }
            set { _jsCbrDb = value; }
        }
        public string SettlementReviewer
        {
            get { return _jsZxr; }
            set { _jsZxr = value; }
        }
        public string SettlementReviewerDeputy
        {
            get { return _jsZxrDb; }
            set { _jsZxrDb = value; }
        }
        public string SettlementCompiler
        {
            get { return _jsBzr; }
            set { _jsBzr = value; }
        }
        public string SettlementApprover
        {
            get { return _jsHdr; }
            set { _jsHdr = value; }
        }
        public string SettlementCompileDate
        {
            get { return _jsBzRq; }
            set { _jsBzRq = value; }
        }
        public string SettlementApprovalDate
        {
            get { return _jsHqRq; }
            set { _jsHqRq = value; }
        }
        /// <summary>
        /// Only a flag carried for report output; this class does not act on it.
        /// </summary>
        public bool IsEconomizePaper
        {
            get { return _IsEconomizePaper; }
            set { _IsEconomizePaper = value; }
        }

        public string BidCertificate
        {
            get { return _zbZsm; }
            set { _zbZsm = value; }
        }

        public string BidControlCertificate
        {
            get { return _zbkzZsm; }
            set { _zbkzZsm = value; }
        }

        /// <summary>
        /// The tender check date sits with the tender certificate rather than with the other tender
        /// fields, but belongs to that same group.
        /// </summary>
        public string TenderCheckDate
        {
            get { return _tbFhRq; }
            set { _tbFhRq = value; }
        }

        public string TenderCertificate
        {
            get { return _tbZsm; }
            set { _tbZsm = value; }
        }

        public string SettlementCertificate
        {
            get { return _jsZsm; }
            set { _jsZsm = value; }
        }
    }
}
