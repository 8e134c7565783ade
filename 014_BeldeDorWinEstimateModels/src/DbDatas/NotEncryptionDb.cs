namespace BeldeDor.Win.Estimate.Models.DbDatas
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
