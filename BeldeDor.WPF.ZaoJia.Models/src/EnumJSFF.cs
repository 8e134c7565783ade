#if ZAOJIADB
namespace BeldeDor.Win.ZaoJiaDb.Models
#elif ZAOJIA
namespace BeldeDor.Win.ZaoJia.Models
#elif ZAOJIASJ
namespace BeldeDor.Win.ZaoJiaSJ.Models
#else
namespace BeldeDor.WPF.ZaoJia.Models
#endif
{
    /// <summary>
    /// Only the values 1 and 2 are defined, so 0 matches no tax method.
    /// </summary>
    public enum EnumJSFF
    {
        增值税一般计税 = 1,
        增值税简易计税 = 2,
        // The names the callers use besides: the same value where the meaning is the same, else a value of its own.
        BIAOZHUN = 3,
        HFJS = 4,
        HeJiaJiSu = 5,
        JSFFSHUIFU = 6,
        JSFF_JZGCZJFFJS = 7,
        JSFF_ZB = 8,
        JSZHCBFSJ = 9,
        QingDan = 10,
        Qdjj = 11,
        ZhdCompile = 12,
        bhs = 13,
        fbjx = 14,
        人工费 = 15,
        反算 = 16,
        取费模式01 = 17,
        定额模式 = 18,
        定额计价 = 19,
        定额清单计价 = 20,
        全费用综合单价计价 = 21,
        投标费用 = 22,
        整单核算 = 23,
        正算 = 24,
        清单模式 = 25,
        清单计价 = 26,
        一般计税 = 增值税一般计税,
        一般计税法 = 增值税一般计税,
        Ybjs = 增值税一般计税,
        简易计税 = 增值税简易计税,
        简易计税法 = 增值税简易计税,
        简易计税方法 = 增值税简易计税,
        简易方法 = 增值税简易计税,
        建筑业简易 = 增值税简易计税,
        Jyjs = 增值税简易计税,
        Jyjsf = 增值税简易计税,
    }
}
