/*
 * Twelve members numbered 0 to 11. default(EnumJglx) is 砖混结构, so an unset field reads as that
 * type.
 */
namespace BeldeDor.WPF.ZaoJia.Models
{
    /// <summary>
    /// 结构类型
    /// </summary>
    public enum EnumJglx
    {
        砖混结构 = 0,
        框架结构 = 1,
        排架结构 = 2,
        构筑物工程 = 3,
        零星工程 = 4,
        框架剪力墙 = 5,
        筒体机构 = 6,
        桁架结构 = 7,
        网架结构 = 8,
        拱式结构 = 9,
        悬索结构 = 10,
        薄壁空间结构 = 11
    }
}
