using BeldeDor.Common.Entity;

namespace BeldeDor.WPF.Estimation.Models.UndoRedos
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
