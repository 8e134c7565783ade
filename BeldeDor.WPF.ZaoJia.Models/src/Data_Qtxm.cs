using System;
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
    /// Other-item tables, such as provisional sums, day labour and service fees. Every collection
    /// is created empty in the constructor.
    /// </summary>
    [Serializable]
    public class Data_Qtxm : IDisposable
    {
        public ObservableCollection<ZaoJia_GC_Qtxm> gDicQtxm; //其他项目
        public ObservableCollection<ZaoJia_GC_Zlje> gDicZlje;//暂列金额
        public ObservableCollection<ZaoJia_GC_Zygczg> gDicZygczg;//专业工程暂估
        public ObservableCollection<ZaoJia_GC_Tsxmzg> gDicTsxmzg;//特殊项目暂估
        public ObservableCollection<ZaoJia_GC_Jrg> gDicJrg;//计日工
        public ObservableCollection<ZaoJia_GC_JrgFl> gDicJrgFl; //计日工 分类
        public ObservableCollection<ZaoJia_GC_Zcbfwf> gDicZcbfwf; //总承包服务费
        public ObservableCollection<ZaoJia_GC_Spxcqz> gDicSpxcqz;

        /// <summary>
        /// Every collection starts empty, so views can bind to them right away.
        /// </summary>
        public Data_Qtxm()
        {
            gDicQtxm = new ObservableCollection<ZaoJia_GC_Qtxm>();
            gDicZlje = new ObservableCollection<ZaoJia_GC_Zlje>();
            gDicZygczg = new ObservableCollection<ZaoJia_GC_Zygczg>();
            gDicTsxmzg = new ObservableCollection<ZaoJia_GC_Tsxmzg>();
            gDicJrg = new ObservableCollection<ZaoJia_GC_Jrg>();
            gDicZcbfwf = new ObservableCollection<ZaoJia_GC_Zcbfwf>();
            gDicSpxcqz = new ObservableCollection<ZaoJia_GC_Spxcqz>();
            gDicJrgFl = new ObservableCollection<ZaoJia_GC_JrgFl>();
        }
        #region IDisposable 成员

        /// <summary>
        /// Sets the fields to null, releasing the references; using the instance afterwards will
        /// hit nulls.
        /// </summary>
        public void Dispose()
        {
            gDicQtxm = null;
            gDicZlje = null;
            gDicZygczg = null;
            gDicTsxmzg = null;
            gDicJrg = null;
            gDicZcbfwf = null;
            gDicSpxcqz = null;
        }

        #endregion
    }
}
