/*
 * Holds process-wide mutable settings and four runs of integer index constants as static members.
 * Each run restarts at zero, so equal values from different runs are not interchangeable.
 */
namespace BeldeDor.WPF.ZaoJia.Common
{
    using System.Runtime.CompilerServices;

    public static class ClsCommon
    {
        /// <summary>
        /// These fields are public and writable, so any code can change them and every reader sees
        /// the change.
        /// </summary>
        public static string g_StrSuoHao;
        public static string g_StrSoftName;
        public static bool g_BolRuanJianJS;
        /// <summary>
        /// First run: 0 through 8.
        /// </summary>
        public const int BEIZHUIndex = 0;
        public const int PEIBIIndex = 1;
        public const int DANJIAIndex = 2;
        public const int JJCXIndex = 3;
        public const int GCLIndex = 4;
        public const int QDTZIndex = 5;
        public const int ZHIYINIndex = 6;
        public const int MBGJIndex = 7;
        public const int HUANSUANQK = 8;
        /// <summary>
        /// Second run: restarts at 0 and ends at 5.
        /// </summary>
        public const int GCGKIndex = 0;
        public const int FLSZIndex = 1;
        public const int FBFXIndex = 2;
        public const int RCJHZIndex = 3;
        public const int FenTanIndex = 4;
        public const int TiaoJiaIndex = 5;
        /// <summary>
        /// Third run: 0 through 9.
        /// </summary>
        public const int AllQtxmIndex = 0;
        public const int ZLJEIndex = 1;
        public const int ZGJIndex = 2;
        public const int CLZGIndex = 3;
        public const int ZYGCZGIndex = 4;
        public const int FBRGYCLIndex = 5;
        public const int CBRZYCLIndex = 6;
        public const int JRGIndex = 7;
        public const int ZCBFWFIndex = 8;
        public const int SPYQZIndex = 9;
        /// <summary>
        /// Fourth run: 0 through 2.
        /// </summary>
        public const int DEIndex = 0;
        public const int QDIndex = 1;
        public const int FBJGIndex = 2;

        [MethodImpl(MethodImplOptions.NoInlining)]
        static ClsCommon()
        {
            // The two strings get non-null starting values and the flag is set to true before any
            // member is first used.
            g_StrSuoHao = string.Empty;
            g_StrSoftName = "";
            g_BolRuanJianJS = true;
        }
    }
}
