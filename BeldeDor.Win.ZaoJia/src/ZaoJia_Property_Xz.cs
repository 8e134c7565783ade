/*
 * Holds the data for one unit project row and hands it to views through properties backed by
 * private fields. Each guarded setter compares the incoming value with its field, stores it only
 * when different and then calls the inherited OnPropertyChanged with a fixed name string. All
 * other setters just overwrite their field. The constructor goes through five property setters, so
 * it takes the same paths as later assignments. No method computes one value from another, so
 * every figure must be filled in by whoever builds the row.
 */
namespace BeldeDor.Win.ZaoJia
{
    using BeldeDor.Win.ZaoJiaDb.Models;
    using System.Diagnostics;

    /// <summary>
    /// One unit project row: selection, file locations, names and codes, and the cost breakdown.
    /// Only the properties whose setters call OnPropertyChanged notify listeners. The rest,
    /// including every cost figure, change silently, so a bound view will not refresh when they are
    /// set.
    /// </summary>
    public class ZaoJia_Property_Xz : ModelBase
    {
        /// <summary>
        /// These nine fields back the properties whose setters raise a change notice, and they
        /// carry no DebuggerBrowsable attribute, so they still appear in the debugger's variable
        /// windows. Renaming a field here does not change the name string passed to
        /// OnPropertyChanged, which is written out by hand in each setter.
        /// </summary>
        private string filePath;
        private string unitProjectName;
        private string unitProjectCode;
        private string specialtyCategory;
        private string itemNumber;
        private string checkResult;
        private string preparer;
        private string projectCategory;
        private bool isSelected;
        /// <summary>
        /// DebuggerBrowsableState.Never hides this and each field below from the debugger's
        /// variable windows. Their values can still be read through the matching public properties,
        /// which are not hidden.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ZaoJia_Property zaoJiaProperty;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string fileTempPath;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string projectName;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string specialtyMark;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string fileType;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string projectGuid;
        /// <summary>
        /// Without an initializer, this decimal and every cost field below start at 0m, the default
        /// for the type.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal constructionScale;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string constructionScaleUnit;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal divisionalAndElementalWorks;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal preliminaries;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal costForHSE;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal otherPreliminaries;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal sundryCosts;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal provisionalSums;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal provisionalMaterial;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal specialtyProvisionalPrice;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal dayWorkRate;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal mainContractorAttendance;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal siteInstruction;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal statutoryFees;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal tax;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal labor;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal material;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal mainMaterialEquipment;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal mainMaterial;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal equipment;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal machine;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal overhead;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal riskRate;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal profit;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string specialty;

        /// <summary>
        /// Only these five strings start empty rather than null. The other string fields stay null
        /// until set, and every decimal starts at zero.
        /// </summary>
        public ZaoJia_Property_Xz()
        {
            // Going through the FilePath setter here raises a "FilePath" notice, because null and
            // empty differ. No outside listener can have subscribed yet, as the object is still
            // being built.
            this.FileType = "";
            this.FileTempPath = "";
            this.FilePath = "";
            // After construction the unit is empty while ConstructionScale is 0m, so a display
            // that joins them shows a bare zero with no unit rather than a null.
            this.ConstructionScaleUnit = "";
            this.Specialty = "";
        }

        public bool IsSelected
        {
            get
            {
                return this.isSelected;
            }
            set
            {
                // Notifies only on an actual change, so setting the same value twice raises no
                // event.
                if (this.isSelected != value)
                {
                    // The field is written before the notice is raised, so a handler that reads
                    // IsSelected during the event sees the new value.
                    this.isSelected = value;
                    base.OnPropertyChanged("IsSelected");
                }
            }
        }

        /// <summary>
        /// Plain field access with no notification. It holds whatever reference is assigned,
        /// including null.
        /// </summary>
        public ZaoJia_Property ZaoJiaProperty
        {
            // ZaoJiaProperty is not touched by the constructor, so it reads null until a caller
            // assigns it. Code that reaches into its members must check for null first.
            get => 
                this.zaoJiaProperty;
            set => 
                this.zaoJiaProperty = value;
        }

        public string FilePath
        {
            get
            {
                return this.filePath;
            }
            set
            {
                // Strings compare by value here, so assigning an equal string raises nothing,
                // while going from null to empty counts as a change.
                if (this.filePath != value)
                {
                    // Example: with filePath holding "a.xml", assigning "a.xml" again skips this
                    // block. Assigning "A.xml" enters it and raises a notice, since the string
                    // comparison is ordinal and case-sensitive.
                    this.filePath = value;
                    base.OnPropertyChanged("FilePath");
                }
            }
        }

