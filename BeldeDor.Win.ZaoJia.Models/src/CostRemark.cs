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
    /// Setters store values unchanged. Every string stays null until set, and nothing here ties
    /// EntryId to a MessageDetail.
    /// </summary>
    public class CostRemark: ModelBase
    {
        private string _bzBh;
        private string _bzSm;
        private string _thMc;
        private string _dekID;

        public string RemarkCode
        {
            set { _bzBh = value; }
            get { return _bzBh; }
        }
        public string RemarkDescription
        {
            set { _bzSm = value; }
            get { return _bzSm; }
        }
        public string ItemName
        {
            set { _thMc = value; }
            get { return _thMc; }
        }
        public string EntryId
        {
            set { _dekID = value; }
            get { return _dekID; }
        }

        public CostRemark()
        {
        }
    }
}
