using System;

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
    public class XtSet_Version
    {
        /// <summary>
        /// Only Version and SysUpdateVersion have public setters. The other four can be set only
        /// inside this class or by reflection.
        /// </summary>
        public string Version { get; set; }

        public string PublishDate { get; private set; }

        public string StdVersion { get; private set; }

        public string Title { get; private set; }

        public int IntSoft { get; private set; }

        public int SysUpdateVersion { get; set; }

    }
}
