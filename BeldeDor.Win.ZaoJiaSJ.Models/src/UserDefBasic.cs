/*
 * Flat bag of user preferences: mostly bool flags, plus a few strings, ints and one double, each
 * behind a plain get/set property. Unlike several nearby types, it does not derive from ModelBase
 * and raises no change notifications, so bound views are not told when code changes a value. No
 * setter validates its input. With no constructor, every bool starts false, every number starts at
 * zero and every string starts null.
 */
using BeldeDor.Win.ZaoJia.Common;
using BeldeDor.Win.ZaoJia.Common.Helpers;
using System.Windows.Forms;
using System.Windows;

namespace BeldeDor.Win.ZaoJiaSJ.Models
{
    public class UserDefBasic
    {
        #region 定义字段
        /// <summary>
        /// Backing fields for the properties below, one per property; for example, _isBeiZhu backs
        /// IsBeiZhu.
        /// </summary>
        bool _isBeiZhu;
        bool _isBeiZhuEdit;
        bool _isGongChengLiang;
        bool _isMoBan;
        bool _isGangJin;
        bool _isDingEEdit;
        bool _isFuBiao;
        bool _isDingEShuLock;
        bool _isQingDanTrace;
        bool _isInputByEnter;
        bool _isSpilitHorizon;
        bool _isZhuCai;
        bool _isDanJia;
        bool _isDuLiFei;
        bool _isYouQiBaoWen;
        bool _isShowCol;
        bool _isShowCal;
        bool _isShowChangGuiLie;
        bool _isChangGuiDw;
        bool _isAlertZero;
        bool _isEnterBlank;
        bool _isSaveOnExit;
        bool _isYiTiKu;
        bool _isKongJian;
        bool _isYiXing;
        bool _isOneCol;
        bool _isXianXingJia;
        bool _isJiXieZuCheng;

        /// <summary>
        /// From here the fields use an explicit private modifier, and most of them are capitalised
        /// after the underscore; each still backs the property of the same name.
        /// </summary>
        private string _qdFrozenCol;
        private string _csFrozenCol;
        private bool _isAutoSelfFb;
        private int _gclDigital;
        private bool _isAnGuiFan;
        private bool _isZcXf;
        private bool _isDemczdhh;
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
        private bool _IsDesUpAndDown;
        private string _ZdyVersion;
        private bool _IsZdyVersion;
        private bool _IsPasteToDown;
        private bool _IsPrintDate;
        private bool _IsDeleteEmptyJssRow;
        private bool _IsOnlyPageHeader;
        private bool _IsImproveSizeRow;
        #endregion

        #region 属性
        /// <summary>
        /// 主题皮肤
        /// </summary>
        public string Theme
        {
            // Stored as given, with no check against any list of themes; null until assigned.
            get { return _Theme; }
            set { _Theme = value; }
        }

        public bool IsBeiZhu
        {
            // Like every bool flag in this class, this getter and setter are a direct pass-through
            // with no side effect.
            get { return _isBeiZhu; }
            set { _isBeiZhu = value; }
        }

        public bool IsBeiZhuEdit
        {
            get { return _isBeiZhuEdit; }
            set { _isBeiZhuEdit = value; }
        }

        public bool IsGongChengLiang
        {
            get { return _isGongChengLiang; }
            set { _isGongChengLiang = value; }
        }

        public bool IsMoBan
        {
            get { return _isMoBan; }
            set { _isMoBan = value; }
        }

        public bool IsGangJin
        {
            get { return _isGangJin; }
            set { _isGangJin = value; }
        }

        public bool IsDingEEdit
        {
            get { return _isDingEEdit; }
            set { _isDingEEdit = value; }
        }

        public bool IsFuBiao
        {
            get { return _isFuBiao; }
            set { _isFuBiao = value; }
        }

        public bool IsDingEShuLock
        {
            get { return _isDingEShuLock; }
            set { _isDingEShuLock = value; }
        }

        public bool IsQingDanTrace
        {
            get { return _isQingDanTrace; }
            set { _isQingDanTrace = value; }
        }

        public bool IsInputByEnter
        {
            get { return _isInputByEnter; }
            set { _isInputByEnter = value; }
        }

        public bool IsSpilitHorizon
        {
            get { return _isSpilitHorizon; }
            set { _isSpilitHorizon = value; }
        }

        public bool IsZhuCai
        {
            get { return _isZhuCai; }
            set { _isZhuCai = value; }
        }

        public bool IsDanJia
        {
            get { return _isDanJia; }
            set { _isDanJia = value; }
        }

