using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;
#if WPF
using BeldeDor.WPF.ZaoJia.Common;
#else
using BeldeDor.Win.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Common;
#endif

namespace BeldeDor.WPF.ZaoJia.Models
{
    /// <summary>
    /// Main budget data. NonSerialized members such as DivisionItems, QuotaItems and gDicDelHuiFu
    /// are not written out and must be rebuilt after loading.
    /// </summary>
    [Serializable]
    public partial class Data_Zhys : IDisposable
    {
        /// <summary>
        /// 分部分项
        /// </summary>
        [NonSerialized]
        public ObservableCollection<ZaoJia_GC_Zhys> gDicFbfx;
        /// <summary>
        /// 安装费用明细
        /// </summary>
        public ObservableCollection<ZaoJia_GC_LnAzfy> gLnAzfy;
        public List<ZaoJia_GC_LnAzfyValue> gLnAzfyValue;
        /// <summary>
        /// 增加遗漏项目
        /// </summary>
        public ObservableCollection<ZaoJia_GC_Zhys> gDicZjCsxm;
        /// <summary>
        /// 钉死不可增删 安全文明措施费 措施项目总和 
        /// </summary>
        public ObservableCollection<ZaoJia_GC_Zhys> gDicDjCsxm;
        public ObservableCollection<ZaoJia_GC_Zhys> UnitFeeItems;



        /// <summary>
        /// 台账表四号表 五号表
        /// </summary>
        public ObservableCollection<ZaoJia_GC_McTable> gDicMcTable;
        /// <summary>
        /// 工程代理费
        /// </summary>
        public ObservableCollection<ZaoJia_GC_Gcdlf> gDicGcDlf;
        /// <summary>
        /// 定额子册
        /// </summary>
        [NonSerialized]
        public List<ZaoJia_GC_Dezc> gDicDezc;

        /// <summary>
        /// 换算成另外定额子目
        /// </summary>
        public ObservableCollection<ZaoJia_GC_HuanSuan> gDicHuanSuan;
        /// <summary>
        /// 清单调整表
        /// </summary>
        public List<ZaoJia_GC_Qdtz> gDicQdtz;
        /// <summary>
        ///  清单相对应子目工作内容表
        /// </summary>
        public List<ZaoJia_GC_QdGznr> gDicQdGznr;


        /// <summary>
        /// 成果综合单价表--公路 铁路 清单自带
        /// </summary>
        public List<ZaoJia_GC_Mbgj> gDicMbGj;
        /// <summary>
        /// 清单人材机含量
        /// </summary>
        public List<ZaoJia_GC_QdRcj> gDicQdRcj;

        /// <summary>
        /// 工程量计算式
        /// </summary>
        public List<ZaoJia_GC_Gcljss> gDicGcljss;

        /// <summary>
        /// 临时用
        /// 单价成果号的工程量
        /// </summary>
        public List<ZaoJia_GC_MbgjSl> gDicMbGjExt;

        /// <summary>
        /// 纯石方片石添加所需填方、可利用等信息
        /// </summary>
        public List<ZaoJia_GC_SptHf> gDicSptHfb;
        /// <summary>
        /// 删除恢复项目粘贴到回收站功能
        /// </summary>
        [NonSerialized]
        public List<ZaoJia_GC_Zhys> gDicDelHuiFu;

        public ObservableCollection<ZaoJia_GC_Zhys> gDicAqwmCs;

        public ObservableCollection<ZaoJia_GC_Ftmx> gDicFtmx;
        /// <summary>
        /// The item lists are created as RangeObservableCollection but are exposed as
        /// ObservableCollection, so callers only see the base type.
        /// </summary>
        public Data_Zhys()
        {

            gDicMbGjExt = new List<ZaoJia_GC_MbgjSl>();
            gDicFbfx = new RangeObservableCollection<ZaoJia_GC_Zhys>();
            gDicZjCsxm = new RangeObservableCollection<ZaoJia_GC_Zhys>();
            gDicDjCsxm = new RangeObservableCollection<ZaoJia_GC_Zhys>();
            UnitFeeItems = new ObservableCollection<ZaoJia_GC_Zhys>();

            gDicDezc = new List<ZaoJia_GC_Dezc>();
            gDicQdtz = new List<ZaoJia_GC_Qdtz>();
            gDicQdGznr = new List<ZaoJia_GC_QdGznr>();
            gDicMbGj = new List<ZaoJia_GC_Mbgj>();
            gDicQdRcj = new List<ZaoJia_GC_QdRcj>();
            gDicGcljss = new List<ZaoJia_GC_Gcljss>();
            gDicHuanSuan = new ObservableCollection<ZaoJia_GC_HuanSuan>();
            gDicMbGjExt = new List<ZaoJia_GC_MbgjSl>();

            gDicMcTable = new ObservableCollection<ZaoJia_GC_McTable>();
            gDicSptHfb = new List<ZaoJia_GC_SptHf>();
            gDicDelHuiFu = new List<ZaoJia_GC_Zhys>();
            gDicAqwmCs = new ObservableCollection<ZaoJia_GC_Zhys>();
            gDicFtmx = new ObservableCollection<ZaoJia_GC_Ftmx>();
        }

        private Data_Zhys(SerializationInfo info, StreamingContext stream)
        {

        }

        #region IDisposable 成员

        /// <summary>
        /// Sets the fields to null; code still holding these collections keeps its own reference.
        /// </summary>
        public void Dispose()
        {
            gDicFbfx = null;
            gDicZjCsxm = null;
            gDicDjCsxm = null;
            UnitFeeItems = null;

            gDicDezc = null;
            gDicQdtz = null;
            gDicQdGznr = null;
            gDicMbGj = null;
            gDicQdRcj = null;
            gDicGcljss = null;
            gDicHuanSuan = null;
            gDicMbGjExt = null;
            gDicFtmx = null;
        }

        #endregion

        public void GetObjectData(SerializationInfo info, StreamingContext stream)
        {

        }
    }
}
