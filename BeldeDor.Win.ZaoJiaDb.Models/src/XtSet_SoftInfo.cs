/*
 * Pairs the basic information with the precision settings. The constructor creates both, so
 * neither is null on a new instance.
 */
namespace BeldeDor.Win.ZaoJiaDb.Models
{
    /// <summary>
    /// 软件信息设置
    /// </summary>
    public class XtSet_SoftInfo
    {
        public SoftInfo_BasicInfo BasicInfo;
        /// <summary>
        /// 精度设置
        /// </summary>
        public SoftInfo_Precision Precision;
        public XtSet_SoftInfo()
        {
            BasicInfo = new SoftInfo_BasicInfo();
            Precision = new SoftInfo_Precision();
        }
    }
}
