using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using BeldeDor.WPF.ZaoJia.Common;

namespace BeldeDor.WPF.Estimation.Models
{
    /// <summary>
    /// 工程汇总
    /// </summary>
    [Serializable]
    public class Data_Gchz : ModelBase, IDisposable
    {
        /// <summary>
        /// Fields are public and assigned in the constructor, so consumers can rely on them being
        /// non-null until Dispose runs.
        /// </summary>
        public ObservableCollection<ZaoJia_GC_Zgjclb> SupplyItemList;//主材数据库列表
        public ObservableCollection<ProjectCostRow> TestItemList; //测定统计表数组
        public ObservableCollection<ZaoJia_GC_Jgclb> ProcessedMaterialList;//甲供设备数据库列表
        public ObservableCollection<MaterialEntry> ProcessedPartList;//甲配设备数据库列表
        public ObservableCollection<MaterialPriceRecord> ProcessMachineryList;//甲供机械费
        public ObservableCollection<TenderMaterialItem> PreparationList; //招标税额、外购税期

        public ObservableCollection<ZaoJia_GC_Zstzb> ConstructionTableList; // 增税测定统计
        public Dictionary<String, ZaoJia_GC_Qfblb> RatioMap; //取费级数费率
        public ObservableCollection<ZaoJia_GC_Dwhz> UnitSummaryList; //单位工程汇总表
        /// <summary>
        /// 人材机汇总
        /// </summary>
        public List<ZaoJia_GC_RcjHz> LaborSummaryList;
        /// <summary>
        /// NonSerialized subtotal collections are not written out. After binary deserialization
        /// they are null, because the constructor does not run, and must be rebuilt from
        /// LaborSummaryList or recalculated.
        /// </summary>
        [NonSerialized]
        public ObservableCollection<ZaoJia_GC_RcjHz> LaborSubtotals; //人工费汇总
        [NonSerialized]
        public ObservableCollection<ZaoJia_GC_RcjHz> MaterialSubtotals; //材料费汇总
        [NonSerialized]
        public ObservableCollection<ZaoJia_GC_RcjHz> SplitSubtotals; //辅材费汇总
        [NonSerialized]
        public ObservableCollection<ZaoJia_GC_RcjHz> MainMaterialSubtotals; //主材费汇总
        [NonSerialized]
        public ObservableCollection<ZaoJia_GC_RcjHz> EquipmentSubtotals; //设备费汇总
        [NonSerialized]
        public ObservableCollection<ZaoJia_GC_RcjHz> MainMaterialItemSubtotals; //主材设备费汇总
        [NonSerialized]
        public ObservableCollection<ZaoJia_GC_RcjHz> ProvisionalSubtotals; //暂估费汇总
        [NonSerialized]
        public ObservableCollection<ZaoJia_GC_RcjHz> ProcessingSubtotals; //甲供主材费汇总
        [NonSerialized]
        public ObservableCollection<ZaoJia_GC_RcjHz> ProcessedPartSubtotals; //甲配主材费汇总
        [NonSerialized]
        public ObservableCollection<ZaoJia_GC_RcjHz> TestSubtotals; //测部费汇总
        [NonSerialized]
        public ObservableCollection<ZaoJia_GC_RcjHz> RentalSubtotals; //专业措施费用汇总
        /// <summary>
        /// The two machinery subtotals differ: this one holds the untaxed portion, while
        /// MachineryFeeSubtotals holds amounts before the tax-inclusive factor is applied.
        /// </summary>
        [NonSerialized]
        public ObservableCollection<ZaoJia_GC_RcjHz> MachinerySubtotals; //机械费汇总 未含税类型部分结果
        [NonSerialized]
        public ObservableCollection<ZaoJia_GC_RcjHz> MachineryFeeSubtotals; //机械费汇总 未乘以含税系数结果(含税类型金额)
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
        public ObservableCollection<CostItem> MaterialOrderList;
        public ObservableCollection<CostInputData> MachineOrderList;

        /// <summary>
        /// Creates every collection empty so bindings and loops never see null on a new instance.
        /// </summary>
        public Data_Gchz()
        {
            SupplyItemList = new ObservableCollection<ZaoJia_GC_Zgjclb>();
            TestItemList = new ObservableCollection<ProjectCostRow>();

            ProcessedMaterialList = new ObservableCollection<ZaoJia_GC_Jgclb>();
            ProcessedPartList = new ObservableCollection<MaterialEntry>();
            RatioMap = new Dictionary<string, ZaoJia_GC_Qfblb>();
            UnitSummaryList = new ObservableCollection<ZaoJia_GC_Dwhz>();
            LaborSummaryList = new List<ZaoJia_GC_RcjHz>();
            TestItemList = new ObservableCollection<ProjectCostRow>();
            ConstructionTableList = new ObservableCollection<ZaoJia_GC_Zstzb>();

            LaborSubtotals = new ObservableCollection<ZaoJia_GC_RcjHz>();
            MaterialSubtotals = new ObservableCollection<ZaoJia_GC_RcjHz>();
            SplitSubtotals = new ObservableCollection<ZaoJia_GC_RcjHz>();
            MainMaterialSubtotals = new ObservableCollection<ZaoJia_GC_RcjHz>();
            EquipmentSubtotals = new ObservableCollection<ZaoJia_GC_RcjHz>();
            MainMaterialItemSubtotals = new ObservableCollection<ZaoJia_GC_RcjHz>();
            ProvisionalSubtotals = new ObservableCollection<ZaoJia_GC_RcjHz>();
            ProcessingSubtotals = new ObservableCollection<ZaoJia_GC_RcjHz>();
            ProcessedPartSubtotals = new ObservableCollection<ZaoJia_GC_RcjHz>();
            TestSubtotals = new ObservableCollection<ZaoJia_GC_RcjHz>();
            RentalSubtotals = new ObservableCollection<ZaoJia_GC_RcjHz>();
            MachinerySubtotals = new ObservableCollection<ZaoJia_GC_RcjHz>();
            MachineryFeeSubtotals = new ObservableCollection<ZaoJia_GC_RcjHz>();
            ProcessMachineryList = new ObservableCollection<MaterialPriceRecord>();
            PreparationList = new ObservableCollection<TenderMaterialItem>();
            MaterialOrderList = new ObservableCollection<CostItem>();
            MachineOrderList = new ObservableCollection<CostInputData>();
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
            ProcessedMaterialList = null;
            TestItemList = null;
            SupplyItemList = null;
            RatioMap = null;
            UnitSummaryList = null;
            LaborSummaryList = null;
            TestItemList = null;
            ConstructionTableList = null;
            LaborSubtotals = null;
            MaterialSubtotals = null;
            SplitSubtotals = null;
            MainMaterialSubtotals = null;
            EquipmentSubtotals = null;
            MainMaterialItemSubtotals = null;
            ProvisionalSubtotals = null;
            ProcessingSubtotals = null;
            ProcessedPartSubtotals = null;
            TestSubtotals = null;
            RentalSubtotals = null;
            MachinerySubtotals = null;
            MachineryFeeSubtotals = null;
            ProcessMachineryList = null;
            PreparationList = null;
            MaterialOrderList = null;
            MachineOrderList = null;
        }

        #endregion
    }
}
