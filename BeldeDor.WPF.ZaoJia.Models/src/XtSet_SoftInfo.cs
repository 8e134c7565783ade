using System.ComponentModel.DataAnnotations;

namespace BeldeDor.WPF.ZaoJia.Models
{
    /// <summary>
    /// 系统软件信息设置
    /// </summary>
    public partial class XtSet_SoftInfo
    {
        /// <summary>
        /// 软件基本信息
        /// </summary>
        public SoftInfo_BasicInfo BasicInfo;
        /// <summary>
        /// 小数精度
        /// </summary>
        public SoftInfo_Precision Precision;
        /// <summary>
        /// 构造方法
        /// </summary>
        public XtSet_SoftInfo()
        {
            // Both parts are created here, so a new settings object never has a null BasicInfo or
            // Precision.
            BasicInfo = new SoftInfo_BasicInfo();
            Precision = new SoftInfo_Precision();
        }
    }
}
