/*
 * Holds the data for one attachment row: whether it is selected for download, its file paths and
 * type, project and unit-project identifiers, discipline labels, a check result, and a flat set of
 * decimal cost figures. The class inherits from ModelBase and uses its OnPropertyChanged. A few
 * setters compare against the stored value and raise a notification only when it differs. The rest
 * assign silently, so changes to them are not announced to listeners. Nothing in the class
 * computes or checks one figure against another; every value is exactly what a caller last
 * assigned.
 */
namespace BeldeDor.Win.ZaoJia.Views.Xmxx
{
    /// <summary>
    /// 单个附件需要用到的属性
    /// </summary>
    public class ZaoJia_Property_Xz : BeldeDor.Win.ZaoJiaDb.Models.ModelBase
    {
        /// <summary>
        /// Sets five string properties to empty strings, so they start non-null, while every other
        /// string field starts as null. For example, FilePath goes from null to "", which passes
        /// its inequality guard and raises a "FilePath" notification during construction. FileType,
        /// FileTempPath, AmountUnit and Specialty have plain setters and raise nothing here.
        /// </summary>
        public ZaoJia_Property_Xz()
        {
            FileType = "";
            FileTempPath = "";
            FilePath = "";
            AmountUnit = "";
            Specialty = "";
        }

        /// <summary>
        /// 是否选择下载
        /// </summary>
        private bool isSel = false;
        /// <summary>
        /// Selection flag for download, false by default. The guard means only a real change
        /// notifies: setting true on a false row raises one "IsSelected" event, and setting true
        /// again raises nothing.
        /// </summary>
        public bool IsSelected
        {
            get
            {
                return isSel;
            }
            set
            {
                if (isSel != value)
                {
                    isSel = value;
                    OnPropertyChanged("IsSelected");
                }
            }
        }

        /// <summary>
        /// 工程量清单属性
        /// </summary>
        private BeldeDor.Win.ZaoJiaDb.Models.ZaoJia_Property zaoJiaProperty;
        /// <summary>
        /// Holds whatever ZaoJia_Property instance a caller assigns. It is null until assigned and
        /// raises no notification when replaced.
        /// </summary>
        public BeldeDor.Win.ZaoJiaDb.Models.ZaoJia_Property ZaoJiaProperty
        {
            get
            {
                return zaoJiaProperty;
            }
            set
            {
                zaoJiaProperty = value;
            }
        }
        /// <summary>
        /// 文件路径
        /// </summary>
        private string filePath;
        public string FilePath
        {
            get
            {
                return filePath;
            }
            set
            {
                // C# string inequality compares contents, so assigning an equal but separately
                // built path string does not count as a change and raises no event.
                if (filePath != value)
                {
                    filePath = value;
                    OnPropertyChanged("FilePath");
                }
            }
        }

        /// <summary>
        /// FileTempPath is kept apart from FilePath and has a plain setter. It starts as "" from
        /// the constructor, and updates to it are never announced.
        /// </summary>
        private string fileTempPath;
        /// <summary>
        /// 临时文件路径
        /// </summary>
        public string FileTempPath
        {
            get
            {
                return fileTempPath;
            }
            set
            {
                fileTempPath = value;
            }
        }

        /// <summary>
        /// 工程名称
        /// </summary>
        private string gcmc;
        /// <summary>
        /// ProjectName is backed by gcmc and is not set by the constructor, so it reads null until
        /// assigned. It has no change notification.
        /// </summary>
        public string ProjectName
        {
            get
            {
                return gcmc;
            }
            set
            {
                gcmc = value;
            }
        }

        /// <summary>
        /// 单位工程名称
        /// </summary>
        private string dwgcmc;
        /// <summary>
        /// Setting a different value raises a notification under the string "Dwgcmc" rather than
        /// "UnitProjectName". Any listener that filters by property name receives that string.
        /// </summary>
        public string UnitProjectName
        {
            get
            {
                return dwgcmc;
            }
            set
            {
                if (dwgcmc != value)
                {
                    dwgcmc = value;
                    OnPropertyChanged("Dwgcmc");
                }
            }
        }

