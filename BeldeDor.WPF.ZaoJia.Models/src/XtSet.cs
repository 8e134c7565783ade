/*
 * Groups system settings into version, software, quota-data, UI and user-defined sections plus two
 * lists of project-information entries. The constructor fills every member with an empty instance,
 * so none starts null.
 */
using System;
using System.Collections.Generic;

namespace BeldeDor.WPF.ZaoJia.Models
{
    public class XtSet
    {
        public XtSet_Version Version; //版本信息
        public XtSet_SoftInfo SoftInfo; //软件基本信息
        public XtSet_DeData DeData; //定额数据有关设置(编码、章节、显定额、小数点等等)
        public XtSet_UI UI; //界面设置
        public XtSet_UserDef UserDef; //用户自定义
        public List<XtSet_Gcxx> Gcxx; //工程信息
        /// <summary>
        /// This list shares Gcxx's element type but is a separate list instance.
        /// </summary>
        public List<XtSet_Gcxx> GcxxBm; //工程信息bm(用于解析用的bm对应开发实际意义上的dm)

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
