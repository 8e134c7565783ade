using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
#if WPF
using BeldeDor.WPF.ZaoJia.Common;
#else
using BeldeDor.Win.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Common;
#endif

namespace BeldeDor.WPF.ZaoJia.Models
{
    /// <summary>
    /// 工程汇总
    /// </summary>
    [Serializable]
    public partial class Data_Gchz : ModelBase, IDisposable
    {
        /// <summary>
        /// Fields are public and assigned in the constructor, so consumers can rely on them being
        /// non-null until Dispose runs.
        /// </summary>
        public ObservableCollection<ZaoJia_GC_Zgjclb> gDicZgjcl;//主材数据库列表
        public ObservableCollection<ZaoJia_GC_Cetzb> gCetzb; //测定统计表数组
        public ObservableCollection<ZaoJia_GC_Jgclb> gDicJgcl;//甲供设备数据库列表
        public ObservableCollection<ZaoJia_GC_Jpclb> gDicJpcl;//甲配设备数据库列表
        public ObservableCollection<MaterialPriceRecord> gDicJgjx;//甲供机械费
        public ObservableCollection<ZaoJia_GC_Zbss> gDicZbSs; //招标税额、外购税期

        public ObservableCollection<ZaoJia_GC_Zstzb> gZstzb; // 增税测定统计
        public Dictionary<String, ZaoJia_GC_Qfblb> gDicQfbl; //取费级数费率
        public ObservableCollection<ZaoJia_GC_Dwhz> gDicDwhz; //单位工程汇总表
        /// <summary>
        /// 人材机汇总
        /// </summary>
        public List<ZaoJia_GC_RcjHz> gDicRcjHz;
        /// <summary>
        /// 锁定的人材机 (rows whose price the user locked)
        /// </summary>
        public List<ZaoJia_GC_RcjHz> gDicRcjLock;
        /// <summary>
        /// NonSerialized subtotal collections are not written out. After binary deserialization
        /// they are null, because the constructor does not run, and must be rebuilt from
        /// LaborSummaryList or recalculated.
        /// </summary>
        [NonSerialized]
        public ObservableCollection<ZaoJia_GC_RcjHz> gDicRgHz; //人工费汇总
        [NonSerialized]
        public ObservableCollection<ZaoJia_GC_RcjHz> gDicClHz; //材料费汇总
        [NonSerialized]
        public ObservableCollection<ZaoJia_GC_RcjHz> gDicFcHz; //辅材费汇总
        [NonSerialized]
        public ObservableCollection<ZaoJia_GC_RcjHz> gDicZcHz; //主材费汇总
        [NonSerialized]
        public ObservableCollection<ZaoJia_GC_RcjHz> gDicSbHz; //设备费汇总
        [NonSerialized]
        public ObservableCollection<ZaoJia_GC_RcjHz> gDicZyclHz; //主材设备费汇总
        [NonSerialized]
        public ObservableCollection<ZaoJia_GC_RcjHz> gDicZgHz; //暂估费汇总
        [NonSerialized]
        public ObservableCollection<ZaoJia_GC_RcjHz> gDicJgHz; //甲供主材费汇总
        [NonSerialized]
        public ObservableCollection<ZaoJia_GC_RcjHz> gDicJpHz; //甲配主材费汇总
        [NonSerialized]
        public ObservableCollection<ZaoJia_GC_RcjHz> gDicCeHz; //测部费汇总
        [NonSerialized]
        public ObservableCollection<ZaoJia_GC_RcjHz> gDicZsHz; //专业措施费用汇总
        /// <summary>
        /// The two machinery subtotals differ: this one holds the untaxed portion, while
        /// MachineryFeeSubtotals holds amounts before the tax-inclusive factor is applied.
        /// </summary>
        [NonSerialized]
        public ObservableCollection<ZaoJia_GC_RcjHz> gDicJxHz; //机械费汇总 未含税类型部分结果
        [NonSerialized]
        public ObservableCollection<ZaoJia_GC_RcjHz> gDicJxfHz; //机械费汇总 未乘以含税系数结果(含税类型金额)
        /// <summary>
        /// 建设工程定额测定费
        /// </summary>
        public List<ProjectFeeLine> SgcdjsfList;
        public List<ProjectFeeLine> JsdwyzglfList;
        /// <summary>
        /// 建设项目信息化费
        /// </summary>
        public List<ProjectFeeLine> ProjectConsumableFeeList;
        /// <summary>
        /// 工程质量监督费
        /// </summary>
       
