using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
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
    /// A group of record changes that are undone or redone as one step. m_First is the first record
    /// added through AddData, and it is the one flushed after an undo or redo.
    /// </summary>
    [Serializable]
    public class UndoRedoData : IDisposable, UndoRedoICommand      
    {
        public List<UnReData> m_DataList;

        public UnReData m_First;
        ZaoJia_Property CurrentGc;
        /// <summary>
        /// Reads GlobalZaoJia.gActiveXm, so an active project must be set before construction.
        /// </summary>
        public UndoRedoData()
        {
            m_DataList = new List<UnReData>();
            CurrentGc = GlobalZaoJia.gActiveXm.gActiveDwgc;
        }
        public UndoRedoData(object obj, Operate op, bool isarray = false, NeedCal nc=NeedCal.None)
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
        /// Skips a record whose Proto equals one already held with the same Op, so repeated calls
        /// for one object add it only once. Errors are logged, not rethrown, and records added
        /// before the error stay.
        /// </summary>
        public void AddData(object obj, Operate op, bool isarray = false, NeedCal nc=NeedCal.None)
        {
            try
            {
                if (obj != null)
                {
                    if (isarray)
                    {
                        // EndMove only finishes the last Move record, so several Moves from one
                        // array could not each be closed.
                        if (Operate.Move == op)
                        {
                            throw new Exception("Move操作不支持数组,move结束之后必须马上调用endmove，期间不能有别的操作");
                        }
                        object[] arr = obj as object[];
                        //不能用System.Threading.Tasks.Parallel.ForEach，存在其他线程的添加撤消记录操作
                        foreach (object x in arr)
                        {
                            if (m_DataList.Where(s => {
                                if (!s.Proto.Equals(x)) return false;
                                return (s.Op == op);
                            }).FirstOrDefault() == null)
                            {
                                var d = new UnReData(x, op, CurrentGc);
                                m_DataList.Add(d);
                                if (m_First == null)
                                {
                                    m_First = d;
                                }
                                DoExtraBefore(d, arr);
                                CalPC(d, x, op, nc);
                            }
                        }
                    }
                    else
                    {
                        if (m_DataList.Where(s => {
                            if (!s.Proto.Equals(obj)) return false;
                            return (s.Op == op);
                        }).FirstOrDefault() == null)
                        {
                            var d = new UnReData(obj, op, CurrentGc);
                            m_DataList.Add(d);
                            if (m_First == null)
                            {
                                m_First = d;
                            }
                            DoExtraBefore(d);
                            CalPC(d, obj, op, nc);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("AddData恢复撤消错误" + ex.Message);
            }
        }
        /// <summary>
        /// Unlike the object overload, this adds the record even if a matching one exists. It also
        /// adds no extra records through DoExtraBefore.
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
        /// Zhys and Rcj records take the given nc, while Qdtz and Gznr keep their default. A Gcljss
        /// change also records its Parent as a Change, and that record is deduplicated like any
        /// other object.
        /// </summary>
        private void CalPC(UnReData data, object obj, Operate op, NeedCal nc)
        {
            switch (UnReData.GetType(obj))
            {                //工程量汇总
                case ObjType.Zhys:       //最后修改时，或增加时候也需要重新汇总工程量 
                    data.nc = nc;
                    break;
                case ObjType.Rcj: //只有工料汇总模块调整，不影响全局工程量，所以该变动不监视
                    data.nc = nc;
                    break;
                case ObjType.Qdtz: //清单调整不影响工程量设置
                    break;
                case ObjType.Gznr://工作内容调整不调整工程量设置
                    break;
                case ObjType.Gcljss:
                    AddData((obj as ZaoJia_GC_Gcljss).Parent, Operate.Change, false, NeedCal.Parent);
                    break;
            }
        }
        #region IDisposable 成员

        public void Dispose()
        {
            Array.ForEach(m_DataList.ToArray(), s => SetPropertyNull(s));
            SetPropertyNull(this);
        }
        /// <summary>
        /// For a Zhys row with Fbcch 0, this also records each Mbgjcg item and each Hntcg key as a
        /// Change with NeedCal.Parent, skipping those already held. These never become m_First and
        /// are not passed to CalPC.
        /// </summary>
        public void DoExtraBefore(UnReData data, object[] lst=null)
        {
            if (data.Lx == ObjType.Zhys)
            {
                var p = data.Proto as ZaoJia_GC_Zhys;
                if (p.Fbcch == 0)
                {
                    foreach (var db4 in p.Mbgjcg)
                    {
                        var tmp = new UnReData(db4, Operate.Change) { nc = NeedCal.Parent };
                        if (m_DataList.Where(s => {
                            if (!s.Proto.Equals(db4)) return false;
                            return (s.Op == tmp.Op);
                        }).FirstOrDefault() != null) continue;
                        m_DataList.Add(tmp);
                    }
                    foreach (var x in p.Hntcg)
                    {
                        var tmp = new UnReData(x.Key, Operate.Change) { nc = NeedCal.Parent };
                        if (m_DataList.Where(s => {
                            if (!s.Proto.Equals(x.Key)) return false;
                            return (s.Op == tmp.Op);
                        }).FirstOrDefault() != null) continue;
                        m_DataList.Add(tmp);
                    }
                }
            }
        }
        public void EndMove()
        {
            try
            {
                UnReData Move = null;
                // Scans from the end so the most recent Move record is the one finished.
                for (int i = m_DataList.Count - 1; i >= 0; i--)
                {
                    if (m_DataList[i].Op != Operate.Move) continue;
                    Move = (m_DataList[i]);break;
                }
                Move.SaveNewClone(Move.Proto);
                CalPC(Move, Move.Proto, Operate.Change, NeedCal.Parent);
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("EndMove-恢复撤消错误" + ex.Message);
            }
        }
        /// <summary>
        /// Redoes in insertion order. Records already handled by a recursive RunData are skipped.
        /// Any record whose Redo returned false keeps HasClg false, and the group is then logged as
        /// failed.
        /// </summary>
        public void Execute()
        {
            try
            {
                m_DataList.ForEach(s => s.HasClg = false);
                count = 0;
                foreach (var data in m_DataList)
                {
                    if (data.HasClg) continue;
                    RunData(data, true);
                }
                if(m_DataList.Where(s => s.HasClg == false).FirstOrDefault()!=null)
                {
                    throw new Exception("恢复撤消有未处理的数据");
                }
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("Execute-恢复撤消错误:" + ex.Message);
            } 
        }

        int count = 0;

        public int GetCount()
        {
            return m_DataList.Count;
        }
        /// <summary>
        /// 获取该对象的记录
        /// </summary>
        /// <param name="proto"></param>
        public List<UnReData> GetProtoList(object proto)
        {
            return m_DataList.Where(s => s.Proto.Equals(proto)).ToList();
        }
        /// <summary>
        /// 获取该类型的记录
        /// </summary>
        /// <param name="tp"></param>
        public List<UnReData> GetTypeList(ObjType tp)
        {
            return m_DataList.Where (s => s.Lx == tp).ToList();
        }
        private void RunData(UnReData data, bool unre)
        {
            // Guards against records triggering each other without end. With 10 records the 102nd
            // call throws, and Execute or UnExecute logs it.
            if (count++ > m_DataList.Count * m_DataList.Count)
            {
                throw new Exception("死循环");
            }

            // Undoing an Add first undoes records of the same type whose Quote is the added key,
            // so dependents go before the row they point to.
            if (!unre)
            {
                if (data.Op == Operate.Add && data.Proto is IKey)//如果增加，删除关联记录
                {
                    foreach (var s1 in m_DataList.Where(s => {
                        if (s.HasClg) return false;
                        if (s.Lx != data.Lx) return false;
                        return s.Quote == ((data.Proto as IKey).Key);
                    }))
                    {
                        RunData(s1, unre);
                    }
                }
                data.HasClg = data.Undo();
            }
            else
            {
                // Redoing a Del first redoes its dependents, mirroring the undo order.
                if (data.Op == Operate.Del && data.Proto is IKey)
                {
                    foreach (var s1 in m_DataList.Where(s => {
                        if (s.HasClg) return false;
                        if (s.Lx != data.Lx) return false;
                        return s.Quote == ((data.Proto as IKey).Key);
                    }))
                    {
                        RunData(s1, unre);
                    }
                }
                data.HasClg = data.Redo();
            }

            // After a successful redo of an Add or undo of a Del, the remaining dependents and
            // other records of the same object are run in the same direction. Same object here
            // means reference equality.
            if (data.HasClg && data.Proto is IKey && ((unre && data.Op == Operate.Add )|| (!unre && data.Op == Operate.Del)))//如果增加，删除关联记录
            {
                foreach (var s2 in m_DataList.Where(s =>
                {
                    if (s.HasClg) return false;
                    if (s.Lx != data.Lx) return false;
                    return (s.Quote == ((data.Proto as IKey).Key) || data.Proto == s.Proto);
                }))
                {
                    RunData(s2, unre);
                }
            }
        }

        public void SaveNewState()
        {
            try
            {
                // Records appended while saving are not visited, because the count is taken once.
                int count = m_DataList.Count;
                for (int i = 0; i < count; i++)
                {
                    UnReData data = m_DataList[i];
                    data.SaveNewClone(data.Proto);
                }
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("SaveNewState-恢复撤消错误"+ex.Message);
            }
        }

        /// <summary>
        /// Needs at least one record, since m_First stays null until the first AddData.
        /// </summary>
        public void SetIndex(int x) { m_First.index = x; }

        /// <summary>
        /// Clears only members declared on the object's own runtime type whose type name contains
        /// Collections, String or BeldeDor; value types are left as they are. Fields of any
        /// visibility are cleared, static ones included.
        /// </summary>
        public void SetPropertyNull(object obj)
        {
            if (obj == null) return;
            Type tp = obj.GetType();
            var props = tp.GetProperties(BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance);
            foreach (var x in props.Where(o => o.DeclaringType == tp))
            {
                if (!x.CanWrite) continue;
                string fnm = x.PropertyType.FullName;
                if (!fnm.Contains("Collections") && !fnm.Contains("String") && !fnm.Contains("BeldeDor")) continue;
                x.SetValue(obj, null, null);
            }
            var flds = tp.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static);
            foreach (var x in flds.Where(o => o.DeclaringType == tp))
            {
                string fnm = x.FieldType.FullName;
                if (!fnm.Contains("Collections") && !fnm.Contains("String") && !fnm.Contains("BeldeDor")) continue;
                x.SetValue(obj, null);
            }
        }

        public void UnExecute()
        {
            try
            {
                m_DataList.ForEach(s => s.HasClg = false);
                // Reversed so the last recorded change is undone first.
                m_DataList.Reverse();
                count = 0;
                foreach (var data in m_DataList)
                {
                    if (data.HasClg) continue;
                    RunData(data, false);
                }
                if (m_DataList.Where(s => s.HasClg == false).FirstOrDefault() != null)
                {
                    throw new Exception("恢复撤消有未处理的数据");
                }
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("UnExecute-恢复撤消错误:" + ex.Message);
                return;
            }
            finally
            {
                // Restores insertion order on every exit, including after a logged error, so a
                // later Execute still runs first to last.
                m_DataList.Reverse();
            }
        }
        #endregion

        /// <summary>
        /// Keeps m_DataList non-null after loading.
        /// </summary>
        [OnDeserialized]
        void SetStack(StreamingContext sc)
        {
            if (m_DataList == null) m_DataList = new List<UnReData>();
        }
    }
}
