#if WPF
using BeldeDor.WPF.ZaoJia.Common.Helpers;
#else
using BeldeDor.Win.ZaoJia.Common.Helpers;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
#endif
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.Serialization;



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
    public partial class Dwgc_Data : IDisposable
    {
        /// <summary>
        /// 子项的指标是否做了修改
        /// </summary>
        private bool _gDicIsCal;
        public static ulong iKey;
        [NonSerialized]
        public bool gDicNeedRefresh;

        /// <summary>
        /// 子项指标是否已经计算
        /// </summary>
        public bool gDicIsCal
        {
            get { return _gDicIsCal; }
            set
            {
                // Setting true marks every dependent total as stale. Setting false leaves the
                // flags as they are.
                _gDicIsCal = value;
                // 子项被修改，所有合计都需要刷新
                if (_gDicIsCal)
                {
                    gIsRefreshGcGk = true;
                    gIsRefreshFlsz = true;
                    gIsRefreshFbfx = true;
                    gIsRefreshCsxm = true;
                    gIsRefreshQtxm = true;
                    gIsRefreshRcjhz = true;
                    gIsRefreshGczj = true;
                }
            }
        }
        /// <summary>
        /// 管理的外部合同段树绑定
        /// </summary>
        public int Ysid; //最大的分部工程的Ysid，不能变，
        /// <summary>
        /// 工程基本信息
        /// </summary>
        public Data_Jjcx gJjcx;
        /// <summary>
        /// 章合预算
        /// </summary>
        public Data_Zhys gZhys;
        /// <summary>
        /// 其他项目
        /// </summary>
        public Data_Qtxm gQtxm;
        /// <summary>
        /// 工程汇总
        /// </summary>
        public Data_Gchz gGchz;
        /// <summary>
        /// 拦标价
        /// </summary>
        public decimal bfzj;
        /// <summary>
        /// 工程概况是否刷新
        /// </summary>
        [NonSerialized]
        public bool gIsRefreshGcGk;
        /// <summary>
        /// 分料石桩是否刷新
        /// </summary>
        [NonSerialized]
        public bool gIsRefreshFlsz;

        /// <summary>
        /// 分部分项是否刷新
        /// </summary>
        [NonSerialized]
        public bool gIsRefreshFbfx;
        /// <summary>
        /// 措施项目是否刷新
        /// </summary>
        [NonSerialized]
        public bool gIsRefreshCsxm;
        /// <summary>
        /// 其他项目是否刷新
        /// </summary>
        [NonSerialized]
        public bool gIsRefreshQtxm;
        /// <summary>
        /// 人材机汇总是否刷新
        /// </summary>
        [NonSerialized]
        public bool gIsRefreshRcjhz;
        /// <summary>
        /// 工程造价是否刷新
        /// </summary>
        [NonSerialized]
        public bool gIsRefreshGczj;
        /// <summary>
        /// 当前单位的工程guid
        /// </summary>
        [NonSerialized]
        public string strTmpDWGuid;
        /// <summary>
        /// 安全文明费用计算表tzbgcfyjs
        /// </summary>
        public List<InstallFeeCalc> gAzfy;

        #region 临时变量
        /// <summary>
        /// 清单调整，为节约内存只在序列化时临时存储
        /// </summary>
        private List<ZaoJia_GC_Qdtz> lstqdtz;
        /// <summary>
        ///  清单工作内容，为节约内存只在序列化时临时存储
        /// </summary>
        private List<ZaoJia_GC_QdGznr> lstgznr;
        /// <summary>
        /// 换算信息，为节约内存只在序列化时临时存储
        /// </summary>
        private ObservableCollection<ZaoJia_GC_HuanSuan> lsthsxx;
        /// <summary>
        /// 安装费用，只在序列化时临时存储
        /// </summary>
        [NonSerialized]
        private List<InstallFeeCalc> lstazfy;
        #endregion

        /// <summary>
        /// 工程文件的工程
        /// </summary>
        public FileInfo m_fileinfo;
        public Dwgc_Data()
        {
            // -1 marks the cap price as not yet set.
            this.bfzj = -1;

            strTmpDWGuid = string.Empty;

            this.gAzfy = new List<InstallFeeCalc>();
            Ysid = 0;
            gJjcx = new Data_Jjcx();
            gZhys = new Data_Zhys();
            gQtxm = new Data_Qtxm();
            gGchz = new Data_Gchz();

            // This overwrites the empty value set above, so a new unit always starts with its own
            // id.
            strTmpDWGuid = Guid.NewGuid().ToString();
            this.m_fileinfo = new FileInfo();
        }


        #region 序列化相关

        /// <summary>
        /// 序列化后还原完整的清单调整、清单工作内容、换算信息
        /// </summary>
        [OnSerialized]
        public void AfterSerialize(StreamingContext sc)
        {
            // The field order of the formatter means this runs only after the whole object graph
            // has been written. This restores the untrimmed lists saved in BeforeSerialize.
            gZhys.gDicQdtz = lstqdtz;
            gZhys.gDicQdGznr = lstgznr;
            gZhys.gDicHuanSuan = lsthsxx;
            gAzfy = lstazfy;
        }

        /// <summary>
        /// 序列化方法
        /// 瘦身：丢弃不属于分部分项、措施项目的清单调整、清单工作内容、换算信息和安装费用
        /// </summary>
        [OnSerializing]
        public void BeforeSerialize(StreamingContext sc)
        {
            // Collects the Ysid of every item in the division list and both measure lists.
            // Adjustments, work contents, conversions and install fees that point at any other
            // Ysid are dropped from the saved output.
            var alllist = from t in gZhys.gDicFbfx.Union(gZhys.gDicZjCsxm).Union(gZhys.gDicDjCsxm)
                          select t.Ysid;

            var list = alllist.ToList();

            // The full lists are held aside first so AfterSerialize can put them back. Without
            // this the live model would lose the trimmed-out rows after a save.
            lstqdtz = gZhys.gDicQdtz;
            lstgznr = gZhys.gDicQdGznr;
            lsthsxx = gZhys.gDicHuanSuan;

            gZhys.gDicQdtz = gZhys.gDicQdtz.Where(s => list.Contains(s.Ysid)).ToList();
            gZhys.gDicQdGznr = gZhys.gDicQdGznr.Where(s => list.Contains(s.Ysid)).ToList();
            gZhys.gDicHuanSuan = new ObservableCollection<ZaoJia_GC_HuanSuan>(gZhys.gDicHuanSuan.Where(s => list.Contains(s.Ysid)));
            // gAzfy is held aside as well, so AfterSerialize restores the full fee list.
            lstazfy = gAzfy;
            gAzfy = gAzfy.Where(s => list.Contains(s.CalcId)).ToList();
        }

        /// <summary>
        /// 克隆对象
        /// </summary>
        public Dwgc_Data Clone()
        {
            // A serialization round trip also runs the trim in BeforeSerialize, so the clone holds
            // only linked rows.
            Dwgc_Data clone = EntityHelper.DeepCopyObjectWithSerializable<Dwgc_Data>(this);
            // The fee-rate table is copied on its own as well.
            clone.gGchz.gDicQfbl = EntityHelper.DeepCopyObjectWithSerializable(this.gGchz.gDicQfbl);
            // Rebuilds the summary lists so that they reference the clone's own resource entries.
            clone.SetRcjHz();
            return clone;
        }

        #endregion


        #region IDisposable 实现

        public void Dispose()
        {
            this.gAzfy = null;
            // Each part is disposed once and then nulled, so a second Dispose call does nothing.
            if (gJjcx != null)
            {
                gJjcx.Dispose();
                gJjcx = null;
            }
            if (gZhys != null)
            {
                gZhys.Dispose();
                gZhys = null;
            }
            if (gQtxm != null)
            {
                gQtxm.Dispose();
                gQtxm = null;
            }
            if (gGchz != null)
            {
                gGchz.Dispose();
                gGchz = null;
            }
        }

        #endregion

        #region 公有方法

        /// <summary>
        /// 获取组价数据
        /// </summary>
        public static List<ZaoJia_GC_Dezc> GetDezcHj(Dwgc_Data dwgc)
        {
            if (dwgc == null)
            {
                // A null unit gives null, not an empty list.
                return null;
            }
            List<ZaoJia_GC_Dezc> list = new List<ZaoJia_GC_Dezc>();
            // Only division items and unit-price measures are collected. Lump-sum measures are not
            // included.
            foreach (ZaoJia_GC_Zhys item in dwgc.gZhys.gDicFbfx)
            {
                if (item.ListRcj.Count <= 0)
                {
                    continue;
                }
                list.AddRange(item.ListRcj);
            }
            foreach (ZaoJia_GC_Zhys item in dwgc.gZhys.gDicDjCsxm)
            {
                if (item.ListRcj.Count <= 0)
                {
                    continue;
                }
                list.AddRange(item.ListRcj);
            }
            return list;
        }

        /// <summary>
        /// 反序列号后执行
        /// </summary>
        [OnDeserialized]
        void OnDeserialize(StreamingContext sc)
        {
            if (gZhys.gDicFbfx != null)
            {
                // The lists are rewrapped after loading, so the rest of the program always
                // receives a RangeObservableCollection.
                gZhys.gDicFbfx = new RangeObservableCollection<ZaoJia_GC_Zhys>(gZhys.gDicFbfx);
            }
            if (gZhys.gDicZjCsxm != null)
            {
                gZhys.gDicZjCsxm = new RangeObservableCollection<ZaoJia_GC_Zhys>(gZhys.gDicZjCsxm);
            }
            if (gZhys.gDicDjCsxm != null)
            {
                gZhys.gDicDjCsxm = new RangeObservableCollection<ZaoJia_GC_Zhys>(gZhys.gDicDjCsxm);
            }

            // A fresh id on every load means that two loads of the same file never share a
            // temporary unit id.
            strTmpDWGuid = Guid.NewGuid().ToString();

            // The summary lists are rebuilt from gDicRcjHz, as they are derived views of it.
            SetRcjHz();

            // Older or trimmed files may lack these lists. They are replaced with empty ones so
            // callers can skip null checks.
            if (this.gAzfy == null)
            {
                this.gAzfy = new List<InstallFeeCalc>();
            }
            if (this.gZhys.gDicDezc == null)
            {
                this.gZhys.gDicDezc = new List<ZaoJia_GC_Dezc>();
            }
            if (this.gZhys.gDicHuanSuan == null)
            {
                this.gZhys.gDicHuanSuan = new ObservableCollection<ZaoJia_GC_HuanSuan>();
            }
        }

        public void OnDezcFlush(int enumfzshow)
        {
            // Raising an event with no subscriber does nothing.
            if (this.DezcFlush != null)
            {
                this.DezcFlush(enumfzshow);
            }
        }

        public void OnFlush(UnReData obj, bool ba)
        {
            if (this.UnReFlush != null)
            {
                this.UnReFlush(obj, ba);
            }
        }

        public void OnRcjhzChange(List<int> ListYsid, bool NeedCalSl, bool NeedCalSum, bool ReZg, bool ReGetCzzt = false, List<ZaoJia_GC_RcjHz> ListRefsh = null)
        {
            if (this.RcjHzEvent != null)
            {
                this.RcjHzEvent(ListYsid, NeedCalSl, NeedCalSum, ReZg, ReGetCzzt, ListRefsh);
            }
        }

        /// <summary>
        /// 重排父子关系
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="index"></param>
        /// <param name="list"></param>
        /// <returns></returns>
        public static int ResetChildAndParent<T>(int index, IList<T> list) where T : ZaoJia_GC_Zhys
        {
            // Returns the index of the last row that belongs to the group started at index, or -1
            // when list is null or index is past the end. Rows must be in display order, with
            // Fbcch giving the level; 0 marks a leaf item.
            if (list == null || index > list.Count - 1)
            {
                return -1;
            }
            T p = list[index];
            for (int i = index + 1; i < list.Count; i++)
            {
                // A row at the same level as p is a sibling. It takes p's parent, and it becomes
                // the new p, so later rows compare against it.
                if (list[i].Fbcch == p.Fbcch)
                {
                    list[i].Parent = p.Parent;
                    if (list[i].Parent != null)
                    {
                        list[i].PYsid = list[i].Parent.Ysid;
                    }
                    if (p.Parent != null)
                    {
                        // Children are only appended and never cleared here, so calling this twice
                        // on the same list duplicates entries in Children.
                        p.Parent.Children.Add(list[i]);
                    }
                    p = list[i];
                }
                else if (list[i].Fbcch != 0
                    && (p.Fbcch == 0
                    || list[i].Fbcch <= p.Fbcch))
                {
                    // A non-zero level at or above p's level, or any heading after a leaf, ends
                    // this group. The caller resumes from the returned index + 1.
                    return i - 1;
                }
                else
                {
                    list[i].Parent = p;
                    if (list[i].Parent != null)
                    {
                        list[i].PYsid = list[i].Parent.Ysid;
                    }
                    p.Children.Add(list[i]);
                    // Recurses with the child as the new group start. The loop then skips to the
                    // last row that recursion consumed. Example: levels 1,2,0,1 give
                    // row0→row1→row2, and row3 ends at row0's level, so row3 becomes row0's
                    // sibling.
                    i = ResetChildAndParent(i, list);
                }
            }
            return list.Count - 1;
        }

        /// <summary>
        /// 设置DEzc条目映射表
        /// </summary>
        /// <param name="lst">原始数据</param>
        /// <param name="dwgc"></param>
        public static void SetDezcHj(Dwgc_Data dwgc, List<ZaoJia_GC_Dezc> lst)
        {
            if (dwgc == null)
            {
                return;
            }
            int index = 0;
            dwgc.gZhys.gDicDezc = lst;
            foreach (ZaoJia_GC_Zhys item in dwgc.gZhys.gDicFbfx)
            {
                if (item.Fbcch != 0)
                {
                    continue;
                }
                if (item.ListRcj.Count != 0)
                {
                    item.ListRcj.Clear();
                }
                // This relies on lst being ordered the same way as the leaf rows of gDicFbfx, then
                // the measure lists. Each leaf takes the consecutive run of lst whose Ysid
                // matches. A mismatch stops the run, and the next leaf continues from the same
                // index.
                while (index < lst.Count)
                {
                    if (lst[index].Ysid == item.Ysid)
                    {
                        item.ListRcj.Add(lst[index]);
                        lst[index].DeParent = item;
                        ++index;
                    }
                    else
                    {
                        break;
                    }
                }
            }
            // Union removes items that appear in both measure lists, so an item in both is filled
            // only once.
            foreach (ZaoJia_GC_Zhys item in dwgc.gZhys.gDicZjCsxm.Union(dwgc.gZhys.gDicDjCsxm))
            {
                if (item.Fbcch != 0)
                {
                    continue;
                }
                if (item.ListRcj.Count != 0)
                {
                    GlobalZaoJia.WriteLog("SetDezcHj严重错误：ListRcj有数据" + item.Bh);
                    item.ListRcj.Clear();
                }
                while (index < lst.Count)
                {
                    if (lst[index].Ysid == item.Ysid)
                    {
                        item.ListRcj.Add(lst[index]);
                        lst[index].DeParent = item;
                        ++index;
                    }
                    else
                    {
                        break;
                    }
                }
            }
            // This is reached on every call, not only when data is left over. The log line is
            // always written and gDicDezc is always cleared after the entries are attached to
            // their items.
            GlobalZaoJia.WriteLog("SetDezcHj严重错误：dezc还原数据丢失");
            dwgc.gZhys.gDicDezc = null;
        }

        /// <summary>
        /// 设置分部分项引用
        /// </summary>
        public bool SetFbfxRef()
        {
            return true;
        }

        /// <summary>
        /// 设置人材机汇总
        /// </summary>
        public void SetRcjHz()
        {
            // Nothing is rebuilt while the master list is missing, so the earlier views stay as
            // they are.
            if (this.gGchz.gDicRcjHz == null)
            {
                return;
            }
            // Every view drops rows whose unit is "%". Each view is sorted by code, name, spec,
            // unit and then base price, so the display order is stable.
            this.gGchz.gDicRgHz = new ObservableCollection<ZaoJia_GC_RcjHz>(

                (from p in this.gGchz.gDicRcjHz
                 where (p.RcjLb == 1 && p.Dw != "%")
                 orderby p.Bh,
                 p.Mc,
                 p.Gg,
                 p.Dw,
                 p.Dej
                 select p).ToList());

            this.gGchz.gDicClHz = new ObservableCollection<ZaoJia_GC_RcjHz>(
                (from p in this.gGchz.gDicRcjHz
                 where (p.RcjLb == 2 && p.Dw != "%")
                 orderby p.Bh,
                      p.Mc,
                      p.Gg,
                      p.Dw,
                      p.Dej
                 select p).ToList());

            // Materials are split by RcjLbMx: 0, 1 and 2 each get their own list. Other values
            // appear only in the all-materials list.
            var list = (from p in this.gGchz.gDicRcjHz
                        where (
                        p.RcjLb == 2 &&
                        p.RcjLbMx == 0 &&
                        p.Dw != "%"
                        )
                        orderby p.Bh,
                        p.Mc,
                        p.Gg,
                        p.Dw,
                        p.Dej
                        select p).ToList();

            this.gGchz.gDicFcHz = new ObservableCollection<ZaoJia_GC_RcjHz>(list);

            this.gGchz.gDicZcHz = new ObservableCollection<ZaoJia_GC_RcjHz>(
                (from p in this.gGchz.gDicRcjHz
                 where (p.RcjLb == 2 && p.RcjLbMx == 1 && p.Dw != "%")
                 orderby p.Bh,
                        p.Mc,
                        p.Gg,
                        p.Dw,
                        p.Dej
                 select p).ToList());

            this.gGchz.gDicSbHz = new ObservableCollection<ZaoJia_GC_RcjHz>(
                (from p in this.gGchz.gDicRcjHz
                 where (p.RcjLb == 2 && p.RcjLbMx == 2 && p.Dw != "%")
                 orderby p.Bh,
                        p.Mc,
                        p.Gg,
                        p.Dw,
                        p.Dej
                 select p).ToList());

            this.gGchz.gDicZyclHz = new ObservableCollection<ZaoJia_GC_RcjHz>(
                (from p in this.gGchz.gDicRcjHz
                 where (p.RcjLb == 2 && p.IsZycl && p.Dw != "%")
                 orderby p.Bh,
                        p.Mc,
                        p.Gg,
                        p.Dw,
                        p.Dej
                 select p).ToList());

            this.gGchz.gDicZgHz = new ObservableCollection<ZaoJia_GC_RcjHz>(
                (from p in this.gGchz.gDicRcjHz
                 where (p.RcjLb == 2 && p.IsZg && p.Dw != "%")
                 orderby p.Bh,
                        p.Mc,
                        p.Gg,
                        p.Dw,
                        p.Dej
                 select p).ToList());

            this.gGchz.gDicJgHz = new ObservableCollection<ZaoJia_GC_RcjHz>(
                (from p in this.gGchz.gDicRcjHz
                 where (p.RcjLb == 2 && p.IsJg && p.Dw != "%")
                 orderby p.Bh,
                        p.Mc,
                        p.Gg,
                        p.Dw,
                        p.Dej
                 select p).ToList());

            this.gGchz.gDicJpHz = new ObservableCollection<ZaoJia_GC_RcjHz>(
                (from p in this.gGchz.gDicRcjHz
                 where (p.RcjLb == 2 && p.IsJp && p.Dw != "%")
                 orderby p.Bh,
                        p.Mc,
                        p.Gg,
                        p.Dw,
                        p.Dej
                 select p).ToList());

            this.gGchz.gDicCeHz = new ObservableCollection<ZaoJia_GC_RcjHz>(
                (from p in this.gGchz.gDicRcjHz
                 where (p.RcjLb == 2 && p.IsCetz && p.Dw != "%")
                 orderby p.Bh,
                        p.Mc,
                        p.Gg,
                        p.Dw,
                        p.Dej
                 select p).ToList());

            this.gGchz.gDicZsHz = new ObservableCollection<ZaoJia_GC_RcjHz>(
                (from p in this.gGchz.gDicRcjHz
                 where (p.RcjLb == 2 && p.IsZstz && p.Dw != "%")
                 orderby p.Bh,
                        p.Mc,
                        p.Gg,
                        p.Dw,
                        p.Dej
                 select p).ToList());

            // Machine rows with RcjLbMx 6, 7 or 8 go to gDicJxfHz below. Every other machine row
            // goes here, so the two lists never overlap.
            this.gGchz.gDicJxHz = new ObservableCollection<ZaoJia_GC_RcjHz>(
                (from p in this.gGchz.gDicRcjHz
                 where (
                 p.RcjLb == 3 &&
                 p.RcjLbMx != 6 &&
                 p.RcjLbMx != 7 &&
                 p.RcjLbMx != 8 &&
                 p.Dw != "%"
                 )
                 orderby p.Bh,
                        p.Mc,
                        p.Gg,
                        p.Dw,
                        p.Dej
                 select p).ToList());

            this.gGchz.gDicJxfHz = new ObservableCollection<ZaoJia_GC_RcjHz>(
                (from p in this.gGchz.gDicRcjHz
                 where (p.RcjLb == 3 &&
 (new int[] { 6, 7, 8 }).Contains(p.RcjLbMx)
                 && p.Dw != "%")
                 orderby p.Bh,
                        p.Mc,
                        p.Gg,
                        p.Dw,
                        p.Dej
                 select p).ToList());
        }

        /// <summary>
        /// 建立父子关系
        /// </summary>
        public static void SetRelationship(ZaoJia_Property dwgc)
        {
            if (dwgc == null)
            {
                return;
            }

            if (dwgc.dwgc_data != null)
            {
                // Each list is rebuilt from index 0, on each of the three data sets that are
                // present.
                Dwgc_Data.ResetChildAndParent(0, dwgc.dwgc_data.gZhys.gDicFbfx);
                Dwgc_Data.ResetChildAndParent(0, dwgc.dwgc_data.gZhys.gDicZjCsxm);
                Dwgc_Data.ResetChildAndParent(0, dwgc.dwgc_data.gZhys.gDicDjCsxm);
            }
            if (dwgc.dwgc_data_js != null)
            {
                Dwgc_Data.ResetChildAndParent(0, dwgc.dwgc_data_js.gZhys.gDicFbfx);
                Dwgc_Data.ResetChildAndParent(0, dwgc.dwgc_data_js.gZhys.gDicZjCsxm);
                Dwgc_Data.ResetChildAndParent(0, dwgc.dwgc_data_js.gZhys.gDicDjCsxm);
            }
            if (dwgc.dwgc_data_tb != null)
            {
                Dwgc_Data.ResetChildAndParent(0, dwgc.dwgc_data_tb.gZhys.gDicFbfx);
                Dwgc_Data.ResetChildAndParent(0, dwgc.dwgc_data_tb.gZhys.gDicZjCsxm);
                Dwgc_Data.ResetChildAndParent(0, dwgc.dwgc_data_tb.gZhys.gDicDjCsxm);
            }
        }

        #endregion

        public delegate void DezcFlushEvent(int a);

        /// <summary>
        /// Handlers are not serialized, so after a clone or a load no event has subscribers until
        /// they are attached again.
        /// </summary>
        [field: NonSerialized]
        public event DezcFlushEvent DezcFlush;

        public delegate void RcjHzChangeEvent(List<int> ListYsid, bool NeedCalSl, bool NeedCalSum, bool ReZg, bool ReGetCzzt = false, List<ZaoJia_GC_RcjHz> ListRefsh = null);

        [field: NonSerialized]
        public event RcjHzChangeEvent RcjHzEvent;

        public delegate void FlushEvent(UnReData obj, bool ba);

        [field: NonSerialized]
        public event FlushEvent UnReFlush;

    }

}
