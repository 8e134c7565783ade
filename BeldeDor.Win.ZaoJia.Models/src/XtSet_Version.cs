/*
 * Holds version details. PublishDate, StdVersion, Title and IntSoft have private setters and no
 * code here assigns them, so they keep their defaults, while Version and SysUpdateVersion can be
 * set from outside.
 */
using System;

namespace BeldeDor.Win.ZaoJia.Models
{
    /// <summary>
    /// 软件版本信息类
    /// </summary>
    public class XtSet_Version
    {
        public string PublishDate { get; private set; }

        public string StdVersion { get; private set; }

        public string Title { get; private set; }

        public string Version { get; set; }

        public int IntSoft { get; private set; }

        public int SysUpdateVersion { get; set; }
    }
}
