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
        // The names the callers use besides: the same value where the meaning is the same, else a value of its own.
        修缮费用 = 7,
        安装费用 = 8,
        开发估算 = 9,
        批复 = 10,
        拆除 = 11,
        拆除再安 = 12,
        新增 = 13,
        深度云定额 = 14,
        深度云计价 = 15,
        清单组价 = 16,
        类比 = 17,
        计价 = 18,
        费用 = 19,
        项目级 = 20,
    }
}
