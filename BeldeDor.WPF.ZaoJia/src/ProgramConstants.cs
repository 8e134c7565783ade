// Constant classes and enums of the program. As in src/Constants.cs, their texts (setting keys, XML tags, captions)
// are hidden, so each string constant holds its own name as text; the few that state their value carry it. Numeric
// values are the ones the code shows (comments, the models' switches); the enums number the others in order.
namespace BeldeDor.WPF.ZaoJia
{
    public static class _StrConstant
    {
        public const string Dz_Gzbm = "Dz_Gzbm";
        public const string Dz_Jcgg = "Dz_Jcgg";
    }

    public static class AppRegHelper
    {
        public const string ConfigName = "ConfigName";
    }

    public static class AttrTag
    {
        public const string AicMyCl_MemoryUrl = "AicMyCl_MemoryUrl";
        public const string AppSetting = "AppSetting";
    }

    public static class CheckLicenseFixed
    {
        public const string DZTiShiStr4_GCFee = "DZTiShiStr4_GCFee";
        public const string DZTiShiStrC_ErrMessage = "DZTiShiStrC_ErrMessage";
    }

    public static class CL_Property
    {
        public const string ZJ_GC = "ZJ_GC";
    }

    public static class ClsJsonType
    {
        public const string XIAOJIXIANG = "XIAOJIXIANG";
    }

    public static class Constants
    {
        public const string AppName = "AppName";

        public static class EnumBackMessage
        {
            public const string DefaultDWUnitValue = "DefaultDWUnitValue";
        }

        public static class EnumTreeNodeType
        {
            public const string 补充子目 = "补充子目";
        }
    }

    public static class ConstString
    {
        public const string QingDanGlf = "QingDanGlf";
    }

    public static class ControlName
    {
        public const string SGMS = "SGMS";
    }

    public static class CsEnum
    {
        public const string 人机单价到工料机综合单价项目 = "人机单价到工料机综合单价项目";
        public const string 人材机综合单价项目 = "人材机综合单价项目";
        public const string 商品砼 = "商品砼";
    }

    public static class DbTuDataIntroduce
    {
        public const string QiTaStart = "QiTaStart";
        public const string QiTaEnd = "QiTaEnd";
        public const string TzJiSuanStart = "TzJiSuanStart";
        public const string TzJiSuanEnd = "TzJiSuanEnd";
        public const string TzJisuanFenG = "TzJisuanFenG";
    }

    public static class Define
    {
        public const string FBID = "FBID";
        public const string CSID = "CSID";
        public const string DJID = "DJID";
    }

    public static class EntityFiledsName4
    {
        public const string Gcljss = "Gcljss";
    }

    public static class EnumPlugIn
    {
        public const string pManageCostSet = "pManageCostSet";
    }

    public static class PlugInKeys
    {
        public const string pBidType = "pBidType";
    }

    public static class ExpDwgcProperty
    {
        public const string gsk_dwgc_gcfy = "gsk_dwgc_gcfy";
    }

    public static class ExpParseHelper
    {
        public const string FormulaValuenRegex = "FormulaValuenRegex";
    }

    public static class GcFactory
    {
        public const string TagXmxx = "TagXmxx";
        public const string TagXmgk = "TagXmgk";
        public const string TagDwgc = "TagDwgc";
        public const string TagBzxx = "TagBzxx";
        public const string TagZaoJia = "TagZaoJia";
    }

    public static class GcFlexGridStrConst
    {
        public const string UnitNameAttr = "UnitNameAttr";
    }

    public static class GcPath
    {
        public const string QDXMChange = "QDXMChange";
    }

    public static class GcWindowsParamter
    {
        public const string SelectProjectTemplate = "SelectProjectTemplate";
    }

    public static class Gcxx_Section
    {
        public const string D_T = "D_T";
    }

    public static class HunHeDeZcHelper
    {
        public const string clDezcBh = "clDezcBh";
        public const string slDezcBh = "slDezcBh";
        public const string zcDezcBh = "zcDezcBh";
    }

    public static class LibEnum
    {
        public static class XmlbEnum
        {
            public const string YSZMXM_Fbfx = "YSZMXM_Fbfx";
        }
    }

    public static class LKey
    {
        public const string Error = "Error";
        public const string NotFindZhys = "NotFindZhys";
        public const string ProjectDataError = "ProjectDataError";
    }