        public List<ProjectFeeLine> GcjlfList;
        /// <summary>
        /// 三级网建设费
        /// </summary>
        public List<ProjectFeeLine> SjwjscfList;
        public ObservableCollection<ZaoJia_GC_Clysj> gDicClysj;
        public ObservableCollection<ZaoJia_GC_Jxysj> gDicJxysj;

        /// <summary>
        /// Creates every collection empty so bindings and loops never see null on a new instance.
        /// </summary>
        public Data_Gchz()
        {
            gDicZgjcl = new ObservableCollection<ZaoJia_GC_Zgjclb>();
            gCetzb = new ObservableCollection<ZaoJia_GC_Cetzb>();

            gDicJgcl = new ObservableCollection<ZaoJia_GC_Jgclb>();
            gDicJpcl = new ObservableCollection<ZaoJia_GC_Jpclb>();
            gDicQfbl = new Dictionary<string, ZaoJia_GC_Qfblb>();
            gDicDwhz = new ObservableCollection<ZaoJia_GC_Dwhz>();
            gDicRcjHz = new List<ZaoJia_GC_RcjHz>();
            gDicRcjLock = new List<ZaoJia_GC_RcjHz>();
            gCetzb = new ObservableCollection<ZaoJia_GC_Cetzb>();
            gZstzb = new ObservableCollection<ZaoJia_GC_Zstzb>();

            gDicRgHz = new ObservableCollection<ZaoJia_GC_RcjHz>();
            gDicClHz = new ObservableCollection<ZaoJia_GC_RcjHz>();
            gDicFcHz = new ObservableCollection<ZaoJia_GC_RcjHz>();
            gDicZcHz = new ObservableCollection<ZaoJia_GC_RcjHz>();
            gDicSbHz = new ObservableCollection<ZaoJia_GC_RcjHz>();
            gDicZyclHz = new ObservableCollection<ZaoJia_GC_RcjHz>();
            gDicZgHz = new ObservableCollection<ZaoJia_GC_RcjHz>();
            gDicJgHz = new ObservableCollection<ZaoJia_GC_RcjHz>();
            gDicJpHz = new ObservableCollection<ZaoJia_GC_RcjHz>();
            gDicCeHz = new ObservableCollection<ZaoJia_GC_RcjHz>();
            gDicZsHz = new ObservableCollection<ZaoJia_GC_RcjHz>();
            gDicJxHz = new ObservableCollection<ZaoJia_GC_RcjHz>();
            gDicJxfHz = new ObservableCollection<ZaoJia_GC_RcjHz>();
            gDicJgjx = new ObservableCollection<MaterialPriceRecord>();
            gDicZbSs = new ObservableCollection<ZaoJia_GC_Zbss>();
            gDicClysj = new ObservableCollection<ZaoJia_GC_Clysj>();
            gDicJxysj = new ObservableCollection<ZaoJia_GC_Jxysj>();
            SgcdjsfList = new List<ProjectFeeLine>();
            JsdwyzglfList = new List<ProjectFeeLine>();
            ProjectConsumableFeeList = new List<ProjectFeeLine>();
            GcjlfList = new List<ProjectFeeLine>();
            SjwjscfList = new List<ProjectFeeLine>();
        }


        #region IDisposable 成员

        /// <summary>
        /// Sets the references to null. Anything still bound to these collections keeps its own
        /// reference, and members used after Dispose will be null.
        /// </summary>
        public void Dispose()
        {
            gDicJgcl = null;
            gCetzb = null;
            gDicZgjcl = null;
            gDicQfbl = null;
            gDicDwhz = null;
            gDicRcjHz = null;
            gCetzb = null;
            gZstzb = null;
            gDicRgHz = null;
            gDicClHz = null;
            gDicFcHz = null;
            gDicZcHz = null;
            gDicSbHz = null;
            gDicZyclHz = null;
            gDicZgHz = null;
            gDicJgHz = null;
            gDicJpHz = null;
            gDicCeHz = null;
            gDicZsHz = null;
            gDicJxHz = null;
            gDicJxfHz = null;
            gDicJgjx = null;
            gDicZbSs = null;
            gDicClysj = null;
            gDicJxysj = null;
        }

        #endregion
    }
}