        /// <summary>
        /// Backing field for UnitProjectCode, null until set. A change raises a notification named
        /// "Dwgcbh", not the public property name.
        /// </summary>
        private string dwgcbh;
        /// <summary>
        /// 单位工程编码
        /// </summary>
        public string UnitProjectCode
        {
            get
            {
                return dwgcbh;
            }
            set
            {
                if (dwgcbh != value)
                {
                    dwgcbh = value;
                    OnPropertyChanged("Dwgcbh");
                }
            }
        }

        /// <summary>
        /// 专业
        /// </summary>
        private string zy;
        /// <summary>
        /// Discipline stores its value in zy. A change raises a notification with the name "Zy".
        /// </summary>
        public string Discipline
        {
            get
            {
                return zy;
            }
            set
            {
                if (zy != value)
                {
                    zy = value;
                    OnPropertyChanged("Zy");
                }
            }
        }
        /// <summary>
        /// 专业标记
        /// </summary>
        private string zyMark;
        /// <summary>
        /// ZyMark is a plain string with no notification and no link to Discipline. The two are set
        /// independently.
        /// </summary>
        public string ZyMark
        {
            get
            {
                return zyMark;
            }
            set
            {
                zyMark = value;
            }
        }

        /// <summary>
        /// Backing field for SerialNumber. The value is a string, so nothing here parses or checks
        /// it as a number. A change notifies under "Xh".
        /// </summary>
        private string xh;
        /// <summary>
        /// 序号
        /// </summary>
        public string SerialNumber
        {
            get
            {
                return xh;
            }
            set
            {
                if (xh != value)
                {
                    xh = value;
                    OnPropertyChanged("Xh");
                }
            }
        }

        /// <summary>
        /// 文件类型
        /// </summary>
        private string fileType;
        /// <summary>
        /// File type as a free-form string. It starts as "" from the constructor, and no format or
        /// allowed value is enforced by the setter.
        /// </summary>
        public string FileType
        {
            get
            {
                return fileType;
            }
            set
            {
                fileType = value;
            }
        }

        /// <summary>
        /// 工程GUID
        /// </summary>
        private string strGcGuid;
        /// <summary>
        /// Project GUID kept in string form. It is neither parsed nor validated here, and it is
        /// null until assigned.
        /// </summary>
        public string StrGcGuid
        {
            get
            {
                return strGcGuid;
            }
            set
            {
                strGcGuid = value;
            }
        }

        private string checkResult;
        /// <summary>
        /// 审核结果
        /// </summary>
        public string CheckResult
        {
            get
            {
                return checkResult;
            }
            set
            {
                // CheckResult is one of the guarded setters that passes its own property name.
                // Assigning the same text twice therefore raises only one "CheckResult" event.
                if (checkResult != value)
                {
                    checkResult = value;
                    OnPropertyChanged("CheckResult");
                }
            }
        }

        /// <summary>
        /// Backing field for FeeDiscipline. A change raises a notification named "StrQfzy".
        /// </summary>
        private string strQfzy;
        /// <summary>
        /// 清标专业
        /// </summary>
        public string FeeDiscipline
        {
            get
            {
                return strQfzy;
            }
            set
            {
                if (strQfzy != value)
                {
                    strQfzy = value;
                    OnPropertyChanged("StrQfzy");
                }
            }
        }

        /// <summary>
        /// StrGclb uses the same guarded pattern and notifies under its own name "StrGclb".
        /// </summary>
        private string strGclb;
        /// <summary>
        /// 修正类别
        /// </summary>
        public string StrGclb
        {
            get
            {
                return strGclb;
            }
            set
            {
                if (strGclb != value)
                {
                    strGclb = value;
                    OnPropertyChanged("StrGclb");
                }
            }
        }

        /// <summary>
        /// Amount defaults to 0m, the same as the C# default for decimal. It has no notification
        /// and no range check, so negative values are stored as given.
        /// </summary>
        private decimal decJsgm = 0m;
        /// <summary>
        /// 报价
        /// </summary>
        public decimal Amount
        {
            get
            {
                return decJsgm;
            }
            set
            {
                decJsgm = value;
            }
        }

        /// <summary>
        /// AmountUnit is the text that goes with Amount. It starts as "" from the constructor, and
        /// nothing keeps it in step with Amount.
        /// </summary>
        private string strJsgmDw;
        /// <summary>
        /// 单位
        /// </summary>
        public string AmountUnit
        {
            get
            {
                return strJsgmDw;
            }
            set
            {
                strJsgmDw = value;
            }
        }

