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
    /// 安装定额-费用对应表
    /// </summary>
    public class FydyItem
    {
        /// <summary>
        /// Plain holder linking a quota number in a quota library to an installation fee id. It has
        /// no change notification, and FeeId reads 0 until set.
        /// </summary>
        string _Debh;
        string _DekID;
        int _FyID;

        /// <summary>
        /// 定额编号
        /// </summary>
        public string Debh
        {
            get { return _Debh; }
            set { _Debh = value; }
        }
        /// <summary>
        /// 定额库ID
        /// </summary>
        public string DeId
        {
            get { return _DekID; }
            set { _DekID = value; }
        }
        /// <summary>
        /// 安装费用ID
        /// </summary>
        public int FeeId
        {
            get { return _FyID; }
            set { _FyID = value; }
        }
    }
}
