using System;
using System.IO;
using System.Xml.Linq;

namespace BeldeDor.WPF.ZaoJia.Common.Helpers
{
    /// <summary>
    /// The program's folders. Each ends with a separator, so callers append names to it: RootDir is the
    /// program's folder, DataDir its Data folder (Config, Dek, Log...), GongYongDir the common folder Data\公用.
    /// </summary>
    public static class DirHelper
    {
        public static string RootDir
        {
            get
            {
                string dir = AppDomain.CurrentDomain.BaseDirectory;
                return dir.EndsWith(Path.DirectorySeparatorChar.ToString()) ? dir : dir + Path.DirectorySeparatorChar;
            }
        }

        public static string DataDir
        {
            get { return Path.Combine(RootDir, "Data") + Path.DirectorySeparatorChar; }
        }

        public static string GongYongDir
        {
            get { return Path.Combine(DataDir, "公用") + Path.DirectorySeparatorChar; }
        }

        /// <summary>
        /// The area the software is set up for: the value of BasicInfo's Area in Config\SoftInfo.xml, "" without one.
        /// </summary>
        public static string Area
        {
            get
            {
                string file = Path.Combine(DataDir, "Config", "SoftInfo.xml");
                if (!File.Exists(file))
                    return "";
                XElement area = XDocument.Load(file).Root?.Element("BasicInfo")?.Element("Area");
                return area?.Attribute("value")?.Value ?? "";
            }
        }

        /// <summary>
        /// The folder, under RootDir, for temporary output files; it is created when asked for.
        /// </summary>
        public static string tempOutPutFilePath
        {
            get
            {
                Directory.CreateDirectory(Path.Combine(RootDir, "Temp"));
                return "Temp" + Path.DirectorySeparatorChar;
            }
        }
    }
}
