/*
 * Holds a flat set of per-user settings as plain fields behind public get/set properties, with no
 * logic, validation or change notification between them. Most entries are bool switches, with five
 * strings, three ints and one double alongside. A new instance starts with every bool false, every
 * string null and every number zero, so callers must assign any other starting value themselves.
 * The properties are independent: setting one never reads or changes another, so any combination
 * of values can be stored.
 */
namespace BeldeDor.Win.ZaoJia.Models
{
    /// <summary>
    /// Has only the implicit public parameterless constructor and public read/write properties, so
    /// an instance can be built empty and filled through the setters in any order; reads and writes
    /// are plain field accesses with no locking.
    /// </summary>
    public class UserDefBasic
    {
        #region 用户自定义

        /// <summary>
        /// Null until assigned; Theme returns it unchanged, so callers still see the difference
        /// between an empty string and null.
        /// </summary>
        private string _Theme;
        /// <summary>
        /// Each bool field defaults to false, so every switch reads as off on a fresh instance
        /// until its setter runs.
        /// </summary>
        private bool _isBeiZhu;
        private bool _isBeiZhuEdit;
        private bool _isGongChengLiang;
        private bool _isMoBan;
        private bool _isGangJin;
        /// <summary>
        /// Named with an uppercase Is, unlike most neighbouring fields; only IsDingEEdit reads and
        /// writes it.
        /// </summary>
        private bool _IsDingEEdit;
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
        /// Stored as raw text with no parsing or check here, so any expected format must be
        /// enforced by whoever reads QdFrozenCol.
        /// </summary>
        private string _QdFrozenCol;
        /// <summary>
        /// Independent of _QdFrozenCol: the two strings are set separately and may differ, match or
        /// both be null.
        /// </summary>
        private string _CsFrozenCol;
        private bool _isAutoSelfFb;
        /// <summary>
        /// Zero on a fresh instance; GclDigital stores any int, including negative or very large
        /// values, without clamping.
        /// </summary>
        private int _GclDigital;
        private bool _isAnGuiFan;

        private bool _isZcXf;

        private bool _isDemczdhh;

        private bool _isShowJssxtsl;

        private bool _isQdDeGclRelate;

        private bool _isRibbonMin;

        private int _UndoRedos;

        /// <summary>
        /// Declared as int rather than bool, so it can hold more than two states; it starts at 0
        /// and DwgcExistSwitch accepts any int.
        /// </summary>
        private int _DwgcExistSwitch;

        private bool _isYssBackColorMode;

        private bool _isAutoBombbox;

        private bool _isCsdj;

        private bool _isSynchFileOpen;

        private bool _isEditZcAndZmMc;

        private bool _isElseSoftKill;

        private double _CloudSaveCapacity;

        private bool _isPrintWithWPF;

        private bool _isDeleteEmptyRow;

        private bool _isZhdjEditRcj;

        private bool _isDesUpAndDown;

        /// <summary>
        /// Not tied to _ZdyVersion: turning this flag off leaves the stored string untouched, and
        /// turning it on does not fill one in.
        /// </summary>
        private bool _isZdyVersion;

        private string _ZdyVersion;

        private bool _isPasteToDown;

        private bool _isPrintDate;

        private bool _isDeleteEmptyJssRow;

        /// <summary>
        /// Another uppercase-Is field; IsOnlyPageHeader maps to it directly.
        /// </summary>
        private bool _IsOnlyPageHeader;

        private bool _isImproveSizeRow;

        private bool _isProjectDockLeft;

        private bool _isShowZzsCols;

        private bool _isShowZcCXs;

        private bool _isOkZcCXs;

        private bool _isPageShow;

        private bool _isAutoAddToGclJss;

        /// <summary>
        /// Kept as a plain string; nothing here converts it to an enum or other type, so an
        /// unrecognised value is stored without complaint.
        /// </summary>
        private string _strImeModeSet;

        private bool _isCopyTiShi;

        private bool _isGclOneTiShi;

