/*
 * Four members numbered 0 to 3. default(Fylb) is 子目费用, not Null = 3.
 */
namespace BeldeDor.WPF.ZaoJia.Models
{
    public enum Fylb
    {
        子目费用 = 0,
        清单费用 = 1,
        措施费用 = 2,
        Null=3
    }
}
