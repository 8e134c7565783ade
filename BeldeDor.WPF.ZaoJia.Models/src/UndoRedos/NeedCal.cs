#if ZAOJIADB
namespace BeldeDor.Win.ZaoJiaDb.Models.UndoRedos
#elif ZAOJIA
namespace BeldeDor.Win.ZaoJia.Models.UndoRedos
#elif ZAOJIASJ
namespace BeldeDor.Win.ZaoJiaSJ.Models.UndoRedos
#else
namespace BeldeDor.WPF.ZaoJia.Models.UndoRedos
#endif
{
    public enum NeedCal
    {
       /// <summary>
       /// None is -1, so default(NeedCal), which is 0, is ParentAndChild, not None.
       /// </summary>
       None=-1,
        /// <summary>
        /// 都计算
        /// </summary>
        ParentAndChild=0,
        /// <summary>
        /// 计算父亲
        /// </summary>
        Parent=1,
        /// <summary>
        /// 计算儿子
        /// </summary>
        Children=2,
        // The names the callers use besides: the same value where the meaning is the same, else a value of its own.
        Yes = 3,
        Auto = 4,
        CalFbfx = 5,
        Calculate = 6,
        Cl = 7,
        Default = 8,
        Doing = 9,
        G = 10,
        Gc = 11,
        HanZiAndAll = 12,
        L1 = 13,
        Need = 14,
        NeedCal = 15,
        NeedToCalculate = 16,
        NotCalJsgs = 17,
        StartCalGclCost = 18,
        This = 19,
        True = 20,
        TrueNone = 21,
        Undefined = 22,
        bcal = 23,
        cal = 24,
        cycailiao = 25,
        ibaocun = 26,
        mcal = 27,
        zc = 28,
        删除修改工料机 = 29,
        只需要计算费用 = 30,
        批量计算Ding = 31,
        自动 = 32,
        需要计算 = 33,
        No = None,
        NoNeed = None,
        NONEED = None,
        NotNeedCal = None,
        不需要计算 = None,
        不重算 = None,
        False = None,
        All = ParentAndChild,
        AllCal = ParentAndChild,
        quanbu = ParentAndChild,
        Both = ParentAndChild,
        YES = Yes,
    }
}
