namespace BeldeDor.Win.ZaoJia.Language
{
    /// <summary>
    /// Texts of frmSeeXmInfo: the names of its grid's columns (selected, project name, total), the name column's
    /// star width, and the text around a file's type in its file list.
    /// </summary>
    public static class LangMsg
    {
        public const string frmSeeXmInfo_str0 = "Mc";
        public const string frmSeeXmInfo_str1 = "*";
        public const string frmSeeXmInfo_str2 = "Zzj";
        public const string frmSeeXmInfo_str3 = "";
        public const string frmSeeXmInfo_str4 = " ";
        public const string frmSeeXmInfo_str5 = "IsSelected";
    }
}