    public static class ModelRcjBhValue
    {
        public const string CQRC = "CQRC";
        public const string GCRC = "GCRC";
        public const string BDRC = "BDRC";
    }

    public static class OptionName
    {
        public const string Rcj_XgJg = "Rcj_XgJg";
    }

    public static class OptType
    {
        public const string 读取大型机械信息 = "读取大型机械信息";
    }

    public static class ParserXml
    {
        public const string ZaoJia_GC_RcjHz_Sl = "ZaoJia_GC_RcjHz_Sl";
    }

    public static class ParserXmlnew
    {
        public const string ZaoJia_GC_Jgclb_Bh = "ZaoJia_GC_Jgclb_Bh";
        public const string ZaoJia_GC_Jgclb_Mc = "ZaoJia_GC_Jgclb_Mc";
        public const string ZaoJia_GC_Jgclb_Gg = "ZaoJia_GC_Jgclb_Gg";
        public const string ZaoJia_GC_Jgclb_Dw = "ZaoJia_GC_Jgclb_Dw";
        public const string ZaoJia_GC_Jgclb_Dj = "ZaoJia_GC_Jgclb_Dj";
        public const string ZaoJia_GC_Jgclb_Bz = "ZaoJia_GC_Jgclb_Bz";
        public const string ZaoJia_GC_Jgclb_DeliveryMode = "ZaoJia_GC_Jgclb_DeliveryMode";
        public const string ZaoJia_GC_Jgclb_DeliveryPlace = "ZaoJia_GC_Jgclb_DeliveryPlace";
        public const string ZaoJia_XM_Dwgc_JcsjList_Jckmc = "ZaoJia_XM_Dwgc_JcsjList_Jckmc";
        public const string ZaoJia_XM_Dwgc_JcsjList_Jckyszwj = "ZaoJia_XM_Dwgc_JcsjList_Jckyszwj";
    }

    public static class PropertyOptions
    {
        public const string Mc = "Mc";
    }

    public static class PropertyTName
    {
        public const string tzgsgc = "tzgsgc";
    }

    public static class PubLib
    {
        public static class Common
        {
            public static class Res
            {
                public const string File_SpecialCfg = "File_SpecialCfg";
            }
        }
    }

    public static class REG_TKSB_ZONG
    {
        public const string ZT_GCMC_Col = "ZT_GCMC_Col";
    }

    public static class Res
    {
        public const string CZZT_GCYS = "CZZT_GCYS";
    }

    public static class Resource
    {
        public const string 措施定额 = "措施定额";
    }

    public static class SoftBasicInfo
    {
        public static class gSqlDbGc
        {
            public const string gc_tablename_gc = "gc_tablename_gc";
            public const string gc_tablename_xzpzbb = "gc_tablename_xzpzbb";
            public const string gc_field_gcnr = "gc_field_gcnr";
            public const string gc_field_jsfs = "gc_field_jsfs";
        }
    }

    public static class UndoRedoRcjHz_PropertyName
    {
        public const string Flag = "Flag";
        public const string TabZhList = "TabZhList";
        public const string ZhimorxhList = "ZhimorxhList";
    }

    public static class UniqueDefines
    {
        public const string cxcl = "cxcl";
    }

    public static class XmlNodeName
    {
        public const string dwgc_data = "dwgc_data";
        public const string gcLb = "gcLb";
    }

    public static class ZaoJia_GC_Dezc_TsType
    {
        public const string TsType_zhfy = "TsType_zhfy";
        public const string TsType_gl = "TsType_gl";
    }

    public static class ZaoJia_GcXX
    {
        public const string TableName = "TableName";

        public static class Fields
        {
            public const string Jjff = "Jjff";
            public const string Txzb = "Txzb";
            public const string Bdbm = "Bdbm";
        }
    }

    public static class ZaoJia_GcXX_Fmx
    {
        public const string TableName = "TableName";

        public static class Fields
        {
            public const string XMJSFF_PLJG = "XMJSFF_PLJG";
        }
    }

    public static class NavigationHelper
    {
        /// <summary>The variable names a BG expression may use besides numbers (frmTongYiTZZJViewModel ContainsInvalidToken); it holds none, so every token that is no number is invalid.</summary>
        public static readonly System.Collections.Generic.Dictionary<string, string> dictBGVariable = new System.Collections.Generic.Dictionary<string, string>();
    }

    public static class ZaoJiaConst
    {
        public const string PTYPE_GC = "PTYPE_GC";
    }

