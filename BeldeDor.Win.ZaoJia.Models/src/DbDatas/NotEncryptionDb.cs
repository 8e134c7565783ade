#if ZAOJIADB
namespace BeldeDor.Win.ZaoJiaDb.Models.DbDatas
#elif ZAOJIA
namespace BeldeDor.Win.ZaoJia.Models.DbDatas
#elif ZAOJIASJ
namespace BeldeDor.Win.ZaoJiaSJ.Models.DbDatas
#else
namespace BeldeDor.WPF.ZaoJia.Models.DbDatas
#endif
{
    /// <summary>
    /// Factory that supplies the unencrypted database implementation.
    /// </summary>
    public class NotEncryptionDb : IFactory
    {
        public IDekData CreatDbEntity()
        {
            return new NotEnDbData();
        }
    }
}