        /// <summary>
        /// 分部分项及单价措施项目工程量清单计价合计
        /// </summary>
        private decimal divisionalAndElementalWorks = 0m;
        /// <summary>
        /// This and each decimal cost field below start at 0m and have plain setters. They raise no
        /// change notification and accept any decimal, including negatives.
        /// </summary>
        public decimal DivisionalAndElementalWorks
        {
            get
            {
                return divisionalAndElementalWorks;
            }
            set
            {
                divisionalAndElementalWorks = value;
            }
        }

        /// <summary>
        /// 措施项目费
        /// </summary>
        private decimal preliminaries = 0m;
        /// <summary>
        /// Preliminaries is not derived from CostForHSE and OtherPreliminaries. All three hold
        /// whatever a caller assigns, so a row with 100 and 30 in the parts may carry any total.
        /// </summary>
        public decimal Preliminaries
        {
            get
            {
                return preliminaries;
            }
            set
            {
                preliminaries = value;
            }
        }
        /// <summary>
        /// 安全文明施工费
        /// </summary>
        private decimal costForHSE = 0m;
        public decimal CostForHSE
        {
            get
            {
                return costForHSE;
            }
            set
            {
                costForHSE = value;
            }
        }
        /// <summary>
        /// 其他措施费
        /// </summary>
        private decimal otherPreliminaries = 0m;
        public decimal OtherPreliminaries
        {
            get
            {
                return otherPreliminaries;
            }
            set
            {
                otherPreliminaries = value;
            }
        }
        /// <summary>
        /// 规费
        /// </summary>
        private decimal sundryCosts = 0m;
        public decimal SundryCosts
        {
            get
            {
                return sundryCosts;
            }
            set
            {
                sundryCosts = value;
            }
        }
        /// <summary>
        /// 暂列金额
        /// </summary>
        private decimal provisionalSums = 0m;
        public decimal ProvisionalSums
        {
            get
            {
                return provisionalSums;
            }
            set
            {
                provisionalSums = value;
            }
        }
        /// <summary>
        /// 材料(工程设备)暂估价
        /// </summary>
        private decimal provisionalMaterial = 0m;
        /// <summary>
        /// ProvisionalMaterial and the provisional or attendance figures that follow are stored
        /// independently. The class does not roll them into any other amount.
        /// </summary>
        public decimal ProvisionalMaterial
        {
            get
            {
                return provisionalMaterial;
            }
            set
            {
                provisionalMaterial = value;
            }
        }
        /// <summary>
        /// 专业工程暂估价
        /// </summary>
        private decimal specialtyProvisionalPrice = 0m;
        public decimal SpecialtyProvisionalPrice
        {
            get
            {
                return specialtyProvisionalPrice;
            }
            set
            {
                specialtyProvisionalPrice = value;
            }
        }
        /// <summary>
        /// 计日工（暂估价计入）
        /// </summary>
        private decimal dayWorkRate = 0m;
        public decimal DayWorkRate
        {
            get
            {
                return dayWorkRate;
            }
            set
            {
                dayWorkRate = value;
            }
        }
        /// <summary>
        /// 总承包服务费（暂估价计入）
        /// </summary>
        private decimal mainContractorAttendance = 0m;
        public decimal MainContractorAttendance
        {
            get
            {
                return mainContractorAttendance;
            }
            set
            {
                mainContractorAttendance = value;
            }
        }
        /// <summary>
        /// 现场签证
        /// </summary>
        private decimal siteInstruction = 0m;
        public decimal SiteInstruction
        {
            get
            {
                return siteInstruction;
            }
            set
            {
                siteInstruction = value;
            }
        }
        /// <summary>
        /// 企业管理费
        /// </summary>
        private decimal statutoryFees = 0m;
        /// <summary>
        /// StatutoryFees is a separate figure from Overhead and SundryCosts. No code here relates
        /// the three.
        /// </summary>
        public decimal StatutoryFees
        {
            get
            {
                return statutoryFees;
            }
            set
            {
                statutoryFees = value;
            }
        }
        /// <summary>
        /// 税金
        /// </summary>
        private decimal tax = 0m;
        /// <summary>
        /// Tax is stored as given and is not calculated from any other property of this class.
        /// </summary>
        public decimal Tax
        {
            get
            {
                return tax;
            }
            set
            {
                tax = value;
            }
        }
        /// <summary>
        /// 人工费用
        /// </summary>
        private decimal labor = 0m;
        public decimal Labor
        {
            get
            {
                return labor;
            }
            set
            {
                labor = value;
            }
        }
        /// <summary>
        /// 材料费
        /// </summary>
        private decimal material = 0m;
        public decimal Material
        {
            get
            {
                return material;
            }
            set
            {
                material = value;
            }
        }
        /// <summary>
        /// 主材、设备费
        /// </summary>
        private decimal mainMaterialEquipment = 0m;
        /// <summary>
        /// MainMaterialEquipment is not the sum of MainMaterial and Equipment here. Setting
        /// MainMaterial to 50 and Equipment to 20 leaves it at whatever it held before, 0m on a new
        /// instance.
        /// </summary>
        public decimal MainMaterialEquipment
        {
            get
            {
                return mainMaterialEquipment;
            }
            set
            {
                mainMaterialEquipment = value;
            }
        }
        /// <summary>
        /// 主材费用
        /// </summary>
        private decimal mainMaterial = 0m;
        public decimal MainMaterial
        {
            get
            {
                return mainMaterial;
            }
            set
            {
                mainMaterial = value;
            }
        }
        /// <summary>
        /// 设备费用
        /// </summary>
        private decimal equipment = 0m;
        public decimal Equipment
        {
            get
            {
                return equipment;
            }
            set
            {
                equipment = value;
            }
        }
        /// <summary>
        /// 机械费用
        /// </summary>
        private decimal machine = 0m;
        /// <summary>
        /// Machine, Labor and Material are separate cost components with plain setters. No total of
        /// them exists in this class.
        /// </summary>
        public decimal Machine
        {
            get
            {
                return machine;
            }
            set
            {
                machine = value;
            }
        }
        /// <summary>
        /// 公司管理费
        /// </summary>
        private decimal overhead = 0m;
        public decimal Overhead
        {
            get
            {
                return overhead;
            }
            set
            {
                overhead = value;
            }
        }
        /// <summary>
        /// 风险费用
        /// </summary>
        private decimal riskRate = 0m;
        /// <summary>
        /// RiskRate is a stored decimal like the other cost fields. The class applies it to nothing
        /// and performs no rate calculation.
        /// </summary>
        public decimal RiskRate
        {
            get
            {
                return riskRate;
            }
            set
            {
                riskRate = value;
            }
        }
        /// <summary>
        /// 利润
        /// </summary>
        private decimal profit = 0m;
        /// <summary>
        /// Profit defaults to 0m. Like the other figures, changes to it are not announced.
        /// </summary>
        public decimal Profit
        {
            get
            {
                return profit;
            }
            set
            {
                profit = value;
            }
        }

