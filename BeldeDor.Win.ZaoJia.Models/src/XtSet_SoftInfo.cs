/*
 * Holds basic software info and precision settings, both created in the constructor, so neither
 * starts null.
 */
namespace BeldeDor.Win.ZaoJia.Models
{
    public class XtSet_SoftInfo
    {
        public SoftInfo_BasicInfo BasicInfo;
        public SoftInfo_Precision Precision;
        public XtSet_SoftInfo()
        {
            this.BasicInfo = new SoftInfo_BasicInfo();
            this.Precision = new SoftInfo_Precision();
        }
    }
}
