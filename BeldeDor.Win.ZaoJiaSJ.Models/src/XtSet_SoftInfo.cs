/*
 * Bundles SoftInfo_BasicInfo and SoftInfo_Precision; the constructor creates both, so they start
 * non-null, though as public fields they can be replaced.
 */
using System.Windows;
using System.Windows.Forms;
using BeldeDor.Win.ZaoJia.Common;
using BeldeDor.Win.ZaoJia.Common.Helpers;

namespace BeldeDor.Win.ZaoJiaSJ.Models
{
    public class XtSet_SoftInfo
    {
        public SoftInfo_BasicInfo BasicInfo;

        public SoftInfo_Precision Precision;

        public XtSet_SoftInfo()
        {
            BasicInfo = new SoftInfo_BasicInfo();
            Precision = new SoftInfo_Precision();
        }
    }
}
