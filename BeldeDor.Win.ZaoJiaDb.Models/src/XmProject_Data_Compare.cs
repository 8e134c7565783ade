/*
 * Holds a set of projects for comparison in ListXmpro, along with grouped entries in DicProperty
 * that are looked up by group key and then by Bm code. SetValue changes only an entry that already
 * exists and writes a log line otherwise. Dispose removes the set from GlobalZaoJia.LstXm, and
 * RemoveCalculate then drops both event handler lists and disposes every project in ListXmpro. The
 * project list, the form, the change flag, the active unit and the events are marked
 * NonSerialized.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BeldeDor.Win.ZaoJiaDb.Common;
using BeldeDor.WPF.ZaoJia.Common;

namespace BeldeDor.Win.ZaoJiaDb.Models
{
    [Serializable]
    public class XmProject_Data_Compare : IDisposable
    {
        public bool IsXm;
        public string m_path;
        public string m_name;
        [NonSerialized]
        public Form m_dwgcpage;
        [NonSerialized]
        public bool g_IsChange;
        public FileInfo m_fileinfo;
        [NonSerialized]
        public List<XmProject_Data> _ListXmpro;
        public List<XmProject_Data> ListXmpro
        {
            get { return _ListXmpro; }
            set
            {
                // The check only skips a redundant store. No notification is raised in either
                // case, because this class does not derive from ModelBase.
                if (_ListXmpro != value)
                {
                    _ListXmpro = value;
                }
            }
        }
        /// <summary>
        /// 其它项目,如审核信息
        /// </summary>
        public Dictionary<string, List<_Property>> DicProperty;
        /// <summary>
        /// The unit project being edited; a change made through UndoRedoData without a unit of its
        /// own is recorded against it.
        /// </summary>
        [NonSerialized]
        public ZaoJia_Property gActiveDwgc;

        /// <summary>
        /// Both collections start empty, so lookups and the dispose loop work at once on a new
        /// instance.
        /// </summary>
        public XmProject_Data_Compare()
        {
            this.ListXmpro = new List<XmProject_Data>();
            this.DicProperty = new Dictionary<string, List<_Property>>();
        }

        /// <summary>
        /// 关闭时调用这个方法
        /// </summary>
        public void Dispose()
        {
            //从内存中删除
            GlobalZaoJia.LstXm.Remove(this);
            // The projects stay in ListXmpro after they are disposed, because the list itself is
            // not cleared.
            this.RemoveCalculate();
        }
        public delegate void SaveProjectEvent(XmProject_Data_Compare xm);
        public delegate void ActiveXmEvent(XmProject_Data_Compare xm);
        public delegate void ActiveDwgcEvent();
        [field: NonSerialized]
        public event ActiveDwgcEvent MyActiveDwgcEvent;
        [field: NonSerialized]
        public event ActiveXmEvent MyActiveXmEvent;

        /// <summary>
        /// 读取_Property的值
        /// </summary>
        /// <param name="key"></param>
        /// <param name="bm"></param>
        /// <returns></returns>
        public string GetValue(string key, string bm)
        {
            // Returns null when the group is missing, when no entry has the code, or when the
            // entry's Value is null, so a caller cannot tell these cases apart. If codes repeat,
            // the first matching entry wins.
            if (this.DicProperty.ContainsKey(key))
            { 
                var property = this.DicProperty[key].Where(s => s.Bm == bm).FirstOrDefault();
                if (property != null)
                {
                    return property.Value;
                }
            }
            return null;
        }
        /// <summary>
        /// 设置_Property的值
        /// </summary>
        /// <param name="key"></param>
        /// <param name="bm"></param>
        /// <param name="value"></param>
        public bool SetValue(string key, string bm, string value)
        {
            // Never adds a group or an entry. A missing code in an existing group logs twice,
            // first the group message and then the general one, because that branch falls through.
            // A missing group logs only the general message. Both cases return false.
            if (this.DicProperty.ContainsKey(key))
            {
                var property = this.DicProperty[key].Where(s => s.Bm == bm).FirstOrDefault();
                if (property != null)
                {
                    // Only the first entry with this Bm is changed, and any duplicates keep their
                    // old Value.
                    property.Value = value;
                    return true;
                }
                GlobalZaoJia.WriteLog("不包含工程信息" + key + " " + bm + " " + value + " " + "错误");
            }
            GlobalZaoJia.WriteLog("写入工程信息" + key + " " + bm + " " + value + " " + "错误");
            return false;
        }
        /// <summary>
        /// 激活项目，多个项目可见
        /// </summary>
        public void OnActiveXm()
        {
            if (this.MyActiveXmEvent!=null)
            {
                this.MyActiveXmEvent(this);
            }
        }
        public void RemoveCalculate()
        {
            // The events are cleared before the projects are disposed, so no handler fires during
            // disposal. ListXmpro is enumerated only when it is not null.
            this.MyActiveXmEvent = null;
            this.MyActiveDwgcEvent = null;
            // Each project's Dispose disposes and clears its units' data objects.
            foreach (var m_xmFile in this.ListXmpro ?? Enumerable.Empty<XmProject_Data>())
            {
                m_xmFile.Dispose();
            }
        }
    }
}
