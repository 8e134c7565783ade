namespace BeldeDor.WPF.ZaoJia.Properties
{
    // The program's resource texts (the Properties and Resources string tables). Like the program's other
    // strings they are hidden: each entry holds its own name as text.

    internal static class Resources
    {
        /// <summary>
        /// Each value equals its member name. When renaming a constant, change its text too, so
        /// that name and value stay the same.
        /// </summary>
        internal const string STR_TREE_SELECT = "STR_TREE_SELECT";
        internal const string str20460 = "str20460";
        internal const string str20465 = "str20465";
        internal const string str20466 = "str20466";
        internal const string str20467 = "str20467";
        internal const string str20468 = "str20468";
        internal const string str20469 = "str20469";
        internal const string str20470 = "str20470";
        internal const string str20528 = "str20528";
        internal const string TBX_Param = "TBX_Param";
    }
}

namespace BeldeDor.WPF.ZaoJia.Resources
{
    /// <summary>
    /// Inside this namespace the simple name WPF means this class, not the BeldeDor.WPF namespace.
    /// In BeldeDor.WPF.ZaoJia the simple name Resources means this namespace, so the class there
    /// has to be written Properties.Resources.
    /// </summary>
    internal static class WPF
    {
        internal const string FenBu_GetTmp = "FenBu_GetTmp";
        internal const string FenBu_JcTmp = "FenBu_JcTmp";
        internal const string FenBu_JcTmp1 = "FenBu_JcTmp1";
        internal const string FenBu_JcTmp2 = "FenBu_JcTmp2";
        internal const string FenBu_NoTmp = "FenBu_NoTmp";
        internal const string FenBu_NoTmp1 = "FenBu_NoTmp1";
        internal const string FenBu_NoTmp2 = "FenBu_NoTmp2";
        internal const string FenBu_Ssfybm = "FenBu_Ssfybm";
        internal const string FenBu_TmpName = "FenBu_TmpName";
        internal const string FenBu_YgzgzfBm = "FenBu_YgzgzfBm";
        internal const string FenBu_YgzzfBm = "FenBu_YgzzfBm";
    }

    internal static class ResourceStringWPF
    {
        internal const string kFenBuFxView1 = "kFenBuFxView1";
        internal const string kFenBuFxView2 = "kFenBuFxView2";
        internal const string kFenBuFxView3 = "kFenBuFxView3";
    }

    internal static class ResMsg
    {
        internal const string Hint = "Hint";
        internal const string HuiFuYsDejMsg = "HuiFuYsDejMsg";
        internal const string HuiFuYsDejFinish = "HuiFuYsDejFinish";
    }

    internal static class ResGcRes
    {
        internal const string buxinji = "buxinji";
    }

    internal static class ResRcj
    {
        internal const string Rgf = "Rgf";
        internal const string Clf = "Clf";
        internal const string Jsj = "Jsj";
        internal const string Glf = "Glf";
        internal const string Sbf = "Sbf";
    }
}
