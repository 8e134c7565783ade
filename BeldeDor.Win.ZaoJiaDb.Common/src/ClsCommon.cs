/*
 * Holds process-wide settings as static fields, plus groups of integer index constants. Each group
 * numbers from 0 or 1 on its own, so values repeat across groups: BEIZHUIndex and GCGKIndex are
 * both 0, and CSQDIndex and FBJGIndex are both 2.
 */
namespace BeldeDor.Win.ZaoJiaDb.Common
{
    using C1.Win.C1FlexGrid;
    using System.Runtime.CompilerServices;

    public static class ClsCommon
    {
        public static string g_StrSuoHao;
        public static string g_StrSoftName;
        public static bool g_BolRuanJianJS;
        public const int BEIZHUIndex = 0;
        public const int PEIBIIndex = 1;
        public const int DANJIAIndex = 2;
        public const int GCLIndex = 3;
        public const int QDTZIndex = 4;
        public const int ZHIYINIndex = 5;
        public const int MBGJIndex = 6;
        public const int HUANSUANQK = 7;
        public const int QDSRCIndex = 8;
        public const int GCGKIndex = 0;
        public const int FLSZIndex = 1;
        public const int FBFXIndex = 2;
        public const int CSXMIndex = 3;
        public const int QTXMIndex = 4;
        public const int RCJHZIndex = 5;
        public const int GCZJIndex = 6;
        public const int AllQtxmIndex = 1;
        public const int ZLJEIndex = 2;
        public const int CLZGIndex = 3;
        public const int ZYGCZGIndex = 4;
        public const int FBRGYCLIndex = 5;
        public const int CBRZYCLIndex = 6;
        public const int JRGIndex = 7;
        public const int ZCBFWFIndex = 8;
        public const int SPYQZIndex = 9;
        public const int DEIndex = 0;
        public const int QDIndex = 1;
        public const int CSQDIndex = 2;
        /// <summary>
        /// Has the same value 2 as CSQDIndex, ZLJEIndex and FBFXIndex, so a switch cannot list two
        /// of these as separate cases.
        /// </summary>
        public const int FBJGIndex = 2;

        /// <summary>
        /// Starts both strings as empty rather than null and the flag as true, before any member of
        /// the class is first used.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static ClsCommon()
        {
            g_StrSuoHao = string.Empty;
            g_StrSoftName = "";
            g_BolRuanJianJS = true;
        }
    }
}
