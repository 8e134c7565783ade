namespace BeldeDor.WPF.Estimation.Models.DbDatas
{
    public interface IFactory
    {
        /// <summary>
        /// Each implementation decides which IDekData instance is returned.
        /// </summary>
        IDekData CreatDbEntity();
    }
}
