using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition.Primitives;
#if WPF
using System.Windows.Controls;
#else
using System.Windows.Forms;
#endif
#if WPF
using BeldeDor.WPF.ZaoJia.Common.Helpers;
#else
using BeldeDor.Win.ZaoJia.Common.Helpers;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
#endif

namespace BeldeDor.WPF.ZaoJia.Models
{
    /// <summary>
    /// Serializable so Clone can deep-copy it. Members marked NonSerialized, including the two
    /// active-item events, come back at their defaults in a copy.
    /// </summary>
    [Serializable]
    public partial class XmProject_Data : ModelBase, IDisposable, ICloneable
    {
        public delegate void ActiveDwgcEvent();

        public delegate void ActiveXmEvent(XmProject_Data xm);

        public delegate void SaveProjectEvent(XmProject_Data xm);

        public ObservableCollection<ZaoJia_Property> gGcList { get; set; }

        public bool IsXm;

        public string m_path;

        public string m_name;

        public bool gIsXmActive;

        [NonSerialized] 
        public UserControl m_dwgcpage;
        [NonSerialized] 
        public bool g_IsChange;

        public string TempGuid;

        public ZaoJia_Property gLastActiveDwgc;


        private ZaoJia_Property _gActiveDwgc;
        public ZaoJia_Property gActiveDwgc
        {
            get
            {
                return _gActiveDwgc;
            }
            set
            {
                // Reassigning the same item does nothing: no history update and no events.
                if (_gActiveDwgc == value)
                {
                    return;
                }
                // The old item is saved before the swap, so it is still reachable when the events
                // fire.
                gLastActiveDwgc = _gActiveDwgc;
                _gActiveDwgc = value;
                // The item event needs the global flag and a non-null item. The project event
                // fires on every change, including when the item is cleared.
                if (GlobalZaoJia.g_IsShowDwgcOnXmPage)
                {
                    if (value != null)
                    {
                        OnActiveDwgc();
                    }
                }
                OnActiveXm();
            }
        }

        public string strTmpXMGuid;

        public FileInfo m_fileinfo;

[field: NonSerialized]      
public event ActiveDwgcEvent MyActiveDwgcEvent;
[field: NonSerialized]
public event ActiveXmEvent MyActiveXmEvent;
        public event SaveProjectEvent SaveXM;

        [NonSerialized] 
        public ICalculate cal;

        private IEnumerable<ComposablePart> partsToAdd;

        public XmProject_Data(bool _isxm = true)
        {
            strTmpXMGuid = String.Empty;
            this.gGcList = new ObservableCollection<ZaoJia_Property>();
            m_path = "";
            m_name = "";
            gIsXmActive = false;
            // The field is already null here, so this assignment returns early and raises no
            // events.
            gActiveDwgc = null;
            IsXm = _isxm;
            SetInfo();
            cal = null;
            this.m_fileinfo = new FileInfo();
        }

        public object Clone()
        {
            // After the serialization copy, Lb 3 items whose GcGuid matches at the same
            // index get the original's three byte arrays by reference, not copies. Indexing the
            // original by i assumes both lists have the same length.
            var xm = EntityHelper.DeepCopyObjectWithSerializable(this);
            for (int i = 0; i < xm.gGcList.Count; i++)
            {
                if (xm.gGcList[i].Lb == 3)
                {
                    if (xm.gGcList[i].GcGuid == gGcList[i].GcGuid)
                    {
                        xm.gGcList[i].serbyte_dwgc_data = gGcList[i].serbyte_dwgc_data;
                        xm.gGcList[i].serbyte_fbfx = gGcList[i].serbyte_fbfx;
                        xm.gGcList[i].serbyte_dezc = gGcList[i].serbyte_dezc;
                    }
                }
            }
            return xm;
        }

        /// <summary>
        /// Order matters. Clearing the active item raises the project event while handlers are
        /// still attached. RemoveCalculate then detaches them.
        /// </summary>
        public void Dispose()
        {
            GlobalZaoJia.LstXm.Remove(this);
            gActiveDwgc = null;
            RemoveCalculate();
        }

        private void OnActiveDwgc()
        {
            if (this.MyActiveDwgcEvent != null)
            {
                MyActiveDwgcEvent();
            }
        }

        public void OnActiveXm()
        {
            if (this.MyActiveXmEvent != null)
            {
                this.MyActiveXmEvent(this);
            }
        }

        public void OnSaveProjectEvent(XmProject_Data xm)
        {
            if (this.SaveXM != null)
            {
                this.SaveXM(xm);
            }
        }

        /// <summary>
        /// Clears all three event lists and releases each item's data. The items themselves stay in
        /// gGcList.
        /// </summary>
        public void RemoveCalculate()
        {
#if WPF
            MefHelper.RemovePart(partsToAdd);
#endif
            MyActiveXmEvent = null;
            MyActiveDwgcEvent = null;
            this.SaveXM = null;
            gGcList.ForEach(s =>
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

        private void SetInfo()
        {
            strTmpXMGuid = System.Guid.NewGuid().ToString();
        }
    }
}
