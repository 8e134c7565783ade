namespace BeldeDor.WPF.ZaoJia.Models
{
    // Constant classes that the WPF program names in this namespace. Their texts are hidden strings of the program: each
    // constant is its own name as text.

    public static class AuxGlo
    {
        /// <summary>费用代号 of the fee calculation rows.</summary>
        public static class Fystrs
        {
            public const string SGFY = "SGFY";
            public const string JTGJF = "JTGJF";
            public const string ZHJ = "ZHJ";
            public const string HJ = "HJ";
            public const string WHFGLJF = "WHFGLJF";
            public const string QTGLZC = "QTGLZC";
        }
    }

    public static class ZaoJia_MessageInfo
    {
        public const string F_SI_38 = "F_SI_38";
        public const string F_SI_39 = "F_SI_39";
        public const string F_SI_40 = "F_SI_40";
        public const string F_SI_49 = "F_SI_49";
    }

    public static class Model
    {
        /// <summary>Groups of the project information (ZaoJia_Property.GetValue(key, bm)): 招标 and 投标.</summary>
        public static class Zb_Section
        {
            public const string D_Z = "D_Z";
            public const string D_T = "D_T";
        }
    }
}
