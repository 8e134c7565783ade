/*
 * Pairs a unit name with a decimal-place count, and both setters raise change notifications.
 */
using System.Runtime.Serialization.Formatters.Binary;

namespace BeldeDor.Win.ZaoJia.Models
{
    public class UserDef_DwWsList : ModelBase
    {
        string _Name;
        int _ws;
        /// <summary>
        /// 单位名称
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
        /// 小数位数
        /// </summary>
        public int ws
        {
            get { return _ws; }
            set
            {
                // Values outside 0 to 8 are dropped silently, so setting 9 or -1 keeps the old
                // count and raises no event.
                if (value >= 0 && value <= 8)
                {
                    _ws = value;
                    OnPropertyChanged("WsLevel");
                }
            }
        }
    }
}