    public static class ZCGTGTGCZAOJIAGHCODE
    {
        public const string 虚拟项目 = "虚拟项目";
        public const string 引用分部 = "引用分部";
        public const string 引用分项 = "引用分项";
        public const string 组价列 = "组价列";
        public const string 组合分项 = "组合分项";
        public const string 分项组合工程量 = "分项组合工程量";
        public const string 分部组合措施费 = "分部组合措施费";
        public const string 固定施工措施费 = "固定施工措施费";
    }

    public static class eZhysDataType
    {
        public const string Cailiao_YuLiuJianZan = "Cailiao_YuLiuJianZan";
    }

    public static class CodeCatalogType
    {
        public const string Machinery = "Machinery";
        public const string Material = "Material";
    }

    /// <summary>The main-control names of the calculation: the quota-data tag, and the rules of the page control
    /// (which unit-project kinds are sub-project types; the divisor that turns a line's bid totals into unit prices).</summary>
    public static class disMainControl
    {
        public const string PAGES_CLASSIC_GCDATA = "PAGES_CLASSIC_GCDATA";

        public static class pages_Control
        {
            /// <summary>Whether a sub-project kind is named.</summary>
            public static bool VailGcFbType(string fbgclx) => !string.IsNullOrEmpty(fbgclx);

            /// <summary>The line's quantity (design quantity with its main material, else the quota quantity), 1 when it is 0.</summary>
            public static decimal GetCalValue(CostItem dezc, bool withZc)
            {
                decimal sl = withZc ? dezc.Sjsl : dezc.Sl;
                return sl == 0 ? 1 : sl;
            }
        }
    }

    /// <summary>Global tables of the reports: gZhfytxlb.Tho maps the JSGCTHFYCX setting to a fee-category Dfid.
    /// No table ships, so a setting maps to itself.</summary>
    public static class GLOBALSDE
    {
        public static class gZhfytxlb
        {
            public static readonly SettingCodeMap Tho = new SettingCodeMap();
        }
    }

    public class SettingCodeMap : System.Collections.Generic.Dictionary<string, string>
    {
        public new string this[string key] => key != null && TryGetValue(key, out string value) ? value : key;
    }

    /// <summary>Names that match no summary category and that restoring unit prices leaves alone; none ship.</summary>
    public static class List_nmf
    {
        public static readonly System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, string>> List_NotMatch =
            new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, string>>();
    }

    /// <summary>The version's disciplines, in the order of the quota data's ZyList; Zybm_yq is a discipline's marker.</summary>
    public static class BanBenSet
    {
        public class ZyType
        {
            public string Zybm_yq { get; set; }
        }

        public static System.Collections.Generic.List<ZyType> zyType =>
            System.Linq.Enumerable.ToList(System.Linq.Enumerable.Select(BeldeDor.WPF.ZaoJia.Models.GlobalZaoJia.gSet.DeData.ZyList, z => new ZyType { Zybm_yq = z.Markup }));
    }

    public static class ZLMCtrl
    {
        public const string PAGES_CLASSIC_GDRCJ = "PAGES_CLASSIC_GDRCJ";
    }

    public static class ZjDataType
    {
        public const int GC = 1;
        public const int FY = 2;
        public const int DZZJXX = 3;
        public const int LAMPBASE = 4;
    }

    public static class ReportModelContext
    {
        public const string versionImpl = "versionImpl";
    }

    public static class ZaoJia_Ciqd
    {
        public const string FwType_FwFei = "FwType_FwFei";
    }

    public static class RcjLx
    {
        public const string jrcl = "jrcl";
    }

    public static class RenChengShuLiang
    {
        public const string Content1 = "Content1";
    }

    /// <summary>Its one constant holds the text its name states.</summary>
    public static class xcom
    {
        public const string _0 = "0";
    }

    /// <summary>The number format of calculated results in the bid files (the plainest: the number as it is).</summary>
    public static class FormatHelper
    {
        public const string CalRstNumber = "{0}";
    }

    /// <summary>The project tree levels (ZaoJia_Property.Lb; GCProperty.LB_DW): 3 is a unit project.</summary>
    public static class PropertyLbs
    {
        public const int Item_dwgc = 3;
    }

    public static class CaiLiaoShuXingType
    {
        public const int YMBH = 3;
    }

