using System.Runtime.Serialization.Formatters.Binary;

#if ZAOJIADB
namespace BeldeDor.Win.ZaoJiaDb.Models
#elif ZAOJIA
namespace BeldeDor.Win.ZaoJia.Models
#elif ZAOJIASJ
namespace BeldeDor.Win.ZaoJiaSJ.Models
#else
namespace BeldeDor.WPF.ZaoJia.Models
#endif
{
    /// <summary>
    /// 安装费用计算表
    /// </summary>
    public class FyjsItem : ModelBase
    {


        /// <summary>
        /// Only MaterialFactor, CalcFormula, CalcFactor, MachineFactor and LaborFactor raise
        /// PropertyChanged, and each does so only when the new value differs. All other properties
        /// set silently.
        /// </summary>
        private string _DekID;
        private string _fgf;
        private int _fw1;
        private int _fw2;
        private int _FyID;
        private string _FyMc;
        private string _Jsjs;
        private int _JsLx;
        private string _Jsxs;
        private string _Jxxs;
        private string _Lb;
        private string _Qdbh;
        private string _Rgxs;
        private string _Clxs;
        private string _ShuoMing;
        /// <summary>
        /// Coefficient is a decimal, while the labor, material, machine and calculation factors are
        /// kept as text.
        /// </summary>
        private decimal _Xs;
        private string _ZhangJie;
        private string _Zjh;

        public string MaterialFactor
        {
            get { return _Clxs; }
            set
            {
                // The comparison is by string value, so assigning equal text raises no event.
                if (_Clxs != value)
                {
                    _Clxs = value;
                    OnPropertyChanged("MaterialFactor");
                }

            }
        }
        /// <summary>
        /// 定额库ID
        /// </summary>
        public string DeId
        {
            get { return _DekID; }
            set { _DekID = value; }
        }
        /// <summary>
        /// 分个分项
        /// </summary>
        public string Separator
        {
            get { return _fgf; }
            set { _fgf = value; }
        }
        /// <summary>
        /// 范围一
        /// </summary>
        public int Width1
        {
            // Width1 and Width2 are plain ints and read 0 until set.
            get { return _fw1; }
            set { _fw1 = value; }
        }
        /// <summary>
        /// 范围二
        /// </summary>
        public int Width2
        {
            get { return _fw2; }
            set { _fw2 = value; }
        }
        /// <summary>
        /// 费用ID
        /// </summary>
        public int FeeId
        {
            get { return _FyID; }
            set { _FyID = value; }
        }
        /// <summary>
        /// 名称
        /// </summary>
        public string FeeName
        {
            get { return _FyMc; }
            set { _FyMc = value; }
        }
        /// <summary>
        /// 计算基数
        /// </summary>
        public string CalcFormula
        {
            get
            {
                return _Jsjs;
            }
            set
            {
                if (_Jsjs != value)
                {
                    _Jsjs = value;
                    // The event carries the property name, not the backing field name, so bindings
                    // should listen for CalcFormula.
                    OnPropertyChanged("CalcFormula");
                }
               
            }
        }
        /// <summary>
        /// 计算类型
        /// </summary>
        public int CalcType
        {
            get { return _JsLx; }
            set { _JsLx = value; }
        }
        /// <summary>
        /// 计算系数
        /// </summary>
        public string CalcFactor
        {
            get
            {
                return _Jsxs;
            }
            set
            {
                if (_Jsxs != value)
                {
                    _Jsxs = value;
                    OnPropertyChanged("CalcFactor");
                }
               
            }
        }
        /// <summary>
        /// 机械系数
        /// </summary>
        public string MachineFactor
        {
            get { return _Jxxs; }
            set
            {
                if (_Jxxs != value)
                {
                    _Jxxs = value;
                    OnPropertyChanged("MachineFactor");
                }

            }
        }
        /// <summary>
        /// 类别
        /// </summary>
        public string Category
        {
            get { return _Lb; }
            set { _Lb = value; }
        }
        /// <summary>
        /// 清单编号
        /// </summary>
        public string ListCode
        {
            get { return _Qdbh; }
            set { _Qdbh = value; }
        }
        /// <summary>
        /// 人工系数
        /// </summary>
        public string LaborFactor
        {
            get
            {
                return _Rgxs;
            }
            set
            {
                // This uses the same change check as the other factors. Going from null to null
                // raises nothing, but going from null to an empty string does raise the event.
                if (_Rgxs != value)
                {
                    _Rgxs = value;
                    OnPropertyChanged("LaborFactor");
                }
               
            }
        }
        /// <summary>
        /// 说明
        /// </summary>
        public string ShuoMing
        {
            get { return _ShuoMing; }
            set { _ShuoMing = value; }
        }
        /// <summary>
        /// 系数
        /// </summary>
        public decimal Coefficient
        {
            // Defaults to 0 until set, and setting it raises no change event.
            get { return _Xs; }
            set { _Xs = value; }
        }
        /// <summary>
        /// 章节
        /// </summary>
        public string ZhangJie
        {
            get { return _ZhangJie; }
            set { _ZhangJie = value; }
        }
        /// <summary>
        /// 章节号
        /// </summary>
        public string ChapterCode
        {
            get { return _Zjh; }
            set { _Zjh = value; }
        }
    }
}
