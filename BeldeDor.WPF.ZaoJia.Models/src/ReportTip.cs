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
    public partial class ReportTip : ModelBase
    {
        private bool _IsSet;

        private string name;
        public string Key { get; set; }

        /// <summary>
        /// Key and Default raise no change notification, and only IsSet and Name update bindings.
        /// </summary>
        public bool Default { get; set; }

        public bool IsSet
        {
            get { return _IsSet; }
            set { _IsSet = value; OnPropertyChanged("IsSet"); }
        }

        public string Name { get { return name; } set { name = value; OnPropertyChanged("Mc"); } }
    }
}
