/*
 * Factory that DbEntrance loads by name, returning a new NotEnDbData.
 */
namespace BeldeDor.Win.ZaoJiaSJ.Models.DbDatas
{
    public class NotEncryptionDb:IFactory
	{
		public NotEncryptionDb()
		{
		}
		public IDekData CreatDbEntity()
		{
			return new NotEnDbData();
		}
	}
    
}