        /// <summary>
        /// This field and _IsCheckDwXxj below also use the uppercase Is prefix, so a search for the
        /// lowercase _is prefix misses them.
        /// </summary>
        private bool _IsAutoInsertQtZc;

        private bool _IsCheckDwXxj;

        #endregion

        #region 属性
        /// <summary>
        /// The getter returns the backing field and the setter overwrites it; every property below
        /// follows this same shape, with no validation, events or side effects.
        /// </summary>
        public string Theme
        {
            get { return this._Theme; }
            set { this._Theme = value; }
        }
        /// <summary>
        /// IsBeiZhu and IsBeiZhuEdit are stored in separate fields, so all four combinations of
        /// their values can be set.
        /// </summary>
        public bool IsBeiZhu
        {
            get { return this._isBeiZhu; }
            set { this._isBeiZhu = value; }
        }
        public bool IsBeiZhuEdit
        {
            get { return this._isBeiZhuEdit; }
            set { this._isBeiZhuEdit = value; }
        }
        public bool IsGongChengLiang
        {
            get { return this._isGongChengLiang; }
            set { this._isGongChengLiang = value; }
        }
        public bool IsMoBan
        {
            get { return this._isMoBan; }
            set { this._isMoBan = value; }
        }
        public bool IsGangJin
        {
            get { return this._isGangJin; }
            set { this._isGangJin = value; }
        }
        /// <summary>
        /// Maps to _IsDingEEdit, whose uppercase prefix differs from most fields; rename both
        /// together if the field is touched.
        /// </summary>
        public bool IsDingEEdit
        {
            get { return this._IsDingEEdit; }
            set { this._IsDingEEdit = value; }
        }
        public bool IsFuBiao
        {
            get { return this._isFuBiao; }
            set { this._isFuBiao = value; }
        }
        public bool IsDingEShuLock
        {
            get { return this._isDingEShuLock; }
            set { this._isDingEShuLock = value; }
        }
        public bool IsQingDanTrace
        {
            get { return this._isQingDanTrace; }
            set { this._isQingDanTrace = value; }
        }
        public bool IsInputByEnter
        {
            get { return this._isInputByEnter; }
            set { this._isInputByEnter = value; }
        }
        public bool IsSpilitHorizon
        {
            get { return this._isSpilitHorizon; }
            set { this._isSpilitHorizon = value; }
        }
        public bool IsZhuCai
        {
            get { return this._isZhuCai; }
            set { this._isZhuCai = value; }
        }
        public bool IsDanJia
        {
            get { return this._isDanJia; }
            set { this._isDanJia = value; }
        }
        public bool IsDuLiFei
        {
            get { return this._isDuLiFei; }
            set { this._isDuLiFei = value; }
        }
        public bool IsYouQiBaoWen
        {
            get { return this._isYouQiBaoWen; }
            set { this._isYouQiBaoWen = value; }
        }
        public bool IsShowCol
        {
            get { return this._isShowCol; }
            set { this._isShowCol = value; }
        }
        /// <summary>
        /// Separate from IsShowCol despite the similar name; each has its own field.
        /// </summary>
        public bool IsShowCal
        {
            get { return this._isShowCal; }
            set { this._isShowCal = value; }
        }
        /// <summary>
        /// IsShowChangGuiLie and IsChangGuiDw have separate fields; toggling one never changes the
        /// other.
        /// </summary>
        public bool IsShowChangGuiLie
        {
            get { return this._isShowChangGuiLie; }
            set { this._isShowChangGuiLie = value; }
        }
        public bool IsChangGuiDw
        {
            get { return this._isChangGuiDw; }
            set { this._isChangGuiDw = value; }
        }
        public bool IsAlertZero
        {
            get { return this._isAlertZero; }
            set { this._isAlertZero = value; }
        }
        public bool IsEnterBlank
        {
            get { return this._isEnterBlank; }
            set { this._isEnterBlank = value; }
        }
        public bool IsSaveOnExit
        {
            get { return this._isSaveOnExit; }
            set { this._isSaveOnExit = value; }
        }
        public bool IsYiTiKu
        {
            get { return this._isYiTiKu; }
            set { this._isYiTiKu = value; }
        }
        public bool IsKongJian
        {
            get { return this._isKongJian; }
            set { this._isKongJian = value; }
        }
        public bool IsYiXing
        {
            get { return this._isYiXing; }
            set { this._isYiXing = value; }
        }
        public bool IsOneCol
        {
            get { return this._isOneCol; }
            set { this._isOneCol = value; }
        }
        public bool IsXianXingJia
        {
            get { return this._isXianXingJia; }
            set { this._isXianXingJia = value; }
        }
        public bool IsJiXieZuCheng
        {
            get { return this._isJiXieZuCheng; }
            set { this._isJiXieZuCheng = value; }
        }
        /// <summary>
        /// Returns whatever string was last assigned, or null if none was; no trimming or format
        /// check is applied.
        /// </summary>
        public string QdFrozenCol
        {
            get { return this._QdFrozenCol; }
            set { this._QdFrozenCol = value; }
        }
        public string CsFrozenCol
        {
            get { return this._CsFrozenCol; }
            set { this._CsFrozenCol = value; }
        }
        public bool IsAutoSelfFb
        {
            get { return this._isAutoSelfFb; }
            set { this._isAutoSelfFb = value; }
        }
        public int GclDigital
        {
            get { return this._GclDigital; }
            set { this._GclDigital = value; }
        }
        public bool IsAnGuiFan
        {
            get { return this._isAnGuiFan; }
            set { this._isAnGuiFan = value; }
        }
        public bool IsZcXf
        {
            get { return this._isZcXf; }
            set { this._isZcXf = value; }
        }
        public bool IsDemczdhh
        {
            get { return this._isDemczdhh; }
            set { this._isDemczdhh = value; }
        }
        public bool IsShowJssxtsl
        {
            get { return this._isShowJssxtsl; }
            set { this._isShowJssxtsl = value; }
        }
        public bool IsQdDeGclRelate
        {
            get { return this._isQdDeGclRelate; }
            set { this._isQdDeGclRelate = value; }
        }
        public bool IsRibbonMin
        {
            get { return this._isRibbonMin; }
            set { this._isRibbonMin = value; }
        }
        /// <summary>
        /// Plain int starting at 0 with no bound applied; for example, setting -1 stores -1, and a
        /// later get returns -1.
        /// </summary>
        public int UndoRedos
        {
            get { return this._UndoRedos; }
            set { this._UndoRedos = value; }
        }
        public int DwgcExistSwitch
        {
            get { return this._DwgcExistSwitch; }
            set { this._DwgcExistSwitch = value; }
        }
        public bool IsYssBackColorMode
        {
            get { return this._isYssBackColorMode; }
            set { this._isYssBackColorMode = value; }
        }

