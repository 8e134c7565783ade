/*
 * Holds plain data models for material-price records, each class mirroring one table named in its
 * summary comment. Every public property wraps its own private backing field, and the getters and
 * setters only read and write that field. Nothing is checked or converted when a value is
 * assigned. The DisplayName and Required attributes are metadata for System.ComponentModel and
 * DataAnnotations consumers, and their rules apply only when a caller runs validation. The Ex
 * subclasses add extra fields on top of a base model, and the classes marked Serializable go
 * through the runtime formatter field by field.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
namespace Beldedor.CLPrice.Model
{
    /// <summary>
    /// 表名：CL_Relation,类名为:CL_RelationModel
    /// 备注：材料与省标关系表  所见即所得系统中材料与省标的关系表
    /// </summary>
    public class CL_RelationModel
    {
        /// <summary>
        /// An int can never be null, so under DataAnnotations validation this Required rule always
        /// passes and its error message is never produced. A model that was never filled in reports
        /// RowID as 0, not as a missing value.
        /// </summary>
        private int _RowID;
        /// <summary>
        /// RowID
        /// </summary>
        [DisplayName("RowID")]
        [Required(ErrorMessage = "RowID不允许为空")]
        public int RowID
        {
            get { return _RowID; }
            set { _RowID = value; }
        }
        /// <summary>
        /// No Required attribute here, so a relation row with a null or empty CLGuid still passes
        /// validation.
        /// </summary>
        private string _CLGuid;
        /// <summary>
        /// CLGuid
        /// </summary>
        [DisplayName("CLGuid")]
        public string CLGuid
        {
            get { return _CLGuid; }
            set { _CLGuid = value; }
        }
        private string _LockBH;
        /// <summary>
        /// LockBH
        /// </summary>
        [DisplayName("LockBH")]
        public string LockBH
        {
            get { return _LockBH; }
            set { _LockBH = value; }
        }
        /// <summary>
        /// CustomBH carries no Required rule, so a relation can validate with no provincial code
        /// assigned.
        /// </summary>
        private string _CustomBH;
        /// <summary>
        /// 省标编码，就是我们软件中的编码
        /// </summary>
        [DisplayName("省标编码，就是我们软件中的编码")]
        public string CustomBH
        {
            get { return _CustomBH; }
            set { _CustomBH = value; }
        }
        private string _CustomName;
        /// <summary>
        /// 省标名称，就是我们软件中的编码
        /// </summary>
        [DisplayName("省标名称，就是我们软件中的编码")]
        public string CustomName
        {
            get { return _CustomName; }
            set { _CustomName = value; }
        }
        /// <summary>
        /// Nullable, so null means no upload time was recorded; this is distinct from
        /// DateTime.MinValue, which would be a real value.
        /// </summary>
        private DateTime? _UploadTime;
        /// <summary>
        /// UploadTime
        /// </summary>
        [DisplayName("UploadTime")]
        public DateTime? UploadTime
        {
            get { return _UploadTime; }
            set { _UploadTime = value; }
        }
    }

    /// <summary>
    /// Inherits every base property with its attributes. Validating an instance therefore applies
    /// both the base RowID rule and the AreaGuid rule below. SerializableAttribute is not inherited
    /// and this class does not declare it, so the binary formatter rejects its instances.
    /// </summary>
    public class CL_RelationExModel : CL_RelationModel
    {
        /// <summary>
        /// Required on a string fails by default for null, empty and whitespace-only values. For
        /// example, AreaGuid = "" or "  " yields the error text given here, while "x" passes.
        /// </summary>
        private string _AreaGuid;
        /// <summary>
        /// AreaGuid
        /// </summary>
        [Required(ErrorMessage = "AreaGuid不允许为空")]
        [DisplayName("AreaGuid")]
        public string AreaGuid
        {
            get { return _AreaGuid; }
            set { _AreaGuid = value; }
        }
        private string _AreaName;
        /// <summary>
        /// AreaName
        /// </summary>
        [DisplayName("AreaName")]
        public string AreaName
        {
            get { return _AreaName; }
            set { _AreaName = value; }
        }
        /// <summary>
        /// Stored as free text with no format check, so "2016", "16" and "" are all accepted by the
        /// setter.
        /// </summary>
        private string _YearFlag;
        /// <summary>
        /// YearFlag
        /// </summary>
        [DisplayName("YearFlag")]
        public string YearFlag
        {
            get { return _YearFlag; }
            set { _YearFlag = value; }
        }
        /// <summary>
        /// CLBM and the fields that follow are plain strings with no validation attributes, so
        /// validation never rejects an ExModel for leaving them empty.
        /// </summary>
        private string _CLBM;
        /// <summary>
        /// CLBM
        /// </summary>
        [DisplayName("CLBM")]
        public string CLBM
        {
            get { return _CLBM; }
            set { _CLBM = value; }
        }
        private string _CLName;
        /// <summary>
        /// CLName
        /// </summary>
        [DisplayName("CLName")]
        public string CLName
        {
            get { return _CLName; }
            set { _CLName = value; }
        }
        private string _GGXH;
        /// <summary>
        /// GGXH
        /// </summary>
        [DisplayName("GGXH")]
        public string GGXH
        {
            get { return _GGXH; }
            set { _GGXH = value; }
        }
        private string _Unit;
        /// <summary>
        /// Unit
        /// </summary>
        [DisplayName("Unit")]
        public string Unit
        {
            get { return _Unit; }
            set { _Unit = value; }
        }

    }

    /// <summary>
    /// 表名：CL_AutoDoCustomBH,类名为:CL_AutoDoCustomBHModel
    /// 备注：辅助表，每当安装省建议功能时，更新省标编码的辅助表
    /// </summary>
    public class CL_AutoDoCustomBHModel
    {
        /// <summary>
        /// Follows the same pattern as the other int RowIDs: Required cannot fail on a value type,
        /// so the default 0 passes.
        /// </summary>
        private int _RowID;
        /// <summary>
        /// RowID
        /// </summary>
        [Required(ErrorMessage = "RowID不允许为空")]
        [DisplayName("RowID")]
        public int RowID
        {
            get { return _RowID; }
            set { _RowID = value; }
        }
        private string _CLGuid;
        /// <summary>
        /// CLGuid
        /// </summary>
        [DisplayName("CLGuid")]
        public string CLGuid
        {
            get { return _CLGuid; }
            set { _CLGuid = value; }
        }
        private string _CustomBH;
        /// <summary>
        /// CustomBH
        /// </summary>
        [DisplayName("CustomBH")]
        public string CustomBH
        {
            get { return _CustomBH; }
            set { _CustomBH = value; }
        }
        /// <summary>
        /// Nullable counter: null (never set) and 0 (counted, none) are different states that
        /// callers must handle separately. Num2 behaves the same way.
        /// </summary>
        private int? _Num1;
        /// <summary>
        /// Num1
        /// </summary>
        [DisplayName("Num1")]
        public int? Num1
        {
            get { return _Num1; }
            set { _Num1 = value; }
        }
        private int? _Num2;
        /// <summary>
        /// Num2
        /// </summary>
        [DisplayName("Num2")]
        public int? Num2
        {
            get { return _Num2; }
            set { _Num2 = value; }
        }
        /// <summary>
        /// Null means the helper row has no processing time recorded.
        /// </summary>
        private DateTime? _DoTime;
        /// <summary>
        /// DoTime
        /// </summary>
        [DisplayName("DoTime")]
        public DateTime? DoTime
        {
            get { return _DoTime; }
            set { _DoTime = value; }
        }
    }

    /// <summary>
    /// 表名：CL_WeightingPeriod,类名为:CL_WeightingPeriodModel
    /// 备注：期刊设定称重预制的表
    /// </summary>
    public class CL_WeightingPeriodModel
    {
        private int _RowID;
        /// <summary>
        /// RowID
        /// </summary>
        [Required(ErrorMessage = "RowID不允许为空")]
        [DisplayName("RowID")]
        public int RowID
        {
            get { return _RowID; }
            set { _RowID = value; }
        }
        /// <summary>
        /// WTGuid is the only validated identifier of this model. A null, empty or whitespace value
        /// fails Required, while Title may be left empty.
        /// </summary>
        private string _WTGuid;
        /// <summary>
        /// WTGuid
        /// </summary>
        [Required(ErrorMessage = "WTGuid不允许为空")]
        [DisplayName("WTGuid")]
        public string WTGuid
        {
            get { return _WTGuid; }
            set { _WTGuid = value; }
        }
        private string _Title;
        /// <summary>
        /// Title
        /// </summary>
        [DisplayName("Title")]
        public string Title
        {
            get { return _Title; }
            set { _Title = value; }
        }
    }

    /// <summary>
    /// 表名：CL_PricePeriodFile,类名为:CL_PricePeriodFileModel
    /// 备注：解析后期刊文件的表
    /// </summary>
    public class CL_PricePeriodFileModel
    {
        private int _RowID;
        /// <summary>
        /// RowID
        /// </summary>
        [Required(ErrorMessage = "RowID不允许为空")]
        [DisplayName("RowID")]
        public int RowID
        {
            get { return _RowID; }
            set { _RowID = value; }
        }
        /// <summary>
        /// FileGuid and PeriodGuid are both Required. When both are blank, validation reports two
        /// separate errors, one for each member.
        /// </summary>
        private string _FileGuid;
        /// <summary>
        /// FileGuid
        /// </summary>
        [Required(ErrorMessage = "FileGuid不允许为空")]
        [DisplayName("FileGuid")]
        public string FileGuid
        {
            get { return _FileGuid; }
            set { _FileGuid = value; }
        }
        private string _PeriodGuid;
        /// <summary>
        /// PeriodGuid
        /// </summary>
        [Required(ErrorMessage = "PeriodGuid不允许为空")]
        [DisplayName("PeriodGuid")]
        public string PeriodGuid
        {
            get { return _PeriodGuid; }
            set { _PeriodGuid = value; }
        }
        /// <summary>
        /// FilePath and FileURL are independent strings. Nothing keeps them consistent with each
        /// other or checks that either one exists.
        /// </summary>
        private string _FilePath;
        /// <summary>
        /// FilePath
        /// </summary>
        [DisplayName("FilePath")]
        public string FilePath
        {
            get { return _FilePath; }
            set { _FilePath = value; }
        }
        private string _FileURL;
        /// <summary>
        /// FileURL
        /// </summary>
        [DisplayName("FileURL")]
        public string FileURL
        {
            get { return _FileURL; }
            set { _FileURL = value; }
        }
        /// <summary>
        /// An int? rather than a bool, so any integer is accepted and null is a third state.
        /// Readers must decide how to treat values other than 0 or 1.
        /// </summary>
        private int? _IsNeedCreate;
        /// <summary>
        /// IsNeedCreate
        /// </summary>
        [DisplayName("IsNeedCreate")]
        public int? IsNeedCreate
        {
            get { return _IsNeedCreate; }
            set { _IsNeedCreate = value; }
        }
    }

    /// <summary>
    /// 表名：CL_Period_Page,类名为:CL_Period_PageModel
    /// 备注：期刊材料价格表  所见即所得系统中的用户文件
    /// </summary>
    [Serializable]
    public class CL_Period_PageModel
    {
        /// <summary>
        /// Unlike most RowIDs in this file, this one has no Required attribute. It makes no
        /// practical difference, since an int would pass that rule anyway.
        /// </summary>
        private int _RowID;
        /// <summary>
        /// RowID
        /// </summary>
        [DisplayName("RowID")]
        public int RowID
        {
            get { return _RowID; }
            set { _RowID = value; }
        }
        private string _PageGuid;
        /// <summary>
        /// PageGuid
        /// </summary>
        [DisplayName("PageGuid")]
        public string PageGuid
        {
            get { return _PageGuid; }
            set { _PageGuid = value; }
        }
        private string _PeriodGuid;
        /// <summary>
        /// PeriodGuid
        /// </summary>
        [DisplayName("PeriodGuid")]
        public string PeriodGuid
        {
            get { return _PeriodGuid; }
            set { _PeriodGuid = value; }
        }
        /// <summary>
        /// PageNo is a string, so ordinal ordering puts "10" before "2". SortSQ is the numeric
        /// field available for ordering pages.
        /// </summary>
        private string _PageNo;
        /// <summary>
        /// PageNo
        /// </summary>
        [DisplayName("PageNo")]
        public string PageNo
        {
            get { return _PageNo; }
            set { _PageNo = value; }
        }
        private string _CatalogGuid;
        /// <summary>
        /// CatalogGuid
        /// </summary>
        [DisplayName("CatalogGuid")]
        public string CatalogGuid
        {
            get { return _CatalogGuid; }
            set { _CatalogGuid = value; }
        }
        /// <summary>
        /// With the default comparer for int?, null sorts before every value. Pages without a
        /// SortSQ therefore come first in an ascending order.
        /// </summary>
        private int? _SortSQ;
        /// <summary>
        /// SortSQ
        /// </summary>
        [DisplayName("SortSQ")]
        public int? SortSQ
        {
            get { return _SortSQ; }
            set { _SortSQ = value; }
        }
        private string _ImageAddr;
        /// <summary>
        /// ImageAddr
        /// </summary>
        [DisplayName("ImageAddr")]
        public string ImageAddr
        {
            get { return _ImageAddr; }
            set { _ImageAddr = value; }
        }
        private string _PageType;
        /// <summary>
        /// PageType
        /// </summary>
        [DisplayName("PageType")]
        public string PageType
        {
            get { return _PageType; }
            set { _PageType = value; }
        }
    }

    /// <summary>
    /// Adds fields to the Serializable page model but does not carry SerializableAttribute itself.
    /// Because the attribute is not inherited, formatter serialization of this subtype throws.
    /// </summary>
    public class CL_Period_PageExModel : CL_Period_PageModel
    {
        private string _CatalogName;
        /// <summary>
        /// CatalogName
        /// </summary>
        [DisplayName("CatalogName")]
        public string CatalogName
        {
            get { return _CatalogName; }
            set { _CatalogName = value; }
        }
        /// <summary>
        /// A plain int, so a page whose count was never filled reads as 0, the same as a page with
        /// no materials.
        /// </summary>
        private int _CLNum;
        /// <summary>
        /// CLNum
        /// </summary>
        [DisplayName("CLNum")]
        public int CLNum
        {
            get { return _CLNum; }
            set { _CLNum = value; }
        }
    }

    /// <summary>
    /// 表名：CL_AreaCode,类名为:CL_AreaCodeModel
    /// 备注：地市县区编码
    /// </summary>
    [Serializable]
    public class CL_AreaCodeModel
    {
        /// <summary>
        /// NonSerialized makes the formatter skip this field and the next one. After a serialize
        /// and deserialize round trip, UserGuid and UserName read null even if they were set
        /// before.
        /// </summary>
        [NonSerialized]
        private string _UserGuid;
        [NonSerialized]
        private string _UserName;

        /// <summary>
        /// The same always-satisfied Required rule as the other int RowIDs.
        /// </summary>
        private int _RowID;
        /// <summary>
        /// RowID
        /// </summary>
        [Required(ErrorMessage = "RowID不允许为空")]
        [DisplayName("RowID")]
        public int RowID
        {
            get { return _RowID; }
            set { _RowID = value; }
        }
        /// <summary>
        /// Required on a string, so a null, empty or whitespace AreaGuid fails validation with this
        /// message.
        /// </summary>
        private string _AreaGuid;
        /// <summary>
        /// AreaGuid
        /// </summary>
        [DisplayName("AreaGuid")]
        [Required(ErrorMessage = "AreaGuid不允许为空")]
        public string AreaGuid
        {
            get { return _AreaGuid; }
            set { _AreaGuid = value; }
        }
        private string _AreaCode;
        /// <summary>
        /// AreaCode
        /// </summary>
        [DisplayName("AreaCode")]
        public string AreaCode
        {
            get { return _AreaCode; }
            set { _AreaCode = value; }
        }
        private string _AreaName;
        /// <summary>
        /// AreaName
        /// </summary>
        [DisplayName("AreaName")]
        public string AreaName
        {
            get { return _AreaName; }
            set { _AreaName = value; }
        }
        private string _AreaFL;
        /// <summary>
        /// AreaFL
        /// </summary>
        [DisplayName("AreaFL")]
        public string AreaFL
        {
            get { return _AreaFL; }
            set { _AreaFL = value; }
        }
        /// <summary>
        /// UserGuid
        /// </summary>
        [DisplayName("对应OA用户表中UserGuid")]
        public string UserGuid
        {
            // Returns the NonSerialized field declared at the top of the class. Its value
            // therefore does not survive formatter serialization.
            get { return _UserGuid; }
            set { _UserGuid = value; }
        }
        /// <summary>
        /// UserName
        /// </summary>
        [DisplayName("UserName")]
        public string UserName
        {
            // Same as UserGuid: backed by a NonSerialized field, so it is lost in a formatter
            // round trip.
            get { return _UserName; }
            set { _UserName = value; }
        }
        private string _Remark;
        /// <summary>
        /// Remark
        /// </summary>
        [DisplayName("Remark")]
        public string Remark
        {
            get { return _Remark; }
            set { _Remark = value; }
        }
        private int? _SortSQ;
        /// <summary>
        /// SortSQ
        /// </summary>
        [DisplayName("SortSQ")]
        public int? SortSQ
        {
            get { return _SortSQ; }
            set { _SortSQ = value; }
        }
        private string _JianPin;
        /// <summary>
        /// JianPin
        /// </summary>
        [DisplayName("JianPin")]
        public string JianPin
        {
            get { return _JianPin; }
            set { _JianPin = value; }
        }
        /// <summary>
        /// Stored as free text; the class does no comparison or increment on it.
        /// </summary>
        private string _Version;
        /// <summary>
        /// Version
        /// </summary>
        [DisplayName("Version")]
        public string Version
        {
            get { return _Version; }
            set { _Version = value; }
        }
    }

    /// <summary>
    /// Like the other non-Serializable Ex classes, it inherits from a Serializable base without
    /// declaring the attribute. The binary formatter refuses instances of this type.
    /// </summary>
    public class CL_AreaCodeExModel : CL_AreaCodeModel
    {
        private string _AdminName;
        /// <summary>
        /// AdminName
        /// </summary>
        [DisplayName("AdminName")]
        public string AdminName
        {
            get { return _AdminName; }
            set { _AdminName = value; }
        }
    }

    /// <summary>
    /// 表名：CL_AreaYearPeriodFL,类名为:CL_AreaYearPeriodFLModel
    /// 备注：地区年度期刊分类表  溧阳2016年度信息价<分类>，某用户账号对应的地区年度期刊分类
    /// </summary>
    [Serializable]
    public class CL_AreaYearPeriodFLModel
    {
        private int _RowID;
        /// <summary>
        /// RowID
        /// </summary>
        [DisplayName("RowID")]
        [Required(ErrorMessage = "RowID不允许为空")]
        public int RowID
        {
            get { return _RowID; }
            set { _RowID = value; }
        }
        /// <summary>
        /// FLGuid and AreaGuid are both Required strings, so each one independently fails
        /// validation when null, empty or whitespace.
        /// </summary>
        private string _FLGuid;
        /// <summary>
        /// FLGuid
        /// </summary>
        [Required(ErrorMessage = "FLGuid不允许为空")]
        [DisplayName("FLGuid")]
        public string FLGuid
        {
            get { return _FLGuid; }
            set { _FLGuid = value; }
        }
        private string _AreaGuid;
        /// <summary>
        /// AreaGuid
        /// </summary>
        [Required(ErrorMessage = "AreaGuid不允许为空")]
        [DisplayName("AreaGuid")]
        public string AreaGuid
        {
            get { return _AreaGuid; }
            set { _AreaGuid = value; }
        }
        /// <summary>
        /// YearFlag and PeriodGuid carry no Required rule, so a category row may validate without a
        /// year or period.
        /// </summary>
        private string _YearFlag;
        /// <summary>
        /// YearFlag
        /// </summary>
        [DisplayName("YearFlag")]
        public string YearFlag
        {
            get { return _YearFlag; }
            set { _YearFlag = value; }
        }
        private string _PeriodGuid;
        /// <summary>
        /// PeriodGuid
        /// </summary>
        [DisplayName("PeriodGuid")]
        public string PeriodGuid
        {
            get { return _PeriodGuid; }
            set { _PeriodGuid = value; }
        }
        private string _FLCode;
        /// <summary>
        /// FLCode
        /// </summary>
        [DisplayName("FLCode")]
        public string FLCode
        {
            get { return _FLCode; }
            set { _FLCode = value; }
        }
        private string _FLType;
        /// <summary>
        /// FLType
        /// </summary>
        [DisplayName("FLType")]
        public string FLType
        {
            get { return _FLType; }
            set { _FLType = value; }
        }
        private string _FLName;
        /// <summary>
        /// FLName
        /// </summary>
        [DisplayName("FLName")]
        public string FLName
        {
            get { return _FLName; }
            set { _FLName = value; }
        }
        private int? _SortSQ;
        /// <summary>
        /// SortSQ
        /// </summary>
        [DisplayName("SortSQ")]
        public int? SortSQ
        {
            get { return _SortSQ; }
            set { _SortSQ = value; }
        }
        /// <summary>
        /// An int?, so besides 0 and 1 a null is possible, and the display text does not say how
        /// null is meant. Filters written as DelFlag == 0 leave out null rows.
        /// </summary>
        private int? _DelFlag;
        /// <summary>
        /// DelFlag
        /// </summary>
        [DisplayName("0未删除  1已经删除")]
        public int? DelFlag
        {
            get { return _DelFlag; }
            set { _DelFlag = value; }
        }
        private string _AreaName;
        /// <summary>
        /// AreaName
        /// </summary>
        [DisplayName("AreaName")]
        public string AreaName
        {
            get { return _AreaName; }
            set { _AreaName = value; }
        }
        /// <summary>
        /// Null means the count was not populated, which is different from a category with zero
        /// materials.
        /// </summary>
        private int? _FLCLNum;
        /// <summary>
        /// FLCLNum
        /// </summary>
        [DisplayName("FLCLNum")]
        public int? FLCLNum
        {
            get { return _FLCLNum; }
            set { _FLCLNum = value; }
        }
    }

    /// <summary>
    /// The attribute is repeated here because it is not inherited. With both levels marked, the
    /// formatter writes the base fields and Title together.
    /// </summary>
    [Serializable]
    public class CL_AreaYearPeriodFLExModel : CL_AreaYearPeriodFLModel
    {
        private string _Title;
        /// <summary>
        /// Title
        /// </summary>
        [DisplayName("Title")]
        public string Title
        {
            get { return _Title; }
            set { _Title = value; }
        }
    }

    /// <summary>
    /// 表名：CL_AreaYearBasicCL,类名为:CL_AreaYearBasicCLModel
    /// 备注：地区年度材料表（特别提醒，此处表保存的是基价，之前要使用基价，那么先要做期刊，就是五级分类，现在是先做材料编码表，然后再做期刊，存储格式是以月为一行数据保存材料，多行数据构成1年期刊的结果）
    /// </summary>
    [Serializable]
    public class CL_AreaYearBasicCLModel
    {
        private int _RowID;
        /// <summary>
        /// RowID
        /// </summary>
        [DisplayName("RowID")]
        [Required(ErrorMessage = "RowID不允许为空")]
        public int RowID
        {
            get { return _RowID; }
            set { _RowID = value; }
        }
        /// <summary>
        /// CLGuid is Required here, unlike in the relation and helper models. A blank value fails
        /// validation together with any blank AreaGuid.
        /// </summary>
        private string _CLGuid;
        /// <summary>
        /// CLGuid
        /// </summary>
        [DisplayName("CLGuid")]
        [Required(ErrorMessage = "CLGuid不允许为空")]
        public string CLGuid
        {
            get { return _CLGuid; }
            set { _CLGuid = value; }
        }
        /// <summary>
        /// Not validated; any string or null is accepted.
        /// </summary>
        private string _CLBase_Guid;
        /// <summary>
        /// CLBase_Guid
        /// </summary>
        [DisplayName("CLBase_Guid")]
        public string CLBase_Guid
        {
            get { return _CLBase_Guid; }
            set { _CLBase_Guid = value; }
        }
        private string _AreaGuid;
        /// <summary>
        /// AreaGuid
        /// </summary>
        [Required(ErrorMessage = "AreaGuid不允许为空")]
        [DisplayName("AreaGuid")]
        public string AreaGuid
        {
            get { return _AreaGuid; }
            set { _AreaGuid = value; }
        }
        private string _YearFlag;
        /// <summary>
        /// YearFlag
        /// </summary>
        [DisplayName("YearFlag")]
        public string YearFlag
        {
            get { return _YearFlag; }
            set { _YearFlag = value; }
        }
        private string _CLBM;
        /// <summary>
        /// CLBM
        /// </summary>
        [DisplayName("CLBM")]
        public string CLBM
        {
            get { return _CLBM; }
            set { _CLBM = value; }
        }
        private string _CLName;
        /// <summary>
        /// CLName
        /// </summary>
        [DisplayName("CLName")]
        public string CLName
        {
            get { return _CLName; }
            set { _CLName = value; }
        }
        private string _GGXH;
        /// <summary>
        /// GGXH
        /// </summary>
        [DisplayName("GGXH")]
        public string GGXH
        {
            get { return _GGXH; }
            set { _GGXH = value; }
        }
        private string _Unit;
        /// <summary>
        /// Unit
        /// </summary>
        [DisplayName("Unit")]
        public string Unit
        {
            get { return _Unit; }
            set { _Unit = value; }
        }
        private string _Remark;
        /// <summary>
        /// Remark
        /// </summary>
        [DisplayName("Remark")]
        public string Remark
        {
            get { return _Remark; }
            set { _Remark = value; }
        }
        private int? _SortSQ;
        /// <summary>
        /// SortSQ
        /// </summary>
        [DisplayName("SortSQ")]
        public int? SortSQ
        {
            get { return _SortSQ; }
            set { _SortSQ = value; }
        }
        /// <summary>
        /// No Required rule, so a material can validate before any provincial code is assigned to
        /// it.
        /// </summary>
        private string _CustomBH;
        /// <summary>
        /// 省标编码，其实就是我们计价软件中的材料编码
        /// </summary>
        [DisplayName("省标编码，其实就是我们计价软件中的材料编码")]
        public string CustomBH
        {
            get { return _CustomBH; }
            set { _CustomBH = value; }
        }
        /// <summary>
        /// The setter accepts any int or null. Values other than 1 and 2 are not rejected here, so
        /// readers must handle them.
        /// </summary>
        private int? _UpdateType;
        /// <summary>
        /// 省标码更新来源，1：机器，2：人工。
        /// </summary>
        [DisplayName("增加省标码更新来源，是1：机器，2：人工。")]
        public int? UpdateType
        {
            get { return _UpdateType; }
            set { _UpdateType = value; }
        }
        private string _CLKey;
        /// <summary>
        /// 我们人工指定检索关键字，供计价软件调用
        /// </summary>
        [DisplayName("我们人工指定检索关键字，供计价软件调用")]
        public string CLKey
        {
            get { return _CLKey; }
            set { _CLKey = value; }
        }
        /// <summary>
        /// Kept as a raw string. The class neither parses nor checks the JSON, so malformed text or
        /// fewer than twelve months is stored as-is and any error shows up only where a caller
        /// deserializes it.
        /// </summary>
        private string _PriceJson;
        /// <summary>
        /// 年度价格JSON，保存年度1-12月份的价格
        /// </summary>
        [DisplayName("年度价格JSON，保存年度1-12月份的价格")]
        public string PriceJson
        {
            get { return _PriceJson; }
            set { _PriceJson = value; }
        }
        /// <summary>
        /// Same three-state int? deletion flag as in the category model, with null possible
        /// alongside 0 and 1.
        /// </summary>
        private int? _DelFlag;
        /// <summary>
        /// DelFlag
        /// </summary>
        [DisplayName("0未删除  1已经删除")]
        public int? DelFlag
        {
            get { return _DelFlag; }
            set { _DelFlag = value; }
        }
        /// <summary>
        /// Free text without validation; it is not tied to AreaGuid by any code in this class.
        /// </summary>
        private string _AreaFL;
        /// <summary>
        /// AreaFL
        /// </summary>
        [DisplayName("地区分类，保存材料以属于哪个地区，如溧阳，还是武进或是常州")]
        public string AreaFL
        {
            get { return _AreaFL; }
            set { _AreaFL = value; }
        }
    }

    /// <summary>
    /// Declared Serializable so that this subtype, together with the Serializable base, can go
    /// through the formatter; the attribute is not inherited from the base.
    /// </summary>
    [Serializable]
    public class CL_AreaYearBasicCLExModel : CL_AreaYearBasicCLModel
    {
        private string _AreaName;
        /// <summary>
        /// No DisplayName here or on AreaFullName, so descriptor-based consumers fall back to the
        /// property name itself.
        /// </summary>
        public string AreaName
        {
            get { return _AreaName; }
            set { _AreaName = value; }
        }
        private string _AreaFullName;
        public string AreaFullName
        {
            get { return _AreaFullName; }
            set { _AreaFullName = value; }
        }
        /// <summary>
        /// A plain int, so an instance whose notice lookup never ran reads 0, the same as a
        /// material with no notice setting.
        /// </summary>
        private int _IsNoticed;
        /// <summary>
        /// 查询材料是否有通知设置
        /// </summary>
        public int IsNoticed
        {
            get { return _IsNoticed; }
            set { _IsNoticed = value; }
        }
        /// <summary>
        /// An unvalidated string; nothing in this class fills it or ties it to CLBM or AreaFL.
        /// </summary>
        private string _CLType;
        /// <summary>
        /// 材料类型 一级分类查询用
        /// </summary>
        public string CLType
        {
            get { return _CLType; }
            set { _CLType = value; }
        }

    }
}
