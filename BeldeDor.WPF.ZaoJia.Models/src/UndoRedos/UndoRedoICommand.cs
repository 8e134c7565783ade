using System;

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
    /// A command that can be undone. Because it extends IDisposable, its owner must dispose of it.
    /// </summary>
    public interface UndoRedoICommand:IDisposable
    {
        void Execute();
        int GetCount();
        void SaveNewState();
        void UnExecute();
    }
}
