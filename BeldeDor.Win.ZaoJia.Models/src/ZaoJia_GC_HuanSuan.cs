using System;
using System.Collections.Generic;
using System.Linq;
using BeldeDor.Win.ZaoJiaDb.Common;
using BeldeDor.WPF.ZaoJia.Common;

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
    using UndoRedos;
    [Serializable]
    public class ZaoJia_GC_HuanSuan
    {
        public int Xh { get; set; }

        public int Ysid;
        public HuanSuan HsLb;
        ZaoJia_Property CurrentGc;
        public ZaoJia_GC_Zhys dezhys;
        public DateTime EditTime { get; set; }
        public string HuansuanSm { get; set; }
        public List<HuanSuanModel> ListForSer;

        public ZaoJia_GC_HuanSuan(ZaoJia_Property cur, string _HuansuanSm, DateTime _EditTime, int ysid)
        {
            ListForSer = new List<HuanSuanModel>();
            CurrentGc = cur;
            HuansuanSm = _HuansuanSm;
            EditTime = _EditTime;
            Ysid = ysid;
        }

        /// <summary>
        /// Builds one conversion group per Ysid from the given undo/redo entries, and every group
        /// created in this call gets the same note, edit time and conversion type.
        /// </summary>
        public static List<ZaoJia_GC_HuanSuan> GetHsList(List<UnReData> lst, ZaoJia_Property cur, string _HuansuanSm, DateTime _EditTime, HuanSuan hs)
        {
            var lstRet = new List<ZaoJia_GC_HuanSuan>();
            var lstGcHuansuan = cur.dwgc_data.gZhys.gDicHuanSuan;
            foreach (UnReData sda in lst)
            {
                // Entries that are neither Rcj nor Zhys keep Ysid 0 and all land in one shared
                // group.
                int ysid = 0;
                if (sda.Lx == ObjType.Rcj)
                {
                    ysid = (sda.Proto as ZaoJia_GC_Dezc).Ysid;
                }
                if (sda.Lx == ObjType.Zhys)
                {
                    ysid = (sda.Proto as ZaoJia_GC_Zhys).Ysid;
                }
                // Linear search over the groups made so far, so entries with the same Ysid end up
                // in one group.
                ZaoJia_GC_HuanSuan model_n = lstRet.Where(s => s.Ysid == ysid).FirstOrDefault();
                if (model_n == null)
                {
                    model_n = new ZaoJia_GC_HuanSuan(cur, _HuansuanSm, _EditTime, ysid);
                    // Only new groups are appended to the project's conversion list, so each Ysid
                    // is logged once per call, not once per entry.
                    lstGcHuansuan.Add(model_n);
                    lstRet.Add(model_n);
                    model_n.HsLb = hs;
                }
                HuanSuanModel suda = new HuanSuanModel(sda);
                model_n.ListForSer.Add(suda);
            }
            return lstRet;
        }

    }
}
