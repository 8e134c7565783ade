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
        Children=2
    }
}
