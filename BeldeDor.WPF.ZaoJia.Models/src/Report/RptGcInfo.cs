/*
 * Carries the header values a report prints for one project: many text fields, a few decimal
 * amounts, two further decimals and one flag. Every member is a private field behind a public
 * property with a plain getter and setter. Nothing is checked, converted or derived, and the class
 * raises no change notification. Unset strings read as null, decimals as 0 and the flag as false,
 * so whoever builds the object must fill each value a report shows. The signer values come in
 * groups by prefix Zb_, Zbkz_, Tb_ and Js_, plus an unprefixed set.
 */
namespace BeldeDor.WPF.ZaoJia.Models.Report
{
    /// <summary>
    /// 工程信息
    /// </summary>
    public class RptGcInfo
    {
        /// <summary>
        /// Each public property carries the pinyin name of its backing field.
        /// </summary>
        private string _xmmc;
        /// <summary>
        /// _dxgcmc and _dwgcmc are exposed as Dxgcmc and Dwgcmc; they and _xmmc are independent
        /// strings, and setting one leaves the others untouched.
        /// </summary>
        private string _dxgcmc;
        private string _dwgcmc;
        private string _softInfo;
        private string _zsm;
        private string _Zzj_Ucase;
        /// <summary>
        /// The decimal fields start at 0 and keep whatever precision is assigned; no rounding
        /// happens on set or get.
        /// </summary>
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
        /// <summary>
        /// These fields use camel-case names such as _tbr and _tbBzr, while most of their
        /// properties use a Tb_ prefix, so a search by property name will not find them.
        /// </summary>
        private string _tbr;
        private string _tbrDb;
        private string _tbBzr;
        private string _tbBzRq;
        /// <summary>
        /// Settlement fields map one to one onto Js_ properties, except _jsHdr and _jsHqRq, which
        /// back Js_Fhr and Js_FhRq.
        /// </summary>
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
        /// The only bool in the class; it is false until set.
        /// </summary>
        private bool _IsEconomizePaper;
        /// <summary>
        /// These fields are declared apart from their groups but back Zb_Zsm, Zbkz_Zsm, Tb_FhRq,
        /// Tb_Zsm and Js_Zsm.
        /// </summary>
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
        /// Ten numbered slots, each with its own property and no array or indexer behind them, so
        /// code that fills them by number must name each one.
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
        /// Both default to 0; none of the amounts in this class is computed from them.
        /// </summary>
        private decimal _Lrfl;
        private decimal _Sjfl;

        /// <summary>
        /// Bzr, Fhr, Bzdw and Bzrq are the general signers, separate from
        /// the bid, bid-control, tender and settlement ones below.
        /// </summary>
        public string Bzr
        {
            get { return _Bzr; }
            set { _Bzr = value; }
        }
        public string Fhr
        {
            get { return _Fhr; }
            set { _Fhr = value; }
        }
        public string Bzdw
        {
            get { return _Bzdw; }
            set { _Bzdw = value; }
        }
        public string Bzrq
        {
            get { return _Bzrq; }
            set { _Bzrq = value; }
        }

        /// <summary>
        /// Stores any decimal, including negatives or 0, because there is no range check.
        /// </summary>
        public decimal Lrfl
        {
            get { return _Lrfl; }
            set { _Lrfl = value; }
        }

        public decimal Sjfl
        {
            get { return _Sjfl; }
            set { _Sjfl = value; }
        }

        /// <summary>
        /// Mc1 to Mc10 each read and write only their own field, so setting one leaves the rest
        /// unchanged, and null or empty text is kept as given.
        /// </summary>
        public string Mc1
        {
            get { return _Mc1; }
            set { _Mc1 = value; }
        }
        public string Mc2
        {
            get { return _Mc2; }
            set { _Mc2 = value; }
        }
        public string Mc3
        {
            get { return _Mc3; }
            set { _Mc3 = value; }
        }
        public string Mc4
        {
            get { return _Mc4; }
            set { _Mc4 = value; }
        }
        public string Mc5
        {
            get { return _Mc5; }
            set { _Mc5 = value; }
        }
        public string Mc6
        {
            get { return _Mc6; }
            set { _Mc6 = value; }
        }
        public string Mc7
        {
            get { return _Mc7; }
            set { _Mc7 = value; }
        }
        public string Mc8
        {
            get { return _Mc8; }
            set { _Mc8 = value; }
        }
        public string Mc9
        {
            get { return _Mc9; }
            set { _Mc9 = value; }
        }
        public string Mc10
        {
            get { return _Mc10; }
            set { _Mc10 = value; }
        }

