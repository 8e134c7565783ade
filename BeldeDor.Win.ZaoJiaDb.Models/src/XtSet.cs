/*
 * Gathers the system settings in one object: version, software information, quota data, UI, user
 * definitions and two XtSet_Gcxx lists. The constructor creates every member, so a new instance
 * has no null part and both lists start empty.
 */
using System;
using System.Collections.Generic;

namespace BeldeDor.Win.ZaoJiaDb.Models
{
    public class XtSet
    {
        public XtSet_Version Version;
        public XtSet_SoftInfo SoftInfo;
        public XtSet_DeData DeData;
        public XtSet_UI UI;
        public XtSet_UserDef UserDef;
        /// <summary>
        /// 导入造价表及编制说明
        /// </summary>
        public List<XtSet_Gcxx> Gcxx;
        public List<XtSet_Gcxx> GcxxBm;
        public XtSet()
        {
            this.Version = new XtSet_Version();
            this.SoftInfo = new XtSet_SoftInfo();
            DeData = new XtSet_DeData();
            UI = new XtSet_UI();
            UserDef = new XtSet_UserDef();
            Gcxx = new List<XtSet_Gcxx>();
            GcxxBm = new List<XtSet_Gcxx>();
        }
    }
}
