/*
 * Runtime and serializable state of one project: its gGcList of ZaoJia_Property entries, the
 * active entry, path, name, file info and a calculator reference. Setting gActiveDwgc records the
 * previous entry in gLastActiveDwgc and raises MyActiveXmEvent, and also MyActiveDwgcEvent when
 * GlobalZaoJia.g_IsShowDwgcOnXmPage is set and the new value is non-null. Clone deep-copies
 * through serialization, then restores three byte-array members on matching entries. Dispose
 * removes the project from GlobalZaoJia.LstXm, clears the active entry and, through
 * RemoveCalculate, detaches handlers and disposes each entry's data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using BeldeDor.Win.ZaoJia.Common;
using BeldeDor.Win.ZaoJia.Common.Helpers;
using System.Xml.Linq;

namespace BeldeDor.Win.ZaoJiaSJ.Models
{
    /// <summary>
    /// Members marked NonSerialized (the form, g_IsChange, cal and the backing fields of two
    /// events) are left out when a formatter that honours these attributes copies the object.
    /// </summary>
    [Serializable]
    public class XmProject_Data : ModelBase, IDisposable, ICloneable
    {
        public string TempGuid;

        public ZaoJia_Property gLastActiveDwgc;

        public string strTmpXMGuid;

        /// <summary>
        /// _isxm defaults to true, so a call with no argument builds a project (IsXm true).
        /// </summary>
        public XmProject_Data(bool _isxm = true)
        {
            this.strTmpXMGuid = string.Empty;
            this.gGcList = new System.Collections.ObjectModel.ObservableCollection<ZaoJia_Property>();
            this.m_path = "";
            this.m_name = "";
            this.gIsXmActive = false;
            // _gActiveDwgc is already null here, so the setter returns early and raises no events
            // during construction.
            this.gActiveDwgc = null;
            this.IsXm = _isxm;
            // Replaces the empty string set above with a new GUID string, so every constructed
            // instance gets its own value.
            this.SetInfo();
            this.cal = null;
            this.m_fileinfo = new FileInfo();
        }

        public bool IsXm;

        public string m_path;

        public string m_name;


        public bool gIsXmActive;

        /// <summary>
        /// Not serialized, so a serialized copy has no form attached.
        /// </summary>
        [NonSerialized]
        public Form m_dwgcpage;

        /// <summary>
        /// Not serialized, so a copy starts with false whatever the original held.
        /// </summary>
        [NonSerialized]
        public bool g_IsChange;

        public System.Collections.ObjectModel.ObservableCollection<ZaoJia_Property> gGcList { get; set; }

        /// <summary>
        /// field: applies the attribute to the compiler-generated delegate field, so copies start
        /// with no subscribers to this event or to MyActiveXmEvent.
        /// </summary>
        [field: NonSerialized]
        public event ActiveDwgcEvent MyActiveDwgcEvent;

        [field: NonSerialized]
        public event ActiveXmEvent MyActiveXmEvent;

        public event SaveProjectEvent SaveXM;

        private ZaoJia_Property _gActiveDwgc;

        public ZaoJia_Property gActiveDwgc
        {
            get { return this._gActiveDwgc; }
            set
            {
                // Assigning the current entry again changes nothing: no events, and
                // gLastActiveDwgc stays as it was.
                if (this._gActiveDwgc == value)
                {
                    return;
                }

                // Example: if A is active and B is assigned, gLastActiveDwgc becomes A; if null is
                // assigned next, gLastActiveDwgc becomes B and only MyActiveXmEvent fires.
                this.gLastActiveDwgc = this._gActiveDwgc;
                this._gActiveDwgc = value;
                if (GlobalZaoJia.g_IsShowDwgcOnXmPage && value != null)
                {
                    this.OnActiveDwgc();//如果主界面是左侧加载项目区的界面激活单位工程就要通知主界面激活相应的单位工程
                }
                // Raised on every real change, including a change to null.
                this.OnActiveXm();
            }
        }

        public FileInfo m_fileinfo;

        [NonSerialized]
        public ICalculate cal;

        public Object Clone()
        {
            XmProject_Data xm = EntityHelper.DeepCopyObjectWithSerializable<XmProject_Data>(this);
            // 清除序列化数据对象后，重新指定一次序列化对象 
            for (int i = 0; i < xm.gGcList.Count; i++)
            {
                // Pairs entries by index, which relies on the copy keeping the original's order
                // and count, and checks GcGuid to confirm the match; only entries with Lb == 3 are
                // restored.
                if (xm.gGcList[i].Lb == 3 && xm.gGcList[i].GcGuid == this.gGcList[i].GcGuid)
                {
                    // These are reference assignments, so the clone and the original share the
                    // same three arrays; writing bytes into one array shows in the other.
                    xm.gGcList[i].serbyte_dwgc_data = this.gGcList[i].serbyte_dwgc_data;
                    xm.gGcList[i].serbyte_fbfx = this.gGcList[i].serbyte_fbfx;
                    xm.gGcList[i].serbyte_dezc = this.gGcList[i].serbyte_dezc;
                }
            }

            return xm;
        }

        public void Dispose()
        {
            // Order matters: setting gActiveDwgc to null still raises its events before
            // RemoveCalculate clears the handlers, so subscribers get one last notification.
            GlobalZaoJia.LstXm.Remove(this);
            this.gActiveDwgc = null;
            this.RemoveCalculate();
        }

        public delegate void ActiveDwgcEvent();

        /// <summary>
        /// Private; only the gActiveDwgc setter raises this event.
        /// </summary>
        private void OnActiveDwgc()
        {
            if (this.MyActiveDwgcEvent != null)
            {
                this.MyActiveDwgcEvent.Invoke();
            }
        }

        public delegate void ActiveXmEvent(XmProject_Data xm);

        /// <summary>
        /// Public, so code outside the class can raise the activation event directly; handlers
        /// receive this instance.
        /// </summary>
        public void OnActiveXm()
        {
            if (this.MyActiveXmEvent != null)
            {
                this.MyActiveXmEvent.Invoke(this);
            }
        }

        public delegate void SaveProjectEvent(XmProject_Data xm);

        /// <summary>
        /// 保存XM
        /// </summary>
        public void OnSaveProjectEvent(XmProject_Data xm)
        {
            // Passes on the xm argument, which need not be this instance.
            if (this.SaveXM != null)
            {
                this.SaveXM.Invoke(xm);
            }
        }

        public void RemoveCalculate()
        {
            // Clearing the events first means later gActiveDwgc changes reach no subscriber.
            this.MyActiveXmEvent = null;
            this.MyActiveDwgcEvent = null;
            this.SaveXM = null;

            // Entries stay in gGcList; only their data objects are disposed and nulled, and their
            // byte arrays dropped, so a second call skips the dispose calls because of the null
            // checks.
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
            });
        }

        /// <summary>
        /// Gives the project a fresh GUID string; called once from the constructor.
        /// </summary>
        private void SetInfo()
        {
            this.strTmpXMGuid = System.Guid.NewGuid().ToString();
        }
    }
}
