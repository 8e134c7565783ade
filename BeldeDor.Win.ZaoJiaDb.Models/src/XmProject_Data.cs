/*
 * Represents one project and its unit projects in gGcList, tracks which unit is active and tells
 * subscribers when that changes. The constructor gives each instance an empty unit list and a new
 * strTmpXMGuid. Clone copies the object with EntityHelper.DeepCopyObjectWithSerializable and then
 * copies the serbyte values of matching units from the source. Dispose goes through
 * RemoveCalculate, which disposes each unit's data objects and clears them. The page form, the
 * change flag, cal and both event backing fields are marked NonSerialized.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Forms;
using BeldeDor.Win.ZaoJiaDb.Common;
using BeldeDor.Win.ZaoJiaDb.Common.Helpers;
using BeldeDor.Win.ZaoJia.Common.Helpers;

namespace BeldeDor.Win.ZaoJiaDb.Models
{
    [Serializable]
    public class XmProject_Data : ModelBase, IDisposable, ICloneable
    {
        public bool IsXm;
        public string filename { get; set; }

        public string filepath { get; set; }

        public string m_path;
        public string m_name;

        public string shenheDw { get; set; }
        public int rowindex { get; set; }
        public string xmlx { get; set; }

        public decimal gczj { get; set; }

        public bool xmcz { get; set; }

        public bool gIsXmActive;
        /// <summary>
        /// 工程集合
        /// </summary>
        public ObservableCollection<ZaoJia_Property> gGcList { get; set; }
        [NonSerialized]
        /// <summary>
        /// 工程页句柄
        /// </summary>
        public Form m_dwgcpage;
        [NonSerialized]
        /// <summary>
        /// 工程内容是否改变
        /// </summary>
        public bool g_IsChange;

        public string TempGuid;

        public ZaoJia_Property gLastActiveDwgc;
        private ZaoJia_Property _gActiveDwgc;
        /// <summary>
        /// The active unit project. A change remembers the previous one in gLastActiveDwgc and raises
        /// MyActiveXmEvent (and MyActiveDwgcEvent when GlobalZaoJia.g_IsShowDwgcOnXmPage is set).
        /// </summary>
        public ZaoJia_Property gActiveDwgc
        {
            get { return _gActiveDwgc; }
            set
            {
                // Returns when the new value equals the current one by ==. Reassigning the current
                // unit therefore neither updates gLastActiveDwgc nor raises any event.
                if (_gActiveDwgc == value) return;
                // Stored before the overwrite: switching from A to B leaves A here, and then
                // switching from B to null leaves B.
                gLastActiveDwgc = _gActiveDwgc;
                _gActiveDwgc = value;
                // MyActiveDwgcEvent fires only for a non-null unit and only while the global flag
                // is set. MyActiveXmEvent fires after it on every change, including a change to
                // null.
                if (GlobalZaoJia.g_IsShowDwgcOnXmPage && value != null) OnActiveDwgc();
                OnActiveXm();
            }
        }
        public delegate void ActiveDwgcEvent();
        public delegate void ActiveXmEvent(XmProject_Data xm);
        [field: NonSerialized]
        public event ActiveDwgcEvent MyActiveDwgcEvent;
        [field: NonSerialized]
        public event ActiveXmEvent MyActiveXmEvent;
        public string strTmpXMGuid;
        /// <summary>
        /// Kind and place of the project in its comparison set (the priced original has m_type 1 and
        /// m_index 1).
        /// </summary>
        public int m_type;
        public int m_index;
        public FileInfo m_fileinfo;
        [NonSerialized]
        public ICalculate cal;

        public XmProject_Data(bool _isxm = true)
        {
            this.strTmpXMGuid = string.Empty;
            this.gGcList = new ObservableCollection<ZaoJia_Property>();
            this.m_path = "";
            this.m_name = "";
            this.gIsXmActive = false;
            this.IsXm = _isxm;
            // Replaces the empty strTmpXMGuid set above with a new GUID string, so each
            // constructed instance gets its own value.
            this.SetInfo();
            this.cal = null;
            this.m_fileinfo = new FileInfo();
        }

        public object Clone()
        {
            // The loop below pairs each unit in the copy with the source unit at the same index.
            XmProject_Data newObj = EntityHelper.DeepCopyObjectWithSerializable<XmProject_Data>(this);
            for (int i = 0; i < newObj.gGcList.Count; i++)
            {
                // For a unit whose Lb is 3 and whose GcGuid matches the source unit at that index,
                // the copy is given the source unit's serbyte_dwgc_data, serbyte_fbfx and
                // serbyte_dezc values. Other units keep whatever the copy produced.
                if (newObj.gGcList[i].Lb == 3 && newObj.gGcList[i].GcGuid == this.gGcList[i].GcGuid)
                {
                    newObj.gGcList[i].serbyte_dwgc_data = this.gGcList[i].serbyte_dwgc_data;
                    newObj.gGcList[i].serbyte_fbfx = this.gGcList[i].serbyte_fbfx;
                    newObj.gGcList[i].serbyte_dezc = this.gGcList[i].serbyte_dezc;
                }
            }
            return newObj;
        }

        public void Dispose()
        {
            // Releases only the units' data through RemoveCalculate. Event handlers, m_dwgcpage
            // and cal are left as they are.
            this.RemoveCalculate();
        }

        public void RemoveCalculate()
        {
            // For each unit, dwgc_data and dwgc_data_js are disposed only when present and then
            // set to null, so a second call skips them. The three serbyte fields are cleared every
            // time.
            this.gGcList.ForEach(s =>
                {
                    if (s.dwgc_data != null)
                    {
                        s.dwgc_data.Dispose();
                        s.dwgc_data = null;
                    }
                    if (s.dwgc_data_js != null)
                    {
                        s.dwgc_data_js.Dispose();
                        s.dwgc_data_js = null;
                    }
                    s.serbyte_dwgc_data = null;
                    s.serbyte_fbfx = null;
                    s.serbyte_dezc = null;
                }
            );
        }
        private void OnActiveDwgc()
        {
            // Does nothing when no handler is attached. The handler receives no arguments.
            if (this.MyActiveDwgcEvent != null) this.MyActiveDwgcEvent();
        }

        /// <summary>
        /// Public, so callers can raise MyActiveXmEvent again without changing gActiveDwgc.
        /// Handlers receive this project.
        /// </summary>
        public void OnActiveXm()
        {
            if (this.MyActiveXmEvent != null) this.MyActiveXmEvent(this);
        }

        void SetInfo()
        {
            // Called only from the constructor.
            this.strTmpXMGuid = Guid.NewGuid().ToString();
        }

        // Group and entry codes of the project information (SetValue(key, bm, value)); hidden strings of the
        // program, so each is its own name as text.
        public static class I_GcSx
        {
            public const string Ibsb = "Ibsb";
        }

        public static class I_BsbSx
        {
            public const string IbSfTjFc = "IbSfTjFc";
        }
    }
}
