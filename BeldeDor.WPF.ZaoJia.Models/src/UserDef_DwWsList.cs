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
    public class UserDef_DwWsList : ModelBase
    {
        private string _Name;
        private int _ws;

        public string Name
        {
            get { return _Name; }
            set
            {
                _Name = value;
                OnPropertyChanged("Mc");
            }
        }

        public int WallSpacingLevel
        {
            get { return _ws; }
            set
            {
                // Values outside 0 to 8 are dropped silently, with no store, no notification and
                // no exception.
                if (value >= 0 && value <= 8)
                {
                    _ws = value;
                    OnPropertyChanged("WallSpacingLevel");
                }
            }
        }
    }
}
