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
    /// 单位调整列表
    /// </summary>
    public partial class UserDef_DwWsList : ModelBase
    {
        private string _Name;
        private int _ws;
        /// <summary>
        ///  单位
        /// </summary>
        public string Name
        {
            get { return _Name; }
            set
            {
                _Name = value;
                OnPropertyChanged("Name");
            }
        }

        /// <summary>
        /// 位数
        /// </summary>
        public int ws
        {
            get { return _ws; }
            set
            {
                // A value outside 0 to 8 is dropped silently, with no notification and no
                // exception. For example, 9 leaves the previous count in place.
                if ((value >= 0) && value <= 8)
                {
                    _ws = value;
                    OnPropertyChanged("ws");
                }
            }
        }
    }
}
