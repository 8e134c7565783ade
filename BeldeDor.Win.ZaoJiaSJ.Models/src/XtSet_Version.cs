/*
 * Version details: PublishDate, StdVersion, Title and IntSoft have private setters that nothing
 * here assigns, so they read as null or 0, while Version and SysUpdateVersion can be set from
 * outside.
 */
using System;
using System.Windows;
using System.Windows.Forms;
using BeldeDor.Win.ZaoJia.Common;
using BeldeDor.Win.ZaoJia.Common.Helpers;
using System.Xml.XPath;

namespace BeldeDor.Win.ZaoJiaSJ.Models
{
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