        /// <summary>
        /// Belongs to no prefix group and is a plain string with no format check.
        /// </summary>
        public string Qzzh
        {
            get { return _Qzzh; }
            set { _Qzzh = value; }
        }

        /// <summary>
        /// It is separate from Bzdw, so setting one does not fill the other.
        /// </summary>
        public string Zb_Bzrdw
        {
            get { return _Zb_Bzrdw; }
            set { _Zb_Bzrdw = value; }
        }
        
        public string Xmmc
        {
            get { return _xmmc; }
            set { _xmmc = value; }
        }

        public string Dxgcmc
        {
            get { return _dxgcmc; }
            set { _dxgcmc = value; }
        }

        public string Dwgcmc
        {
            get { return _dwgcmc; }
            set { _dwgcmc = value; }
        }

        public string SoftInfo
        {
            get { return _softInfo; }
            set { _softInfo = value; }
        }

        /// <summary>
        /// Kept apart from Zb_Zsm, Zbkz_Zsm, Tb_Zsm and Js_Zsm; each of the five is read and
        /// written on its own.
        /// </summary>
        public string Zsm
        {
            get { return _zsm; }
            set { _zsm = value; }
        }

        /// <summary>
        /// Exposed under its field-style name, like the others, so renaming it changes
        /// the public name that callers and bindings see.
        /// </summary>
        public string Zzj_Ucase
        {
            // This text is not refreshed when Zzj changes, so a caller that updates Zzj must set
            // it too.
            get { return _Zzj_Ucase; }
            set { _Zzj_Ucase = value; }
        }
        

        /// <summary>
        /// Reads 0 when never set; a 0 here cannot be told apart from an unset value.
        /// </summary>
        public decimal Xmmj
        {
            get { return _xmmj; }
            set { _xmmj = value; }
        }

        /// <summary>
        /// Zzj and Sdzj are set on their own; neither is worked out from the other or
        /// from the rates.
        /// </summary>
        public decimal Zzj
        {
            get { return _zzj; }
            set { _zzj = value; }
        }

        public decimal Sdzj
        {
            get { return _Sdzj; }
            set { _Sdzj = value; }
        }

        /// <summary>
        /// Stored as given; it is not worked out from Xmmj and Zzj here.
        /// </summary>
        public decimal Jjzb
        {
            get { return _jjzb; }
            set { _jjzb = value; }
        }

        public string Jsdw
        {
            get { return _jsdw; }
            set { _jsdw = value; }
        }

        public string Czzt
        {
            get { return _czzt; }
            set { _czzt = value; }
        }

        public string Xmbh
        {
            get { return _xmbh; }
            set { _xmbh = value; }
        }

        /// <summary>
        /// The Zb_ and Zbkz_ groups share member names from Zbr to FhRq, but each pair is
        /// independent; setting Zb_Zbr does not fill Zbkz_Zbr.
        /// </summary>
        public string Zb_Zbr
        {
            get { return _Zb_Zbr; }
            set { _Zb_Zbr = value; }
        }

        public string Zb_Zxr
        {
            get { return _Zb_Zxr; }
            set { _Zb_Zxr = value; }
        }

        public string Zb_ZbrDb
        {
            get { return _Zb_ZbrDb; }
            set { _Zb_ZbrDb = value; }
        }
        public string Zb_ZxrDb
        {
            get { return _Zb_ZxrDb; }
            set { _Zb_ZxrDb = value; }
        }
        public string Zb_Bzr
        {
            get { return _Zb_Bzr; }
            set { _Zb_Bzr = value; }
        }

        public string Zb_Fhr
        {
            get { return _Zb_Fhr; }
            set { _Zb_Fhr = value; }
        }

        public string Zb_BzRq
        {
            get { return _Zb_BzRq; }
            set { _Zb_BzRq = value; }
        }

        public string Zb_FhRq
        {
            get { return _Zb_FhRq; }
            set { _Zb_FhRq = value; }
        }

        public string Zbkz_Zbr
        {
            get { return _Zbkz_Zbr; }
            set { _Zbkz_Zbr = value; }
        }

        public string Zbkz_Zxr
        {
            get { return _Zbkz_Zxr; }
            set { _Zbkz_Zxr = value; }
        }

        public string Zbkz_ZbrDb
        {
            get { return _Zbkz_ZbrDb; }
            set { _Zbkz_ZbrDb = value; }
        }

        public string Zbkz_ZxrDb
        {
            get { return _Zbkz_ZxrDb; }
            set { _Zbkz_ZxrDb = value; }
        }

        public string Zbkz_Bzr
        {
            get { return _Zbkz_Bzr; }
            set { _Zbkz_Bzr = value; }
        }

