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
   /// No explicit numbers are given, so None is 0 and reordering the members changes their values.
   /// </summary>
   public enum HuanSuan
    {
        /// <summary>
        /// 换算是空
        /// </summary>
        None,
        /// <summary>
        /// 换算人材机
        /// </summary>
        Rcj,
        /// <summary>
        /// 换算并修改编制单元
        /// </summary>
        BzHs,
        /// <summary>
        /// 换算指定章
        /// </summary>
        HsZhys
    }
}
