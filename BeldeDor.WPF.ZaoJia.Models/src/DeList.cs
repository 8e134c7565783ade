#if WPF
using BeldeDor.WPF.ZaoJia.Common;
#else
using BeldeDor.Win.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Common;
#endif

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
    /// Quota file entry. Only IsSelected notifies bindings, and it starts as true, so new entries
    /// are selected by default.
    /// </summary>
    public class DeList : ModelBase
    {
        public string DeFilePath { get; set; }
        public string ItemId { get; set; }
        public string ItemName { get; set; }
        public bool IsRegistered { get; set; }
        public bool IsRemove { get; set; }

        private string _Alias;


        private bool _Isxz = true;

        public bool IsSelected
        {
            get { return _Isxz; }
            set { _Isxz = value; OnPropertyChanged("IsSelected"); }
        }

        public string Owner { get; set; }
        public string MainMarker { get; set; }
    }
}
