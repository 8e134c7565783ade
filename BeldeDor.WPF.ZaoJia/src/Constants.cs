namespace BeldeDor.WPF.ZaoJia
{
    // Constant classes of the program. Their texts (XML tags, setting keys, captions) are hidden like the
    // program's other strings: each constant holds its own name as text; only Names.DengHao (等号), douhao
    // (逗号) and Zero carry the value their names state.

    public static class XmJiaBenXX
    {
        /// <summary>
        /// These are public const fields, so C# copies each value into every caller when it
        /// compiles. A changed value reaches other assemblies only after they are rebuilt. Each
        /// value matches its field name, but renaming a field with a refactoring tool changes only
        /// the name and leaves the old text as the value. Lookups keyed by the text then see the
        /// old name.
        /// </summary>
        public const string m_AQWMJ = "m_AQWMJ";
        public const string m_BDCBJ = "m_BDCBJ";
        public const string m_BZGS = "m_BZGS";
        public const string m_DWGCBH = "m_DWGCBH";
        public const string m_DWGCBM = "m_DWGCBM";
        public const string m_DWGCMC = "m_DWGCMC";
        public const string m_FBFX = "m_FBFX";
        public const string m_FBFXLB = "m_FBFXLB";
        public const string m_GCBH = "m_GCBH";
        public const string m_GCLEIXING = "m_GCLEIXING";
        public const string m_GCMC = "m_GCMC";
        public const string m_GCPTRGCFL = "m_GCPTRGCFL";
        public const string m_GCZJ = "m_GCZJ";
        public const string m_GFJEHJ = "m_GFJEHJ";
        public const string m_JSWL = "m_JSWL";
        public const string m_JSWL_DLCBJ = "m_JSWL_DLCBJ";
        public const string m_JSZR = "m_JSZR";
        public const string m_LR = "m_LR";
        public const string m_LWFWCBJ = "m_LWFWCBJ";
        public const string m_QT = "m_QT";
        public const string m_TBRQ = "m_TBRQ";
        public const string m_TBRQMACHINE = "m_TBRQMACHINE";
        public const string m_TBRQSTARTL = "m_TBRQSTARTL";
        public const string m_TZXXBZ = "m_TZXXBZ";
        public const string m_WJLX = "m_WJLX";
        public const string m_XMBBH = "m_XMBBH";
        public const string m_XMBH = "m_XMBH";
        public const string m_XMDAYS = "m_XMDAYS";
        public const string m_XMGK = "m_XMGK";
        public const string m_XMMC = "m_XMMC";
        public const string m_XMOVERDATE = "m_XMOVERDATE";
        public const string m_XMQUXIAN = "m_XMQUXIAN";
        public const string m_XMSHENG = "m_XMSHENG";
        public const string m_XMSHI = "m_XMSHI";
        public const string m_XMSTARTDATE = "m_XMSTARTDATE";
        public const string m_YLWY_GCZY = "m_YLWY_GCZY";
        public const string m_YLWY_GWJCBJ = "m_YLWY_GWJCBJ";
        public const string m_YLWY_W = "m_YLWY_W";
        public const string m_YSSB = "m_YSSB";
        public const string m_YSSBCBJ = "m_YSSBCBJ";
        public const string m_ZGJTZF = "m_ZGJTZF";
        public const string m_ZJGLZZLB = "m_ZJGLZZLB";
        public const string m_ZLGLFZR = "m_ZLGLFZR";
        public const string m_ZLGLFZRDJLJ = "m_ZLGLFZRDJLJ";
        public const string m_ZLGLFZRLJ = "m_ZLGLFZRLJ";
        public const string m_ZMJ = "m_ZMJ";
        public const string m_ZNWYCBJ = "m_ZNWYCBJ";
        public const string m_ZZJFY = "m_ZZJFY";
        public const string m_ZZJFYDX = "m_ZZJFYDX";
    }

    public static class SheetConstString
    {
        public const string Gc = "Gc";
        public const string m_CreatTBFile = "m_CreatTBFile";
        public const string m_CreatZBWJ = "m_CreatZBWJ";
        public const string m_Date1 = "m_Date1";
        public const string m_Date2 = "m_Date2";
        public const string m_Date3 = "m_Date3";
        /// <summary>
        /// SheetConstString.m_DWGCBM, m_DWGCMC, m_GCBH and m_GCMC hold the same text as the
        /// XmJiaBenXX fields of the same names. A lookup by value cannot tell which class a key
        /// came from. Changing one of them without the other makes keys that used to match stop
        /// matching.
        /// </summary>
        public const string m_DWGCBM = "m_DWGCBM";
        public const string m_DWGCMC = "m_DWGCMC";
        public const string m_File = "m_File";
        public const string m_GCBH = "m_GCBH";
        public const string m_GCMC = "m_GCMC";
        public const string m_Jine = "m_Jine";
        public const string m_Rank = "m_Rank";
        public const string m_Xmbgb = "m_Xmbgb";
        public const string m_XMXX = "m_XMXX";
        public const string Rgxmkzj = "Rgxmkzj";
        public const string Xmbgb = "Xmbgb";
    }

    public static class StringMb
    {
        public const string PorpAddress = "PorpAddress";
        public const string PorpApplicationSetting = "PorpApplicationSetting";
        public const string PorpArea = "PorpArea";
        public const string PorpBID = "PorpBID";
        public const string PorpBidBuilder = "PorpBidBuilder";
        public const string PorpBidDate = "PorpBidDate";
        public const string PorpBidID = "PorpBidID";
        public const string PorpBidIDDate = "PorpBidIDDate";
        public const string PorpBidInfo = "PorpBidInfo";
        public const string PorpBidPhone = "PorpBidPhone";
        public const string PorpBuilder = "PorpBuilder";
        public const string PorpChecked = "PorpChecked";
        public const string PorpCheckedDate = "PorpCheckedDate";
        public const string PorpCheckedID = "PorpCheckedID";
        public const string PorpCheckedIDDate = "PorpCheckedIDDate";
        public const string PorpCheckedIDMark = "PorpCheckedIDMark";
        public const string PorpCheckedInfo = "PorpCheckedInfo";
        public const string PorpCheckedPhone = "PorpCheckedPhone";
        public const string PorpCompile = "PorpCompile";
        public const string PorpCompileDate = "PorpCompileDate";
        public const string PorpCompileIDMark = "PorpCompileIDMark";
        public const string PorpCompileInfo = "PorpCompileInfo";
        public const string PorpCompileName = "PorpCompileName";
        public const string PorpCompilePhone = "PorpCompilePhone";
        public const string PorpDwgcinfoNode = "PorpDwgcinfoNode";
        public const string PorpGcxmbh = "PorpGcxmbh";
        public const string PorpGcxmInfo = "PorpGcxmInfo";
        public const string Porpgcxmmc = "Porpgcxmmc";
        public const string PorpIDmark = "PorpIDmark";
        public const string PorpJsff = "PorpJsff";
        public const string PorpPrincipal = "PorpPrincipal";
        public const string PorpPrjInfo = "PorpPrjInfo";
        public const string PorpProvince = "PorpProvince";
        public const string PorpSdzf = "PorpSdzf";
        public const string PorpSgwj = "PorpSgwj";
        public const string PorpSgwjDefault = "PorpSgwjDefault";
        public const string PorpZtbfilter = "PorpZtbfilter";
    }

    public static class Fields
    {
        public const string F_bzmc = "F_bzmc";
        public const string F_dw = "F_dw";
        public const string F_dzmc = "F_dzmc";
        public const string F_gclndbz = "F_gclndbz";
        public const string F_gcmc = "F_gcmc";
        public const string F_gczj = "F_gczj";
        public const string F_jjfffl = "F_jjfffl";
        public const string F_jjfs = "F_jjfs";
        public const string F_jjyj = "F_jjyj";
        public const string F_jsdw = "F_jsdw";
        public const string F_jsff = "F_jsff";
        public const string F_sxhjzj = "F_sxhjzj";
        public const string F_sz = "F_sz";
        public const string F_xmxx = "F_xmxx";
        public const string F_zy = "F_zy";
        public const string F_zylbid = "F_zylbid";
    }

    public static class ADefine
    {
        public const string MESSAGEBOX_ERROR_CAPTION = "MESSAGEBOX_ERROR_CAPTION";
        public const string XML_LABEL_YC_BH = "XML_LABEL_YC_BH";
        public const string XML_LABEL_YC_BZ = "XML_LABEL_YC_BZ";
        public const string XML_LABEL_YC_DELIVERYMODE = "XML_LABEL_YC_DELIVERYMODE";
        public const string XML_LABEL_YC_DELIVERYPLACE = "XML_LABEL_YC_DELIVERYPLACE";
        public const string XML_LABEL_YC_DJ = "XML_LABEL_YC_DJ";
        public const string XML_LABEL_YC_DW = "XML_LABEL_YC_DW";
        public const string XML_LABEL_YC_DWGC = "XML_LABEL_YC_DWGC";
        public const string XML_LABEL_YC_DWGC_CBFWFLB = "XML_LABEL_YC_DWGC_CBFWFLB";
        public const string XML_LABEL_YC_DWGC_CETZBHZ = "XML_LABEL_YC_DWGC_CETZBHZ";
        public const string XML_LABEL_YC_DWGC_FBRCLB = "XML_LABEL_YC_DWGC_FBRCLB";
        public const string XML_LABEL_YC_DWGC_ZGJCL = "XML_LABEL_YC_DWGC_ZGJCL";
        public const string XML_LABEL_YC_DWGC_ZSTZB = "XML_LABEL_YC_DWGC_ZSTZB";
        public const string XML_LABEL_YC_DWGCLB = "XML_LABEL_YC_DWGCLB";
        public const string XML_LABEL_YC_FBFXXMBH = "XML_LABEL_YC_FBFXXMBH";
        public const string XML_LABEL_YC_FL = "XML_LABEL_YC_FL";
        public const string XML_LABEL_YC_FWNR = "XML_LABEL_YC_FWNR";
        public const string XML_LABEL_YC_FXXS = "XML_LABEL_YC_FXXS";
        public const string XML_LABEL_YC_GCBH = "XML_LABEL_YC_GCBH";
        public const string XML_LABEL_YC_GG = "XML_LABEL_YC_GG";
        public const string XML_LABEL_YC_HJ = "XML_LABEL_YC_HJ";
        public const string XML_LABEL_YC_JBJ_F0 = "XML_LABEL_YC_JBJ_F0";
        public const string XML_LABEL_YC_JE = "XML_LABEL_YC_JE";
        public const string XML_LABEL_YC_JZDJ = "XML_LABEL_YC_JZDJ";
        public const string XML_LABEL_YC_MC = "XML_LABEL_YC_MC";
        public const string XML_LABEL_YC_QZ_B = "XML_LABEL_YC_QZ_B";
        public const string XML_LABEL_YC_SL = "XML_LABEL_YC_SL";
        public const string XML_LABEL_YC_TBDJ = "XML_LABEL_YC_TBDJ";
        public const string XML_LABEL_YC_XH = "XML_LABEL_YC_XH";
        public const string XML_LABEL_YC_XMJZ = "XML_LABEL_YC_XMJZ";
        public const string XML_LABEL_YC_XXJ_Ft = "XML_LABEL_YC_XXJ_Ft";
    }

    public static class XmlConfigs
    {
        public const string APP_CONFIG_NODE_PATH = "APP_CONFIG_NODE_PATH";
        public const string CONFIG_DEFAULT = "CONFIG_DEFAULT";
        public const string PLATFORM_ADDRESS_KEY = "PLATFORM_ADDRESS_KEY";
        public const string PLATFORM_ADDRESS_NAME = "PLATFORM_ADDRESS_NAME";
        public const string PLATFORM_ADDRESS_VALUE = "PLATFORM_ADDRESS_VALUE";
        public const string PLATFORM_CONFIG_NODE_PATH = "PLATFORM_CONFIG_NODE_PATH";
        public const string PLATFORM_CONFIG_QUERY = "PLATFORM_CONFIG_QUERY";
        public const string PLATFORM_DATABASE_NAME = "PLATFORM_DATABASE_NAME";
        public const string PLATFORM_DATABASE_NODE = "PLATFORM_DATABASE_NODE";
        public const string PLATFORM_DATABASE_NODE_PATH = "PLATFORM_DATABASE_NODE_PATH";
        public const string PLATFORM_DATABASE_QUERY = "PLATFORM_DATABASE_QUERY";
        public const string PRICE_ONLINE_ADDRESS = "PRICE_ONLINE_ADDRESS";
        public const string PRICE_ONLINE_ADDRESS_NAME = "PRICE_ONLINE_ADDRESS_NAME";
        public const string PRICE_ONLINE_ADDRESS_VALUE = "PRICE_ONLINE_ADDRESS_VALUE";
        public const string PRICE_SEGMENTS_FREQUENCY = "PRICE_SEGMENTS_FREQUENCY";
        public const string PRICE_SEGMENTS_NODE = "PRICE_SEGMENTS_NODE";
        public const string PRICE_SEGMENTS_PATH = "PRICE_SEGMENTS_PATH";
        public const string PRICE_SEGMENTS_UPDATE_TIME = "PRICE_SEGMENTS_UPDATE_TIME";
        public const string STANDARD_ANGLES_FREQUENCY = "STANDARD_ANGLES_FREQUENCY";
        public const string STANDARD_ANGLES_NODE = "STANDARD_ANGLES_NODE";
        public const string STANDARD_ANGLES_PATH = "STANDARD_ANGLES_PATH";
        public const string STANDARD_GUI_ZE_ANGLE = "STANDARD_GUI_ZE_ANGLE";
        public const string STANDARD_GXF_GUI_ZE_ANGLE = "STANDARD_GXF_GUI_ZE_ANGLE";
        public const string STANDARD_GXF_NEW_GUI_ZE_ANGLE = "STANDARD_GXF_NEW_GUI_ZE_ANGLE";
        public const string STANDARD_GXF_NEW_PI_YAO_ANGLE = "STANDARD_GXF_NEW_PI_YAO_ANGLE";
        public const string STANDARD_GXF_PI_YAO_ANGLE = "STANDARD_GXF_PI_YAO_ANGLE";
        public const string STANDARD_GXF_RULE_NODE = "STANDARD_GXF_RULE_NODE";
        public const string STANDARD_NEW_GUI_ZE_ANGLE = "STANDARD_NEW_GUI_ZE_ANGLE";
        public const string STANDARD_NEW_PI_YAO_ANGLE = "STANDARD_NEW_PI_YAO_ANGLE";
        public const string STANDARD_PI_YAO_ANGLE = "STANDARD_PI_YAO_ANGLE";
        public const string STANDARD_RULE_NODE = "STANDARD_RULE_NODE";
        public const string STANDARD_SEGMENTS_FREQUENCY = "STANDARD_SEGMENTS_FREQUENCY";
        public const string STANDARD_SEGMENTS_PATH = "STANDARD_SEGMENTS_PATH";
    }

    public static class EnumDataItemValue
    {
        public const string GCBASEINFO_BULX = "GCBASEINFO_BULX";
        public const string GCBASEINFO_FFGF = "GCBASEINFO_FFGF";
        public const string GCZB_DWGCBH = "GCZB_DWGCBH";
        public const string GCZB_DWGCMC = "GCZB_DWGCMC";
        public const string JSGC_BK_BKBFS = "JSGC_BK_BKBFS";
        public const string JSGC_BK_BKBL = "JSGC_BK_BKBL";
        public const string JSGC_BK_BKGS = "JSGC_BK_BKGS";
        public const string JSGC_BK_BKSJ = "JSGC_BK_BKSJ";
        public const string JSGC_BK_DKKSSJ = "JSGC_BK_DKKSSJ";
        public const string JSGC_BK_JJFSS = "JSGC_BK_JJFSS";
        public const string JSGC_CBFY = "JSGC_CBFY";
        public const string JSGC_DWBM = "JSGC_DWBM";
        public const string JSGC_DWMC = "JSGC_DWMC";
        public const string JSGC_JSGK_CZSJ = "JSGC_JSGK_CZSJ";
        public const string JSGC_JSLB = "JSGC_JSLB";
        public const string JSGC_JSLB_ZLJJ = "JSGC_JSLB_ZLJJ";
        public const string JSGC_SGWJ = "JSGC_SGWJ";
        public const string JSGC_SGWJ_DEGC = "JSGC_SGWJ_DEGC";
        public const string JSGC_TB_BPPBL = "JSGC_TB_BPPBL";
        public const string JSGC_TB_TBGS = "JSGC_TB_TBGS";
        public const string JSGC_TB_TBYJ = "JSGC_TB_TBYJ";
        public const string JSGC_TB_TBYQED = "JSGC_TB_TBYQED";
        public const string JSGC_TB_TBYQED2 = "JSGC_TB_TBYQED2";
        public const string JSGC_TB_ZCDYBL = "JSGC_TB_ZCDYBL";
        public const string JSGC_TEL = "JSGC_TEL";
        public const string JSGC_TZXX_BZRQ = "JSGC_TZXX_BZRQ";
        public const string JSGC_TZXX_CZSJ = "JSGC_TZXX_CZSJ";
        public const string JSGC_TZXX_JSBZ = "JSGC_TZXX_JSBZ";
        public const string JSGC_TZXX_SGWJ = "JSGC_TZXX_SGWJ";
        public const string JSGC_TZXX_XZGM = "JSGC_TZXX_XZGM";
        public const string JSGC_TZXX_ZBSJ = "JSGC_TZXX_ZBSJ";
        public const string JSGC_XMGM = "JSGC_XMGM";
        public const string JSGC_XMMC = "JSGC_XMMC";
        public const string JSGC_ZBKSSJ = "JSGC_ZBKSSJ";
        public const string JSGC_ZXDW = "JSGC_ZXDW";
        public const string JSGC_ZXMC = "JSGC_ZXMC";
    }

    public static class EnumDataItem
    {
        public const string BASEINFO = "BASEINFO";
        public const string BK = "BK";
        public const string GCBASEINFO = "GCBASEINFO";
        public const string TB = "TB";
    }

    public static class PropertyNames
    {
        /// <summary>
        /// PropertyNames.BUILDING_TYPE and GCGFWJCS hold the same text as
        /// XmGcPropertyNames.BUILDING_TYPE and GCGFWJCS. Code that mixes the two classes finds the
        /// same entry either way, but only while both values stay equal.
        /// </summary>
        public const string BUILDING_TYPE = "BUILDING_TYPE";
        public const string CXXXIANG = "CXXXIANG";
        public const string FYHZB = "FYHZB";
        public const string GCGFWJCS = "GCGFWJCS";
        public const string GCLY = "GCLY";
        public const string GCTZ = "GCTZ";
        public const string GCZB = "GCZB";
        public const string JSGCZB = "JSGCZB";
        public const string PZBZX = "PZBZX";
        public const string QYFJSF = "QYFJSF";
        public const string SGTSD = "SGTSD";
    }

    public static class Names
    {
        public const string Add301301 = "Add301301";
        public const string add401102 = "add401102";
        public const string add401103 = "add401103";
        public const string add401104 = "add401104";
        public const string add401105 = "add401105";
        public const string add401106 = "add401106";
        public const string add403101 = "add403101";
        public const string add403102 = "add403102";
        public const string add403103 = "add403103";
        public const string add403202 = "add403202";
        public const string add403203 = "add403203";
        public const string AddsetInfo01 = "AddsetInfo01";
        public const string addSetInfo102 = "addSetInfo102";
        public const string addSetInfo103 = "addSetInfo103";
        /// <summary>
        /// DengHao and douhao are one-character texts that callers may split or join on. They are
        /// strings, not chars, so string.Split picks the string overload. Adding a character here
        /// turns a split on "=" into a split on the whole new text.
        /// </summary>
        public const string DengHao = "=";
        public const string douhao = ",";
        public const string left = "left";
        public const string Rig = "Rig";
        public const string same401101 = "same401101";
        public const string seInfo106 = "seInfo106";
        public const string setInfo105 = "setInfo105";
        /// <summary>
        /// Zero is the text "0", not a number. An ordinal comparison matches only that exact text,
        /// so "0.0", " 0" or "00" do not equal it. A numeric test needs a parse first.
        /// </summary>
        public const string Zero = "0";
    }

    public static class FlexGridStrConst
    {
        public const string AmountAttr = "AmountAttr";
        public const string CodePrefixOne = "CodePrefixOne";
        public const string CodePrefixTwo = "CodePrefixTwo";
        public const string ErrorCaption = "ErrorCaption";
        public const string FilterPatternStart = "FilterPatternStart";
        public const string FilterSeparator = "FilterSeparator";
        public const string FilterWildcard = "FilterWildcard";
        public const string LevelFive = "LevelFive";
        public const string LevelFour = "LevelFour";
        public const string LevelOne = "LevelOne";
        public const string LevelSix = "LevelSix";
        public const string LevelThree = "LevelThree";
        public const string LevelTwo = "LevelTwo";
        public const string RankLabelFive = "RankLabelFive";
        public const string RankLabelFour = "RankLabelFour";
        public const string RankLabelThreeA = "RankLabelThreeA";
        public const string RankLabelThreeB = "RankLabelThreeB";
        public const string ZbFileType = "ZbFileType";
    }

    public static class XmXxTags
    {
        public const string BZFADDZgjs = "BZFADDZgjs";
        public const string BZRQ = "BZRQ";
        public const string BZSM = "BZSM";
        public const string CXSJ = "CXSJ";
        public const string DWGCBM = "DWGCBM";
        public const string DWGCMC = "DWGCMC";
        public const string JSDD = "JSDD";
        public const string JSFF = "JSFF";
        public const string LXR = "LXR";
        public const string LXR_LXFS = "LXR_LXFS";
        public const string SGDW = "SGDW";
        public const string SGZB = "SGZB";
        public const string SHRQ = "SHRQ";
        public const string SHRQ2 = "SHRQ2";
        public const string XMBH = "XMBH";
        public const string XMLX = "XMLX";
        public const string XMMC = "XMMC";
        public const string ZaoJiaId = "ZaoJiaId";
        public const string ZJComboId = "ZJComboId";
        public const string ZJFF = "ZJFF";
        public const string ZZDW = "ZZDW";
        public const string ZZJGDM = "ZZJGDM";
        public const string ZZZJR = "ZZZJR";
    }

    public static class AttributeType
    {
        public const string gsk_dwgc_gcfy = "gsk_dwgc_gcfy";
        public const string gsk_gc_fbfx_zl = "gsk_gc_fbfx_zl";
        public const string gsk_gc_xmxx = "gsk_gc_xmxx";
        public const string ksk_print_zhys_bdwdlr = "ksk_print_zhys_bdwdlr";
        public const string ksk_print_zhys_bdwgcfzr = "ksk_print_zhys_bdwgcfzr";
        public const string ksk_print_zhys_bzr = "ksk_print_zhys_bzr";
        public const string ksk_print_zhys_fr = "ksk_print_zhys_fr";
        public const string ksk_print_zhys_gcwtr = "ksk_print_zhys_gcwtr";
        public const string ksk_print_zhys_glf = "ksk_print_zhys_glf";
    }

    public static class ConstantStr
    {
        public const string AppTishi = "AppTishi";
        public const string Enum_XmlListNode_Cat = "Enum_XmlListNode_Cat";
        public const string Enum_XmlListNode_Cats = "Enum_XmlListNode_Cats";
        public const string Enum_XmlListNode_Code = "Enum_XmlListNode_Code";
        public const string Enum_XmlListNode_Eghecode = "Enum_XmlListNode_Eghecode";
        public const string Enum_XmlListNode_EghGuid = "Enum_XmlListNode_EghGuid";
        public const string Enum_XmlListNode_Guid = "Enum_XmlListNode_Guid";
        public const string Enum_XmlListNode_Name = "Enum_XmlListNode_Name";
        public const string Enum_XmlListNode_Node = "Enum_XmlListNode_Node";
        public const string Enum_XmlListNode_Pro = "Enum_XmlListNode_Pro";
        public const string Enum_XmlListNode_ProCode = "Enum_XmlListNode_ProCode";
        public const string Enum_XmlListNode_ProGuid = "Enum_XmlListNode_ProGuid";
        public const string Enum_XmlListNode_Project = "Enum_XmlListNode_Project";
        public const string Enum_XmlListNode_ProjectList_New = "Enum_XmlListNode_ProjectList_New";
        public const string Enum_XmlListNode_RQD = "Enum_XmlListNode_RQD";
        public const string Enum_XmlListNode_XsdPath = "Enum_XmlListNode_XsdPath";
        public const string Enum_XmlListNode_Xsdurl = "Enum_XmlListNode_Xsdurl";
    }

    public static class ZJ_PROPERTY_FIELD_NAME
    {
        public const string dt_buildingHeight = "dt_buildingHeight";
        public const string dt_buildingHeightUnit = "dt_buildingHeightUnit";
        public const string dt_exportFloorName = "dt_exportFloorName";
        public const string dt_exportFloorNum = "dt_exportFloorNum";
        public const string dt_projectArea = "dt_projectArea";
        public const string gcbh = "gcbh";
        public const string gcmc = "gcmc";
        public const string jjyj = "jjyj";
        public const string xm_projectCode = "xm_projectCode";
        public const string xm_projectName = "xm_projectName";
        public const string xm_ReportDate = "xm_ReportDate";
        public const string xm_ReportPeople = "xm_ReportPeople";
        public const string xm_ReportPeopleQualification = "xm_ReportPeopleQualification";
        public const string xm_ReportPeriod = "xm_ReportPeriod";
    }

    public static class ZJ_PROPERTY_OBJECT_TYPE_NAME
    {
        public const string Project = "Project";
        public const string SingleProject = "SingleProject";
    }

    public static class RootTreeNode
    {
        public const string Bh = "Bh";
        public const string BzFbfxMs = "BzFbfxMs";
        public const string Fbfxmc = "Fbfxmc";
        public const string Fbfxmcmc = "Fbfxmcmc";
        public const string Fllx = "Fllx";
        public const string Fydwj = "Fydwj";
        public const string Fyglf = "Fyglf";
        public const string Fyhj = "Fyhj";
        public const string Fyjxf = "Fyjxf";
        public const string Fylr = "Fylr";
        public const string Fyrgf = "Fyrgf";
        public const string Fysbf = "Fysbf";
        public const string Fysj = "Fysj";
        public const string Gcdh = "Gcdh";
        public const string Gcdw = "Gcdw";
        public const string Gcgc = "Gcgc";
        public const string Gcl = "Gcl";
        public const string Gcmc = "Gcmc";
        public const string GcXmGuid = "GcXmGuid";
        public const string Jldw = "Jldw";
        public const string Jlf = "Jlf";
        public const string Qtje1 = "Qtje1";
        public const string Qtje2 = "Qtje2";
        public const string Ysd = "Ysd";
        public const string Yssd_BBB = "Yssd_BBB";
        public const string Zdj = "Zdj";
        public const string Zhhj = "Zhhj";
    }

    public static class XmGcPropertyNames
    {
        public const string AUDITNAME = "AUDITNAME";
        public const string BASENAME = "BASENAME";
        public const string BASETIME = "BASETIME";
        public const string BUILDING_TYPE = "BUILDING_TYPE";
        public const string CALNAME = "CALNAME";
        public const string CREATETIME = "CREATETIME";
        public const string GCGFWJCS = "GCGFWJCS";
        /// <summary>
        /// GCMC ("GCMC"), RootTreeNode.Gcmc ("Gcmc") and ZJ_PROPERTY_FIELD_NAME.gcmc ("gcmc")
        /// differ only in letter case. An ordinal comparison keeps them as three keys. A
        /// case-insensitive dictionary or comparison treats them as one, so the last one written
        /// replaces the others.
        /// </summary>
        public const string GCMC = "GCMC";
        public const string LASTUPDATETIME = "LASTUPDATETIME";
        public const string PROJECTCODE = "PROJECTCODE";
        public const string PROJECTNAME = "PROJECTNAME";
        public const string PROJECTSPECIALTY = "PROJECTSPECIALTY";
        public const string TYPE = "TYPE";
        public const string ZTBWJ = "ZTBWJ";
    }

    public static class StrMessage
    {
        public const string ErrorMessageSimple = "ErrorMessageSimple";
        public const string ErrorMessageTitle = "ErrorMessageTitle";
        public const string ZTB_CreateZB_Catch = "ZTB_CreateZB_Catch";
        public const string ZTB_CreateZB_DanWGCAttr = "ZTB_CreateZB_DanWGCAttr";
        public const string ZTB_CreateZB_DanWGCIsNull = "ZTB_CreateZB_DanWGCIsNull";
        public const string ZTB_CreateZB_RootXmlIsNull = "ZTB_CreateZB_RootXmlIsNull";
        public const string ZTB_ImportUCGCZB_Catch = "ZTB_ImportUCGCZB_Catch";
        public const string ZTB_ImportUCSetting_C1Error = "ZTB_ImportUCSetting_C1Error";
        public const string ZTB_ImportUCSetting_Catch = "ZTB_ImportUCSetting_Catch";
    }

    public static class constHelper
    {
        public const string ConfigIniName = "ConfigIniName";
    }

    public static class ZaoJiaConstants
    {
        public const string _P_ParentGcl = "_P_ParentGcl";
        public const string _P_ParentGclOld = "_P_ParentGclOld";
        public const string AutoSaveFileXm = "AutoSaveFileXm";
        public const string CatalogShowStrGcxx = "CatalogShowStrGcxx";
        public const string StrGczj = "StrGczj";
        public const string StrJsgz = "StrJsgz";
        public const string XmlbQdMx = "XmlbQdMx";
    }

    public static class MessageCaption
    {
        public const string Text = "Text";
    }

    public static class Strings
    {
        public const string Exception_fgXMTree_SelectionChanging_triggering = "Exception_fgXMTree_SelectionChanging_triggering";
        public const string lockQDLclfwnxg = "lockQDLclfwnxg";
        public const string Msg_Sel_Jgsz = "Msg_Sel_Jgsz";
        public const string Msg_WSSET = "Msg_WSSET";
        public const string Ts = "Ts";
        /// <summary>
        /// These identifiers are Chinese words, and each value is the same word. A text comparison
        /// against them is ordinal unless the caller asks otherwise, so a full-width or
        /// traditional-form variant of the same word does not match.
        /// </summary>
        public const string 加载项目树异常 = "加载项目树异常";
        public const string 友情提示 = "友情提示";
        public const string 结构树选择行改变命令异常 = "结构树选择行改变命令异常";
    }

    public static class GgbSjProperty
    {
        public const string GC_JSFL = "GC_JSFL";
        public const string GC_JSFL_YuSuan = "GC_JSFL_YuSuan";
        public const string GongChengSheZhi = "GongChengSheZhi";
    }

    public static class FyList
    {
        public const string Djf = "Djf";
        public const string Gf = "Gf";
        public const string Glf = "Glf";
        public const string Gsf = "Gsf";
        public const string Syf = "Syf";
        public const string Xcf = "Xcf";
        public const string Ybf = "Ybf";
        public const string Ylf = "Ylf";
        public const string Zff = "Zff";
    }

    public static class vsGlobal
    {
        public const string g_strCsCtrl = "g_strCsCtrl";
        public const string g_strCsCz = "g_strCsCz";
        public const string g_strCsJx = "g_strCsJx";
        public const string g_strCsMm = "g_strCsMm";
    }

    public static class AppMessage
    {
        public const string MSG0000 = "MSG0000";
    }

    public static class ExpStaticValue
    {
        public const string DWGCTemplateProperty = "DWGCTemplateProperty";
        public const string GWZC = "GWZC";
        public const string ZTBTemplateProperty = "ZTBTemplateProperty";
    }

    public static class GlobalVariable
    {
        public const string DwgcPath = "DwgcPath";
    }

    public static class UndoTemplate
    {
        public const string QtAdd = "QtAdd";
        public const string QtCrxm = "QtCrxm";
        public const string QtScxm = "QtScxm";
    }

    public static class DwgcTName
    {
        public const string dwgc_dwgczb = "dwgc_dwgczb";
    }

    public static class DwgcOptions
    {
        public const string dwgc_dwmc = "dwgc_dwmc";
        public const string dwgc_jsdw = "dwgc_jsdw";
    }

    public static class CommonDescs
    {
        public const string BZJHSwitch = "BZJHSwitch";
        public const string LiangFa = "LiangFa";
        public const string SetNewProperty = "SetNewProperty";
    }

    public static class ZaoJiaTags
    {
        public const string BZYJBH = "BZYJBH";
        public const string CIA = "CIA";
    }

    public static class Filters
    {
        public const string FenXi_Tip2 = "FenXi_Tip2";
        public const string Tip = "Tip";
    }

    public static class Statics
    {
        public const string CLSZYLX_KHH = "CLSZYLX_KHH";
        public const string CLSZYLX_YSX = "CLSZYLX_YSX";
    }

    public static class CHIdentification
    {
        public const string TH_TrueText = "TH_TrueText";
    }

    public static class RenCaiYongLiang
    {
        public const string LbFlagCaiLiao = "LbFlagCaiLiao";
        public const string LbFlagDuLiFei = "LbFlagDuLiFei";
        public const string LbFlagJiXie = "LbFlagJiXie";
        public const string LbFlagRenGong = "LbFlagRenGong";
        public const string LbFlagTeShu = "LbFlagTeShu";
        public const string LbFlagZanGuJia = "LbFlagZanGuJia";
        public const string LbFlagZhuCai = "LbFlagZhuCai";
    }

    /// <summary>
    /// Project tree levels, as ZaoJia_Property.Lb numbers them: 1 project, 2 single project, 3 unit project.
    /// </summary>
    public static class GCProperty
    {
        /// <summary>
        /// Each level needs its own value. A Lb value outside 1 to 3 matches none of these
        /// constants. As const ints they are copied into callers like the strings above, so a new
        /// number reaches other assemblies only after a rebuild.
        /// </summary>
        public const int LB_XM = 1;
        public const int LB_FB = 2;
        public const int LB_DW = 3;
    }

    public static class GcConst
    {
        public const string ObjGuid = "ObjGuid";

        public static class BiaoZhunValue
        {
            public const string Field_dwbb = "Field_dwbb";
            public const string Field_jsff = "Field_jsff";
            public const string Field_sgwj = "Field_sgwj";
            public const string Field_ZsBzr = "Field_ZsBzr";
            public const string Field_ZsGcmc = "Field_ZsGcmc";
            public const string Field_ZsJsdd = "Field_ZsJsdd";
            public const string Field_ZsJsdw = "Field_ZsJsdw";
            public const string Field_ZsZJZsbh = "Field_ZsZJZsbh";
            public const string Field_ZthMc = "Field_ZthMc";
            /// <summary>
            /// BiaoZhunValue.Table_Name and DwValue.Table_Name hold the same text. A key built from
            /// either one lands on the same entry.
            /// </summary>
            public const string Table_Name = "Table_Name";
        }

        public static class DhZhibiao
        {
            public const string _AG = "_AG";
            public const string AZhb_Jcsj = "AZhb_Jcsj";
            public const string FzqZhb_Gl = "FzqZhb_Gl";
            public const string Zbyqhf_Jcsj = "Zbyqhf_Jcsj";
            public const string ZhtTime = "ZhtTime";
        }

        public static class DwValue
        {
            public const string ObjBianHao = "ObjBianHao";
            public const string ObjMingCheng = "ObjMingCheng";
            public const string Table_Name = "Table_Name";
        }

        public static class GcZhibiaoEdit
        {
            public const string Gc_qjg_rgdj = "Gc_qjg_rgdj";
        }

        public static class GcZongJia
        {
            public const string Gczz_zjzs_bh = "Gczz_zjzs_bh";
            public const string Gczz_zjzs_chzjdqgs = "Gczz_zjzs_chzjdqgs";
            public const string Gczz_zjzs_chzjdqhj = "Gczz_zjzs_chzjdqhj";
            public const string Gczz_zjzs_gphtgk = "Gczz_zjzs_gphtgk";
            public const string Gczz_zjzs_jsdw = "Gczz_zjzs_jsdw";
            public const string Gczz_zjzs_jssj = "Gczz_zjzs_jssj";
            public const string Gczz_zjzs_sjddrq = "Gczz_zjzs_sjddrq";
            public const string Gczz_zjzsbh = "Gczz_zjzsbh";
            public const string Gczz_zjzsbh_Wzl = "Gczz_zjzsbh_Wzl";
        }

        public static class ObjAttri
        {
            public const string ObjFCLx = "ObjFCLx";
            public const string ObjFcXz = "ObjFcXz";
        }
    }

    public static class ClsGlobalStr
    {
        public static class ExcelStr
        {
            public const string SF_QtxmBKJZF_Str = "SF_QtxmBKJZF_Str";
            public const string SF_QtxmJSJC_Err = "SF_QtxmJSJC_Err";
            public const string SF_QtxmJSJC_Err1 = "SF_QtxmJSJC_Err1";
            public const string SF_Reg_All_Err = "SF_Reg_All_Err";
            public const string SF_Reg_HasBkjzf = "SF_Reg_HasBkjzf";
            public const string SF_Reg_IsBkjzf = "SF_Reg_IsBkjzf";
            public const string SF_Reg_LoopErr = "SF_Reg_LoopErr";
            public const string UF_ExcelImport_IsBkjzf = "UF_ExcelImport_IsBkjzf";
        }
    }

    /// <summary>
    /// A text table read by key; hidden like the others, it hands back the key.
    /// </summary>
    public static class DResources
    {
        /// <summary>
        /// A static readonly field, created once when DResources is first used. It cannot be
        /// swapped for another Table later. The Table keeps no state, so this one instance serves
        /// every caller.
        /// </summary>
        public static readonly Table 字符 = new Table();

        public sealed class Table
        {
            /// <summary>
            /// The key comes back unchanged, with no lookup. A null key gives null, and any key,
            /// known or not, returns itself without an exception. There is no setter, so nothing
            /// can be written through the indexer.
            /// </summary>
            public string this[string key] { get { return key; } }
        }
    }

    /// <summary>
    /// Another name of the hidden string table: hands on to StringTable.StringLookup.
    /// </summary>
    public static class LabelCatalog
    {
        public static class Lookup
        {
            /// <summary>
            /// Passes the id on unchanged and adds no check or caching. What an unknown or negative
            /// id gives back, or throws, is decided by StringTable.StringLookup alone.
            /// </summary>
            public static string GetString(int id) { return StringTable.StringLookup.GetString(id); }
        }
    }
}

// ucFenBuFxViewModel.ResourcePasteAndMainMaterialNames names this class BeldeDor.WPF.ZaoJia.Models.ConstVars (alias ConstsVar).
namespace BeldeDor.WPF.ZaoJia.Models
{
    public static class ConstVars
    {
        /// <summary>
        /// As a const, this value is copied into ucFenBuFxViewModel and any other caller when they
        /// compile. A changed value reaches them only after a rebuild.
        /// </summary>
        public const string ZT_rcjxg = "ZT_rcjxg";
    }
}
