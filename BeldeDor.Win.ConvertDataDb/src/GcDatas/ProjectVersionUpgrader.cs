/*
 * Brings a loaded project file up to the current structure by running numbered upgrade steps in
 * version order. ProjectBanBenSJ2013 reads the app version and the file header, and refuses files
 * whose CheckVersion or FileVersion is above the app version. It then calls each step whose number
 * is above the version it read at the start. Every step edits the passed object in place and
 * stamps FileVersion and CheckVersion with its own number. Each step returns an empty string on
 * success or a message, and a message stops the chain and goes back to the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using ActiproSoftware.Windows.Extensions;
using BeldeDor.Win.ZaoJiaDb.Models;

namespace BeldeDor.Win.ConvertDataDb.GcDatas
{
    public class ProjectVersionUpgrader
    {
        /// <summary>
        /// 将2013年1月的所有版本数据转化为最新结构的数据
        /// </summary>
        public string ProjectBanBenSJ2013(XmProject_Data_Compare xmProjectData)
        {
            try
            {
                int appVersion = 0; //程序版本号
                int fileVersion = 0; //当前文件版本
                string str = string.Empty;
                appVersion = GlobalZaoJia.g_AppVar.Version;
                if (xmProjectData.m_fileinfo != null)
                {
                    fileVersion = xmProjectData.m_fileinfo.FileVersion;
                }
                else
                {
                    return "文件文件中的文件头为空";
                }
                // CheckVersion is tested before FileVersion, so when both exceed the app version
                // the caller gets the first of the two messages.
                int checkVersion = xmProjectData.m_fileinfo.CheckVersion;

                if (checkVersion > appVersion)
                {
                    return "该文件是新版本软件保存的文件，当前文件不能读取";
                }
                if (appVersion < fileVersion)
                {
                    return "当前文件是一个新版本的文件，请使用新版本打开该文件";
                }
                //====工程文件数据转换===================================================
                if (fileVersion < 900)
                {
                    // fileVersion is read once before the chain, so these tests do not exclude
                    // each other. A file below 900 passes every later test and runs all five steps
                    // in order, each one working on what the previous one left.
                    str = _900GC_ADD2013_PROJECT(xmProjectData);
                    if (str != "")
                    {
                        return str;
                    }
                }
                if (fileVersion < 901)
                {
                    str = _901GG_UPDATE2013(xmProjectData);
                    if (str != "")
                    {
                        return str;
                    }
                }
                if (fileVersion < 902)
                {
                    str = _902GC_PIPEDATA_UPDATE(xmProjectData);
                    if (str != "")
                    {
                        return str;
                    }
                }
                if (fileVersion < 903)
                {
                    str = _903GC_FUNCTION_UPDATE(xmProjectData);
                    if (str != "")
                    {
                        return str;
                    }
                }
                if (fileVersion < 904)
                {
                    str = _904GC_SBINFO_UPDATE(xmProjectData);
                    if (str != "")
                    {
                        return str;
                    }
                }
                // Still empty here, whether steps ran or none were needed.
                return str;
            }
            catch (Exception ex)
            {
                // An exception is shown in a message box and also returned, so the caller gets a
                // non-empty result just as for a failed step.
                string s = "软件发生异常，系统进行强制恢复。" + ex.Message + "请将文件发给程序员，进行分析";
                MessageBox.Show(s, "系统软件判断", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return s;
            }
        }
        /// <summary>
        /// Replaces DicProperty with a new dictionary, which drops any entries already in it. It
        /// seeds the project-level "dingGeGCInfo" list with a hidden "layer" property, and the 904
        /// step later appends to this same list.
        /// </summary>
        string _900GC_ADD2013_PROJECT(XmProject_Data_Compare _xmProject)
        {
            try
            {
                string str = string.Empty;
                _xmProject.DicProperty = new Dictionary<string, List<_Property>>();
                _xmProject.DicProperty.Add("dingGeGCInfo", new List<_Property>());
                _Property _PRO = new _Property();
                _PRO.Bm = "layer";
                _PRO.Mc = "默认";
                _PRO.Value = "";
                _PRO.Lb = 0;
                _PRO.IsShow = false;
                _xmProject.DicProperty["dingGeGCInfo"].Add(_PRO);
                _xmProject.m_fileinfo.FileVersion = 900;
                _xmProject.m_fileinfo.CheckVersion = 900;
                return str;
            }
            catch (Exception ex)
            {
                string s = "软件发生异常，系统进行强制恢复。" + ex.Message + "请将文件发给程序员，进行分析";
                MessageBox.Show(s, "系统软件判断", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return s;
            }
        }
        /// <summary>
        /// Changes no data; it only stamps the header so the file moves past version 901.
        /// </summary>
        string _901GG_UPDATE2013(XmProject_Data_Compare _xmProject)
        {
            try
            {
                string str = string.Empty;
                _xmProject.m_fileinfo.FileVersion = 901;
                _xmProject.m_fileinfo.CheckVersion = 901;
                return str;
            }
            catch (Exception ex)
            {
                string s = "软件发生异常，系统进行强制恢复。" + ex.Message + "请将文件发给程序员，进行分析";
                MessageBox.Show(s, "系统软件判断", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return s;
            }
        }
        /// <summary>
        /// Trims each project item's gGcList. A list of exactly three entries whose Lb values are
        /// 1, 2 and 3 in that order is left as is, and any other list keeps only its Lb 3 entries.
        /// Example: Lb values [1, 3, 2, 3] become [3, 3], [1, 2, 3] stays unchanged and [2, 1, 3]
        /// becomes [3].
        /// </summary>
        string _902GC_PIPEDATA_UPDATE(XmProject_Data_Compare _xmProject)
        {
            try
            {
                string str = string.Empty;
                foreach (XmProject_Data data in _xmProject.ListXmpro)
                {
                    if (data.gGcList.Count == 3)
                    {
                        if (data.gGcList[0].Lb == 1 && data.gGcList[1].Lb == 2 && data.gGcList[2].Lb == 3)
                        {
                            continue;
                        }
                    }
                    ListExtensions.RemoveAll<ZaoJia_Property>(data.gGcList, p => p.Lb != 3);
                }
                _xmProject.m_fileinfo.FileVersion = 902;
                _xmProject.m_fileinfo.CheckVersion = 902;
                return str;
            }
            catch (Exception ex)
            {
                string s = "软件发生异常，系统进行强制恢复。" + ex.Message + "请将文件发给程序员，进行分析";
                MessageBox.Show(s, "系统软件判断", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return s;
            }
        }
        /// <summary>
        /// Like the 901 step, this only stamps the header, here with 903.
        /// </summary>
        string _903GC_FUNCTION_UPDATE(XmProject_Data_Compare _xmProject)
        {
            try
            {
                string str = string.Empty;
                _xmProject.m_fileinfo.FileVersion = 903;
                _xmProject.m_fileinfo.CheckVersion = 903;
                return str;
            }
            catch (Exception ex)
            {
                string s = "软件发生异常，系统进行强制恢复。" + ex.Message + "请将文件发给程序员，进行分析";
                MessageBox.Show(s, "系统软件判断", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return s;

            }
        }
        /// <summary>
        /// 增加设备清单工料描述
        /// </summary>
        string _904GC_SBINFO_UPDATE(XmProject_Data_Compare _xmProject)
        {
            try
            {
                string str = string.Empty;
                // Each Lb 3 entry gets its own new EQUIPMENT_GL property in its "itembaseinfo"
                // list, so that list must already exist on every such entry.
                foreach (XmProject_Data xmdata in _xmProject.ListXmpro)
                {
                    foreach (ZaoJia_Property sBItem in xmdata.gGcList.Where(p => p.Lb == 3))
                    {
                        _Property _PRO = new _Property();
                        _PRO.Bm = "EQUIPMENT_GL";
                        _PRO.Mc = "工料描述";
                        _PRO.Value = "";
                        _PRO.Lb = 0;
                        _PRO.IsShow = false;
                        sBItem.DicProperty["itembaseinfo"].Add(_PRO);
                    }
                }
                // After the loop, a separate project-level EQUIPMENT_GL property goes into
                // "dingGeGCInfo", the list the 900 step creates.
                _Property _PROO = new _Property();
                _PROO.Bm = "EQUIPMENT_GL";
                _PROO.Mc = "工料描述";
                _PROO.Value = "";
                _PROO.Lb = 0;
                _PROO.IsShow = false;
                _xmProject.DicProperty["dingGeGCInfo"].Add(_PROO);
                _xmProject.m_fileinfo.FileVersion = 904;
                _xmProject.m_fileinfo.CheckVersion = 904;
                return str;

            }
            catch (Exception ex)
            {
                string s = "软件发生异常，系统进行强制恢复。" + ex.Message + "请将文件发给程序员，进行分析";
                MessageBox.Show(s, "系统软件判断", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return s;
            }
        }
    }
}
