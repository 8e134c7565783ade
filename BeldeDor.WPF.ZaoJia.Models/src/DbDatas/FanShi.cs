/*
 * Two members, ByID = 0 and ByBh = 1; default(FanShi) is ByID.
 */
namespace BeldeDor.WPF.ZaoJia.Models.DbDatas
{
    public enum FanShi
    {
        ByID=0,
        ByBh=1,

    }
}
