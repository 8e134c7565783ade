/*
 * Represents an open project or single-unit cost file: its path and name, a list of unit-project
 * entries, the active entry and a calculator reference. Setting gActiveDwgc records the previous
 * entry and raises activation events. Clone copies the object through a serialization helper and
 * then carries over serialized data for entries of type 3. Dispose removes the object from the
 * global list and, through RemoveCalculate, detaches the event handlers and disposes each entry's
 * working data.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Forms;
using BeldeDor.Win.ZaoJia.Common.Helpers;
using BeldeDor.WPF.ZaoJia.Common.Helpers;

namespace BeldeDor.Win.ZaoJia.Models
{
    [Serializable]
    public class XmProject_Data : ModelBase, IDisposable, ICloneable
    {
        public bool IsXm;        //用来区分是项目文件还是单位工程文件

        #region 工程
        public string m_path;//对应XM的filepath
        public string m_name;//对应为XM 的title
        public bool gIsXmActive;
        [NonSerialized]
        public Form m_dwgcpage;
        [NonSerialized]
        public bool g_IsChange;


        #endregion
        //此工程对象的临时guid编号，方便记录工程发生变化进行保存提示用。
        public String TempGuid;
        public ZaoJia_Property gLastActiveDwgc;
        private ZaoJia_Property _gActiveDwgc;
        public ZaoJia_Property gActiveDwgc
        {
            get { return _gActiveDwgc; }
            set
            {
                // Reassigning the same entry does nothing. On a change, the old entry moves to
                // gLastActiveDwgc. MyActiveDwgcEvent fires only when the global show flag is on
                // and the new entry is not null. MyActiveXmEvent fires on every change, including
                // a change to null.
                if (_gActiveDwgc != value)
                {
                    gLastActiveDwgc = _gActiveDwgc;
                    _gActiveDwgc = value;
                    if (GlobalZaoJia.g_IsShowDwgcOnXmPage && value != null)
                    {
                        OnActiveDwgc();
                    }
                    OnActiveXm();
                }
            }
        }


        public String strTmpXMGuid;//当此对象为项目文件时，此编号代表的是项目guid


        //此单位工程 包含下列数据
        public ObservableCollection<ZaoJia_Property> gGcList { get; set; }

        public FileInfo m_fileinfo;

        [NonSerialized]
        /// <summary>
        /// 导入的ZBQ类
        /// </summary>
        public ICalculate cal;

        /// <summary>
        /// 造价对象
        /// </summary>
        /// <param name="_isxm">_isxm为true是项目文件，否则是单位工程文件</param>
        public XmProject_Data(bool _isxm = true)
        {
            strTmpXMGuid = string.Empty;
            gGcList = new ObservableCollection<ZaoJia_Property>();
            m_path = "";
            m_name = "";
            gIsXmActive = false;
            // The backing field already starts null, so this assignment raises no event.
            gActiveDwgc = null;
            IsXm = _isxm;
            // Replaces the empty strTmpXMGuid set above with a new GUID string.
            SetInfo();
            cal = null;
            m_fileinfo = new FileInfo();
        }

        public object Clone()
        {
            var xm = EntityHelper.DeepCopyObjectWithSerializable(this);
            // The copy and this object are indexed with the same i, so the copy must have at least
            // as many entries. For entries with Lb 3 whose GcGuid still matches, the three
            // serialized byte fields are assigned from this object's entry.
            for (int i = 0; i < xm.gGcList.Count; i++)
            {
                if (xm.gGcList[i].Lb == 3 && xm.gGcList[i].GcGuid == gGcList[i].GcGuid)
                {
                    xm.gGcList[i].serbyte_dwgc_data = gGcList[i].serbyte_dwgc_data;
                    xm.gGcList[i].serbyte_fbfx = gGcList[i].serbyte_fbfx;
                    xm.gGcList[i].serbyte_dezc = gGcList[i].serbyte_dezc;
                }
            }
            return xm;
        }

        /// <summary>
        /// 结束当前造价对象
        /// </summary>
        public void Dispose()
        {
            // Setting gActiveDwgc to null next still fires MyActiveXmEvent if an entry was active,
            // because RemoveCalculate clears the handlers only afterwards.
            GlobalZaoJia.LstXm.Remove(this);
            gActiveDwgc = null;
            RemoveCalculate();
        }

        public delegate void ActiveDwgcEvent();
        public delegate void ActiveXmEvent(XmProject_Data xm);
        public delegate void SaveProjectEvent(XmProject_Data xm);

        [field: NonSerialized]
        public event ActiveDwgcEvent MyActiveDwgcEvent;
        [field: NonSerialized]
        public event ActiveXmEvent MyActiveXmEvent;

        public event SaveProjectEvent SaveXM;

        private void OnActiveDwgc()
        {
            if (MyActiveDwgcEvent != null)
            {
                MyActiveDwgcEvent();
            }
        }
        public void OnActiveXm()
        {
            if (MyActiveXmEvent != null)
            {
                MyActiveXmEvent(this);
            }
        }

        public void OnSaveProjectEvent(XmProject_Data xm)
        {
            if (SaveXM != null)
            {
                SaveXM(xm);
            }
        }



        /// <summary>
        /// 释放calculate类
        /// </summary>
        public void RemoveCalculate()
        {
            // Clearing all three handler lists means no later activation or save call reaches old
            // subscribers.
            MyActiveXmEvent = null;
            MyActiveDwgcEvent = null;
            SaveXM = null;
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
            });
        }

        private void SetInfo()
        {
            strTmpXMGuid = Guid.NewGuid().ToString();
        }
    }
}
