
/*
 * Holds a flat set of user options, mostly booleans plus four strings, three integers and one
 * double, each exposed as a property over its own private field. Every setter stores the value and
 * then calls ModelBase's OnPropertyChanged with the property's name, so views bound to the object
 * refresh on each assignment. Nothing here validates a value, links one option to another or
 * derives anything. No constructor is declared, so a new instance keeps the type defaults until a
 * caller assigns each option.
 */
namespace BeldeDor.WPF.ZaoJia.Models
{
    /// <summary>
    /// Excel中的设置
    /// </summary>
    public class UserDefBasic : ModelBase
    {
        #region --基础设置--
        /// <summary>
        /// Every setter raises PropertyChanged even when the value is unchanged, so repeated
        /// assignments still trigger bound views.
        /// </summary>
        public bool IsBeiZhu
        {
            // Getters only return the field, with no fallback or lazy load, so reading an option
            // never changes state or raises an event.
            get { return _isBeiZhu; }
            // The field is written before OnPropertyChanged runs, so a handler that reads IsBeiZhu
            // during the notification already sees the new value. Swapping the two statements
            // would hand handlers the old one.
            set { _isBeiZhu = value; OnPropertyChanged("IsBeiZhu"); }
        }

        public bool IsBeiZhuEdit
        {
            get { return _isBeiZhuEdit; }
            // The event name is a string literal. Renaming this property without also changing the
            // literal would keep raising the event under the old name, and bindings to the new
            // name would not refresh.
            set { _isBeiZhuEdit = value; OnPropertyChanged("IsBeiZhuEdit"); }
        }

        public bool IsGongChengLiang
        {
            get { return _isGongChengLiang; }
            set { _isGongChengLiang = value; OnPropertyChanged("IsGongChengLiang"); }
        }

        public bool IsMoBan
        {
            get { return _isMoBan; }
            set { _isMoBan = value; OnPropertyChanged("IsMoBan"); }
        }

        public bool IsGangJin
        {
            get { return _isGangJin; }
            set { _isGangJin = value; OnPropertyChanged("IsGangJin"); }
        }
        public bool IsDingEEdit
        {
            get { return _isDingEEdit; }
            set { _isDingEEdit = value; OnPropertyChanged("IsDingEEdit"); }
        }
        public bool IsFuBiao
        {
            get { return _isFuBiao; }
            set { _isFuBiao = value; OnPropertyChanged("IsFuBiao"); }
        }

        public bool IsDingEShuLock
        {
            get { return _isDingEShuLock; }
            set { _isDingEShuLock = value; OnPropertyChanged("IsDingEShuLock"); }
        }

        public bool IsQingDanTrace
        {
            get { return _isQingDanTrace; }
            set { _isQingDanTrace = value; OnPropertyChanged("IsQingDanTrace"); }
        }

        public bool IsInputByEnter
        {
            get { return _isInputByEnter; }
            // Like every option here, this setter neither reads nor notifies for any other
            // property. A caller that wants two options kept in step must assign both.
            set { _isInputByEnter = value; OnPropertyChanged("IsInputByEnter"); }
        }

        public bool IsSpilitHorizon
        {
            get { return _isSpilitHorizon; }
            set { _isSpilitHorizon = value; OnPropertyChanged("IsSpilitHorizon"); }
        }

        public bool IsZhuCai
        {
            get { return _isZhuCai; }
            set { _isZhuCai = value; OnPropertyChanged("IsZhuCai"); }
        }

        public bool IsDanJia
        {
            get { return _isDanJia; }
            set { _isDanJia = value; OnPropertyChanged("IsDanJia"); }
        }
        public bool IsDuLiFei
        {
            get { return _isDuLiFei; }
            set { _isDuLiFei = value; OnPropertyChanged("IsDuLiFei"); }
        }

        public bool IsYouQiBaoWen
        {
            get { return _isYouQiBaoWen; }
            set { _isYouQiBaoWen = value; OnPropertyChanged("IsYouQiBaoWen"); }
        }
        #endregion

        #region --excel表格选项--
        public bool IsShowCol
        {
            get { return _isShowCol; }
            // This region only groups the options for reading. Its members are stored and notified
            // exactly like those in the region above, and none of them depends on another.
            set { _isShowCol = value; OnPropertyChanged("IsShowCol"); }
        }

        public bool IsShowCal
        {
            get { return _isShowCal; }
            set { _isShowCal = value; OnPropertyChanged("IsShowCal"); }
        }
        public bool IsShowChangGuiLie
        {
            get { return _isShowChangGuiLie; }
            set { _isShowChangGuiLie = value; OnPropertyChanged("IsShowChangGuiLie"); }
        }