    /// <summary>Row kinds of the bill (ZaoJia_GC_Zhys.Flg); 2 is 分部分项 as ReportData.FeeRateAndBreakdownReports states.</summary>
    public static class Unitcodetype
    {
        public const int 分部分项 = 2;
        public const int 单项工程 = 4;
        public const int 单位工程 = 8;
    }

    /// <summary>How GcDataArrange.UpdateRcjXxj derives a price: 0 by the tax method, 1 from the price with tax, 2 from the price without tax, 3 as 1.</summary>
    public static class TypeOption
    {
        public const int 专业指定 = 0;
        public const int 含税单价 = 1;
        public const int 除税单价 = 2;
        public const int 锁定单价 = 3;
    }

    public enum CH_Qdlb { 主项 }

    /// <summary>Project tree levels (ZaoJia_Property.Lb): 2 a single project, 3 a unit project.</summary>
    public enum CL_GcType { ZJ_DXGC = 2, ZJ_DWGC = 3 }

    /// <summary>Undo step captions.</summary>
    public enum Des { 工料机代入_双击, 工料机插入, 工料机删除, 追加主材设备, 追加辅材, 配合比双击, 定额模板_双击, 备注选择, 备注选择撤销 }

    public enum ECode { TextEditLocked, TextPrompt }

    public enum EM_Zmlb { ZI }

    public enum EnumBoolNoYes { 否, 是 }

    public enum EnumColor { 颜色, 蓝色默认, 浅绿色, 粉红, 绿色, 紫色, 藏青色 }

    public enum EnumDlflxCommon { TZ, XM }

    public enum EnumDwgclb { C1_建筑工程 = 1, C2_装饰工程 = 2, C3_安装工程 = 3, C4_市政工程 = 4, C5_园林工程 = 5, C6_轨道交通工程 = 6, C7_仿古建筑工程 = 7 }

    public enum EnumDwgcType { 施工项目 = 3 }

    public enum EnumFyzy { 通用, 市政 }

    public enum EnumGcPropname { Gc, ZaoJiaGc }

    public enum EnumGCZT { 开工, 随机, 竣工, 未完工, 停工 }

    public enum EnumGFJJZT { 规费优先广联达模式, 省标管理费优先广联达模式, 造价费用模式 }

    public enum EnumLoginStatus { Dwgc }

    public enum enumRcjMXType { 待开口料 }

    public enum EnumShuxing { Cgzj, Mc, Rgf }

    /// <summary>Budget row kinds (ZaoJia_GC_Zhys.Zhlb): 人工 to 机械 are the resource rows.</summary>
    public enum EnumZhlb { 子目 = 0, 人工 = 1, 机械 = 3, 暂估工料机 = 4, 消耗量指标 = 5, 扣减 = 6 }

    public enum EunmSheetType { Gczj }

    /// <summary>Resource categories (RcjLb): 1 人工, 2 材料, 3 机械.</summary>
    public enum EXP_ZY_RcjType { Person = 1, Material = 2, Machine = 3 }

    public enum ItemState { 未知, 全三维, 半三维, 审定版, 建筑工程, 市政工程, 市政路桥, FBFX_QDFBFX, FBFX_ZJFBFX, FBFX_DJFBFX }

    public enum OpenZtbJkName { 清单 }

    public enum ObjRs { R40, R41 }

    public enum ObjSr { Sr47 }

    public enum ReportSystype { SysCsv, 招标文件Excel, 概算Excel }

    public enum XmLbs { qjbj }

    public enum XmTypes { 投标文件 }

    public enum EZybj { Zzgc }

    public enum GlobalConstant { Ding_JjRgf, Ding_JjLtxRygl, Ding_JjQyglf, Ding_JjJbyb }

    public static class EnumMenu
    {
        public enum CommonMenu { cirgouzaowu }
    }

    public static class QuanDingGcDataInitial
    {
        /// <summary>Bill kinds (Qdlb): 0 is a bill of the 分部分项 list.</summary>
        public enum quanDingQingDanLeiBie { 清单 = 0 }
    }
}

namespace BeldeDor.WPF.ZaoJia.UndoRedos
{
    public static class R_Constaint
    {
        public const string AttrValueFalse = "false";
    }
}

namespace BeldeDor.WPF.ZaoJia.Views
{
    /// <summary>The file filters of the main window's open dialogs.</summary>
    public static class frmMain
    {
        public const string NjwjOpenFilter = "NjwjOpenFilter";
        public const string NjwjAllOpenFilter = "NjwjAllOpenFilter";
    }
}