        public string Zbkz_Fhr
        {
            get { return _Zbkz_Fhr; }
            set { _Zbkz_Fhr = value; }
        }

        public string Zbkz_BzRq
        {
            get { return _Zbkz_BzRq; }
            set { _Zbkz_BzRq = value; }
        }

        public string Zbkz_FhRq
        {
            get { return _Zbkz_FhRq; }
            set { _Zbkz_FhRq = value; }
        }

        /// <summary>
        /// Backed by _Tb_Zbr, whose name keeps the prefix underscore, unlike the other tender
        /// fields such as _tbr.
        /// </summary>
        public string Tb_Zbr
        {
            get { return _Tb_Zbr; }
            set { _Tb_Zbr = value; }
        }

        /// <summary>
        /// Tbr and TbrDb carry no underscore in their public names, unlike Tb_Zbr and Tb_Bzr, so
        /// bindings must use these exact spellings.
        /// </summary>
        public string Tbr
        {
            get { return _tbr; }
            set { _tbr = value; }
        }

        public string TbrDb
        {
            get { return _tbrDb; }
            set { _tbrDb = value; }
        }

        /// <summary>
        /// Reads and writes _tbBzr; the property name adds an underscore the field does not have.
        /// </summary>
        public string Tb_Bzr
        {
            get { return _tbBzr; }
            set { _tbBzr = value; }
        }

        public string Tb_BzRq
        {
            get { return _tbBzRq; }
            set { _tbBzRq = value; }
        }

        /// <summary>
        /// Settlement bid amount is text, unlike Zzj, so no numeric check or rounding
        /// applies.
        /// </summary>
        public string Js_Zbj
        {
            get { return _jsZbj; }
            set { _jsZbj = value; }
        }

        /// <summary>
        /// Another field-style public name; its text form is not tied to Js_Zbj.
        /// </summary>
        public string Js_Zbj_Ucase
        {
            get { return _jsZbjUcase; }
            set { _jsZbjUcase = value; }
        }
        public string Js_Fbr
        {
            get { return _jsFbr; }
            set { _jsFbr = value; }
        }
        public string Js_FbrDb
        {
            get { return _jsFbrDb; }
            set { _jsFbrDb = value; }
        }
        public string Js_Cbr
        {
            get { return _jsCbr; }
            set { _jsCbr = value; }
        }
        public string Js_CbrDb
        {
            get { return _jsCbrDb; }
            set { _jsCbrDb = value; }
        }
        public string Js_Zxr
        {
            get { return _jsZxr; }
            set { _jsZxr = value; }
        }
        public string Js_ZxrDb
        {
            get { return _jsZxrDb; }
            set { _jsZxrDb = value; }
        }
        public string Js_Bzr
        {
            get { return _jsBzr; }
            set { _jsBzr = value; }
        }
        /// <summary>
        /// Reads and writes _jsHdr, a field named unlike the property; no other member uses _jsHdr,
        /// so a change to it belongs here alone.
        /// </summary>
        public string Js_Fhr
        {
            get { return _jsHdr; }
            set { _jsHdr = value; }
        }
        public string Js_BzRq
        {
            get { return _jsBzRq; }
            set { _jsBzRq = value; }
        }
        /// <summary>
        /// Backed by _jsHqRq; as with Js_Fhr, the field name does not follow the property name.
        /// </summary>
        public string Js_FhRq
        {
            get { return _jsHqRq; }
            set { _jsHqRq = value; }
        }
        /// <summary>
        /// Plain flag, false unless set; nothing in this class reads it.
        /// </summary>
        public bool IsEconomizePaper
        {
            get { return _IsEconomizePaper; }
            set { _IsEconomizePaper = value; }
        }

        public string Zb_Zsm
        {
            get { return _zbZsm; }
            set { _zbZsm = value; }
        }

        public string Zbkz_Zsm
        {
            get { return _zbkzZsm; }
            set { _zbkzZsm = value; }
        }

        /// <summary>
        /// Declared away from the other Tb_ members; the class has no Tb_Fhr to pair with it.
        /// </summary>
        public string Tb_FhRq
        {
            get { return _tbFhRq; }
            set { _tbFhRq = value; }
        }

        public string Tb_Zsm
        {
            get { return _tbZsm; }
            set { _tbZsm = value; }
        }

        /// <summary>
        /// Last of the five Zsm-style texts; like the others it is set and read with no link to
        /// Zsm.
        /// </summary>
        public string Js_Zsm
        {
            get { return _jsZsm; }
            set { _jsZsm = value; }
        }
    }
}