        public bool IsDuLiFei
        {
            get { return _isDuLiFei; }
            set { _isDuLiFei = value; }
        }

        public bool IsYouQiBaoWen
        {
            get { return _isYouQiBaoWen; }
            set { _isYouQiBaoWen = value; }
        }

        public bool IsShowCol
        {
            get { return _isShowCol; }
            set { _isShowCol = value; }
        }

        public bool IsShowCal
        {
            get { return _isShowCal; }
            set { _isShowCal = value; }
        }

        public bool IsShowChangGuiLie
        {
            get { return _isShowChangGuiLie; }
            set { _isShowChangGuiLie = value; }
        }

        public bool IsChangGuiDw
        {
            get { return _isChangGuiDw; }
            set { _isChangGuiDw = value; }
        }

        public bool IsAlertZero
        {
            get { return _isAlertZero; }
            set { _isAlertZero = value; }
        }

        public bool IsEnterBlank
        {
            get { return _isEnterBlank; }
            set { _isEnterBlank = value; }
        }

        public bool IsSaveOnExit
        {
            get { return _isSaveOnExit; }
            set { _isSaveOnExit = value; }
        }


        public bool IsYiTiKu
        {
            get { return _isYiTiKu; }
            set { _isYiTiKu = value; }
        }

        public bool IsKongJian
        {
            get { return _isKongJian; }
            set { _isKongJian = value; }
        }

        public bool IsYiXing
        {
            get { return _isYiXing; }
            set { _isYiXing = value; }
        }

        public bool IsOneCol
        {
            get { return _isOneCol; }
            set { _isOneCol = value; }
        }

        public bool IsXianXingJia
        {
            get { return _isXianXingJia; }
            set { _isXianXingJia = value; }
        }

        public bool IsJiXieZuCheng
        {
            get { return _isJiXieZuCheng; }
            set { _isJiXieZuCheng = value; }
        }

        /// <summary>
        /// 清单固定列
        /// </summary>
        public string QdFrozenCol
        {
            // Kept as a raw string and not parsed here, so any format or null is stored unchanged.
            get { return _qdFrozenCol; }
            set { _qdFrozenCol = value; }
        }

        /// <summary>
        /// 措施项目固定列
        /// </summary>
        public string CsFrozenCol
        {
            // Same handling as QdFrozenCol: a raw string, not parsed, null until set.
            get { return _csFrozenCol; }
            set { _csFrozenCol = value; }
        }

        public bool IsAutoSelfFb
        {
            get { return _isAutoSelfFb; }
            set { _isAutoSelfFb = value; }
        }

        /// <summary>
        /// 工程量清单数量小数点几位
        /// </summary>
        public int GclDigital
        {
            // Any int is stored; unlike ws in UserDef_DwWsList, which rejects values outside 0 to
            // 8, nothing is clamped here. Callers must range-check it before use: for example,
            // Math.Round on a decimal throws for a negative count or one above 28.
            get { return _gclDigital; }
            set { _gclDigital = value; }
        }

        public bool IsAnGuiFan
        {
            get { return _isAnGuiFan; }
            set { _isAnGuiFan = value; }
        }

        public bool IsZcXf
        {
            get { return _isZcXf; }
            set { _isZcXf = value; }
        }

        public bool IsDemczdhh
        {
            // The expanded accessor bodies here and in the next few properties behave the same as
            // the one-line ones.
            get
            {
                return _isDemczdhh;
            }
            set
            {
                _isDemczdhh = value;
            }
        }

        public bool IsShowJssxtsl
        {
            get
            {
                return _IsShowJssxtsl;
            }
            set
            {
                _IsShowJssxtsl = value;
            }
        }

        /// <summary>
        /// 清单定额工程量联动
        /// </summary>
        public bool IsQdDeGclRelate
        {
            get
            {
                return _IsQdDeGclRelate;
            }
            set
            {
                _IsQdDeGclRelate = value;
            }
        }

        /// <summary>
        /// 是否最小化Ribbon
        /// </summary>
        public bool IsRibbonMin
        {
            get
            {
                return _IsRibbonMin;
            }
            set
            {
                _IsRibbonMin = value;
            }
        }

        /// <summary>
        /// 撤销重做步数
        /// </summary>
        public int UndoRedos
        {
            // Not bounded, so 0 or a negative step count is stored as given; whatever consumes it
            // must handle those values.
            get { return _UndoRedos; }
            set { _UndoRedos = value; }
        }

