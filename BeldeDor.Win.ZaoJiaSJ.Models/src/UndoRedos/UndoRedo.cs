/*
 * Keeps the undo and redo history of one project (ZaoJia_Property) as two stacks of CmdNamaChange
 * entries, each wrapping an UndoRedoICommand. A change is built as an UndoRedoData or
 * UndoRedoRcjHz, filled with UnReData entries through AddData, and handed to InsertInUnDoRedo,
 * which pushes it, empties the redo stack and appends a line to the project's OpHistory. Undo and
 * Redo move entries between the two stacks and call UnExecute or Execute; UndoRedoData replays its
 * entries through RunData so that keyed objects and the entries quoting their key run in
 * dependency order. The static Flusher refreshes the view after the last step, and FlushStatus
 * notifies the active project.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Diagnostics;

namespace BeldeDor.Win.ZaoJiaSJ.Models.UndoRedos
{
    /// <summary>
    /// Owns the two history stacks for the project passed to the constructor; it is serializable,
    /// so the stacks travel with the saved project while the timer is rebuilt after loading.
    /// </summary>
    [Serializable]
    public class UndoRedo
    {
        /// <summary>
        /// Commands that can be undone, most recent on top; Undo pops here and pushes onto
        /// _RedoStack.
        /// </summary>
        public UnReStack<CmdNamaChange> _UndoStack;
        /// <summary>
        /// Commands undone and not yet redone; any new InsertInUnDoRedo empties it, because a new
        /// change makes the undone branch unreachable.
        /// </summary>
        public UnReStack<CmdNamaChange> _RedoStack;
        /// <summary>
        /// The project whose OpHistory receives the log lines and whose gDicFbfx list gives the row
        /// index written into them.
        /// </summary>
        public ZaoJia_Property CurrentGc;
        /// <summary>
        /// Static, so one flusher serves every UndoRedo instance; it must be assigned before Undo,
        /// Redo or any UndoRedoRcjHz Execute or UnExecute runs, because all of them call it.
        /// </summary>
        public static Functions Flusher;
        /// <summary>
        /// Excluded from serialization, which is why SetStack creates a new Stopwatch after
        /// loading.
        /// </summary>
        [NonSerialized]
        public Stopwatch OpTimer;
        /// <summary>
        /// Pending conversion records; the next InsertInUnDoRedo tags them as BzHs, appends them to
        /// its command and sets this back to null, so each batch is consumed once.
        /// </summary>
        public List<ZaoJia_GC_HuanSuan> hstempdata;//记录多用

        public UndoRedo(ZaoJia_Property cur)
        {
            _UndoStack = new UnReStack<CmdNamaChange>();
            _RedoStack = new UnReStack<CmdNamaChange>();
            OpTimer = new Stopwatch();
            CurrentGc = cur;
        }
        /// <summary>
        /// 清除
        /// </summary>
        public void Clear()
        {
            // Both stacks are emptied together so no redo entry outlives the undo history it
            // followed.
            _UndoStack.Clear();
            _RedoStack.Clear();
            FlushStatus();
        }

        private void FlushStatus()
        {
            // Does nothing when no project is active.
            if (GlobalZaoJia.gActiveXm != null)
                GlobalZaoJia.gActiveXm.OnActiveXm();
        }
        /// <summary>
        /// 添加
        /// </summary>
        /// <param name="cmd"></param>
        /// <param name="name"></param>
        /// <param name="change"></param>
        public CmdNamaChange InsertInUnDoRedo(UndoRedoICommand cmd, string name, string change, HuanSuan hs = HuanSuan.None)
        {
            // An empty command is not recorded at all and the caller gets null; nothing is pushed
            // and the redo stack is kept.
            if (cmd.GetCount() == 0)
                return null;
            CmdNamaChange c = new CmdNamaChange(cmd, name, change);
            _UndoStack.Push(c);
            // Recording a new change discards every undone step, so Redo afterwards does nothing
            // until another Undo.
            _RedoStack.Clear();
            FlushStatus();//刷新状态

            // OpHistory is created lazily, for example when a project was loaded without it.
            if (CurrentGc.OpHistory == null)
                CurrentGc.OpHistory = new List<string>();

            string ext = "";
            // For UndoRedoData the log line gets extra detail: the row of the first Zhys entry in
            // gDicFbfx and the Bh values of all Zhys and Rcj entries; IndexOf gives -1 when that
            // object is not in the list.
            if (cmd is UndoRedoData)
            {
                List<UnReData> lz = (cmd as UndoRedoData).GetTypeList(ObjType.Zhys);
                UnReData first = lz.FirstOrDefault();
                int index = 0;
                if (first != null)
                {
                    index = CurrentGc.dwgc_data.gZhys.gDicFbfx.IndexOf(first.Proto as ZaoJia_GC_Zhys);
                    ext = " fbfx行号：" + index;
                }
                ext += " zhys编号：" + String.Join(",", lz.Select(s => (s.Proto as ZaoJia_GC_Zhys).Bh));
                ext += " rcj编号：" + String.Join(",", (cmd as UndoRedoData).GetTypeList(ObjType.Rcj).Select(s => (s.Proto as ZaoJia_GC_Dezc).Bh));
            }

            // The line is the command's timestamp, the given name and the extra detail, e.g.
            // "<time> delete fbfx行号：3 zhys编号：A1 rcj编号：".
            StringBuilder sb = new StringBuilder(c.dt.ToString() + " " + name + ext);
            // The oldest entry is dropped only once the list already holds more than 1000, so
            // after the add it levels off at 1001 entries.
            if (CurrentGc.OpHistory.Count > 1000)//存储撤消步骤最多1000个
                CurrentGc.OpHistory.RemoveAt(0);
            CurrentGc.OpHistory.Add(sb.ToString());



            // Commands other than UndoRedoData are already pushed and logged at this point but
            // return null, and they get no conversion data.
            UndoRedoData dd = cmd as UndoRedoData;
            if (dd == null)
                return null;

            if (hs != HuanSuan.None)
            {
                // With BzHs the conversion list is built from the Rcj and Zhys entries together;
                // with any other non-None value only from the Rcj entries. It reuses the command's
                // change text and timestamp.
                var x = ZaoJia_GC_HuanSuan.GetHsList(hs == HuanSuan.BzHs ? dd.GetTypeList(ObjType.Rcj).Union(dd.GetTypeList(ObjType.Zhys)).ToList() : dd.GetTypeList(ObjType.Rcj), CurrentGc, c.change, c.dt,hs);
                // The conversion records become Add entries of the same command, so one Undo also
                // reverts them.
                dd.AddData(x.ToArray(), Operate.Add, true);
            }

            //记录强制替换
            if (hstempdata != null)
            {
                //给回收之前的替换 赋值hslb
                hstempdata.ForEach(s => s.HsLb = HuanSuan.BzHs);

                dd.AddData(hstempdata.ToArray(), Operate.Add, true);//强制换算
                hstempdata = null;
            }
            return c;
        }

        /// <summary>
        /// 恢复
        /// </summary>
        /// <returns></returns>
        public void Redo(int levels)
        {
            // OpTimer measures only the most recent Undo or Redo call.
            OpTimer.Restart();
            // When levels exceeds the stack size the extra iterations do nothing; for example
            // levels 3 with 2 entries pops twice and the third pass finds the stack empty.
            for (int i = 1; i <= levels; i++)
            {
                if (_RedoStack.Count != 0)
                {
                    CmdNamaChange c = _RedoStack.Pop();
                    // Execute re-applies the change before the command moves back onto the undo
                    // stack.
                    c.ur.Execute();//恢复
                    _UndoStack.Push(c);
                    // The view is refreshed once, from the first entry of the last command
                    // handled, and only if the final iteration actually popped one; in the example
                    // above no DoFlush call is made.
                    if (i == levels && (c.ur as UndoRedoData) != null)
                        Flusher.DoFlush((c.ur as UndoRedoData).m_First, false);
                }
            }
            // Runs even when nothing was popped, including when levels is zero or less.
            FlushStatus();//刷新状态
            OpTimer.Stop();
        }

        [System.Runtime.Serialization.OnDeserialized]//反序列化后会确保SetStack执行，没有列执行则在这里看list是否为null，要序列化的list都要处理
        private void SetStack(System.Runtime.Serialization.StreamingContext sc)
        {
            // Covers data saved without one of the stacks, so later Push and Pop calls find a
            // stack.
            if (_UndoStack == null)
                _UndoStack = new UnReStack<CmdNamaChange>();
            if (_RedoStack == null)
                _RedoStack = new UnReStack<CmdNamaChange>();
            // The timer is NonSerialized, so without this line OpTimer is null after loading and
            // Undo or Redo would fail on Restart.
            OpTimer = new Stopwatch();
        }

        /// <summary>
        /// 撤消
        /// </summary>
        /// <returns></returns>
        public void Undo(int levels)
        {
            OpTimer.Restart();
            for (int i = 1; i <= levels; i++)
            {
                if (_UndoStack.Count != 0)
                {
                    CmdNamaChange c = _UndoStack.Pop();
                    // UnExecute reverts the change; the command then becomes the newest redo
                    // entry.
                    c.ur.UnExecute();
                    _RedoStack.Push(c);
                    if (i == levels && (c.ur as UndoRedoData) != null)
                        Flusher.DoFlush((c.ur as UndoRedoData).m_First, false);
                }
            }
            FlushStatus();//刷新状态
            OpTimer.Stop();
        }
    }

    /// <summary>
    /// Records the before and after state of a set of model objects as UnReData entries and replays
    /// them in either direction; entries are unique per pair of Proto and Op.
    /// </summary>
    [Serializable]
    public class UndoRedoData : IDisposable, UndoRedoICommand
    {
        //存储proto,类型，对象类型

        List<UnReData> m_DataList;
        /// <summary>
        /// The first entry ever added; it feeds the row index in the history log, the view refresh
        /// after Undo or Redo, and SetIndex.
        /// </summary>
        public UnReData m_First;//方便直接获取第一个操作

        /// <summary>
        /// The project handed to each UnReData made by AddData.
        /// </summary>
        ZaoJia_Property CurrentGc;

        public UndoRedoData()
        {
            m_DataList = new List<UnReData>();
            // The two constructors without a project read the active one from GlobalZaoJia, so an
            // active project with an active dwgc is required.
            CurrentGc = GlobalZaoJia.gActiveXm.gActiveDwgc;
        }

        public UndoRedoData(object obj, Operate op, bool isarray = false, NeedCal nc = NeedCal.None)
        {
            m_DataList = new List<UnReData>();
            CurrentGc = GlobalZaoJia.gActiveXm.gActiveDwgc;
            // AddData does the work, so duplicate checks and the extra Zhys and Gcljss entries
            // also apply to data given here.
            AddData(obj, op, isarray, nc);
        }

        //GC对应出方程header时不会设置默认工程的属性
        public UndoRedoData(object obj, Operate op, ZaoJia_Property _CurrentGc, bool isarray = false, NeedCal nc = NeedCal.None)
        {
            // Uses the given project instead of the active one, for code that works on a project
            // other than gActiveDwgc.
            m_DataList = new List<UnReData>();
            CurrentGc = _CurrentGc;
            AddData(obj, op, isarray, nc);
        }

        //json里的对象引用不会走其他成员的回调，例如zhys-hntcg，Gzry，不会走Hntcg_OnChange回调，因为不是通过属性设置的值，因为要通过哪个工程确定工长工种所以预先加载出来
        //从json里读出的数据拿来恢复撤消也会有问题，多GC调用底层数据的问题，这个是底层有的问题
        //要注意下面恢复撤消的时候
        public void AddData(object obj, Operate op, bool isarray = false, NeedCal nc = NeedCal.None)
        {
            // Every failure, including a Move with an array, is written to the log and swallowed,
            // so the caller cannot tell from here whether anything was added.
            try
            {
                if (obj != null)
                {
                    if (isarray)
                    {
                        if (Operate.Move == op)
                        {
                            // Thrown before any element is added, so the whole array is dropped;
                            // Move only works for single objects finished with EndMove.
                            throw new Exception("Move操作不支持数组,move结束之后必须马上调用endmove，期间不能有别的操作");
                        }

                        // obj must be an object array when isarray is set; each element becomes
                        // its own entry.
                        object[] arr = obj as object[];
                        foreach (object element in arr)
                        {
                            // An element already present with the same Op is skipped; the same
                            // object with a different Op gets a second entry.
                            if (m_DataList.Where(s =>
                            {
                                if (!s.Proto.Equals(element))
                                    return false;
                                return s.Op == op;//GzryId有修改
                            }).FirstOrDefault() == null)
                            {
                                UnReData data = new UnReData(element, op, CurrentGc);
                                m_DataList.Add(data);
                                if (m_First == null)
                                {
                                    // Only the very first entry of the command sets m_First; later
                                    // entries never replace it.
                                    m_First = data;
                                }
                                // For a Zhys this may add entries for related objects before CalPC
                                // decides what needs recalculating.
                                DoExtraBefore(data, arr);
                                CalPC(data, element, op, nc);
                            }
                        }
                    }
                    else
                    {
                        // Same duplicate rule as for arrays: a second call for the same object and
                        // Op adds nothing.
                        if (m_DataList.Where(s =>
                        {
                            if (!s.Proto.Equals(obj))
                                return false;
                            return s.Op == op;//GzryId有修改
                        }).FirstOrDefault() == null)
                        {
                            UnReData data = new UnReData(obj, op, CurrentGc);
                            m_DataList.Add(data);
                            if (m_First == null)
                            {
                                m_First = data;
                            }
                            DoExtraBefore(data);
                            CalPC(data, obj, op, nc);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                GlobalZaoJia.WriteLog("AddData恢复撤消错误" + e.Message);
            }
        }

        /// <summary>
        /// Adds a prepared entry with no duplicate check and no DoExtraBefore, so the caller must
        /// avoid adding the same object twice.
        /// </summary>
        public void AddData(UnReData data, NeedCal nc = NeedCal.Parent)
        {
            m_DataList.Add(data);
            if (m_First == null)
            {
                m_First = data;
            }
            CalPC(data, data.Proto, data.Op, nc);
        }

        //child暂时对好像用不到
        private void CalPC(UnReData data, object obj, Operate op, NeedCal nc)
        {
            // Zhys and Rcj entries take the requested recalculation level; a Gcljss entry also
            // pulls its Parent into the command as a Change needing parent recalculation, and the
            // duplicate check in AddData stops that parent being added twice. Qdtz, Gznr and other
            // types get no change.
            switch (UnReData.GetType(obj))
            {
                case ObjType.Zhys:
                    data.CalcNeed = nc;
                    break;
                case ObjType.Rcj:
                    data.CalcNeed = nc;
                    break;
                case ObjType.Qdtz:
                    break;
                case ObjType.Gznr:
                    break;
                case ObjType.Gcljss:
                    AddData((obj as ZaoJia_GC_Gcljss).Parent, Operate.Change, false, NeedCal.Parent);
                    break;
            }
        }

        public void Dispose()
        {
            // Entries are cleared before this object, because clearing this object nulls
            // m_DataList itself; after Dispose the command can no longer be run.
            m_DataList.ForEach(s => SetPropertyNull(s));
            SetPropertyNull(this);
        }

        //如果打了mbgjcg，itemname等zhys属性，可能在Parent之前就保存了父记录，例如恢复的时候,已经可以在RedoUndo里AddData(zhys.fbx)恢复了，这里还要加强
        public void DoExtraBefore(UnReData data, object[] lst = null)
        {
            // Only Zhys entries with Fbcch equal to 0 get extra work; their Mbgjcg items and Hntcg
            // keys are added as Change entries with NeedCal.Parent so they are restored with the
            // Zhys.
            if (data.Lx == ObjType.Zhys)//超运距其他属性都变化为0了（包括mbgjcg），所以不用判断是否为0
            {
                ZaoJia_GC_Zhys zhys = data.Proto as ZaoJia_GC_Zhys;
                if (zhys.Fbcch == 0)
                {
                    foreach (ZaoJia_GC_Zhys mbgjcg in zhys.Mbgjcg)
                    {
                        // Made without a project and never set as m_First, unlike entries from
                        // AddData.
                        UnReData dat = new UnReData(mbgjcg, Operate.Change);
                        dat.CalcNeed = NeedCal.Parent;
                        // Skips an object already recorded with a Change entry, e.g. when it was
                        // also passed directly to AddData.
                        if (m_DataList.Where(s =>
                        {
                            if (!s.Proto.Equals(mbgjcg))
                                return false;
                            return s.Op == dat.Op;//GzryId有修改
                        }).FirstOrDefault() != null)//判断数据是否已经加入过了
                            continue;
                        m_DataList.Add(dat);
                    }
                    foreach (var mbgjcgV in zhys.Hntcg)
                    {
                        UnReData dat = new UnReData(mbgjcgV.Key, Operate.Change);
                        dat.CalcNeed = NeedCal.Parent;
                        if (m_DataList.Where(s =>
                        {
                            if (!s.Proto.Equals(mbgjcgV.Key))
                                return false;
                            return s.Op == dat.Op;//GzryId有修改
                        }).FirstOrDefault() != null)//判断数据是否已经加入过了
                            continue;
                        m_DataList.Add(dat);
                    }

                }
            }
        }

        /// <summary>
        /// 只能用于unexecute
        /// </summary>
        public void EndMove()
        {
            try
            {
                UnReData move = null;
                // Searches from the end so the most recent Move entry is the one finished.
                for (int i = m_DataList.Count - 1; i >= 0; i--)
                {
                    if (m_DataList[i].Op == Operate.Move)
                    {
                        move = m_DataList[i];
                        break;
                    }
                }
                // Stores the moved object's current state as the redo state, then treats it as a
                // Change that needs parent recalculation.
                move.SaveNewClone(move.Proto);
                CalPC(move, move.Proto, Operate.Change, NeedCal.Parent);
            }
            catch (Exception e)
            {
                GlobalZaoJia.WriteLog("EndMove-恢复撤消错误" + e.Message);
            }
        }

        public void Execute()
        {
            try
            {
                // HasClg marks entries already handled during this pass; it is reset so every
                // entry runs once per Execute.
                m_DataList.ForEach(s => s.HasClg = false);
                // Resets the call counter that RunData uses to stop runaway recursion.
                count = 0;
                foreach (UnReData data in m_DataList)
                {
                    // Entries already handled as dependents of an earlier entry are skipped.
                    if (data.HasClg)
                        continue;
                    RunData(data, true);
                }
                // Any entry left unhandled, e.g. because Redo returned false, ends in a logged
                // exception; the entries already applied stay applied.
                if (m_DataList.Where(s => !s.HasClg).FirstOrDefault() != null)
                {
                    throw new Exception("恢复撤消有未处理的数据");
                }
            }
            catch (Exception e)
            {
                GlobalZaoJia.WriteLog("Execute-恢复撤消错误:" + e.Message);
            }
        }

        public int GetCount()
        {
            return m_DataList.Count;
        }

        /// <summary>
        /// 按怕proto返回列表
        /// </summary>
        /// <param name="proto"></param>
        public List<UnReData> GetProtoList(object proto)
        {
            // Matches by Equals and returns a new list, so changing the result does not change the
            // command.
            return m_DataList.Where(s => s.Proto.Equals(proto)).ToList();
        }

        /// <summary>
        /// 按tp类型返回列表
        /// </summary>
        /// <param name="tp"></param>
        public List<UnReData> GetTypeList(ObjType tp)
        {
            // Returns a new list of entries of one object type, in the order they were added.
            return m_DataList.Where(s => s.Lx == tp).ToList();
        }

        /// <summary>
        /// Counts RunData calls in one Execute or UnExecute pass.
        /// </summary>
        int count;//撤消恢复的数据个数
        /// <summary>
        /// unre true re-applies an entry, false reverts it. Entries whose Quote equals the key of
        /// an IKey proto are run in an order that respects that key: before the object is removed,
        /// after it is recreated.
        /// </summary>
        private void RunData(UnReData data, bool unre)
        {
            //防止出现死循环
            if (count++ > m_DataList.Count * m_DataList.Count)
                throw new Exception("死循环");
            //执行，设置HasClg
            if (!unre)//undo数组倒序
            {
                //如果是删除key引用的对象，一起删除
                if (data.Op == Operate.Add && data.Proto is IKey)
                {
                    foreach (UnReData datazc in m_DataList.Where(s =>
                    {
                        if (s.HasClg || s.Lx != data.Lx)
                            return false;
                        if (s.Quote == (data.Proto as IKey).Key)
                            return true;
                        return false;
                    }))
                    {
                        RunData(datazc, unre);
                    }
                }
                data.HasClg = data.Undo();
            }
            else
            {
                // Redoing a Del also removes the keyed object, so entries quoting its key are
                // redone first.
                if (data.Op == Operate.Del && data.Proto is IKey)
                {
                    foreach (UnReData datazc in m_DataList.Where(s =>
                    {
                        if (s.HasClg || s.Lx != data.Lx)
                            return false;
                        if (s.Quote == (data.Proto as IKey).Key)
                            return true;
                        return false;
                    }))
                    {
                        RunData(datazc, unre);
                    }
                }
                data.HasClg = data.Redo();
            }

            // After a keyed object is recreated (redo of Add, undo of Del), entries of the same
            // type that quote its key, or that share the same Proto, are run so they attach to it.
            if (data.HasClg && (data.Proto is IKey) && ((unre && data.Op == Operate.Add) || (!unre && data.Op == Operate.Del)))//没执行过才有maintain(比如new zhys再删除就没有maintain了),因为可能有新的工程所以要倒序
            {
                foreach (UnReData datazc in m_DataList.Where(s =>
                {
                    if (s.HasClg || s.Lx != data.Lx)
                        return false;

                    if (s.Quote == (data.Proto as IKey).Key)
                        return true;
                    //防止转换后,新的工程关联到旧的工程
                    if (data.Proto == s.Proto)
                        return true;
                    return false;
                }))
                {
                    RunData(datazc, unre);
                }
            }
        }

        #region cmdnamechange

        /// <summary>
        /// 存储新的状态用于撤消
        /// </summary>
        public void SaveNewState()
        {
            try
            {
                // The bound is read once at the start, so only the entries present when the loop
                // starts get a new snapshot.
                for (int i = m_DataList.Count, j = 0; j < i; j++)
                {
                    var data = m_DataList[j];
                    data.SaveNewClone(data.Proto);
                }
            }
            catch (Exception e)
            {
                GlobalZaoJia.WriteLog("SaveNewState-恢复撤消错误" + e.Message);
            }
        }

        public void SetIndex(int x)
        {
            // Requires at least one entry; on an empty command m_First is null.
            m_First.index = x;
        }

        /// <summary>
        /// Uses reflection to null the public properties and all fields declared on the object's
        /// own type whose type name contains Collections, String or BeldeDor. Inherited members and
        /// other value types are left as they are.
        /// </summary>
        public void SetPropertyNull(object obj)
        {
            // Only members declared on the object's own type are touched, so fields inherited from
            // a base class keep their values.
            if (obj == null)
                return;
            Type type = obj.GetType();
            System.Reflection.PropertyInfo[] psinformation = type.GetProperties(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public);
            foreach (System.Reflection.PropertyInfo property in psinformation.Where(o => o.DeclaringType == type))
            {
                if (!property.CanWrite)
                    continue;
                string name = property.PropertyType.FullName;

                if (!(name.Contains("Collections") || name.Contains("String") || name.Contains("BeldeDor")))
                    continue;
                property.SetValue(obj, null, null);

            }
            System.Reflection.FieldInfo[] vsinformation = type.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
            foreach (System.Reflection.FieldInfo v in vsinformation.Where(o => o.DeclaringType == type))
            {
                string name = v.FieldType.FullName;

                if (!(name.Contains("Collections") || name.Contains("String") || name.Contains("BeldeDor")))
                    continue;
                v.SetValue(obj, null);
            }
        }

        [System.Runtime.Serialization.OnDeserialized]//反序列化后会确保SetStack执行，没有列执行则在这里看list是否为null，要序列化的list都要处理
        private void SetStack(System.Runtime.Serialization.StreamingContext sc)
        {
            // Data saved without the list gets an empty one, so GetCount and the other methods can
            // run after loading.
            if (m_DataList == null)
                m_DataList = new List<UnReData>();
        }

        public void UnExecute()
        {
            try
            {
                m_DataList.ForEach(s => s.HasClg = false);
                // Entries are undone newest first; the finally block reverses the list back so
                // later Execute calls and GetTypeList see the original order even after an error.
                m_DataList.Reverse();

                count = 0;
                foreach (UnReData data in m_DataList)
                {
                    if (data.HasClg)
                        continue;

                    // Same pass as Execute with unre false; RunData may handle dependents early,
                    // which the HasClg check above then skips.
                    RunData(data, false);
                }
                if (m_DataList.Where(s => !s.HasClg).FirstOrDefault() != null)
                {
                    throw new Exception("恢复撤消有未处理的数据");
                }
            }
            catch (Exception e)
            {
                GlobalZaoJia.WriteLog("UnExecute-恢复撤消错误:" + e.Message);
            }
            finally
            {
                m_DataList.Reverse();
            }
        }

        #endregion

    }

    /// <summary>
    /// RcjHuaZong的操作（数量的赋值）
    /// （仅用于UnExecute考虑，不用于UserControl.Reload）
    /// 一个对象： B:UR  A:N  BOUND:Qdtz.Rcjhz.Rcj.Sl 只恢复rcjhzsl
    /// 一个对象： B:已选择  A:未选择 BOUND:Qdtz.Rcjhz.Rcj.Sl 多恢复qdtz.子目->clr 和 hzrcj，不会有 Qdtz->Rcjhz  Jgclb->  Jgclhz  会多恢复不是问题
    /// 一个数列： B:N A:已标记 BOUND:Qdtz.RcjHuaZong   根据rcjid恢复rcjhzsl，文件rcjid不变,不会多恢复，不要保存清单树也可以，Jgclb的为空Qdtz.Rcjhz
    /// 多个对象： B:N A:N  BOUND:Qdtz.ClrMixRate.Rate  多恢复qdtz->子目->Rcjhz的值是不需要的
    /// BOUND:Qdtz.Rcjhz.Rcj.Sl,Qdtz.Rcjhz.Rcj.Dw 只恢复r c i rcjhzsl和dw          
    /// </summary>
    public class UndoRedoRcjHz : IDisposable, UndoRedoICommand
    {
        /// <summary>
        /// Entries applied in list order by Execute and in reverse by UnExecute.
        /// </summary>
        public List<UnReData> m_DataList;
        /// <summary>
        /// Drives DoFlush and the recalculation check; when the first constructor is used it
        /// describes firstobj and need not be one of m_DataList's entries.
        /// </summary>
        public UnReData m_First;

        public UndoRedoRcjHz(ObjType tp, object obj, bool islist, List<string> boundname, Operate op, object firstobj, NeedCal nc = NeedCal.None)
        {
            m_DataList = new List<UnReData>();
            // m_First is set before AddData, so AddData never replaces it.
            m_First = new UnReData(firstobj, tp, islist, boundname, op, nc);
            AddData(tp, obj, islist, boundname, op, nc);
        }

        public UndoRedoRcjHz()
        {
            // m_First stays null until the first AddData call.
            m_DataList = new List<UnReData>();
        }

        public void AddData(ObjType tp, object obj, bool islist, List<string> boundname, Operate op, NeedCal nc = NeedCal.None)
        {
            // A single object gets one entry with no duplicate check.
            if (!islist)
            {
                UnReData data = new UnReData(obj, tp, islist, boundname, op, nc);
                m_DataList.Add(data);
                if (m_First == null)
                {
                    m_First = data;
                }
            }
            else
            {
                switch (tp)
                {
                    case ObjType.Rcjhz://第三个恢复时拿rcj.id在rcjhz里找，文件里的rcj则直接恢复
                    case ObjType.Rcj_Sl:
                    case ObjType.Rcj_Fbfx_Sl:
                    case ObjType.zm_fbfx_sl://比如若当前操作模板表宏观则不会联动刷新所有宏观
                    case ObjType.Jgclb:
                        // For these types obj must be an object array; each element becomes its
                        // own non-list entry, and an element already present with the same Op is
                        // skipped.
                        object[] arr = obj as object[];
                        for (int i = 0; i < arr.Length; i++)
                        {
                            object element = arr[i];
                            if (m_DataList.Where(s =>
                            {
                                if (!s.Proto.Equals(element))
                                    return false;
                                return s.Op == op;//GzryId有修改
                            }).FirstOrDefault() == null)
                            {
                                UnReData data = new UnReData(element, tp, false, boundname, op, nc);
                                m_DataList.Add(data);
                                if (m_First == null)
                                {
                                    m_First = data;
                                }
                            }
                        }
                        break;
                    default:
                        // Any other list type is stored whole as one entry that keeps the islist
                        // flag.
                        m_DataList.Add(new UnReData(obj, tp, islist, boundname, op, nc));
                        if (m_First == null)
                        {
                            m_First = m_DataList.FirstOrDefault();
                        }
                        break;
                }
            }
        }

        public void Dispose()
        {
            // Same order as UndoRedoData.Dispose: entries first, then this object, whose list is
            // nulled.
            m_DataList.ForEach(SetPropertyNull);
            SetPropertyNull(this);
        }

        /// <summary>
        /// Unlike UndoRedoData, there is no try/catch here, so an exception from DoFlush, Redo or
        /// the recalculation reaches UndoRedo.Redo.
        /// </summary>
        public void Execute()
        {
            // Called with true before any value changes and with false after all of them.
            UndoRedo.Flusher.DoFlush(m_First, true);
            foreach (UnReData data in m_DataList)
            {
                data.Redo();//IPropertyChange有变化关联其他的设置其实是昨天未重设换算，在GCXM或者GC起作用，是IPropertyChange赋予作用的,一次设置多个值ObjMaintain才能同步
            }
            // Only a first entry whose RecalcNeed is ParentAndChild makes the whole project
            // recalculate its Rcjhz data after the values are set.
            if (m_First.RecalcNeed == NeedCal.ParentAndChild)
            {
                m_First.CurrentGc.dwgc_data.OnRcjhzChange(null, false, true, false, false, null);
            }
            UndoRedo.Flusher.DoFlush(m_First, false);//这里已经不是一种自动了，是一种全部刷新，一个title所有内容都会刷新，并且到第一个父title都会刷新，应该不会有什么
        }

        public int GetCount()
        {
            return m_DataList.Count;
        }

        /// <summary>
        /// 按proto返回列表
        /// </summary>
        /// <param name="proto"></param>
        public List<UnReData> GetProtoList(object proto)
        {
            return m_DataList.Where(s => s.Proto.Equals(proto)).ToList();
        }

        public void SaveNewState()
        {
            foreach (UnReData data in m_DataList)
            {
                data.SaveNewClone(data.Proto);
            }
        }

        public void SetIndex(int x)
        {
            m_First.index = x;
        }

        /// <summary>
        /// Same reflection clearing as UndoRedoData.SetPropertyNull: writable public properties and
        /// all fields declared on the object's own type, when the type name contains Collections,
        /// String or BeldeDor.
        /// </summary>
        public void SetPropertyNull(object obj)
        {
            if (obj == null)
                return;
            Type type = obj.GetType();
            System.Reflection.PropertyInfo[] psinformation = type.GetProperties(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public);
            foreach (System.Reflection.PropertyInfo property in psinformation.Where(o => o.DeclaringType == type))
            {
                if (!property.CanWrite)
                    continue;
                string name = property.PropertyType.FullName;

                if (!(name.Contains("Collections") || name.Contains("String") || name.Contains("BeldeDor")))
                    continue;
                property.SetValue(obj, null, null);

            }
            System.Reflection.FieldInfo[] vsinformation = type.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
            foreach (System.Reflection.FieldInfo v in vsinformation.Where(o => o.DeclaringType == type))
            {
                string name = v.FieldType.FullName;

                if (!(name.Contains("Collections") || name.Contains("String") || name.Contains("BeldeDor")))
                    continue;
                v.SetValue(obj, null);
            }
        }

        public void UnExecute()
        {            
            UndoRedo.Flusher.DoFlush(m_First, true);
            // Undoes entries newest first, then restores the original order for the next Execute.
            m_DataList.Reverse();
            foreach (UnReData data in m_DataList)
            {
                data.Undo();//恢复撤消不能刷新unit等，工程量汇总也不用
            }
            m_DataList.Reverse();

            //hzrcj不是通过属性直接设置，请求清单树计算一个清单的工程者价格率与人材机提成，UnExecute由清单树调用
            if (m_First.RecalcNeed == NeedCal.ParentAndChild)
            {               
                m_First.CurrentGc.dwgc_data.OnRcjhzChange(null, false, true, false, false, null);
            }
            UndoRedo.Flusher.DoFlush(m_First, false);
        }
    }
}
