/*
 * Two members numbered 0 and 1; default(EnumTzfs) is 造价信息差额调整法.
 */
namespace BeldeDor.WPF.ZaoJia.Models
{
    public enum EnumTzfs
    {
        造价信息差额调整法 = 0,
        价格指数差额调整法 = 1
    }
}
