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
        // The names the callers use besides: the same value where the meaning is the same, else a value of its own.
        BENDISHUJUBAO = 7,
        GJZBJX_Second = 8,
        云计价平台 = 9,
        云计价平台_北京 = 10,
        云计价平台_安徽 = 11,
        审核 = 12,
        工程量清单综合单价 = 13,
        投标 = 14,
        标准 = 15,
        标准定额 = 16,
        水电 = 17,
        深度云定额 = 18,
        混搭_标准定额_深度云计价 = 19,
        造价费用 = 20,
        预算 = 21,
        黑沐白龙标四定450 = 22,
    }
}
