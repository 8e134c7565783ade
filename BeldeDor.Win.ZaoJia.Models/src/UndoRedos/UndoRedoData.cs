using System;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Collections.Generic;
#if WPF
using BeldeDor.WPF.ZaoJia.Common;
#else
using BeldeDor.Win.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Common;
#endif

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
    /// Records one undoable step as a list of item changes, replayed in list order for redo and in
    /// reverse for undo. Related items are pulled into the same step as they are added.
    /// </summary>
    [Serializable]
    public partial class UndoRedoData : UndoRedoICommand, IDisposable
    {
        public List<UnReData> m_DataList;
        public UnReData m_First;
        private ZaoJia_Property CurrentGc;
        private int count;

        public UndoRedoData()
        {
            m_DataList = new List<UnReData>();
            // The active item is captured when the command is built, not when it is replayed.
            CurrentGc = GlobalZaoJia.gActiveXm.gActiveDwgc;
        }

        public UndoRedoData(object obj, Operate op, bool isarray = false, NeedCal nc = NeedCal.None)
        {
            m_DataList = new List<UnReData>();
            CurrentGc = GlobalZaoJia.gActiveXm.gActiveDwgc;
            AddData(obj, op, isarray, nc);
        }

        public UndoRedoData(object obj, Operate op, ZaoJia_Property _CurrentGc, bool isarray = false, NeedCal nc = NeedCal.None)
        {
            m_DataList = new List<UnReData>();
            CurrentGc = _CurrentGc;
            AddData(obj, op, isarray, nc);
        }

        /// <summary>
        /// Duplicates are skipped by Proto equality plus the same Operate, so one object may appear
        /// once per operation. A null obj records nothing. m_First is the first entry ever recorded
        /// and receives the index from SetIndex.
        /// </summary>
        public void AddData(object obj, Operate op, bool isarray = false, NeedCal nc = NeedCal.None)
        {
            try
            {
                if (obj == null)
                {
                    return;
                }
                if (isarray)
                {
                    // A Move entry must be closed by EndMove before any other change, so a Move
                    // can only be recorded for a single object.
                    if (Operate.Move == op)
                    {
                        throw new Exception("Move操作不支持数组,move结束之后必须马上调用endmove，期间不能有别的操作");
                    }
                    // With isarray, obj must be an object[]; each element becomes its own entry.
                    object[] items = obj as object[];
                    foreach (object item in items)
                    {
                        if (m_DataList.FirstOrDefault(s => s.Proto.Equals(item) && s.Op == op) == null)
                        {
                            UnReData data = new UnReData(item, op, CurrentGc);
                            m_DataList.Add(data);
                            if (m_First == null)
                            {
                                m_First = data;
                            }
                            DoExtraBefore(data, items);
                            CalPC(data, item, op, nc);
                        }
                    }
                }
                else
                {
                    if (m_DataList.FirstOrDefault(s => s.Proto.Equals(obj) && s.Op == op) == null)
                    {
                        UnReData data = new UnReData(obj, op, CurrentGc);
                        m_DataList.Add(data);
                        if (m_First == null)
                        {
                            m_First = data;
                        }
                        DoExtraBefore(data, null);
                        CalPC(data, obj, op, nc);
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("AddData恢复撤消错误" + ex.Message);
            }
        }

        /// <summary>
        /// This overload does not check for duplicates and defaults to NeedCal.Parent.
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

        /// <summary>
        /// Zhys and Rcj keep the requested recalc mode. A Gcljss instead records its Parent as a
        /// Change marked for parent recalc, which may recurse through AddData; the duplicate check
        /// stops repeats.
        /// </summary>
        private void CalPC(UnReData data, object obj, Operate op, NeedCal nc)
        {
            switch (UnReData.GetType(obj))
            {
                case ObjType.Zhys:
                    data.nc = nc;
                    break;
                case ObjType.Rcj:
                    data.nc = nc;
                    break;
                case ObjType.Qdtz:
                case ObjType.Gznr:
                    break;
                case ObjType.Gcljss:
                    AddData((obj as ZaoJia_GC_Gcljss).Parent, Operate.Change, false, NeedCal.Parent);
                    break;
            }
        }

        public void Dispose()
        {
            m_DataList.ForEach(s => SetPropertyNull(s));
            SetPropertyNull(this);
        }

        /// <summary>
        /// Only Zhys entries whose Fbcch is 0 pull in extra items. Those items are the Mbgjcg
        /// children and the Hntcg keys, added as Change entries marked for parent recalc. They
        /// bypass CalPC, never become m_First and are created without CurrentGc.
        /// </summary>
        public void DoExtraBefore(UnReData data, object[] lst = null)
        {
            if (data.Lx != ObjType.Zhys)
            {
                return;
            }
            ZaoJia_GC_Zhys zhys = data.Proto as ZaoJia_GC_Zhys;
            if (zhys.Fbcch != 0)
            {
                return;
            }
            foreach (ZaoJia_GC_Zhys child in zhys.Mbgjcg)
            {
                UnReData childData = new UnReData(child, Operate.Change) { nc = NeedCal.Parent };
                if (m_DataList.FirstOrDefault(s => s.Proto.Equals(child) && s.Op == childData.Op) == null)
                {
                    m_DataList.Add(childData);
                }
            }
            foreach (KeyValuePair<ZaoJia_GC_Zhys, decimal> entry in zhys.Hntcg)
            {
                UnReData entryData = new UnReData(entry.Key, Operate.Change) { nc = NeedCal.Parent };
                if (m_DataList.FirstOrDefault(s => s.Proto.Equals(entry.Key) && s.Op == entryData.Op) == null)
                {
                    m_DataList.Add(entryData);
                }
            }
        }

        /// <summary>
        /// Takes the newest Move entry and stores the object's post-move state as its redo
        /// snapshot. If no Move was recorded, the null access is caught and only logged.
        /// </summary>
        public void EndMove()
        {
            try
            {
                UnReData moved = null;
                for (int i = m_DataList.Count - 1; i >= 0; i--)
                {
                    if (m_DataList[i].Op == Operate.Move)
                    {
                        moved = m_DataList[i];
                        break;
                    }
                }
                moved.SaveNewClone(moved.Proto);
                CalPC(moved, moved.Proto, Operate.Change, NeedCal.Parent);
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("EndMove-恢复撤消错误" + ex.Message);
            }
        }

        public void Execute()
        {
            try
            {
                // HasClg is reset so entries already handled by a recursive RunData are skipped in
                // the outer loop. Any entry still false at the end means Undo or Redo returned
                // false. That failure is only logged; the pass is not rolled back.
                m_DataList.ForEach(s => s.HasClg = false);
                count = 0;
                foreach (UnReData data in m_DataList)
                {
                    if (!data.HasClg)
                    {
                        RunData(data, true);
                    }
                }
                // Unprocessed entries throw here only to reach the log; nothing propagates to the
                // caller.
                if (m_DataList.FirstOrDefault(s => !s.HasClg) != null)
                {
                    throw new Exception("恢复撤消有未处理的数据");
                }
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("Execute-恢复撤消错误:" + ex.Message);
            }
        }

        public int GetCount()
        {
            return m_DataList.Count;
        }

        public List<UnReData> GetProtoList(object proto)
        {
            return m_DataList.Where(s => s.Proto.Equals(proto)).ToList();
        }

        public List<UnReData> GetTypeList(ObjType tp)
        {
            return m_DataList.Where(s => s.Lx == tp).ToList();
        }

        /// <summary>
        /// The call counter is shared across the whole Execute or UnExecute pass, so nested calls
        /// count too. More than Count squared calls throws (10 entries allow 100) and ends the
        /// pass. The exception is caught and logged by the caller.
        /// </summary>
        private void RunData(UnReData data, bool unre)
        {
            int current = count;
            count = current + 1;
            if (current > m_DataList.Count * m_DataList.Count)
            {
                throw new Exception("死循环");
            }
            if (!unre)
            {
                // An Add is undone only after every unprocessed entry of the same kind whose Quote
                // equals this item's Key has been undone. That way items quoting it are reverted
                // before it disappears.
                if (data.Op == Operate.Add && data.Proto is IKey)
                {
                    foreach (UnReData item in m_DataList.Where(s => !s.HasClg && s.Lx == data.Lx && s.Quote == (data.Proto as IKey).Key))
                    {
                        RunData(item, unre);
                    }
                }
                data.HasClg = data.Undo();
            }
            else
            {
                // The mirror of the undo rule: a Del is redone only after the entries quoting its
                // Key have been redone.
                if (data.Op == Operate.Del && data.Proto is IKey)
                {
                    foreach (UnReData item in m_DataList.Where(s => !s.HasClg && s.Lx == data.Lx && s.Quote == (data.Proto as IKey).Key))
                    {
                        RunData(item, unre);
                    }
                }
                data.HasClg = data.Redo();
            }
            // Once a keyed item exists again (Add redone or Del undone), pending entries that
            // quote its key or share its Proto are processed straight away. The HasClg check keeps
            // each entry from being run twice in one pass.
            if (data.HasClg && data.Proto is IKey && (unre && data.Op == Operate.Add || !unre && data.Op == Operate.Del))
            {
                foreach (UnReData item in m_DataList.Where(s => !s.HasClg && s.Lx == data.Lx && (s.Quote == (data.Proto as IKey).Key || data.Proto == s.Proto)))
                {
                    RunData(item, unre);
                }
            }
        }

        /// <summary>
        /// Snapshots the current state of every recorded object. Call after the change is applied,
        /// so Redo has something to restore.
        /// </summary>
        public void SaveNewState()
        {
            try
            {
                int total = m_DataList.Count;
                for (int i = 0; i < total; i++)
                {
                    UnReData data = m_DataList[i];
                    data.SaveNewClone(data.Proto);
                }
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("SaveNewState-恢复撤消错误" + ex.Message);
            }
        }

        public void SetIndex(int x)
        {
            m_First.index = x;
        }

        /// <summary>
        /// Only members declared on the exact runtime type are touched, and only when the type's
        /// full name contains Collections, String or BeldeDor. Private fields count too, so after
        /// Dispose m_DataList is null and the command cannot run again. Value-type fields such as
        /// count keep their values.
        /// </summary>
        public void SetPropertyNull(object obj)
        {
            if (obj == null)
            {
                return;
            }
            Type type = obj.GetType();
            PropertyInfo[] properties = type.GetProperties(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public);
            foreach (PropertyInfo property in properties.Where(p => p.DeclaringType == type))
            {
                if (!property.CanWrite)
                {
                    continue;
                }
                string typeName = property.PropertyType.FullName;
                if (typeName.Contains("Collections") || typeName.Contains("String") || typeName.Contains("BeldeDor"))
                {
                    property.SetValue(obj, null, null);
                }
            }
            FieldInfo[] fields = type.GetFields(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            foreach (FieldInfo field in fields.Where(f => f.DeclaringType == type))
            {
                string typeName = field.FieldType.FullName;
                if (typeName.Contains("Collections") || typeName.Contains("String") || typeName.Contains("BeldeDor"))
                {
                    field.SetValue(obj, null);
                }
            }
        }

        /// <summary>
        /// A stream without the list still gives an empty list, so GetCount and the loops work
        /// after deserialization.
        /// </summary>
        [OnDeserialized]
        private void SetStack(StreamingContext sc)
        {
            if (m_DataList == null)
            {
                m_DataList = new List<UnReData>();
            }
        }

        public void UnExecute()
        {
            try
            {
                m_DataList.ForEach(s => s.HasClg = false);
                // Undo walks the entries newest first. The finally block restores the original
                // order, so the next Execute and m_First-based callers still see insertion order.
                m_DataList.Reverse();
                count = 0;
                foreach (UnReData data in m_DataList)
                {
                    if (!data.HasClg)
                    {
                        RunData(data, false);
                    }
                }
                if (m_DataList.FirstOrDefault(s => !s.HasClg) != null)
                {
                    throw new Exception("恢复撤消有未处理的数据");
                }
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("UnExecute-恢复撤消错误:" + ex.Message);
            }
            finally
            {
                m_DataList.Reverse();
            }
        }
    }

    /// <summary>
    /// Batch command whose entries are redone in order and undone in reverse. It has no dependency
    /// ordering and no exception handling, so a failing entry aborts the pass.
    /// </summary>
    public class UndoRedoRcjHz : UndoRedoICommand, IDisposable
    {
        public List<UnReData> m_DataList;
        public UnReData m_First;

        public UndoRedoRcjHz(ObjType tp, object obj, bool islist, List<string> boundname, Operate op, object firstobj, NeedCal nc = NeedCal.None)
        {
            m_DataList = new List<UnReData>();
            // In this constructor m_First is built from firstobj and is not part of m_DataList, so
            // it only carries flush and recalc settings.
            m_First = new UnReData(firstobj, tp, islist, boundname, op, nc);
            AddData(tp, obj, islist, boundname, op, nc);
        }

        public UndoRedoRcjHz()
        {
            m_DataList = new List<UnReData>();
        }

        public void AddData(ObjType tp, object obj, bool islist, List<string> boundname, Operate op, NeedCal nc = NeedCal.None)
        {
            // A non-list obj becomes one entry as given, with no duplicate check.
            if (!islist)
            {
                UnReData data = new UnReData(obj, tp, islist, boundname, op, nc);
                m_DataList.Add(data);
                if (m_First == null)
                {
                    m_First = data;
                }
                return;
            }
            switch (tp)
            {
                case ObjType.Zhys:
                case ObjType.Rcj:
                case ObjType.Zgjclb:
                case ObjType.Cetz:
                case ObjType.Jgclb:
                    // For these kinds each array element becomes its own de-duplicated entry. Any
                    // other kind stores the whole list as a single entry.
                    object[] items = obj as object[];
                    foreach (object item in items)
                    {
                        if (m_DataList.FirstOrDefault(s => s.Proto.Equals(item) && s.Op == op) == null)
                        {
                            UnReData data = new UnReData(item, tp, false, boundname, op, nc);
                            m_DataList.Add(data);
                            if (m_First == null)
                            {
                                m_First = data;
                            }
                        }
                    }
                    return;
            }
            m_DataList.Add(new UnReData(obj, tp, islist, boundname, op, nc));
            if (m_First == null)
            {
                m_First = m_DataList.FirstOrDefault();
            }
        }

        public void Dispose()
        {
            m_DataList.ForEach(SetPropertyNull);
            SetPropertyNull(this);
        }

        public void Execute()
        {
            // DoFlush(true) runs before the entries are replayed and DoFlush(false) after. The
            // paired order must be kept.
            UndoRedo.m_fun.DoFlush(m_First, true);
            foreach (UnReData data in m_DataList)
            {
                data.Redo();
            }
            // With ParentAndChild, one summary recalculation runs after all entries are applied
            // rather than once per entry.
            if (m_First.ReCal == NeedCal.ParentAndChild)
            {
                m_First.CurrentGc.dwgc_data.OnRcjhzChange(null, false, true, false, false, null);
            }
            UndoRedo.m_fun.DoFlush(m_First, false);
        }

        public int GetCount()
        {
            return m_DataList.Count;
        }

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

        public void SetPropertyNull(object obj)
        {
            if (obj == null)
            {
                return;
            }
            Type type = obj.GetType();
            PropertyInfo[] properties = type.GetProperties(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public);
            foreach (PropertyInfo property in properties.Where(p => p.DeclaringType == type))
            {
                if (!property.CanWrite)
                {
                    continue;
                }
                string typeName = property.PropertyType.FullName;
                if (typeName.Contains("Collections") || typeName.Contains("String") || typeName.Contains("BeldeDor"))
                {
                    property.SetValue(obj, null, null);
                }
            }
            FieldInfo[] fields = type.GetFields(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            foreach (FieldInfo field in fields.Where(f => f.DeclaringType == type))
            {
                string typeName = field.FieldType.FullName;
                if (typeName.Contains("Collections") || typeName.Contains("String") || typeName.Contains("BeldeDor"))
                {
                    field.SetValue(obj, null);
                }
            }
        }

        public void UnExecute()
        {
            UndoRedo.m_fun.DoFlush(m_First, true);
            // Reversed for undo and restored afterwards, because m_DataList is public and its
            // insertion order is relied on.
            m_DataList.Reverse();
            foreach (UnReData data in m_DataList)
            {
                data.Undo();
            }
            m_DataList.Reverse();
            if (m_First.ReCal == NeedCal.ParentAndChild)
            {
                m_First.CurrentGc.dwgc_data.OnRcjhzChange(null, false, true, false, false, null);
            }
            UndoRedo.m_fun.DoFlush(m_First, false);
        }
    }
}
