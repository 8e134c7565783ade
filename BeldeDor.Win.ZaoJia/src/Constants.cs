using System;

namespace BeldeDor.Win.ZaoJia
{
    // Names the program's files use for grid columns, table and field keys, categories and
    // captions, whose classes are not in the repository. Where only the name is used (enum
    // members, and the string constants that stand for hidden text), each one's text is its
    // own name.

    /// <summary>工程核查表格的列名</summary>
    public enum gvEnumgriDb { GCZBIndex, NameZB, RightZB, MarkZB, YSSL, ZHDJ, ZHHJ }

    /// <summary>单位工程汇总的费用类别</summary>
    public enum EnumDwtlevel { dj, jj, rgf, clf, jxf, zcf, fbhj }

    /// <summary>造价表名</summary>
    public enum EnumZjTableName { gczj, xmzj }

    /// <summary>外部清单类型</summary>
    public enum EnumWbqdlx { zs }

    /// <summary>项目层次</summary>
    public enum EnumXmtlevel { fbjgs }

    /// <summary>工程树的节点类型</summary>
    public enum EnumTreeItemType { 项目, 单位工程 }

    /// <summary>造价表名</summary>
    public enum EmZaoJiaTableNames { XmMain }

    /// <summary>造价容器名</summary>
    public enum ZaojiaContainerName { Csxm }

    /// <summary>最近文件表格的列: 0 is the row number column</summary>
    public enum GridColumnsType { Index, DisplayName, Date, Path }

    /// <summary>导出类型</summary>
    public enum Caption { ExportExcelType导出Excel类型2019 }

    public static class ProDataBll
    {
        /// <summary>标准类型: XiangMu is the project-level rate book</summary>
        public enum BJLX { XiangMu }
    }

    public static class EnumNameExtension
    {
        public static string ToStr(this Enum value)
        {
            return value.ToString();
        }
    }

    /// <summary>工程属性的表名</summary>
    public static class EnumZaoJia
    {
        public const string Ztmc = "Ztmc";
    }

    /// <summary>工程基本信息的表名</summary>
    public static class EnumGcGeneral
    {
        public const string Ztmc = "Ztmc";
    }

    /// <summary>工程属性的字段名</summary>
    public static class EnumProperty
    {
        public const string Jjff = "Jjff";
        public const string Jsff = "Jsff";
        public const string Mspgcl = "Mspgcl";
        public const string Zylx = "Zylx";
    }

    /// <summary>单位工程数据的表名</summary>
    public static class CSNames
    {
        public const string DwgcDataAlical = "DwgcDataAlical";
    }

    /// <summary>用户数据的表名与字段名 (匹配信息)</summary>
    public static class GuidList
    {
        public const string UserData_PpXX = "UserData_PpXX";
        public const string UserData_PpXXtype = "UserData_PpXXtype";
    }

    /// <summary>文件类型</summary>
    public static class FileType
    {
        public const string 施工机具 = "施工机具";
    }

    /// <summary>计算方式</summary>
    public static class Math_Words
    {
        public const string 定额 = "定额";
    }

    /// <summary>默认单位</summary>
    public static class ResourceSource
    {
        public const string DW_SL = "DW_SL";
    }

    /// <summary>语言资源</summary>
    public static class ResDll
    {
        public const string lang_港口 = "lang_港口";
        public const string lang_编号信息 = "lang_编号信息";
        public const string lang_单位工程编码 = "lang_单位工程编码";
        public const string lang_单位工程名称 = "lang_单位工程名称";
        public const string lang_单项工程编码 = "lang_单项工程编码";
        public const string lang_单项工程名称 = "lang_单项工程名称";
    }

    /// <summary>提示框标题</summary>
    public static class vbox
    {
        public const string iappName = "iappName";
        public const string leftName = "leftName";
        public const string xuanName = "xuanName";
    }

    /// <summary>中文消息: hidden text, the argument as text</summary>
    public static class CSM
    {
        public static string GetCnMsg(int id)
        {
            return id.ToString();
        }
    }
}
