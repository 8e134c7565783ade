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
    /// 应用程序变量
    /// </summary>
    public class ApplicationVar
    {
        public int DwgcCount;

        /// <summary>
        /// 回收站
        /// </summary>
        public ObservableCollection<gHsz> RecycleBin;

        /// <summary>
        /// 版本
        /// </summary>
        public int Version
        {
            // Fixed at 904. Data_Gchz writes this value under the "版本" entry when it serializes.
            get { return 904; }
        }

        /// <summary>
        /// 单位工程数据版本
        /// </summary>
        public int DwgcDataVersion
        {
            get { return 904; }
        }

        public bool IsInputTsfh = false;

        public ApplicationVar()
        {
            // Created here, so RecycleBin is not null right after construction.
            RecycleBin = new ObservableCollection<gHsz>();
        }
    }
}
