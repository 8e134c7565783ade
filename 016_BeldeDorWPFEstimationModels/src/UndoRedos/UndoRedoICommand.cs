using System;

namespace BeldeDor.WPF.Estimation.Models.UndoRedos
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