        /// <summary>
        /// Unlike FilePath, this path raises no change notification.
        /// </summary>
        public string FileTempPath
        {
            get => 
                this.fileTempPath;
            set => 
                this.fileTempPath = value;
        }

        /// <summary>
        /// ProjectName has no constructor default and no notice, so it stays null until set and a
        /// bound view will not see later edits without rereading the row.
        /// </summary>
        public string ProjectName
        {
            get => 
                this.projectName;
            set => 
                this.projectName = value;
        }

        public string UnitProjectName
        {
            get
            {
                return this.unitProjectName;
            }
            set
            {
                // The != operator on strings compares by value, and two nulls count as equal, so
                // assigning null to a name that is still null raises nothing.
                if (this.unitProjectName != value)
                {
                    this.unitProjectName = value;
                    // Raised as "Dwgcmc". Listeners keyed on "UnitProjectName" will not see this
                    // change.
                    base.OnPropertyChanged("Dwgcmc");
                }
            }
        }

        public string UnitProjectCode
        {
            get
            {
                return this.unitProjectCode;
            }
            set
            {
                if (this.unitProjectCode != value)
                {
                    this.unitProjectCode = value;
                    // Raised as "Dwgcbh" rather than the property name.
                    base.OnPropertyChanged("Dwgcbh");
                }
            }
        }

        /// <summary>
        /// SpecialtyCategory and Specialty are kept in separate fields. Setting one leaves the
        /// other unchanged, and only this one raises a notice.
        /// </summary>
        public string SpecialtyCategory
        {
            get
            {
                return this.specialtyCategory;
            }
            set
            {
                if (this.specialtyCategory != value)
                {
                    this.specialtyCategory = value;
                    // Raised as "Zy". The separate ZyMark property raises nothing.
                    base.OnPropertyChanged("Zy");
                }
            }
        }

        public string ZyMark
        {
            get => 
                this.specialtyMark;
            set => 
                this.specialtyMark = value;
        }

        /// <summary>
        /// The item number is held as text, so "007" and "7" are different values. Switching
        /// between them passes the guard and raises "Xh" even if both mean the same number.
        /// </summary>
        public string ItemNumber
        {
            get
            {
                return this.itemNumber;
            }
            set
            {
                if (this.itemNumber != value)
                {
                    this.itemNumber = value;
                    // Raised as "Xh".
                    base.OnPropertyChanged("Xh");
                }
            }
        }

        public string FileType
        {
            get => 
                this.fileType;
            set => 
                this.fileType = value;
        }

        /// <summary>
        /// A plain string, not a parsed Guid. Any text, including null, is accepted.
        /// </summary>
        public string StrGcGuid
        {
            // The project GUID is read back exactly as stored, with no trimming or case folding.
            // Two rows holding the same GUID in different letter case therefore compare as
            // different strings.
            get => 
                this.projectGuid;
            set => 
                this.projectGuid = value;
        }

        public string CheckResult
        {
            get
            {
                return this.checkResult;
            }
            set
            {
                // Repeated writes of the same result are ignored, so re-running a check that gives
                // an unchanged result causes no refresh in a bound view.
                if (this.checkResult != value)
                {
                    this.checkResult = value;
                    base.OnPropertyChanged("CheckResult");
                }
            }
        }

        public string Preparer
        {
            get
            {
                return this.preparer;
            }
            // Preparer starts as null, and the guard treats null and empty as different. Assigning
            // "" to a new row therefore raises a "StrQfzy" notice.
            set
            {
                if (this.preparer != value)
                {
                    this.preparer = value;
                    // Raised as "StrQfzy", not "Preparer".
                    base.OnPropertyChanged("StrQfzy");
                }
            }
        }

        /// <summary>
        /// Here the notice name matches the property name, as it also does for IsSelected, FilePath
        /// and CheckResult. The backing field, however, is projectCategory, so searching for the
        /// property name will not find the field.
        /// </summary>
        public string StrGclb
        {
            get
            {
                return this.projectCategory;
            }
            set
            {
                if (this.projectCategory != value)
                {
                    this.projectCategory = value;
                    base.OnPropertyChanged("StrGclb");
                }
            }
        }

        /// <summary>
        /// Paired with ConstructionScaleUnit. There is no range check, so zero or negative values
        /// are kept as given.
        /// </summary>
        public decimal ConstructionScale
        {
            // The scale is stored as given, with no rounding, and is never read by any other
            // member of this class.
            get => 
                this.constructionScale;
            set => 
                this.constructionScale = value;
        }

