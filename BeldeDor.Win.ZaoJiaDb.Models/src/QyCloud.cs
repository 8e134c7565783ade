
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
    /// The enterprise-cloud login of the program: the account that is signed in and whether it signs in without
    /// a dongle. Nothing signs in here (the cloud service is not part of this program), so the account stays
    /// empty and IsNoLockLogin false, and the dongle check decides.
    /// </summary>
    public class QyCloud
    {
        public string Account { get; set; }
        public bool IsNoLockLogin { get; set; }
    }
}
