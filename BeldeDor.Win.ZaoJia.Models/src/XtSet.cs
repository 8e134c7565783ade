/*
 * Gathers the system settings into one object: version, software info, quota-related data, UI
 * settings, user settings and two project-information lists. Nothing here loads or saves them, so
 * callers fill the fields after construction.
 */
using System;
using System.Collections.Generic;
using System.Xml.XPath;
using BeldeDor.Win.ZaoJia.Common.Helpers;
using BeldeDor.WPF.ZaoJia.Common.Helpers;

namespace BeldeDor.Win.ZaoJia.Models
{
    /// <summary>
    /// 总类 系统设置
    /// </summary>
    public class XtSet
    {
        /// <summary>
        /// 软件版本信息类
        /// </summary>
        public XtSet_Version Version;
        /// <summary>
        /// 软件其他信息
        /// </summary>
        public XtSet_SoftInfo SoftInfo;
        /// <summary>
        /// 与定额相关的数据库数据
        /// </summary>
        public XtSet_DeData DeData;

        public XtSet_UI UI;

        /// <summary>
        /// 独立设置类
        /// </summary>
        public XtSet_UserDef UserDef;

        /// <summary>
        /// 工程信息列表
        /// </summary>
        public List<XtSet_Gcxx> Gcxx;
        /// <summary>
        /// 标底工程信息列表
        /// </summary>
        public List<XtSet_Gcxx> GcxxBm;

        /// <summary>
        /// Creates every member, so right after construction none of the seven fields is null and
        /// both lists are empty.
        /// </summary>
        public XtSet()
        {
            Version = new XtSet_Version();
            SoftInfo = new XtSet_SoftInfo();
            DeData = new XtSet_DeData();
            UI = new XtSet_UI();
            UserDef = new XtSet_UserDef();
            Gcxx = new List<XtSet_Gcxx>();
            GcxxBm = new List<XtSet_Gcxx>();
        }
    }
}
