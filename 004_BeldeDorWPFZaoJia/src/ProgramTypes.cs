using System.Collections.Generic;
using BeldeDor.WPF.ZaoJia.Models;

namespace BeldeDor.WPF.ZaoJia
{
    // Classes and enums that the program's files use and the first commit lacks, written from their callers
    // (the members they set and read).

    /// <summary>A node of the resource category tree (人材机类别) of the material summary and project views.</summary>
    public class RcjLeibie
    {
        // The resource categories (RcjLb): 1 人工, 2 材料, 3 机械, 4 主材, 5 设备.
        public const int RCJ_RG = 1;
        public const int RCJ_CL = 2;
        public const int RCJ_JX = 3;
        public const int RCJ_SB = 5;

        public string Leibie { get; set; }
        public int Lever { get; set; }
        public int RcjLb { get; set; }
        public bool IsVisible { get; set; }
        public RcjLeibie Parent { get; set; }
        public List<RcjLeibie> Children { get; set; }
    }

    /// <summary>A column of a report layout, as the column settings dialog shows and saves it.</summary>
    public class ColumnSet
    {
        public int ID { get; set; }
        public int SerialNumber { get; set; }
        public string DisName { get; set; }
        public bool IsDis { get; set; }
        public string Remark { get; set; }
        public string Accuracy { get; set; }
        public double Width { get; set; }
        public int Alignment { get; set; }
    }

    /// <summary>A feature description of a bill item (JD_QingDanXMMS rows, read by DbEntrance.GetXmtzms).</summary>
    public class ZaoJia_Qd_Xmtzms
    {
        public int Tzmsid { get; set; }
        public string Xmtz { get; set; }
        public string XmtzMs { get; set; }
        public string Bm { get; set; }
        public string Xmmc { get; set; }
        public string b1 { get; set; }
    }

    /// <summary>A provisional sum offered for import, with its selection mark.</summary>
    public class ZaoJia_GC_ZljeXZ
    {
        public bool IsSel { get; set; }
        public ZaoJia_GC_Zlje Zlje { get; set; }
    }

    /// <summary>A provisional specialty work item offered for import, with its selection mark.</summary>
    public class ZaoJia_GC_ZygczgXZ
    {
        public bool IsSel { get; set; }
        public ZaoJia_GC_Zygczg Zygczgj { get; set; }
    }

    /// <summary>A budget row of the bill-item kind, told apart from the other budget rows by its type.</summary>
    public class ZaoJia_GC_Qd : ZaoJia_GC_Zhys
    {
    }

    /// <summary>Supplies the names of the settings the splash screen reads (hidden names: each is its own name
    /// as text, shared/PLAN.md, Hidden strings).</summary>
    public static class UC
    {
        public class G
        {
            public string Day() { return "Day"; }
            public string Date() { return "Date"; }
            public string CrmDay() { return "CrmDay"; }
        }
    }

    /// <summary>The fitting choices of the pipeline insulation dialog (frmYouQiBWJS).</summary>
    public enum YongChuJJ { 无 = 0, 不出 = 1, 波纹管 = 2, 钢绞线_钢束 = 3 }

    public enum YouQiSL { 单 = 0, 双 = 1 }

    public enum YongChuLX { 出膨胀 = 1 }
}

namespace BeldeDor.WPF.ZaoJia.Language
{
    /// <summary>Looks up the program's texts by key. The language tables are absent, so each text is its key.</summary>
    public static class MultiLanguage
    {
        public static string GetString(string key) { return key; }
    }
}
