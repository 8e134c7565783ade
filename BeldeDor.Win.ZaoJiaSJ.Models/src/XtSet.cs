/*
 * Root of the settings tree: it groups the Version, SoftInfo, DeData, UI and UserDef parts, plus
 * two lists of XtSet_Gcxx entries, Gcxx and GcxxBm. The constructor creates every part, so none is
 * null on a new instance, but all are public fields and can later be replaced, even with null.
 */
using System.Collections.Generic;
using BeldeDor.Win.ZaoJia.Common;
using BeldeDor.Win.ZaoJia.Common.Helpers;

namespace BeldeDor.Win.ZaoJiaSJ.Models
{
    public class XtSet
    {
        public XtSet_Version Version;

        public XtSet_SoftInfo SoftInfo;

        public XtSet_DeData DeData;

        public XtSet_UI UI;

        public XtSet_UserDef UserDef;

        public List<XtSet_Gcxx> Gcxx;

        public List<XtSet_Gcxx> GcxxBm;

        public XtSet()
        {
            this.Version = new XtSet_Version();
            this.SoftInfo = new XtSet_SoftInfo();
            this.DeData = new XtSet_DeData();
            this.UI = new XtSet_UI();
            this.UserDef = new XtSet_UserDef();
            this.Gcxx = new List<XtSet_Gcxx>();
            this.GcxxBm = new List<XtSet_Gcxx>();
        }
    }
}
