/*
 * Declares the undo/redo command and handler contracts, plus enums for the operation, the object
 * kind, the recalculation scope and the conversion.
 */
using System;

namespace BeldeDor.Win.ZaoJiaSJ.Models.UndoRedos
{
    public interface UndoRedoICommand : IDisposable
    {
        void Execute();
        int GetCount();
        void SaveNewState();
        void UnExecute();
    }

    public interface Functions
    {
        void DoFlush(UnReData obj, bool ba = true);
        bool DoReDo(UnReData data);
        bool DoUnDo(UnReData data);
    }

    /// <summary>
    /// None is -1 and ParentAndChild is 0, so default(NeedCal) is ParentAndChild, not None.
    /// </summary>
    public enum NeedCal
    {
        None = -1, ParentAndChild, Parent, Children
    }

    public enum HuanSuan
    {
        None = 0, Rcj, BzHs, HsZhys
    }

    public enum  Operate
    {
        Del = -1, Add = 0, Change = 1, ChangeAll = 2, Move = 3
    }

    /// <summary>
    /// Members after Error are numbered implicitly from 0, so RcjHz is 15 and Rcjhz is 22 even
    /// though the two names differ only in case.
    /// </summary>
    public enum ObjType
    {
        Error = -1, Zhys, Rcj, Qdtz, Gznr, Gcljss, JjcxList, JjcxMx, Qtxm, Zlje, Zygczg, Jrg, JrgFl, Zcbfwf, Spxcqz, Tsxmzg, RcjHz, 
        Zgjclb, Cetz, Zstz, DwHz, Hsxx, Jgclb, Rcjhz, Rcj_Sl, Rcj_Fbfx_Sl, zm_fbfx_sl
    }
}
