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
    /// <summary>
    /// Marked serializable so the whole header can be written to and read from a project file;
    /// renaming or reordering fields may break reading existing files.
    /// </summary>
    [Serializable]
	public class FileInfo
    {
        /// <summary>
        /// Every string field except the times, file name and Czzt starts as empty, not null, so
        /// ToString prints blanks for them.
        /// </summary>
        public FileInfo()
		{
			File="清单大师造价文件";
			IsXm=true;
			Area="";
			OriginalVersion="";
			Version="";
			Pwd="";
			Gcmc="";
			Zzj="";
			Bz="";
			// A file made by this program carries its soft number (Config\Version.xml IntSoft).
			Soft=GlobalZaoJia.gSet?.Version?.IntSoft ?? 0;
        }

		public string File;
		public bool IsXm;
		public string Area;
		public string OriginalVersion;
		public string Version;
        public int CheckVersion;
		public int FileVersion;
		public string FileName;
		public string CreateTime;
		public string SaveTime;
		public string Pwd;
		public string Gcmc;
		public string Zzj;
		public string Bz;
        public string Czzt;
		public int Jjff;
        public int count;
        public override string ToString()
        {
            return "地区:" + Area + " 项目:" + IsXm + " 版本1:" + OriginalVersion + " 版本2:" + Version + " 版本3:" + FileVersion + " 时间1:" + CreateTime + " 时间2:" + SaveTime + " 工程名称:" + Gcmc;
        }

		public int Soft;
    }
}
