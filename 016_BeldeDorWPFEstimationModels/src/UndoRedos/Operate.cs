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
    /// <summary>
    /// 操作类型
    /// </summary>
    public enum Operate
    {
        /// <summary>
        /// Del is -1, so default(Operate) is Add.
        /// </summary>
        Del = -1,
        Add = 0,
        Change = 1,
        ChangeAll = 2,
        Move = 3
    }
}
