/*
 * Implements a stack on ObservableCollection<T> whose top is index 0, so bound views see every
 * push and pop. Push trims the oldest entries to a user-set limit, and Clear disposes the ur
 * member of each CmdNamaChange entry before emptying the stack.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;

namespace BeldeDor.Win.ZaoJiaSJ.Models.UndoRedos
{
    [Serializable]
    public class UnReStack<T> : ObservableCollection<T>
    {
        public UnReStack() { }

        /// <summary>
        /// 清空栈集合
        /// </summary>
        public new void Clear()
        {
            //手动释放换算UnReData的有托管资源的子对象
            foreach (var item in base.Items)
            {
                // This Clear hides the base method with new rather than overriding it, so the
                // disposing happens only when it is called through an UnReStack reference.
                if (!(item is CmdNamaChange)) continue;
                (item as CmdNamaChange).ur.Dispose();
            }
            base.Clear();
        }

        /// <summary>
        /// 栈 - 从顶部取出 - 出栈
        /// </summary>
        /// <returns></returns>
        public T Pop()
        {
            try
            {
                // An empty stack returns default(T), and so does any exception raised while
                // removing.
                if (this.Count <= 0)
                    return default(T);
                T data = base.Items[0];
                base.Remove(data);
                return data;
            }
            catch { return default(T); }
        }

        /// <summary>
        /// 栈 - 从顶部加入 - 进栈
        /// </summary>
        /// <param name="data">加入的数据</param>
        /// <returns></returns>
        public bool Push(T data)
        {
            try
            {
                // In the limit from user settings, 0 means unlimited and a positive value keeps
                // that many newest entries. A negative value empties the stack and returns false
                // without adding data. For example, with a limit of 3 and 3 entries, the insert
                // makes 4 and RemoveAt(3) drops the oldest.
                int length = GlobalZaoJia.gSet.UserDef.Basic.UndoRedos;
                if (length == 0)
                {
                    base.Insert(0, data);
                    return true;
                }
                else if (length > 0)
                {
                    base.Insert(0, data);
                    //改变后的数量超出设置的撤销长度，删除索引length后的撤销记录
                    while (this.Count > length)
                    {
                        this.RemoveAt(length);
                    }
                    return true;
                }
                else
                {
                    base.Clear();
                    return false;
                }
            }
            catch { return false; }
        }
    }
}
