/*
 * Holds one inspection result as a flat set of text fields plus quantity, unit price and an
 * arbitrary source object. The constructor copies its arguments into the properties and then
 * derives SortNum from the category, giving 1, 2 or 4 for the three matched categories and leaving
 * 0 for any other. Every value except errLb, Category and Source can be changed afterwards through
 * public setters.
 */
namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public class InspectionItem2
    {
        private string _Bh;

        private string _errLb = "";

        private string _GcGuid;

        private string _Gcmc;

        private string _lb;

        private decimal _sl;

        private decimal _dj;

        private string _mc;

        private string _dw;

        private object _source;

        private string _xh;

        private string _GcmcShow;

        private string _errLbShow;

        private string _ErrorLx = "";

        private string _DingWei = "";

        private string _Zqx = "";

        private string _Cwx = "";

        /// <summary>
        /// Starts at 0, and stays 0 for any category the constructor does not match.
        /// </summary>
        private int sortNum = 0;

        // The categories that sort first (1, 2 and 4); their texts are hidden, so each holds its own name (src/ProgramConstants.cs).
        private static readonly System.Lazy<string> dl = new System.Lazy<string>(() => "dl");
        private static readonly System.Lazy<string> rm = new System.Lazy<string>(() => "rm");
        private static readonly System.Lazy<string> sd = new System.Lazy<string>(() => "sd");
        public string Code
        {
            get { return _Bh; }
            set { _Bh = value; }
        }

        /// <summary>
        /// errLb, Category and Source have protected setters, so outside code can only read them;
        /// they are set here in the constructor or by a subclass.
        /// </summary>
        public string errLb
        {
            get { return _errLb; }
            protected set { _errLb = value; }
        }

        /// <summary>
        /// 工程编码
        /// </summary>
        public string ItemGuid
        {
            get { return _GcGuid; }
            set { _GcGuid = value; }
        }

        public string ItemName
        {
            get { return _Gcmc; }
            set { _Gcmc = value; }
        }

        public string Category
        {
            get { return _lb; }
            protected set { _lb = value; }
        }

        /// <summary>
        /// 数量
        /// </summary>
        public decimal Quantity
        {
            // The constructor never sets Quantity or UnitPrice, so both stay 0 until assigned.
            get { return _sl; }
            set { _sl = value; }
        }

        /// <summary>
        /// 单价
        /// </summary>
        public decimal UnitPrice
        {
            get { return _dj; }
            set { _dj = value; }
        }

        /// <summary>
        /// 名称，可以为空
        /// </summary>
        public string Title
        {
            get { return _mc; }
            set { _mc = value; }
        }

        public string Unit
        {
            get { return _dw; }
            set { _dw = value; }
        }

        public object Source
        {
            get { return _source; }
            protected set { _source = value; }
        }

        public string SerialNumber
        {
            get { return _xh; }
            set { _xh = value; }
        }

        /// <summary>
        /// GcmcShow and errLbShow are not set by the constructor and stay null until assigned,
        /// unlike the fields that start as "".
        /// </summary>
        public string GcmcShow
        {
            get
            {
                return _GcmcShow;
            }
            set
            {
                _GcmcShow = value;
            }
        }

        public string errLbShow
        {
            get
            {
                return _errLbShow;
            }
            set
            {
                _errLbShow = value;
            }
        }

        public string ErrorLx
        {
            get { return _ErrorLx; }
            set { _ErrorLx = value; }
        }

        public string DingWei
        {
            get { return _DingWei; }
            set { _DingWei = value; }
        }

        public string PrimaryNote
        {
            get { return _Zqx; }
            set { _Zqx = value; }
        }

        public string SecondaryNote
        {
            get { return _Cwx; }
            set { _Cwx = value; }
        }

        /// <summary>
        /// SortNum is worked out once in the constructor and is not recomputed if Category later
        /// changes through a subclass; callers may also overwrite it directly.
        /// </summary>
        public int SortNum
        {
            get
            {
                return sortNum;
            }

            set
            {
                sortNum = value;
            }
        }

        /// <summary>
        /// Parameters map as _strGcmc to ItemName, _xh to SerialNumber, _bh to Code, _mc to Title,
        /// _lb to Category, _err to errLb and s to Source; the two notes default to "" when
        /// omitted.
        /// </summary>
        public InspectionItem2(string _strGcmc, string _ErrorLx, string _DingWei, string _xh, string _bh, string _mc,
            string _lb, string _err, object s,string _Zqx="",string _Cwx="")
        {
            ItemName = _strGcmc;
            ErrorLx = _ErrorLx;
            ErrorLx = _ErrorLx;
            DingWei = _DingWei;
            SerialNumber = _xh;
            Code = _bh;
            Title = _mc;
            Category = _lb;
            errLb = _err;
            Source = s;
            PrimaryNote = _Zqx;
            SecondaryNote = _Cwx;
            // String == compares ordinally and is case-sensitive, so "DL" or a null category
            // leaves SortNum at 0. The three values differ, so at most one check matches; for
            // example, _lb "rm" gives SortNum 2.
            if (_lb == dl.Value) SortNum = 1;
            if (_lb == rm.Value) SortNum = 2;
            if (_lb == sd.Value) SortNum = 4;

        }
    }
}
