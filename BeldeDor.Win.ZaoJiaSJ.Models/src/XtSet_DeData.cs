/*
 * Holds reference-data lists and the pricing-method choices. The constructor creates every list
 * empty except JjffList, which gets the two EnumJJFF values, and LstGzlx, which is never assigned
 * here and so stays null. GetJjff turns a stored string back into one of the two Jjff entries.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using BeldeDor.Win.ZaoJia.Common;
using BeldeDor.Win.ZaoJia.Common.Helpers;


namespace BeldeDor.Win.ZaoJiaSJ.Models
{
    public class XtSet_DeData
    {
        public List<ZyList> ZyList;

        public List<DeList> DeList;

        public List<MubanList> MbList;

        public List<JjcxBl> JjcxBlList;

        public List<JjcxFydm> JjcxFydmList;

        /// <summary>
        /// Maps a string key to a list of ints; created empty, so lookups of missing keys need
        /// TryGetValue or ContainsKey.
        /// </summary>
        public Dictionary<string, List<int>> DicSsLsDeId { get; set; }

        public List<DicRcjLbMx> RcjMxList;

        public List<Gzlx> LstGzlx;

        private List<Jjff> _JjffList;

        /// <summary>
        /// Read-only reference, but the list itself can still be changed by callers; GetJjff relies
        /// on it holding the 清单计价法 entry.
        /// </summary>
        public List<Jjff> JjffList
        {
            get { return _JjffList; }
        }

        public XtSet_DeData()
        {
            this.ZyList = new List<ZyList>();
            this.DeList = new List<DeList>();
            this.MbList = new List<MubanList>();
            this.JjcxBlList = new List<JjcxBl>();
            this.RcjMxList = new List<DicRcjLbMx>();
            this.JjcxFydmList = new List<JjcxFydm>();
            this._JjffList = new List<Jjff>
            {
                new Jjff { eJjff = EnumJJFF.清单计价法}
                ,new Jjff { eJjff = EnumJJFF.定额计价法}
            };
            this.DicSsLsDeId = new Dictionary<string, List<int>>();
            this.listCsJsjc = new List<CsJsjc>();
        }

        /// <summary>
        /// Parses strJjff and returns the entry whose enum value has that int. Any exception falls
        /// back to 清单计价法: a null or non-numeric string from int.Parse, or a number that matches
        /// neither entry, because First throws when nothing matches. The fallback itself throws if
        /// that entry has been removed from the list.
        /// </summary>
        public Jjff GetJjff(string strJjff)
        {
            Jjff jjfftemp;

            try
            {
                jjfftemp = JjffList.First(o => ((int)o.eJjff) == int.Parse(strJjff));
            }
            catch
            {
                jjfftemp = JjffList.First(o => o.eJjff == EnumJJFF.清单计价法);
            }

            return jjfftemp;
        }

        /// <summary>
        /// Created empty in the constructor.
        /// </summary>
        public List<CsJsjc> listCsJsjc;

    }

    /// <summary>
    /// Four string fields with no logic; ShuZhi is kept as text and not parsed into a number.
    /// </summary>
    public class XtSet_Gcxx
    {
        public string Bh { get; set; }

        public string Mc { get; set; }

        public string ShuZhi { get; set; }

        public string Description { get; set; }
    }
}