        public int DwgcExistSwitch
        {
            // A bare int rather than an enum, so any value is accepted.
            get { return _DwgcExistSwitch; }
            set { _DwgcExistSwitch = value; }
        }

        /// <summary>
        /// YSSBACKMODE
        /// </summary>
        public bool IsYssBackColorMode
        {
            get { return _IsYssBackColorMode; }
            set { _IsYssBackColorMode = value; }
        }

        /// <summary>
        /// 是否关闭软件自动弹出对话框
        /// </summary>
        public bool IsAutoBombbox
        {
            get { return _IsAutoBombbox; }
            set { _IsAutoBombbox = value; }
        }

        public bool IsCsdj
        {
            get { return _IsCsdj; }
            set { _IsCsdj = value; }
        }

        public bool IsSynchFileOpen
        {
            get { return _IsSynchFileOpen; }
            set { _IsSynchFileOpen = value; }
        }

        public bool IsEditZcAndZmMc
        {
            get { return _IsEditZcAndZmMc; }
            set { _IsEditZcAndZmMc = value; }
        }

        /// <summary>
        /// 是否打开其他软件后关闭掉
        /// </summary>
        public bool IsElseSoftKill
        {
            get { return _IsElseSoftKill; }
            set { _IsElseSoftKill = value; }
        }

        /// <summary>
        /// 云盘保存容量
        /// </summary>
        public double CloudSaveCapacity
        {
            // A double with no check, so negative values, NaN or infinity are stored as given.
            get { return _CloudSaveCapacity; }
            set { _CloudSaveCapacity = value; }
        }

        /// <summary>
        /// 默认WPF打印
        /// </summary>
        public bool IsPrintWithWPF
        {
            get { return _IsPrintWithWPF; }
            set { _IsPrintWithWPF = value; }
        }

        /// <summary>
        /// 自动删除空白行
        /// </summary>
        public bool IsDeleteEmptyRow
        {
            get { return _IsDeleteEmptyRow; }
            set { _IsDeleteEmptyRow = value; }
        }

        public bool IsZhdjEditRcj
        {
            get { return _IsZhdjEditRcj; }
            set { _IsZhdjEditRcj = value; }
        }

        public bool IsDesUpAndDown
        {
            get { return _IsDesUpAndDown; }
            set { _IsDesUpAndDown = value; }
        }

        public bool IsZdyVersion
        {
            // Independent of ZdyVersion: setting this flag does not set, clear or check the
            // version string, and the reverse is also true.
            get { return _IsZdyVersion; }
            set { _IsZdyVersion = value; }
        }

        /// <summary>
        /// 自定义版本控制
        /// </summary>
        public string ZdyVersion
        {
            // Null until assigned, whatever IsZdyVersion holds.
            get { return _ZdyVersion; }
            set { _ZdyVersion = value; }
        }

        /// <summary>
        /// 粘贴到选中行下方
        /// </summary>
        public bool IsPasteToDown
        {
            get { return _IsPasteToDown; }
            set { _IsPasteToDown = value; }
        }

        /// <summary>
        /// 打印时间
        /// </summary>
        public bool IsPrintDate
        {
            get { return _IsPrintDate; }
            set { _IsPrintDate = value; }
        }

        /// <summary>
        /// 自动删除计算式空白行
        /// </summary>
        public bool IsDeleteEmptyJssRow
        {
            get { return _IsDeleteEmptyJssRow; }
            set { _IsDeleteEmptyJssRow = value; }
        }

        /// <summary>
        /// 只包括表头
        /// </summary>
        public bool IsOnlyPageHeader
        {
            get { return _IsOnlyPageHeader; }
            set { _IsOnlyPageHeader = value; }
        }

        /// <summary>
        /// 优化行高
        /// </summary>
        public bool IsImproveSizeRow
        {
            get { return _IsImproveSizeRow; }
            set { _IsImproveSizeRow = value; }
        }

        /// <summary>
        /// Auto-properties from here on use compiler-generated backing fields in place of named
        /// fields, and behave the same way.
        /// </summary>
        public bool IsProjectDockLeft { get; set; }

        public bool IsShowZzsCols { get; set; }

        public bool IsShowZcCXs { get; set; }

        public bool IsOkZcCXs { get; set; }

        public bool IsPageShow { get; set; }

        public bool IsAutoAddToGclJss { get; set; }

        /// <summary>
        /// A raw string that is not parsed or checked here.
        /// </summary>
        public string StrImeModeSet { get; set; }

        public bool IsClearQtxmJe { get; set; }

        #endregion
    }
}