        /// <summary>
        /// 专业名
        /// </summary>
        private string specialty;
        /// <summary>
        /// Specialty starts as "" from the constructor. It is independent of Discipline, ZyMark and
        /// FeeDiscipline, and nothing syncs them.
        /// </summary>
        public string Specialty
        {
            get
            {
                return specialty;
            }
            set
            {
                specialty = value;
            }
        }
        /// <summary>
        /// 是否漏修
        /// </summary>
        private bool isLjxqgz = false;
        /// <summary>
        /// IsCalculated is backed by isLjxqgz and defaults to false. It has a plain setter, so
        /// flipping it raises no notification.
        /// </summary>
        public bool IsCalculated
        {
            get
            {
                return isLjxqgz;
            }
            set
            {
                isLjxqgz = value;
            }
        }
        /// <summary>
        /// 是否漏审计
        /// </summary>
        private bool isLswhjqgz = false;
        /// <summary>
        /// IsManuallyAdjusted is backed by isLswhjqgz and defaults to false. Like IsCalculated it
        /// has no change notification, and the two flags are not tied to each other.
        /// </summary>
        public bool IsManuallyAdjusted
        {
            get
            {
                return isLswhjqgz;
            }
            set
            {
                isLswhjqgz = value;
            }
        }
    }
}