        public bool IsChangGuiDw
        {
            get { return _isChangGuiDw; }
            set { _isChangGuiDw = value; OnPropertyChanged("IsChangGuiDw"); }
        }
        public bool IsAlertZero
        {
            get { return _isAlertZero; }
            set { _isAlertZero = value; OnPropertyChanged("IsAlertZero"); }
        }
        public bool IsEnterBlank
        {
            get { return _isEnterBlank; }
            set { _isEnterBlank = value; OnPropertyChanged("IsEnterBlank"); }
        }
        public bool IsSaveOnExit
        {
            get { return _isSaveOnExit; }
            set { _isSaveOnExit = value; OnPropertyChanged("IsSaveOnExit"); }
        }
        public bool IsYiTiKu
        {
            get { return _isYiTiKu; }
            set { _isYiTiKu = value; OnPropertyChanged("IsYiTiKu"); }
        }
        public bool IsKongJian
        {
            get { return _isKongJian; }
            set { _isKongJian = value; OnPropertyChanged("IsKongJian"); }
        }
        public bool IsYiXing
        {
            get { return _isYiXing; }
            set { _isYiXing = value; OnPropertyChanged("IsYiXing"); }
        }
        public bool IsOneCol
        {
            get { return _isOneCol; }
            set { _isOneCol = value; OnPropertyChanged("IsOneCol"); }
        }
        public bool IsXianXingJia
        {
            get { return _isXianXingJia; }
            set { _isXianXingJia = value; OnPropertyChanged("IsXianXingJia"); }
        }
      

        public bool IsJiXieZuCheng
        {
            get { return _isJiXieZuCheng; }
            set { _isJiXieZuCheng = value; OnPropertyChanged("IsJiXieZuCheng"); }
        }

        /// <summary>
        /// Frozen column setting stored as text; it is not parsed or checked here.
        /// </summary>
        public string QdFrozenCol
        {
            // Returns whatever text was last assigned, null or empty included. This class does not
            // parse the value into a column number or index.
            get { return _qdFrozenCol; }
            set { _qdFrozenCol = value; OnPropertyChanged("QdFrozenCol"); }
        }

        public string CsFrozenCol
        {
            // Kept apart from QdFrozenCol. Assigning one neither copies to nor notifies for the
            // other, so the two can hold different values.
            get { return _csFrozenCol; }
            set { _csFrozenCol = value; OnPropertyChanged("CsFrozenCol"); }
        }

        public bool IsAutoSelfFb
        {
            get { return _isAutoSelfFb; }
            set { _isAutoSelfFb = value; OnPropertyChanged("IsAutoSelfFb"); }
        }

        /// <summary>
        /// Stored as given with no range check; negative values pass through to consumers.
        /// </summary>
        public int GclDigital
        {
            get { return _gclDigital; }
            // A caller that rounds with this value must handle whatever integer is stored, since
            // the setter passes it through unchanged and raises the event.
            set { _gclDigital = value; OnPropertyChanged("GclDigital"); }
        }

        public bool IsAnGuiFan
        {
            get { return _isAnGuiFan; }
            set { _isAnGuiFan = value; OnPropertyChanged("IsAnGuiFan"); }
        }
        public bool IsZcXf
        {
            get { return _isZcXf; }
            set { _isZcXf = value; OnPropertyChanged("IsZcXf"); }
        }
        public bool IsDemczdhh
        {
            get { return _isDemczdhh; }
            set { _isDemczdhh = value; OnPropertyChanged("IsDemczdhh"); }
        }
        public bool IsShowJssxtsl
        {
            get { return _IsShowJssxtsl; }
            // The backing field is named with a capital I, unlike the lower-case fields before it,
            // but the literal passed to OnPropertyChanged still matches the property name.
            set { _IsShowJssxtsl = value; OnPropertyChanged("IsShowJssxtsl"); }
        }

        /// <summary>
        /// Written in expanded form but behaves exactly like the one-line setters above.
        /// </summary>
        public bool IsQdDeGclRelate
        {
            get { return _IsQdDeGclRelate; }
            set
            {
                // Field first, then notification, the same order as the one-line setters, so
                // handlers read the new value.
                _IsQdDeGclRelate = value;
                OnPropertyChanged("IsQdDeGclRelate");
            }
        }

