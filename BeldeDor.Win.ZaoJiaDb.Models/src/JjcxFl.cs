using System;
using System.Collections.Generic;

#if ZAOJIADB
namespace BeldeDor.Win.ZaoJiaDb.Models
#elif ZAOJIA
namespace BeldeDor.Win.ZaoJia.Models
#elif ZAOJIASJ
namespace BeldeDor.Win.ZaoJiaSJ.Models
#else
namespace BeldeDor.WPF.ZaoJia.Models
#endif
{
    /// <summary>计价程序费率: the rate of one fee line of a project type under one tax method.</summary>
    [Serializable]
    public partial class JjcxFl
    {
        public int Qfid { get; set; }
        public string Gclx { get; set; }
        public string Mc { get; set; }
        public string Lb { get; set; }
        public decimal Fl { get; set; }
        public string Qfsm { get; set; }
        public bool IsDuoFl { get; set; }
        public string CkFl { get; set; }
#if WPF
        // The WPF program's rates carry their fee code, the rate choices, the floating values and a note.
        public string Fybh { get; set; }
        public List<string> FlList { get; set; }
        public List<string> Fdz { get; set; }
        public string Flbz { get; set; }
        /// <summary>The fee (Fybh) whose rate the row gives, as the rate table places it.</summary>
        public string Cspz { get { return Fybh; } set { Fybh = value; } }
#endif
        public string Jc { get; set; }
        /// <summary>类别名称: the same as Lb, under the name some callers use.</summary>
        public string LBMC { get { return Lb; } set { Lb = value; } }
        public string Dl { get; set; }
        /// <summary>费用代码 of the line (the WinForms program's name for it).</summary>
        public string Dm { get; set; }
    }
}
