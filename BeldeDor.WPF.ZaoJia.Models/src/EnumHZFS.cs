/*
 * Three members numbered 1 to 3, so default 0 matches none of them.
 */
namespace BeldeDor.WPF.ZaoJia.Models
{
    public enum EnumHZFS
    {
        各汇总工程相加 = 1,
        以汇总后建安费为基数 = 2,
        以汇总后定额建安费为基数 = 3
    }
}
