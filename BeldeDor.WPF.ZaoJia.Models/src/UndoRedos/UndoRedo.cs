using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
#if WPF
using BeldeDor.WPF.ZaoJia.Common;
#else
using BeldeDor.Win.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Common;
#endif
using System.Runtime.Serialization;
using System.Diagnostics;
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
    /// 可撤消的命令
    /// </summary>
    [Serializable]
    public class UndoRedo
    {
        public UnReStack<CmdNamaChange> _UndoStack ;
        public UnReStack<CmdNamaChange> _RedoStack ;
        public ZaoJia_Property CurrentGc;
        public static Functions m_fun;
        [NonSerialized]
        public Stopwatch stopwatch ;

        public UndoRedo(ZaoJia_Property cur)
        {
            _UndoStack = new UnReStack<CmdNamaChange>();
            _RedoStack = new UnReStack<CmdNamaChange>();
            stopwatch = new Stopwatch();
            CurrentGc = cur;
        }
        public void Clear()
        {
            _UndoStack.Clear();
            _RedoStack.Clear();
            FlushStatus();
        }
        private void FlushStatus()
        {
            if (GlobalZaoJia.gActiveXm != null)
            GlobalZaoJia.gActiveXm.OnActiveXm();
        }
        /// <summary>
        /// Returns null without pushing when the command holds no change. Pushing a new entry
        /// clears the redo stack.
        /// </summary>
        public CmdNamaChange  InsertInUnDoRedo(UndoRedoICommand cmd, string Title, string Description = "",HuanSuan hs=HuanSuan.None)
        {
            //一个改变都没有
            if (cmd.GetCount() == 0) return null;
            CmdNamaChange m = new CmdNamaChange(cmd, Title, Description);
            _UndoStack.Push(m);
            _RedoStack.Clear();
            FlushStatus();

            if (CurrentGc.OpHistory == null) CurrentGc.OpHistory = new List<string>();
            string add = "";
            if (cmd is UndoRedoData)
            {
                var ls = (cmd as UndoRedoData).GetTypeList(ObjType.Zhys);
                var cl = ls.FirstOrDefault();
                int ind = 0;
                if (cl != null)
                {
                    // IndexOf gives -1 when the first Zhys row is no longer in gDicFbfx.
                    ind = CurrentGc.dwgc_data.gZhys.gDicFbfx.IndexOf(cl.Proto as ZaoJia_GC_Zhys);
                    add = " fbfx行号：" + ind;
                }
                add = add+ " zhys编号：" + string.Join(",", ls.Select(s => (s.Proto as ZaoJia_GC_Zhys).Bh));
                add = add+ " rcj编号：" + string.Join(",", (cmd as UndoRedoData).GetTypeList(ObjType.Rcj).Select(s => (s.Proto as ZaoJia_GC_Dezc).Bh));


            }
            StringBuilder nopeg = new StringBuilder(m.dt.ToString()+" " + Title + add);
            // Removes one line before adding, so the log holds at most 1001 lines.
            if (CurrentGc.OpHistory.Count > 1000)
            {
                CurrentGc.OpHistory.RemoveAt(0);
            }
            CurrentGc.OpHistory.Add(nopeg.ToString());


            UndoRedoData uc = cmd as UndoRedoData;
            // A command of any other type has already been pushed and logged, yet the caller still
            // gets null.
            if (uc == null) return null;
            // BzHs builds follow-up records from both Rcj and Zhys records; other kinds use Rcj
            // records only. The results join the same group as Add records.
            if (hs != HuanSuan.None)
            {
                var ls = ZaoJia_GC_HuanSuan.GetHsList(hs == HuanSuan.BzHs ? uc.GetTypeList(ObjType.Rcj).Union(uc.GetTypeList(ObjType.Zhys)).ToList() : uc.GetTypeList(ObjType.Rcj), CurrentGc, m.change, m.dt, hs);
                uc.AddData(ls.ToArray(), Operate.Add, true);
            }
            // Pending records are used once: marked BzHs, added to this group, then cleared.
            if (hstempdata != null)
            {
                hstempdata.ForEach(s => s.HsLb = HuanSuan.BzHs);
                uc.AddData(hstempdata.ToArray(), Operate.Add, true);
                hstempdata = null;
            }
            return m;
        }

        #region IUndoRedo 成员


        /// <summary>
        /// stopwatch is not serialized, so it is rebuilt here.
        /// </summary>
        [OnDeserialized]
        void SetStack(StreamingContext sc)
        {
            if (_UndoStack == null) _UndoStack = new UnReStack<CmdNamaChange>();
            if (_RedoStack == null) _RedoStack = new UnReStack<CmdNamaChange>();
            stopwatch = new Stopwatch();
        }
        /// <summary>
        /// 撤消操作
        /// </summary>
        /// <param name="levels"></param>
        public void Undo(int levels)
        {stopwatch.Restart();
            // Stops early when the stack runs out. Only the entry popped at the last requested
            // level is flushed through Functions.DoFlush, so Functions must be assigned first.
            for (int i = 1; i <= levels; i++)
            {
                if (_UndoStack.Count == 0)
                {
                    break;
                }
                else
                {
                    CmdNamaChange TempCmd = _UndoStack.Pop();
                    TempCmd.ur.UnExecute();
                    _RedoStack.Push(TempCmd);
                    if (i == levels&&TempCmd.ur is UndoRedoData)
                    {
                        m_fun.DoFlush((TempCmd.ur as UndoRedoData).m_First, false);
                    }
                    
                }
            }
            FlushStatus();
            stopwatch.Stop();
        }
        /// <summary>
        /// 重做操作
        /// </summary>
        /// <param name="levels"></param>
        public void Redo(int levels)
        {
            stopwatch.Restart();
            // Works like Undo in the other direction: entries move back onto the undo stack.
            for (int i = 1; i <= levels; i++)
            {
                if (_RedoStack.Count == 0)
                {
                    break;
                }
                else
                {
                    CmdNamaChange TempCmd = _RedoStack.Pop();
                    TempCmd.ur.Execute();
                    _UndoStack.Push(TempCmd);
                    if (i == levels && TempCmd.ur is UndoRedoData )
                    {
                        m_fun.DoFlush((TempCmd.ur as UndoRedoData).m_First, false);
                    }

                }
            }
            FlushStatus();
            stopwatch.Stop();
        }

        public List<ZaoJia_GC_HuanSuan> hstempdata;
        #endregion
    }
}
