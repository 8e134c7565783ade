using System;
using System.Collections.ObjectModel;
using BeldeDor.WPF.ZaoJia.Common;

namespace BeldeDor.WPF.Estimation.Models
{
    /// <summary>
    /// Other-item tables, such as provisional sums, day labour and service fees. Every collection
    /// is created empty in the constructor.
    /// </summary>
    [Serializable]
    public class Data_Qtxm : IDisposable
    {
        public ObservableCollection<ZaoJia_GC_Qtxm> OtherItemList; //其他项目
        public ObservableCollection<ZaoJia_GC_Zlje> QualityAmountList;//暂列金额
        public ObservableCollection<ZaoJia_GC_Zygczg> MainProjectList;//专业工程暂估
        public ObservableCollection<ZaoJia_GC_Tsxmzg> SpecialItemList;//特殊项目暂估
        public ObservableCollection<ZaoJia_GC_Jrg> DayLaborList;//计日工
        public ObservableCollection<ZaoJia_GC_JrgFl> DayLaborRateList; //计日工 分类
        public ObservableCollection<ZaoJia_GC_Zcbfwf> ServiceFeeList; //总承包服务费
        public ObservableCollection<ZaoJia_GC_Spxcqz> ProductionWeightList;

        /// <summary>
        /// Every collection starts empty, so views can bind to them right away.
        /// </summary>
        public Data_Qtxm()
        {
            OtherItemList = new ObservableCollection<ZaoJia_GC_Qtxm>();
            QualityAmountList = new ObservableCollection<ZaoJia_GC_Zlje>();
            MainProjectList = new ObservableCollection<ZaoJia_GC_Zygczg>();
            SpecialItemList = new ObservableCollection<ZaoJia_GC_Tsxmzg>();
            DayLaborList = new ObservableCollection<ZaoJia_GC_Jrg>();
            ServiceFeeList = new ObservableCollection<ZaoJia_GC_Zcbfwf>();
            ProductionWeightList = new ObservableCollection<ZaoJia_GC_Spxcqz>();
            DayLaborRateList = new ObservableCollection<ZaoJia_GC_JrgFl>();
        }
        #region IDisposable 成员

        /// <summary>
        /// Sets the fields to null, releasing the references; using the instance afterwards will
        /// hit nulls.
        /// </summary>
        public void Dispose()
        {
            OtherItemList = null;
            QualityAmountList = null;
            MainProjectList = null;
            SpecialItemList = null;
            DayLaborList = null;
            ServiceFeeList = null;
            ProductionWeightList = null;
        }

        #endregion
    }
}
