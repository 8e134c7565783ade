using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;
using BeldeDor.WPF.ZaoJia.Common;

namespace BeldeDor.WPF.Estimation.Models
{
    /// <summary>
    /// Main budget data. NonSerialized members such as DivisionItems, QuotaItems and gDicDelHuiFu
    /// are not written out and must be rebuilt after loading.
    /// </summary>
    [Serializable]
    public class Data_Zhys : IDisposable
    {
        /// <summary>
        /// 分部分项
        /// </summary>
        [NonSerialized]
        public ObservableCollection<CostItem2> DivisionItems;
        /// <summary>
        /// 安装费用明细
        /// </summary>
        public ObservableCollection<ZaoJia_GC_LnAzfy> InstallFeeList;
        public List<ZaoJia_GC_LnAzfyValue> gLnAzfyValue;
        /// <summary>
        /// 增加遗漏项目
        /// </summary>
        public ObservableCollection<CostItem2> MainCostItems;
        /// <summary>
        /// 钉死不可增删 安全文明措施费 措施项目总和 
        /// </summary>
        public ObservableCollection<CostItem2> UnitCostItems;
        public ObservableCollection<CostItem2> UnitFeeItems;



        /// <summary>
        /// 台账表四号表 五号表
        /// </summary>
        public ObservableCollection<ZaoJia_GC_McTable> gDicMcTable;
        /// <summary>
        /// 工程代理费
        /// </summary>
        public ObservableCollection<ZaoJia_GC_Gcdlf> ProjectAgencyFeeList;
        /// <summary>
        /// 定额子册
        /// </summary>
        [NonSerialized]
        public List<ResourceItem> QuotaItems;

        /// <summary>
        /// 换算成另外定额子目
        /// </summary>
        public ObservableCollection<ZaoJia_GC_HuanSuan> gDicHuanSuan;
        /// <summary>
        /// 清单调整表
        /// </summary>
        public List<ZaoJia_GC_Qdtz> FeeItems;
        /// <summary>
        ///  清单相对应子目工作内容表
        /// </summary>
        public List<ZaoJia_GC_QdGznr> WorkContentItems;


        /// <summary>
        /// 成果综合单价表--公路 铁路 清单自带
        /// </summary>
        public List<ZaoJia_GC_Mbgj> TemplateItems;
        /// <summary>
        /// 清单人材机含量
        /// </summary>
        public List<BillResource> LaborItems;

        /// <summary>
        /// 工程量计算式
        /// </summary>
        public List<ProjectCalcDetail> ProjectCalcList;

        /// <summary>
        /// 临时用
        /// 单价成果号的工程量
        /// </summary>
        public List<ZaoJia_GC_MbgjSl> TemplateExtensionList;

        /// <summary>
        /// 纯石方片石添加所需填方、可利用等信息
        /// </summary>
        public List<QuotaMapping> ReplyTable;
        /// <summary>
        /// 删除恢复项目粘贴到回收站功能
        /// </summary>
        [NonSerialized]
        public List<CostItem2> gDicDelHuiFu;

        public ObservableCollection<CostItem2> SafetyItems;

        public ObservableCollection<ApportionmentSheet> DetailItems;
        /// <summary>
        /// The item lists are created as RangeObservableCollection but are exposed as
        /// ObservableCollection, so callers only see the base type.
        /// </summary>
        public Data_Zhys()
        {

            TemplateExtensionList = new List<ZaoJia_GC_MbgjSl>();
            DivisionItems = new RangeObservableCollection<CostItem2>();
            MainCostItems = new RangeObservableCollection<CostItem2>();
            UnitCostItems = new RangeObservableCollection<CostItem2>();
            UnitFeeItems = new ObservableCollection<CostItem2>();

            QuotaItems = new List<ResourceItem>();
            FeeItems = new List<ZaoJia_GC_Qdtz>();
            WorkContentItems = new List<ZaoJia_GC_QdGznr>();
            TemplateItems = new List<ZaoJia_GC_Mbgj>();
            LaborItems = new List<BillResource>();
            ProjectCalcList = new List<ProjectCalcDetail>();
            gDicHuanSuan = new ObservableCollection<ZaoJia_GC_HuanSuan>();
            TemplateExtensionList = new List<ZaoJia_GC_MbgjSl>();

            gDicMcTable = new ObservableCollection<ZaoJia_GC_McTable>();
            ReplyTable = new List<QuotaMapping>();
            gDicDelHuiFu = new List<CostItem2>();
            SafetyItems = new ObservableCollection<CostItem2>();
            DetailItems = new ObservableCollection<ApportionmentSheet>();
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
            DivisionItems = null;
            MainCostItems = null;
            UnitCostItems = null;
            UnitFeeItems = null;

            QuotaItems = null;
            FeeItems = null;
            WorkContentItems = null;
            TemplateItems = null;
            LaborItems = null;
            ProjectCalcList = null;
            gDicHuanSuan = null;
            TemplateExtensionList = null;
            DetailItems = null;
        }

        #endregion

        public void GetObjectData(SerializationInfo info, StreamingContext stream)
        {

        }
    }
}
