using System;

namespace BeldeDor.WPF.ZaoJia.Models
{
    /// 文件信息 保存最近存储文件的信息
    [Serializable]
    public class FileInfo
    {
        #region 构造函数
        /// <summary>
        /// Every string field except FileName, CreateTime, SaveTime and Czzt starts as empty rather
        /// than null, so ToString and string comparisons on them need no null checks.
        /// </summary>
        public FileInfo()
        {
            // The file header is set to a fixed marker here; the field comment says it is used for
            // checking.
            this.File = "清单大师造价文件";
            this.IsXm = true;
            this.Area = "";
            this.OriginalVersion = "";
            this.Version = "";
            this.Pwd = "";
            this.Gcmc = "";
            this.Zzj = "";
            this.Bz = "";
        }
        /// <summary>
        /// Builds a one-line summary for log messages; null fields such as the two times
        /// concatenate as empty text.
        /// </summary>
        public override string ToString()
        {
            return "地区:" + this.Area + " 项目:" + this.IsXm + " 版本1:" + this.OriginalVersion + " 版本2:" + this.Version + " 版本3:" + this.FileVersion + " 时间1:" + this.CreateTime + " 时间2:" + this.SaveTime + " 工程名称:" + this.Gcmc;
        }

        #endregion

        #region 属性
        /// <summary>  造价文件头 用于校验的</summary> 
        public string File;
        /// <summary>  是工程文件</summary> 
        public bool IsXm;
        /// <summary>  地区</summary> 
        public string Area;
        /// <summary>  原始版本</summary> 
        public string OriginalVersion;
        /// <summary>  更改版本</summary> 
        public string Version;
        /// <summary>  存储的校验的版本 该值不应该被改变</summary> 
        public int CheckVersion;
        /// <summary>  存储在文件中的版本 会有变化</summary> 
        public int FileVersion;
        ///文件名
        public string FileName;
        ///造价文件 创建时间
        public string CreateTime;
        ///上次保存时间
        public string SaveTime;
        /// <summary>  密码 </summary>
        public string Pwd;
        /// <summary>  工程名称 </summary>
        public string Gcmc;
        /// <summary>  总造价 </summary>
        public string Zzj;
        /// <summary>  备注 </summary>
        public string Bz;
        /// <summary>  操作状态 </summary>
        public string Czzt;
        /// <summary>  计价方法 </summary>
        public int Jjff;
        /// <summary>  文件打开记数 </summary>
        public int count;
        #endregion
    }
}
