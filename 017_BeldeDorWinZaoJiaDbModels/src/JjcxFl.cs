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
    public class JjcxFl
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
#endif
    }
}