        public bool IsAutoBombbox
        {
            get { return this._isAutoBombbox; }
            set { this._isAutoBombbox = value; }
        }

        public bool IsCsdj
        {
            get { return this._isCsdj; }
            set { this._isCsdj = value; }
        }

        public bool IsSynchFileOpen
        {
            get { return this._isSynchFileOpen; }
            set { this._isSynchFileOpen = value; }
        }

        public bool IsEditZcAndZmMc
        {
            get { return this._isEditZcAndZmMc; }
            set { this._isEditZcAndZmMc = value; }
        }

        public bool IsElseSoftKill
        {
            get { return this._isElseSoftKill; }
            set { this._isElseSoftKill = value; }
        }

        /// <summary>
        /// Double starting at 0.0; NaN, infinity and negative numbers are stored and returned as
        /// given.
        /// </summary>
        public double CloudSaveCapacity
        {
            get { return this._CloudSaveCapacity; }
            set { this._CloudSaveCapacity = value; }
        }

        public bool IsPrintWithWPF
        {
            get { return this._isPrintWithWPF; }
            set { this._isPrintWithWPF = value; }
        }

        /// <summary>
        /// IsDeleteEmptyRow and IsDeleteEmptyJssRow further down use separate fields, so changing
        /// one leaves the other as it was.
        /// </summary>
        public bool IsDeleteEmptyRow
        {
            get { return this._isDeleteEmptyRow; }
            set { this._isDeleteEmptyRow = value; }
        }

