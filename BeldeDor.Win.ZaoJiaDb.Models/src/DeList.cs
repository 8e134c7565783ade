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
    ///  当前定额特征（可能的数据）
    /// </summary>
    public partial class DeList : ModelBase
    {
        /// <summary>
        /// 定额库别名
        /// </summary>
        private string _Alias;
        /// <summary>
        /// 定额库别名
        /// </summary>
        public string Alias
        {
            get { return _Alias; }
            // Alias and Isxz notify on every assignment, even when the value is unchanged. The
            // auto-properties raise no notification at all.
            set
            {
                _Alias = value;
                OnPropertyChanged("Alias");
            }
        }

        /// <summary>
        /// 定额库文件路径
        /// </summary>
        public string DeFilePath { get; set; }

        /// <summary>
        /// 定额库ID
        /// </summary>
        public string DekId { get; set; }

        /// <summary>
        /// 定额库名称
        /// </summary>
        public string DekMc { get; set; }

        /// <summary>
        /// 是否已注册
        /// </summary>
        public bool IsRegistered { get; set; }

        /// <summary>
        /// 是否已删除
        /// </summary>
        public bool IsRemove { get; set; }

        /// <summary>
        /// 是否残值换入换出
        /// </summary>
        private bool _Isxz;

        /// <summary>
        /// 是否残值换入换出
        /// </summary>
        public bool Isxz
        {
            get { return _Isxz; }
            set
            {
                _Isxz = value;
                OnPropertyChanged("Isxz");
            }
        }

        /// <summary>
        /// 特征字
        /// </summary>
        public string Tzz { get; set; }

        /// <summary>
        /// 专业别件
        /// </summary>
        public string Zybj { get; set; }

        public DeList()
        {
            // Isxz defaults to true for every new instance. It is set through the field, so no
            // change notification is raised during construction.
            _Isxz = true;
        }
        // Fields of the rate-book list that the system upgrade steps read.
        public string DeDbName { get; set; }
        public string DeVersion { get; set; }
        public int type { get; set; }
        public int DeCreateType { get; set; }
        public bool DeOk { get; set; }
        public string DeMark { get; set; }
        public string DeExportType { get; set; }
        public string DeGroupKey { get; set; }
        public string DeKey { get; set; }
        public string DeType { get; set; }
    }
}
