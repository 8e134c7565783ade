/*
 * One factory method, CreatDbEntity, gives callers an IDekData implementation.
 */
namespace BeldeDor.WPF.ZaoJia.Models.DbDatas
{
    public interface IFactory
    {
        IDekData CreatDbEntity();
    }
}