        public bool IsZhdjEditRcj
        {
            get { return this._isZhdjEditRcj; }
            set { this._isZhdjEditRcj = value; }
        }

        public bool IsDesUpAndDown
        {
            get { return this._isDesUpAndDown; }
            set { this._isDesUpAndDown = value; }
        }

        /// <summary>
        /// Setting this neither validates nor populates ZdyVersion; for example, setting true on a
        /// fresh instance still leaves ZdyVersion null.
        /// </summary>
        public bool IsZdyVersion
        {
            get { return this._isZdyVersion; }
            set { this._isZdyVersion = value; }
        }

        /// <summary>
        /// May be null even when IsZdyVersion is true, since the two are set independently, so
        /// readers should check before using it.
        /// </summary>
        public string ZdyVersion
        {
            get { return this._ZdyVersion; }
            set { this._ZdyVersion = value; }
        }

        public bool IsPasteToDown
        {
            get { return this._isPasteToDown; }
            set { this._isPasteToDown = value; }
        }

        public bool IsPrintDate
        {
            get { return this._isPrintDate; }
            set { this._isPrintDate = value; }
        }

        public bool IsDeleteEmptyJssRow
        {
            get { return this._isDeleteEmptyJssRow; }
            set { this._isDeleteEmptyJssRow = value; }
        }

        public bool IsOnlyPageHeader
        {
            get { return this._IsOnlyPageHeader; }
            set { this._IsOnlyPageHeader = value; }
        }

        public bool IsImproveSizeRow
        {
            get { return this._isImproveSizeRow; }
            set { this._isImproveSizeRow = value; }
        }

        public bool IsProjectDockLeft
        {
            get { return this._isProjectDockLeft; }
            set { this._isProjectDockLeft = value; }
        }

        public bool IsShowZzsCols
        {
            get { return this._isShowZzsCols; }
            set { this._isShowZzsCols = value; }
        }

        /// <summary>
        /// IsShowZcCXs and IsOkZcCXs are separate switches; setting either does not change the
        /// other.
        /// </summary>
        public bool IsShowZcCXs
        {
            get { return this._isShowZcCXs; }
            set { this._isShowZcCXs = value; }
        }

        public bool IsOkZcCXs
        {
            get { return this._isOkZcCXs; }
            set { this._isOkZcCXs = value; }
        }

        public bool IsPageShow
        {
            get { return this._isPageShow; }
            set { this._isPageShow = value; }
        }


        public bool IsAutoAddToGclJss
        {
            get { return this._isAutoAddToGclJss; }
            set { this._isAutoAddToGclJss = value; }
        }

        /// <summary>
        /// Returns the stored string unchanged; null on a fresh instance.
        /// </summary>
        public string StrImeModeSet
        {
            get { return this._strImeModeSet; }
            set { this._strImeModeSet = value; }
        }

        /// <summary>
        /// IsCopyTiShi and IsGclOneTiShi are two independent flags, both false until set.
        /// </summary>
        public bool IsCopyTiShi
        {
            get { return this._isCopyTiShi; }
            set { this._isCopyTiShi = value; }
        }

        public bool IsGclOneTiShi
        {
            get { return this._isGclOneTiShi; }
            set { this._isGclOneTiShi = value; }
        }

        /// <summary>
        /// Backed by the uppercase-prefixed _IsAutoInsertQtZc field.
        /// </summary>
        public bool IsAutoInsertQtZc
        {
            get { return this._IsAutoInsertQtZc; }
            set { this._IsAutoInsertQtZc = value; }
        }

        /// <summary>
        /// Last setting in the class; like the rest, it defaults to false and has no interaction
        /// with other properties.
        /// </summary>
        public bool IsCheckDwXxj
        {
            get { return this._IsCheckDwXxj; }
            set { this._IsCheckDwXxj = value; }
        }
        #endregion
    }
}
