using System.Collections.ObjectModel;
#if WPF
using BeldeDor.WPF.ZaoJia.Common;
#else
using BeldeDor.Win.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Common;
#endif

namespace BeldeDor.WPF.ZaoJia.Models {
    /// <summary>
    /// Holds application-wide state: the recycle bin, the common sub-category count and the program
    /// and database version numbers.
    /// </summary>
    public class ApplicationVar
    {
        /// <summary>
        /// 建设单位工程常用中类数量
        /// </summary>
        public int DwgcCount;
        /// <summary>
        /// 回收站
        /// </summary>
        public ObservableCollection<gHsz> RecycleBin = new ObservableCollection<gHsz>();

        /// <summary>
        /// 版本号
        /// </summary>
        public int Version
        {
            get
            {
                // Fixed at build time; changing it changes what every caller sees as the program
                // version.
                return 852;
            }
        }

        /// <summary>
        /// 建设单位工程常用中类数据库版本号
        /// </summary>
        public int DwgcDataVersion
        {
            // Kept separate from Version so the data version can move on its own.
            get { return 829; }
        }

        public bool IsInputTsfh = false;
    }
}
