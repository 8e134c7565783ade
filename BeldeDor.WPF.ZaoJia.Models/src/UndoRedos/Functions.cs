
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
    public interface Functions
    {
        /// <summary>
        /// ba defaults to true when omitted.
        /// </summary>
        void DoFlush( UnReData obj,bool ba=true);
        bool DoUnDo(UnReData data);
        bool DoReDo(UnReData data);
    }
}
