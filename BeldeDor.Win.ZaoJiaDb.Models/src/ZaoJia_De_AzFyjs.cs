using System.ComponentModel.DataAnnotations;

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
    public class ZaoJia_De_AzFyjs : ModelBase
    {
        /// <summary>
        /// These five text values have setters that notify only on a real change. The plain
        /// properties, such as Xs, fw1 and fw2, never notify.
        /// </summary>
        private string _Clxs;

        private string _Jsjs;

        private string _Jsxs;

        private string _Jxxs;

        private string _Rgxs;

        public string Clxs
        {
            get { return _Clxs; }
            set
            {
                // string != compares by value, so assigning equal text raises nothing.
                if (_Clxs != value)
                {
                    _Clxs = value;
                    this.OnPropertyChanged("Clxs");
                }
            }
        }

        public string DekID { get; set; }

        public string fgf { get; set; }

        public int fw1 { get; set; }

        public int fw2 { get; set; }

        public int FyID { get; set; }

        public string FyMc { get; set; }

        public string Jsjs
        {
            get { return _Jsjs; }
            set
            {
                if (_Jsjs != value)
                {
                    _Jsjs = value;
                    this.OnPropertyChanged("Jsjs");
                }
            }
        }

        public int JsLx { get; set; }

        public string Jsxs
        {
            get { return _Jsxs; }
            set
            {
                if (_Jsxs != value)
                {
                    _Jsxs = value;
                    this.OnPropertyChanged("Jsxs");
                }
            }
        }

        public string Jxxs
        {
            get { return _Jxxs; }
            set
            {
                if (_Jxxs != value)
                {
                    _Jxxs = value;
                    this.OnPropertyChanged("Jxxs");
                }
            }
        }

        public string Lb { get; set; }

        public string Qdbh { get; set; }

        public string Rgxs
        {
            get { return _Rgxs; }
            set
            {
                if (_Rgxs != value)
                {
                    _Rgxs = value;
                    this.OnPropertyChanged("Rgxs");
                }
            }
        }

        public string ShuoMing { get; set; }

        /// <summary>
        /// Xs is a decimal, while Rgxs, Clxs, Jxxs and Jsxs are stored as strings.
        /// </summary>
        public decimal Xs { get; set; }

        public string ZhangJie { get; set; }

        public string Zjh { get; set; }
    }
}
