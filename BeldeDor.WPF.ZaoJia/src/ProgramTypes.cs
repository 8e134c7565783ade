using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using BeldeDor.WPF.ZaoJia.Models;

namespace BeldeDor.WPF.ZaoJia
{
    // Classes and enums that the program's files use, with the members their callers set and read.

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
    /// as text).</summary>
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

    /// <summary>The caption of an enum value: its Description attribute, else its name.</summary>
    public static class EnumHelper
    {
        public static string GetDescription(Enum value)
        {
            var field = value.GetType().GetField(value.ToString());
            var attribute = field == null ? null : (DescriptionAttribute)Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute));
            return attribute == null ? value.ToString() : attribute.Description;
        }

        public static string Des(this Enum value) => GetDescription(value);
    }

    /// <summary>
    /// Lookups of the program's hidden texts (language items, global resources, encoded literals). Their tables are
    /// absent, so each hands back its key or argument as text.
    /// </summary>
    public static class PMisc
    {
        public static string GetLangItemValue(string key) => key;
    }

    public static class ConstHelper
    {
        public static class StringHelper
        {
            public static string GetGlobalResourceValueString(string key, string resourceSet) => key;
        }
    }

    public static class ZaoJiaLanguage
    {
        public static string GetText(ECode code) => code.ToString();
    }

    public static class Rstring
    {
        public static string get(string key) => key;
    }

    public static class EncodeHelper
    {
        public static string Decode(string text) => text;
    }

    public static class CharExtension
    {
        public static string _CharSX(string text) => text;
    }

    public static class ObjBase
    {
        public static string ToString(Enum value) => value.ToString();
    }

    public static class SE2
    {
        public static string Wcm() => "Wcm";
        public static string Wcm2() => "Wcm2";
        public static string Wcm3() => "Wcm3";
        public static string Wcm4() => "Wcm4";
        public static string Wcm5() => "Wcm5";
    }

    public static class VersionInfo
    {
        public static string GetOPWebServiceZhJH() => "GetOPWebServiceZhJH";
    }

    public static class IOHelper
    {
        public static void CheckOrCreateDir(string path)
        {
            if (!Directory.Exists(path)) Directory.CreateDirectory(path);
        }
    }

    /// <summary>The dongle's number that the material price web service is asked with: the first key the licence
    /// check found (App._keyNumList), else empty.</summary>
    public static class Config
    {
        public static string LockSn => App._keyNumList.FirstOrDefault() ?? "";
    }
}

namespace BeldeDor.WPF.ZaoJia.Language
{
    /// <summary>Looks up the program's texts by key. The language tables are absent, so each text is its key.</summary>
    public static class MultiLanguage
    {
        public static string GetString(string key) { return key; }
    }
}