        public string Theme
        {
            get { return _Theme; }
            // Any string is accepted, null and empty included, and this class does not check it
            // against a list of themes.
            set { _Theme = value; OnPropertyChanged("Theme"); }
        }
        #endregion

        #region 程序注册表信息
        /// <summary>
        /// 功能栏是否最小化
        /// </summary>
        public bool IsRibbonMin
        {
            get { return _IsRibbonMin; }
            // The options in this region use the same store-then-notify setter as the others. The
            // region label marks only their grouping.
            set { _IsRibbonMin = value; OnPropertyChanged("IsRibbonMin"); }
        }

        /// <summary>
        /// Unchecked integer; zero or negative values are accepted here.
        /// </summary>
        public int UndoRedos
        {
            get { return _UndoRedos; }
            // This setter only stores the number and raises the event. It does not resize or clear
            // any undo or redo stack itself.
            set { _UndoRedos = value;OnPropertyChanged("UndoRedos"); }
        }

        /// <summary>
        /// Integer switch rather than a bool, so more than two states may be stored.
        /// </summary>
        public int DwgcExistSwitch
        {
            get { return _DwgcExistSwitch; }
            // No enum or constants here name the states, so code comparing against this switch
            // works with the raw integer.
            set { _DwgcExistSwitch = value; OnPropertyChanged("DwgcExistSwitch"); }
        }

        public bool IsYssBackColorMode
        {
            get { return _IsYssBackColorMode; }
            set { _IsYssBackColorMode = value; OnPropertyChanged("IsYssBackColorMode"); }
        }

        public bool IsAutoBombbox
        {
            get { return _IsAutoBombbox; }
            set { _IsAutoBombbox = value; OnPropertyChanged("IsAutoBombbox"); }
        }

        public bool IsCsdj
        {
            get { return _IsCsdj; }
            set { _IsCsdj = value; OnPropertyChanged("IsCsdj"); }
        }

        public bool IsSynchFileOpen
        {
            get { return _IsSynchFileOpen; }
            set { _IsSynchFileOpen = value; OnPropertyChanged("IsSynchFileOpen"); }
        }

        public bool IsEditZcAndZmMc
        {
            get { return _IsEditZcAndZmMc; }
            set { _IsEditZcAndZmMc = value; OnPropertyChanged("IsEditZcAndZmMc"); }
        }

        public bool IsElseSoftKill
        {
            get { return _IsElseSoftKill; }
            set { _IsElseSoftKill = value; OnPropertyChanged("IsElseSoftKill"); }
        }

        /// <summary>
        /// Stored as a double with no unit or bounds applied here.
        /// </summary>
        public double CloudSaveCapacity
        {
            get { return _CloudSaveCapacity; }
            // Being a double, fractional values and special values such as NaN or infinity are
            // stored and announced like any other.
            set { _CloudSaveCapacity = value; OnPropertyChanged("CloudSaveCapacity"); }
        }

        public bool IsPrintWithWPF
        {
            get { return _IsPrintWithWPF; }
            set { _IsPrintWithWPF = value; OnPropertyChanged("IsPrintWithWPF"); }
        }

        public bool IsDeleteEmptyRow
        {
            get { return _IsDeleteEmptyRow; }
            set { _IsDeleteEmptyRow = value; OnPropertyChanged("IsDeleteEmptyRow"); }
        }

        public bool IsZhdjEditRcj
        {
            get { return _IsZhdjEditRcj; }
            set { _IsZhdjEditRcj = value; OnPropertyChanged("IsZhdjEditRcj"); }
        }

        public bool IsZcDjCsj
        {
            get { return _IsZcDjCsj; }
            set { _IsZcDjCsj = value; OnPropertyChanged("IsZcDjCsj"); }
        }

        public bool IsShowZzssl
        {
            get { return _IsShowZzssl; }
            set { _IsShowZzssl = value; OnPropertyChanged("IsShowZzssl"); }
        }

