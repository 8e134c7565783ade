using System;
using System.Collections.Generic;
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
    /// 结论查询数据源
    /// </summary>
    [Serializable()]
    public class Data_Jjcx : IDisposable
    {
        /// <summary>
        /// 结论查询标识
        /// </summary>
        public bool gBoolJjcxfl;
        /// <summary>
        /// 合并后的结论查询
        /// </summary>
        public ObservableCollection<ZaoJia_GC_JjcxList> gJjcxList;
        /// <summary>
        /// 结论查询
        /// </summary>
        public List<ZaoJia_GC_Jjcx> gJjcx;
        /// <summary>
        /// Both collections start empty, and gBoolJjcxfl stays false until it is set.
        /// </summary>
        public Data_Jjcx()
        {
            gJjcxList = new ObservableCollection<ZaoJia_GC_JjcxList>();
            gJjcx = new List<ZaoJia_GC_Jjcx>();
        }
        /// <summary>
        /// 释放资源
        /// </summary>
        public void Dispose()
        {
            // Only drops the references. Any later access to gJjcxList or gJjcx finds null.
            gJjcxList = null;
            gJjcx = null;
        }
    }
}
