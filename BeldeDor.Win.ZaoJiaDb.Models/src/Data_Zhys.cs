using System;
using System.Runtime.Serialization;
using System.Collections.Generic;
using System.Collections.ObjectModel;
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
    /// <summary>
    /// 工程综合终算
    /// </summary>
    [Serializable()]
    public class Data_Zhys : IDisposable
    {
        /// <summary>
        /// 分部分项
        /// </summary>
        [NonSerialized]
        public ObservableCollection<ZaoJia_GC_Zhys> gDicFbfx;
        /// <summary>
        /// 安装费用
        /// </summary>
        public ObservableCollection<ZaoJia_GC_LnAzfy> gLnAzfy;
        /// <summary>
        /// 安装费用对应的值
        /// </summary>
        public List<ZaoJia_GC_LnAzfyValue> gLnAzfyValue;
        /// <summary>
        /// 总价措施项目
        /// </summary>
        public ObservableCollection<ZaoJia_GC_Zhys> gDicZjCsxm;

        /// <summary>
        /// 单价措施项目
        /// </summary>
        public ObservableCollection<ZaoJia_GC_Zhys> gDicDjCsxm;

        /// <summary>
        /// 工程栏目关系对照表
        /// </summary>
        public ObservableCollection<ZaoJia_GC_McTable> gDicMcTable;
        /// <summary>
        /// 工程栏目关系对照表
        /// </summary>
        public ObservableCollection<ZaoJia_GC_Gcdlf> gDicGcDlf;
        /// <summary>
        /// 换算记录
        /// </summary>
        public ObservableCollection<ZaoJia_GC_HuanSuan> gDicHuanSuan;

        #region (未使用的)二进制序列化字段

        /// <summary>
        /// 定额直接费调整
        /// </summary>
        [NonSerialized]
        public List<ZaoJia_GC_Dezc> gDicDezc;

        /// <summary>
        /// 清单调整
        /// </summary>
        public List<ZaoJia_GC_Qdtz> gDicQdtz;

        /// <summary>
        /// 工程量清单工作内容
        /// </summary>
        public List<ZaoJia_GC_QdGznr> gDicQdGznr;

        /// <summary>
        /// 模板钢架换算
        /// </summary>
        public List<ZaoJia_GC_Mbgj> gDicMbGj;

        /// <summary>
        /// 清单人材机组价
        /// </summary>
        public List<ZaoJia_GC_QdRcj> gDicQdRcj;

        /// <summary>
        /// 工程量计算式
        /// </summary>
        public List<ZaoJia_GC_Gcljss> gDicGcljss;

        /// <summary>
        /// 模板钢架换算数量
        /// </summary>
        public List<ZaoJia_GC_MbgjSl> gDicMbGjExt;

        /// <summary>
        /// 删除后作撤销使用
        /// </summary>
        [NonSerialized]
        public List<ZaoJia_GC_Zhys> gDicDelHuiFu;

        #endregion

        /// <summary>
        /// gDicFbfx, gDicZjCsxm and gDicDjCsxm hold RangeObservableCollection instances behind the
        /// declared ObservableCollection type.
        /// </summary>
        public Data_Zhys()
        {
            gDicFbfx = new RangeObservableCollection<ZaoJia_GC_Zhys>();
            gDicZjCsxm = new RangeObservableCollection<ZaoJia_GC_Zhys>();
            gDicDjCsxm = new RangeObservableCollection<ZaoJia_GC_Zhys>();

            // gDicDezc, gDicDelHuiFu and gDicFbfx are [NonSerialized]. The formatter does not run
            // this constructor, so after a round trip those three come back null even though they
            // are set here. The other lists are restored from the stream.
            gDicDezc = new List<ZaoJia_GC_Dezc>();
            gDicQdtz = new List<ZaoJia_GC_Qdtz>();
            gDicQdGznr = new List<ZaoJia_GC_QdGznr>();
            gDicMbGj = new List<ZaoJia_GC_Mbgj>();
            gDicQdRcj = new List<ZaoJia_GC_QdRcj>();
            gDicGcljss = new List<ZaoJia_GC_Gcljss>();
            gDicMbGjExt = new List<ZaoJia_GC_MbgjSl>();

            gDicMcTable = new ObservableCollection<ZaoJia_GC_McTable>();
            gDicGcDlf = new ObservableCollection<ZaoJia_GC_Gcdlf>();
            gDicHuanSuan = new ObservableCollection<ZaoJia_GC_HuanSuan>();

            gDicDelHuiFu = new List<ZaoJia_GC_Zhys>();
        }

        #region 反序列化

        private Data_Zhys(SerializationInfo info, StreamingContext stream)
        {
        }
        #endregion
        /// <summary>
        /// 释放资源
        /// </summary>
        public void Dispose()
        {
            // Dispose only sets references to null. The elements are left untouched, and the
            // nulled collections are not recreated, so the instance is unusable afterwards.
            gDicFbfx = null;
            gDicZjCsxm = null;
            gDicDjCsxm = null;

            gDicDezc = null;
            gDicQdtz = null;
            gDicQdGznr = null;
            gDicMbGj = null;
            gDicQdRcj = null;
            gDicGcljss = null;
            gDicMbGjExt = null;
        }

        #region 序列化


        public void GetObjectData(SerializationInfo info, StreamingContext stream)
        {

        }

        #endregion
    }

}
