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
    /// One trade-category entry, with its code under each standard edition; setters store any
    /// value, including null, unchecked.
    /// </summary>
    public class ZyList
    {
        private string _gB08;
        private string _gB13;
        private string _markup;
        private string _name;
        public string CodeGb08
        {
            get { return _gB08; }
            set { _gB08 = value; }
        }

        public string CodeGb13
        {
            get { return _gB13; }
            set { _gB13 = value; }
        }

        /// <summary>
        /// Stored as text, so nothing here checks that it parses as a number.
        /// </summary>
        public string Markup
        {
            get { return _markup; }
            set { _markup = value; }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
    }
}
