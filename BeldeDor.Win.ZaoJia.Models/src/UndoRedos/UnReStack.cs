using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;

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
    /// 一个专用于栈操作的集合
    /// </summary>
    [Serializable]
    public class UnReStack<T> : ObservableCollection<T>
    {
        public UnReStack():base()
        {
        }

        /// <summary>
        /// 清空操作
        /// </summary>
        public new void Clear()
        {
            // Entries of type CmdNamaChange own an ur that is disposed before the collection is
            // emptied. Other entries are only removed.
            foreach (T s in this)
            {
                if (!(s is CmdNamaChange))
                    continue;
                (s as CmdNamaChange).ur.Dispose();
            }
            base.Clear();
        }
        /// <summary>
        /// 出栈操作
        /// </summary>
        /// <returns></returns>
        public T Pop()
        {
            // Index 0 is the top of the stack, and Push inserts there too. Both an empty stack and
            // a failed removal give default(T), so a null result does not tell the caller which
            // one happened.
            try
            {
                if (this.Count <= 0)
                {
                    return default(T);
                }
                try
                {
                    T obj = this[0];
                    this.Remove(obj);
                    return obj;
                }
                catch
                {
                    return default(T);
                }
            }
            catch
            {
                return default(T);
            }
        }
        /// <summary>
        /// 入栈操作
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public bool Push(T data)
        {
            try
            {
                // The limit is read from user settings at every push, so a changed undo limit
                // takes effect at the next push.
                int count = GlobalZaoJia.gSet.UserDef.Basic.UndoRedos;
                if (count == 0)//不撤销和重做，只路过一下
                {
                    // A limit of 0 inserts with no trimming, so the stack grows without bound.
                    this.Insert(0, data);
                    return true;
                }
                else if (count > 0)
                {
                    this.Insert(0, data);
                    if (this.Count > count)
                    {
                        // This trims from the bottom, where the oldest entries are. With a limit
                        // of 20 and 21 entries, only index 20 is removed. Trimmed entries are not
                        // disposed the way Clear disposes them.
                        for (int i = this.Count - 1; i >= count; i--)
                        {
                            this.RemoveAt(i);
                        }
                    }
                    return true;
                }
                else
                {
                    // A negative limit empties the stack without disposing entries and reports
                    // false.
                    base.Clear();
                    return false;
                }

            }
            catch
            {
                return false;
            }

        }
    }   
}