        public bool IsDesUpAndDown
        {
            get { return _IsDesUpAndDown; }
            set { _IsDesUpAndDown = value; OnPropertyChanged("IsDesUpAndDown"); }
        }
        /// <summary>
        /// 是否是自定义版本
        /// </summary>
        public bool IsZdyVersion
        {
            get { return _IsZdyVersion; }
            // Setting this flag raises only IsZdyVersion. Views showing ZdyVersion are not told to
            // refresh.
            set { _IsZdyVersion = value; OnPropertyChanged("IsZdyVersion"); }
        }
        /// <summary>
        /// Independent of IsZdyVersion; nothing here keeps the flag and the text consistent.
        /// </summary>
        public string ZdyVersion
        {
            get { return _ZdyVersion; }
            // Setting the text raises only ZdyVersion, so a view bound to IsZdyVersion is not
            // refreshed by it.
            set { _ZdyVersion = value; OnPropertyChanged("ZdyVersion"); }
        }
        /// <summary>
        /// 粘贴与黏贴下方内容
        /// </summary>
        public bool IsPasteToDown
        {
            get { return _IsPasteToDown; }
            set { _IsPasteToDown = value; OnPropertyChanged("IsPasteToDown"); }
        }
        public bool IsPrintDate
        {
            get { return _IsPrintDate; }
            set { _IsPrintDate = value; OnPropertyChanged("IsPrintDate"); }
        }
        public bool IsDeleteEmptyJssRow
        {
            get { return _IsDeleteEmptyJssRow; }
            set { _IsDeleteEmptyJssRow = value; OnPropertyChanged("IsDeleteEmptyJssRow"); }
        }
        /// <summary>
        /// 只首页表头
        /// </summary>
        public bool IsOnlyPageHeader
        {
            get { return _IsOnlyPageHeader; }
            set { _IsOnlyPageHeader = value; OnPropertyChanged("IsOnlyPageHeader"); }
        }
        /// <summary>
        /// 提升行高模式
        /// </summary>
        public bool IsImproveSizeRow
        {
            get { return _IsImproveSizeRow; }
            set { _IsImproveSizeRow = value; OnPropertyChanged("IsImproveSizeRow"); }
        }

        /// <summary>
        /// Backing fields default to false, null and 0 until a setter runs.
        /// </summary>
        private bool _isBeiZhu;
        private bool _isBeiZhuEdit;
        private bool _isGongChengLiang;
        private bool _isMoBan;
        private bool _isGangJin;
        private bool _isDingEEdit;
        private bool _isFuBiao;
        private bool _isDingEShuLock;
        private bool _isQingDanTrace;
        private bool _isInputByEnter;
        private bool _isSpilitHorizon;
        private bool _isZhuCai;
        private bool _isDanJia;
        private bool _isDuLiFei;
        private bool _isYouQiBaoWen;
        private bool _isShowCol;
        private bool _isShowCal;
        private bool _isShowChangGuiLie;
        private bool _isChangGuiDw;
        private bool _isAlertZero;
        private bool _isEnterBlank;
        private bool _isSaveOnExit;
        private bool _isYiTiKu;
        private bool _isKongJian;
        private bool _isYiXing;
        private bool _isOneCol;
        private bool _isXianXingJia;
        private bool _isJiXieZuCheng;
        /// <summary>
        /// _qdFrozenCol and _csFrozenCol are two of the four string fields, the others being _Theme
        /// and _ZdyVersion. Their getters hand these back as stored.
        /// </summary>
        private string _qdFrozenCol;
        private string _csFrozenCol;
        private bool _isAutoSelfFb;
        /// <summary>
        /// _gclDigital, _UndoRedos and _DwgcExistSwitch are the three int fields and
        /// _CloudSaveCapacity the only double. Every other field in this list is a bool.
        /// </summary>
        private int _gclDigital;
        private bool _isAnGuiFan;
        private bool _isZcXf;
        private bool _isDemczdhh;
        /// <summary>
        /// Each field is private and used by exactly one property. Code inside the class that
        /// writes a field directly would change the option without raising any notification.
        /// </summary>
        private bool _IsShowJssxtsl;
        private bool _IsQdDeGclRelate;
        private bool _IsRibbonMin;
        private string _Theme;
        private int _UndoRedos;
        private int _DwgcExistSwitch;
        private bool _IsYssBackColorMode;
        private bool _IsAutoBombbox;
        private bool _IsCsdj;
        private bool _IsSynchFileOpen;
        private bool _IsEditZcAndZmMc;
        private bool _IsElseSoftKill;
        private double _CloudSaveCapacity;
        private bool _IsPrintWithWPF;
        private bool _IsDeleteEmptyRow;
        private bool _IsZhdjEditRcj;
        private bool _IsZcDjCsj;
        private bool _IsShowZzssl;
        private bool _IsDesUpAndDown;
        private string _ZdyVersion;
        private bool _IsZdyVersion;
        private bool _IsPasteToDown;
        private bool _IsPrintDate;
        private bool _IsDeleteEmptyJssRow;
        private bool _IsOnlyPageHeader;
        private bool _IsImproveSizeRow;
        #endregion
    }
}
