/*
 * Holds quota-related lookup lists and a fixed two-entry list of pricing methods, with a lookup
 * that falls back to 清单计价法 when it cannot find a match.
 */
using System.Collections.Generic;
using System.Linq;

namespace BeldeDor.Win.ZaoJia.Models
{
    /// <summary>
    /// 与定额相关的数据库数据
    /// </summary>
    public class XtSet_DeData
    {
        public List<ZyList> ZyList;
        public List<DeList> DeList;
        public List<MubanList> MbList;
        public List<JjcxBl> JjcxBlList;
        public List<JjcxFydm> JjcxFydmList;
        public List<DicRcjLbMx> RcjMxList;
        public List<Gzlx> LstGzlx;
        public List<CsJsjc> listCsJsjc;

        private List<Jjff> _JjffList;

        public Dictionary<string, List<int>> SsLsDeIdMap { get; set; }

        /// <summary>
        /// There is no setter, so the two entries built in the constructor are the only pricing
        /// methods unless a caller changes the returned list.
        /// </summary>
        public List<Jjff> JjffList
        {
            get { return _JjffList; }
        }

        public XtSet_DeData()
        {
            ZyList = new List<ZyList>();
            DeList = new List<DeList>();
            MbList = new List<MubanList>();
            JjcxBlList = new List<JjcxBl>();
            RcjMxList = new List<DicRcjLbMx>();
            JjcxFydmList = new List<JjcxFydm>();
            _JjffList = new List<Jjff>
            {
                new Jjff { eJjff = EnumJJFF.清单计价法 },
                new Jjff { eJjff = EnumJJFF.定额计价法 }
            };
            SsLsDeIdMap = new Dictionary<string, List<int>>();
            listCsJsjc = new List<CsJsjc>();
        }

        /// <summary>
        /// 根据计价方法编号取计价方法，取不到时返回清单计价法
        /// </summary>
        public Jjff GetJjff(string strJjff)
        {
            Jjff jjff;
            try
            {
                // int.Parse runs inside the lambda. A null, non-numeric or out-of-range string
                // throws there, and First throws when no entry's enum value matches. Any of these
                // lands in the catch, so "abc" yields the 清单计价法 entry.
                jjff = JjffList.First(o => (int)o.eJjff == int.Parse(strJjff));
            }
            catch
            {
                jjff = JjffList.First(jjfftemp => jjfftemp.eJjff == EnumJJFF.清单计价法);
            }
            return jjff;
        }
    }
}
