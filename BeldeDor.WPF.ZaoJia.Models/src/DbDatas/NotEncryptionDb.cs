/*
 * Factory used by DbEntrance; each call returns a new NotEnDbData.
 */
namespace BeldeDor.WPF.ZaoJia.Models.DbDatas
{
    public class NotEncryptionDb : IFactory
    {
        public IDekData CreatDbEntity()
        {
            return new NotEnDbData();
        }
    }
}
