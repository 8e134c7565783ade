using System;
using System.Collections.Generic;
using System.Linq;
#if WPF
using BeldeDor.WPF.ZaoJia.Common;
#else
using BeldeDor.Win.ZaoJiaDb.Common;
using BeldeDor.WPF.ZaoJia.Common;
#endif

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
    /// <summary>
    /// 定额数据
    /// </summary>
    public class XtSet_DeData
    {
        public List<ZyList> ZyList;
        public List<DeList> DeList;
        public List<MubanList> MbList;
        public Dictionary<string, List<int>> DicSsLsDeId { get; set; }
        public List<JjcxBl> JjcxBlList;
        public List<JjcxFydm> JjcxFydmList;
        public List<DicRcjLbMx> RcjMxList;
        private List<Jjff> _JjffList;
        public List<Gzlx> LstGzlx;

        public List<Jjff> JjffList
        {
            get { return _JjffList; }
        }
        /// <summary>
        /// Matches the integer value of EnumJJFF parsed from strJjff. Any failure, whether null,
        /// non-numeric text, overflow or no matching entry, falls back to 清单计价法. For example, "abc"
        /// returns the 清单计价法 entry.
        /// </summary>
        public Jjff GetJjff(string strJjff)
        {
            Jjff TemPjjff;
            try
            {
                TemPjjff = this.JjffList.First(o => (int)o.eJjff == Int32.Parse(strJjff));
            }
            catch
            {
                TemPjjff = this.JjffList.First(jjfftemp => jjfftemp.eJjff == EnumJJFF.清单计价法);
            }
            return TemPjjff;
        }
        /// <summary>
        /// 初审使用
        /// </summary>
        public List<CsJsjc> listCsJsjc;
#if WPF
        // The WPF program's settings read more of DeData.xml: vehicle taxes, labour prices, fee scales,
        // regions, fee columns, pricing bases, rate notes and bill libraries.
        public List<Chechuanshui> CcsList = new List<Chechuanshui>();
        public List<Ccsinfo> CcsinfoList = new List<Ccsinfo>();
        public List<LaborPriceInfo> RgjjList = new List<LaborPriceInfo>();
        public List<LaborPriceAdjustmentInfo> RgjjKzList = new List<LaborPriceAdjustmentInfo>();
        public List<DjYjdq> DjYjdqList = new List<DjYjdq>();
        public List<ProjectFeeLine> SgcdjsfList = new List<ProjectFeeLine>();
        public List<ProjectFeeLine> JsdwyzglfList = new List<ProjectFeeLine>();
        public List<ProjectFeeLine> JsxmxxhfList = new List<ProjectFeeLine>();
        public List<ProjectFeeLine> GcjlfList = new List<ProjectFeeLine>();
        public List<ProjectFeeLine> SjwjscfList = new List<ProjectFeeLine>();
        public List<JjcxFl> ListGdzhDy = new List<JjcxFl>();
        public List<FeeTemplate> ListGdzhFl = new List<FeeTemplate>();
        public List<DqList> JjcxDqList = new List<DqList>();
        public List<Fyall> JjcxFyallList = new List<Fyall>();
        public List<PricingBasisList> jjyjLists = new List<PricingBasisList>();
        public List<FlbzList> JjcxFlbzList = new List<FlbzList>();
        public List<QdList> QdList = new List<QdList>();
#endif
        public XtSet_DeData()
        {
            this.ZyList = new List<ZyList>();
            this.DeList = new List<DeList>();
            this.MbList = new List<MubanList>();
            this.JjcxBlList = new List<JjcxBl>();
            this.RcjMxList = new List<DicRcjLbMx>();
            this.JjcxFydmList = new List<JjcxFydm>();
            // There are only these two entries, and the list has no setter. The GetJjff fallback
            // therefore finds its entry unless it is removed from the returned list.
            this._JjffList = new List<Jjff>() { new Jjff() { eJjff=EnumJJFF.清单计价法},new Jjff(){ eJjff=EnumJJFF.定额计价法,}};
            this.DicSsLsDeId = new Dictionary<string, List<int>>();
            this.listCsJsjc = new List<CsJsjc>();
        }
    }
}
