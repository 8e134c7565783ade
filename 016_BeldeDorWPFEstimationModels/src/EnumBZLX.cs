namespace BeldeDor.WPF.ZaoJia.Models
{
    /// <summary>
    /// Numbering starts at 1, so default(EnumBZLX), which is 0, matches no named stage.
    /// </summary>
    public enum EnumBZLX
    {
        建议估算 = 1,
        可行估算 = 2,
        初步设计概算 = 3,
        修正概算 = 4,

        施工图预算 = 5,
        清单 = 6,
    }
}