        public string ConstructionScaleUnit
        {
            get => 
                this.constructionScaleUnit;
            // This setter accepts null, which replaces the empty string set by the constructor.
            // Code that shows the unit must handle both empty and null.
            set => 
                this.constructionScaleUnit = value;
        }

        /// <summary>
        /// Cost breakdown figures from here on are plain stored decimals with no notification, no
        /// validation and no derived total. Nothing here keeps them consistent with one another;
        /// for example, Labor plus Material is never checked against any sum.
        /// </summary>
        public decimal DivisionalAndElementalWorks
        {
            // Example: setting Labor to 100 and Material to 50 leaves this figure at whatever it
            // held before, 0m on a new row. Any subtotal has to be assigned by the caller.
            get => 
                this.divisionalAndElementalWorks;
            set => 
                this.divisionalAndElementalWorks = value;
        }

        public decimal Preliminaries
        {
            get => 
                this.preliminaries;
            set => 
                this.preliminaries = value;
        }

        public decimal CostForHSE
        {
            get => 
                this.costForHSE;
            set => 
                this.costForHSE = value;
        }

        public decimal OtherPreliminaries
        {
            get => 
                this.otherPreliminaries;
            set => 
                this.otherPreliminaries = value;
        }

        public decimal SundryCosts
        {
            get => 
                this.sundryCosts;
            set => 
                this.sundryCosts = value;
        }

        public decimal ProvisionalSums
        {
            get => 
                this.provisionalSums;
            set => 
                this.provisionalSums = value;
        }

        public decimal ProvisionalMaterial
        {
            get => 
                this.provisionalMaterial;
            set => 
                this.provisionalMaterial = value;
        }

        public decimal SpecialtyProvisionalPrice
        {
            get => 
                this.specialtyProvisionalPrice;
            set => 
                this.specialtyProvisionalPrice = value;
        }

        public decimal DayWorkRate
        {
            get => 
                this.dayWorkRate;
            set => 
                this.dayWorkRate = value;
        }

        public decimal MainContractorAttendance
        {
            get => 
                this.mainContractorAttendance;
            set => 
                this.mainContractorAttendance = value;
        }

        public decimal SiteInstruction
        {
            get => 
                this.siteInstruction;
            set => 
                this.siteInstruction = value;
        }

        public decimal StatutoryFees
        {
            get => 
                this.statutoryFees;
            set => 
                this.statutoryFees = value;
        }

        /// <summary>
        /// Tax is stored as given rather than derived from the other figures, so it stays at 0m on
        /// a row whose caller never assigns it, even when the other costs are filled in.
        /// </summary>
        public decimal Tax
        {
            get => 
                this.tax;
            set => 
                this.tax = value;
        }

        public decimal Labor
        {
            get => 
                this.labor;
            set => 
                this.labor = value;
        }

        public decimal Material
        {
            get => 
                this.material;
            set => 
                this.material = value;
        }

        /// <summary>
        /// MainMaterialEquipment, MainMaterial and Equipment are three independent fields. Setting
        /// the two parts does not update the combined figure, nor the reverse.
        /// </summary>
        public decimal MainMaterialEquipment
        {
            get => 
                this.mainMaterialEquipment;
            set => 
                this.mainMaterialEquipment = value;
        }

        public decimal MainMaterial
        {
            get => 
                this.mainMaterial;
            set => 
                this.mainMaterial = value;
        }

        public decimal Equipment
        {
            get => 
                this.equipment;
            set => 
                this.equipment = value;
        }

        public decimal Machine
        {
            get => 
                this.machine;
            set => 
                this.machine = value;
        }

        public decimal Overhead
        {
            get => 
                this.overhead;
            set => 
                this.overhead = value;
        }

        /// <summary>
        /// RiskRate is a plain decimal like the cost amounts. Nothing here scales it, limits it to
        /// a range or applies it to another figure.
        /// </summary>
        public decimal RiskRate
        {
            get => 
                this.riskRate;
            set => 
                this.riskRate = value;
        }

        public decimal Profit
        {
            get => 
                this.profit;
            set => 
                this.profit = value;
        }

        /// <summary>
        /// Specialty starts as empty from the constructor and is stored without a notice. A view
        /// bound to it must reread the row to see a later change.
        /// </summary>
        public string Specialty
        {
            get => 
                this.specialty;
            set => 
                this.specialty = value;
        }
    }
}
