/*
 * A selectable wrapper around a ZaoJia_Property for the project-file picker. It carries file
 * paths, summary text, project and unit names, code, specialty, serial number, check result,
 * signer and a selection flag. Sel_XmTreeFlexGrid reads ZaoJiaProperty.Lb to set each row's tree
 * level and colour. Short aliases expose the same values under the names the bid-file dialogs use.
 * Most notifying setters raise their event only when the value actually changes.
 */
using System.Windows.Threading;
using BeldeDor.WPF.ZaoJia.Models;

namespace BeldeDor.WPF.ZaoJia.Views.Xmxx
{
   public class ZaoJia_Property_Xz:ModelBase
    {
        public ZaoJia_Property_Xz()
        {
            // Seven strings start as empty text. ProjectName, UnitProjectName, UnitProjectCode,
            // SerialNo, StrGcGuid, CheckResult, Signer and StrGclb stay null until they are set.
            FileType = "";
            FileTempPath = "";
            FilePath = "";
            Summary = "";
            SummaryDisplay = "";
            Specialty = "";
            ZyMark = "";
        }
        // The names the bid-file dialogs use for the same values.
        public string Dwgcbh { get => UnitProjectCode; set => UnitProjectCode = value; }
        /// <summary>
        /// Each alias reads and writes its backing property, so a change raises the real property's
        /// notification (UnitProjectCode, not Dwgcbh). Gcmc raises none, because ProjectName does
        /// not notify.
        /// </summary>
        public string Dwgcmc { get => UnitProjectName; set => UnitProjectName = value; }
        public string Gcmc { get => ProjectName; set => ProjectName = value; }
        public string Xh { get => SerialNo; set => SerialNo = value; }
        public string Zy { get => Specialty; set => Specialty = value; }
        /// <summary>
        /// A read-only mirror of IsSelected; no notification is raised under this name.
        /// </summary>
        public bool Ishav => IsSelected;
       private bool isSelected;

        public bool IsSelected
        {
            get { return this.isSelected; }
            set {
                // Skipping equal values keeps a repeated assignment from re-firing IsSelected and
                // re-triggering bound handlers.
                if (this.isSelected != value)
                {
                    this.isSelected = value;
                    this.OnPropertyChanged("IsSelected");
                }
            }
        }

        private ZaoJia_Property zaoJiaProperty;

        public ZaoJia_Property ZaoJiaProperty
        {
            get { return zaoJiaProperty; }
            // There is no notification here. The tree grid reads Lb from this object when it
            // builds the row, so it has to be set before the item is bound.
            set { zaoJiaProperty = value; }
        }
       private string filePath;

        public string FilePath
        {
            get { return this.filePath; }
            set {
                // String comparison is by value, so assigning equal text fires nothing.
                if (this.filePath != value)
                {
                    this.filePath = value;
                    this.OnPropertyChanged("FilePath");
                }
            }
        }
        private string fileTempPath;

        public string FileTempPath
        {
            get { return fileTempPath; }
            set { fileTempPath = value; }
        }
        private string summary;

        public string Summary
        {
            get { return summary; }
            // Summary is stored without notification, unlike SummaryDisplay, so a view bound to
            // Summary does not refresh when it changes.
            set { summary = value; }
        }
       private string summaryDisplay;

        public string SummaryDisplay
        {
            get { return this.summaryDisplay; }
            set {
                if (this.summaryDisplay != value)
                {
                    this.summaryDisplay = value;
                    this.OnPropertyChanged("SummaryDisplay");
                }
            }
        }
        private string projectName;

        public string ProjectName
        {
            get { return projectName; }
            set { projectName = value; }
        }
       private string unitProjectName;

        public string UnitProjectName
        {
            get { return this.unitProjectName; }
            set {
                if (this.unitProjectName != value)
                {
                    this.unitProjectName = value;
                    this.OnPropertyChanged("UnitProjectName");
                }
            }
        }
       private string unitProjectCode;

        public string UnitProjectCode
        {
            get { return this.unitProjectCode; }
            set {
                if (this.unitProjectCode != value)
                {
                    this.unitProjectCode = value;
                    this.OnPropertyChanged("UnitProjectCode");
                }
            }
        }
       private string specialty;

        public string Specialty
        {
            get { return this.specialty; }
            set {
                if (this.specialty != value)
                {
                    this.specialty = value;
                    this.OnPropertyChanged("Specialty");
                }
            }
        }
        private string zyMark;

        public string ZyMark
        {
            get { return zyMark; }
            // ZyMark is stored without notification. It is separate from Specialty, which is what
            // the Zy alias maps to.
            set { zyMark = value; }
        }
       private string serialNo;

        public string SerialNo
        {
            get { return this.serialNo; }
            set {
                if (this.serialNo != value)
                {
                    this.serialNo = value;
                    this.OnPropertyChanged("SerialNo");
                }
            }
        }
        private string fileType;

        public string FileType
        {
            get { return fileType; }
            set { fileType = value; }
        }
        private string strGcGuid;

        public string StrGcGuid
        {
            get { return strGcGuid; }
            set { strGcGuid = value; }
        }
       private string checkResult;

        public string CheckResult
        {
            get { return this.checkResult; }
            set {
                if (this.checkResult != value)
                {
                    this.checkResult = value;
                    this.OnPropertyChanged("CheckResult");
                }
            }
        }
       private string signer;

        public string Signer
        {
            get { return this.signer; }
            set {
                if (this.signer != value)
                {
                    this.signer = value;
                    this.OnPropertyChanged("Signer");
                }
            }
        }
       private string strGclb;

        public string StrGclb
        {
            get { return this.strGclb; }
            set {
                if (this.strGclb != value)
                {
                    this.strGclb = value;
                    this.OnPropertyChanged("StrGclb");
                }
            }
        }
    }
}
