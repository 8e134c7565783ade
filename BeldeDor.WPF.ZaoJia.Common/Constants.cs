namespace BeldeDor.WPF.ZaoJia.Common
{
    /// <summary>
    /// Constants of the common library that the WPF program reads. Their texts (property keys, material categories) are hidden
    /// like the program's other strings: each constant holds its own name as text.
    /// </summary>
    public static class Constant
    {
        public const string ATTRIBUTE_JSFF = "ATTRIBUTE_JSFF";
        public const string LOCATION_FENBUFXCCS = "LOCATION_FENBUFXCCS";
        public const string E_RCJ_LEIBIE_RENGONG = "E_RCJ_LEIBIE_RENGONG";
        public const string E_RCJ_LEIBIE_JIXIE = "E_RCJ_LEIBIE_JIXIE";
        public const string E_RCJ_LEIBIE_JXYCL = "E_RCJ_LEIBIE_JXYCL";
        public const string RENGONG = "RENGONG";
        public const string JIANZHU = "JIANZHU";
    }

    /// <summary>
    /// The obfuscator's string decoder that the WPF program calls (YanMao.Base(code, radix)); its table is absent, so it hands
    /// back its argument as text.
    /// </summary>
    public static class YanMao
    {
        public static string Base(long code, int radix)
        {
            return code.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}

namespace BeldeDor.WPF.ZaoJia.Common.Local
{
    /// <summary>
    /// The library's string resources that the WPF program reads (Local.Strings); their resource file is absent, so, like the
    /// program's other hidden strings, each one is its own name as text.
    /// </summary>
    public static class Strings
    {
        public static string Str_TiShi { get { return "Str_TiShi"; } }
        public static string Str_YiJieSuo { get { return "Str_YiJieSuo"; } }
        public static string Str_QingXuanZeGongShiGongChengLiangHangHouZaiFaFenShiLie { get { return "Str_QingXuanZeGongShiGongChengLiangHangHouZaiFaFenShiLie"; } }
        public static string Str_QingXinJianGongChengLiangHangHouZaiFaFenShiLie { get { return "Str_QingXinJianGongChengLiangHangHouZaiFaFenShiLie"; } }
    }
}
