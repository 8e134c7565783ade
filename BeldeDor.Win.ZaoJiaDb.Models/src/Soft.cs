using System.ComponentModel.DataAnnotations;

#if ZAOJIADB
namespace BeldeDor.Win.ZaoJiaDb.Models
#elif ZAOJIA
namespace BeldeDor.Win.ZaoJia.Models
#elif ZAOJIASJ
namespace BeldeDor.Win.ZaoJiaSJ.Models
#else
namespace BeldeDor.WPF.ZaoJia.Models
#endif
{
    /// <summary>
    /// Every property here has a private setter, so outside code can read these values but can set
    /// them only from inside this class or by reflection.
    /// </summary>
    public class SoftInfo_BasicInfo : ModelBase
    {
        public string Area { get; private set; }

        public string GcFileExt { get; private set; }

        public string XmFileExt { get; private set; }

        public string VBGcFileExt { get; private set; }

        public string VBXmFileExt { get; private set; }
    }

    /// <summary>
    /// 精度设置
    /// </summary>
    public class SoftInfo_Precision
    {
        /// <summary>
        /// Each precision starts at zero until it is set.
        /// </summary>
        public int PreDeGLJ { get; set; }
        public int PreZCDj { get; set; }
        public int PreZCHj { get; set; }
        public int PreZCSl { get; set; }
        public int PreZCXhj { get; set; }
        public int PreZCXxj { get; set; }
        public int PreZgr { get; set; }
        public int PreDeSl { get; set; }
        public int PreDeCySl { get; set; }
        public int PreGLJXxj { get; set; }
    }
}
