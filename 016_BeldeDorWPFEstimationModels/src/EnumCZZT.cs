namespace BeldeDor.WPF.ZaoJia.Models
{
    /// <summary>
    /// Same member names as EnumCzzt but with different numbers, so casting an int between the two
    /// changes its meaning.
    /// </summary>
    public enum EnumCZZT
    {
        招标 = 1,
        投标 = 2,
        招标控制 = 3,
        概算 = 4,
        估算 = 5,
        预算 = 6,
    }
}
