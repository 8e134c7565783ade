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
    /// Font settings; unlike CostInputData every setter notifies even when the value is unchanged.
    /// </summary>
    public class UserDef_FontStyle : ModelBase
    {
        public string Name
        {
            get { return _name; }
            set { this._name = value; OnPropertyChanged("Mc"); }
        }
        /// <summary>
        /// Size is a float point size.
        /// </summary>
        public float Size
        {
            get { return _size; }
            set { this._size = value; OnPropertyChanged("Size"); }
        }
        public bool Bold
        {
            get { return _bold; }
            set { _bold = value; OnPropertyChanged("Bold"); }
        }
        public bool Underline
        {
            get { return _underline; }
            set { _underline = value; OnPropertyChanged("Underline"); }
        }
        public bool Italic
        {
            get { return _italic; }
            set { _italic = value; OnPropertyChanged("Italic"); }
        }
        public bool Strikeout
        {
            get { return _strikeout; }
            set { _strikeout = value; OnPropertyChanged("Strikeout"); }
        }

        #region 成员定义

        private string _name;
        private float _size;
        private bool _bold;
        private bool _underline;
        private bool _italic;
        private bool _strikeout;

        #endregion
    }
}
