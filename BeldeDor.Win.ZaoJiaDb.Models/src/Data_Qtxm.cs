using System;
using System.Collections.ObjectModel;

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
    /// 其他项目数据源
    /// </summary>
    [Serializable()]
    public class Data_Qtxm : IDisposable
    {
        /// <summary>
        /// 其他项目
        /// </summary>
        public ObservableCollection<ZaoJia_GC_Qtxm> gDicQtxm;
        /// <summary>
        /// 暂列金额
        /// </summary>
        public ObservableCollection<ZaoJia_GC_Zlje> gDicZlje;
        /// <summary>
        /// 专业工程暂估价
        /// </summary>
        public ObservableCollection<ZaoJia_GC_Zygczg> gDicZygczg;
        /// <summary>
        /// 特殊项目暂估价
        /// </summary>
        public ObservableCollection<ZaoJia_GC_Tsxmzg> gDicTsxmzg;
        /// <summary>
        /// 计日工
        /// </summary>
        public ObservableCollection<ZaoJia_GC_Jrg> gDicJrg;

        /// <summary>
        /// 计日工费率
        /// </summary>
        public ObservableCollection<ZaoJia_GC_JrgFl> gDicJrgFl;
        /// <summary>
        /// 总承包服务费
        /// </summary>
        public ObservableCollection<ZaoJia_GC_Zcbfwf> gDicZcbfwf;
        /// <summary>
        /// 索赔与现场签证
        /// </summary>
        public ObservableCollection<ZaoJia_GC_Spxcqz> gDicSpxcqz;

        /// <summary>
        /// Every table is created here, so callers can add rows straight after construction without
        /// checking for null.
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
        /// <summary>
        /// 释放资源
        /// </summary>
        public void Dispose()
        {
            // Dispose only clears references. No row object is disposed. The cleared collections
            // are not recreated, so the instance is not meant to be used again after this call.
            gDicQtxm = null;
            gDicZlje = null;
            gDicZygczg = null;
            gDicTsxmzg = null;
            gDicJrg = null;
            gDicZcbfwf = null;
            gDicSpxcqz = null;
        }
    }
}
