/*
 * Five values from 招标 = 0 to 审核 = 4. In EnumCZZT, 招标 is 1.
 */
namespace BeldeDor.WPF.ZaoJia.Models
{
  public  enum EnumCzzt
    {
        招标=0,
        投标 = 1,
        招标控制 = 2,
        结算 = 3,
        审核 = 4,
       

    }
}
