/*
 * Shapes FlexGrid rows from CheckedList items and defines a row model of decimal amounts. The grid
 * makes items with a positive Qfid editable level-1 rows and all others read-only level-0 rows,
 * colours the text of selected items and paints every row white. In JjcxFlItem, each decimal
 * setter stores a changed value and then reports it through ModelBase.OnPropertyChanged, while its
 * string and int properties are plain auto-properties.
 */
using System.Windows.Controls;
using System.Windows.Media;
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ConvertData;

namespace BeldeDor.WPF.ZaoJia.Views.Inquiry
{
    public class JjcxFlexGrid : C1FlexGrid
    {
        public JjcxFlexGrid()
            : base()
        {
            // This uses the same GridStyle001 dynamic resource as FtzmFlexGrid, so both grids
            // change together when that resource is replaced.
            SetResourceReference(StyleProperty, "GridStyle001");
        }

        protected override Row CreateBoundRow(object dataItem)
        {
            var row = new GroupRow();
            row.DataItem = dataItem;
            // Qfid decides both outline level and editability: Qfid 5 gives an editable level-1
            // row, while 0 or -1 gives a read-only level-0 row.
            if ((dataItem as CheckedList).Qfid > 0)
            {
                row.Level = 1;
                row.IsReadOnly = false;
            }
            else
            {
                row.Level = 0;
                row.IsReadOnly = true;
            }
            // Selection only adds the MediumBlue foreground, and unselected rows keep the default
            // text brush.
            if ((dataItem as CheckedList).IsSelected)
            {
                row.Foreground = new SolidColorBrush(Colors.MediumBlue);
            }
            // Every row gets its own white brush, whatever its level or selection.
            row.Background = new SolidColorBrush(Colors.White);
            return row;
        }
    }
    /// <summary>
    /// Row model of named and numbered decimal amounts plus text labels. Every decimal setter first
    /// compares the new value with the stored one and returns without notifying when they are
    /// equal, so assigning the same total again raises nothing.
    /// </summary>
    public class JjcxFlItem : ModelBase
    {

        /// <summary>
        /// Every amount starts at 0m, so an item whose setters never run reads zeros rather than
        /// blanks.
        /// </summary>
        private decimal _glf;
        /// <summary>
        /// 工料费
        /// </summary>
        public decimal GlAmount
        {
            get { return _glf; }
            set
            {
                // Decimal equality ignores scale: with 1.0m stored, setting 1.00m fails this test,
                // so the field keeps 1.0m and no notification is sent.
                if (_glf != value)
                {
                    _glf = value;
                    // The literal must match the property name exactly, or a renamed property with
                    // a stale string would notify under the wrong name.
                    OnPropertyChanged("GlAmount");
                }
            }
        }
        private decimal _lr;
        /// <summary>
        /// 利润
        /// </summary>
        public decimal LrAmount
        {
            get { return _lr; }
            set
            {
                if (_lr != value)
                {
                    _lr = value;
                    OnPropertyChanged("LrAmount");
                }
            }
        }
        private decimal _clFxf;
        /// <summary>
        /// 材料费
        /// </summary>
        public decimal ClAmount
        {
            get { return _clFxf; }
            set
            {
                if (_clFxf != value)
                {
                    // ClAmount is backed by _clFxf, not a field of its own name, and writes made
                    // straight to _clFxf bypass this setter and its notification.
                    _clFxf = value;
                    OnPropertyChanged("ClAmount");
                }
            }
        }
        private decimal _fxf;
        /// <summary>
        /// 费用
        /// </summary>
        public decimal FxAmount
        {
            get { return _fxf; }
            set
            {
                if (_fxf != value)
                {
                    _fxf = value;
                    OnPropertyChanged("FxAmount");
                }
            }
        }

        private decimal _jxFxf;
        /// <summary>
        /// 机械费
        /// </summary>
        public decimal JxAmount
        {
            get { return _jxFxf; }
            set
            {
                if (_jxFxf != value)
                {
                    _jxFxf = value;
                    OnPropertyChanged("JxAmount");
                }
            }
        }
        /// <summary>
        /// Component1 through Component10 follow one pattern, a field _fyN notifying as
        /// "ComponentN", so adding another needs both a field and a matching literal.
        /// </summary>
        private decimal _fy1;
        /// <summary>
        /// 费用1
        /// </summary>
        public decimal Component1
        {
            get { return _fy1; }
            set
            {
                if (_fy1 != value)
                {
                    _fy1 = value;
                    OnPropertyChanged("Component1");
                }
            }
        }
        private decimal _fy2;
        /// <summary>
        /// 费用2
        /// </summary>
        public decimal Component2
        {
            get { return _fy2; }
            set
            {
                if (_fy2 != value)
                {
                    _fy2 = value;
                    OnPropertyChanged("Component2");
                }
            }
        }
        private decimal _fy3;
        /// <summary>
        /// 费用3
        /// </summary>
        public decimal Component3
        {
            get { return _fy3; }
            set
            {
                if (_fy3 != value)
                {
                    _fy3 = value;
                    OnPropertyChanged("Component3");
                }
            }
        }
        private decimal _fy4;
        /// <summary>
        /// 费用4
        /// </summary>
        public decimal Component4
        {
            get { return _fy4; }
            set
            {
                if (_fy4 != value)
                {
                    _fy4 = value;
                    OnPropertyChanged("Component4");
                }
            }
        }
        private decimal _fy5;
        /// <summary>
        /// 费用5
        /// </summary>
        public decimal Component5
        {
            get { return _fy5; }
            set
            {
                if (_fy5 != value)
                {
                    _fy5 = value;
                    OnPropertyChanged("Component5");
                }
            }
        }

        private decimal _fy6;
        /// <summary>
        /// 费用6
        /// </summary>
        public decimal Component6
        {
            get { return _fy6; }
            set
            {
                if (_fy6 != value)
                {
                    _fy6 = value;
                    OnPropertyChanged("Component6");
                }
            }
        }
        private decimal _fy7;
        /// <summary>
        /// 费用7
        /// </summary>
        public decimal Component7
        {
            get { return _fy7; }
            set
            {
                if (_fy7 != value)
                {
                    _fy7 = value;
                    OnPropertyChanged("Component7");
                }
            }
        }
        private decimal _fy8;
        /// <summary>
        /// 费用8
        /// </summary>
        public decimal Component8
        {
            get { return _fy8; }
            set
            {
                if (_fy8 != value)
                {
                    _fy8 = value;
                    OnPropertyChanged("Component8");
                }
            }
        }
        private decimal _fy9;
        /// <summary>
        /// 费用9
        /// </summary>
        public decimal Component9
        {
            get { return _fy9; }
            set
            {
                if (_fy9 != value)
                {
                    _fy9 = value;
                    OnPropertyChanged("Component9");
                }
            }
        }
        private decimal _fy10;
        /// <summary>
        /// 费用10
        /// </summary>
        public decimal Component10
        {
            get { return _fy10; }
            set
            {
                if (_fy10 != value)
                {
                    _fy10 = value;
                    OnPropertyChanged("Component10");
                }
            }
        }
        /// <summary>
        /// 工程类型
        /// </summary>
        public string Caption { get; set; }
        /// <summary>
        /// This is an auto-property without notification: changing Qfid, or Caption above it, or
        /// GroupName or Label after binding makes no OnPropertyChanged call.
        /// </summary>
        public int Qfid { get; set; }
        /// <summary>
        /// GroupName is free text with no default, so it reads null until assigned.
        /// </summary>
        public string GroupName { get; set; }
        /// <summary>
        /// 类别
        /// </summary>
        public string Label { get; set; }
        private decimal _zhf;
        /// <summary>
        /// 综合费
        /// </summary>
        public decimal ZhAmount
        {
            get { return _zhf; }
            set
            {
                // The class does not derive ZhAmount from the other amounts, so whatever the
                // caller assigns is what is stored.
                if (_zhf != value)
                {
                    _zhf = value;
                    OnPropertyChanged("ZhAmount");
                }
            }
        }
        private decimal _lxgcf;

        public decimal LxAmount
        {
            get
            {
                // The getter returns the field directly, with no rounding or conversion.
                return _lxgcf;
            }
            set
            {
                if (_lxgcf != value)
                {
                    _lxgcf = value;
                    OnPropertyChanged("LxAmount");
                }
            }
        }


        /// <summary>
        /// DyAmount and YjAmount use separate fields, so setting one never changes or notifies the
        /// other.
        /// </summary>
        private decimal _dyjsgzjf;
        public decimal DyAmount
        {
            get { return _dyjsgzjf; }
            set
            {
                if (_dyjsgzjf != value)
                {
                    _dyjsgzjf = value;
                    OnPropertyChanged("DyAmount");
                }
            }
        }
        private decimal _yjsgzjf;
        public decimal YjAmount
        {
            get { return _yjsgzjf; }
            set
            {
                if (_yjsgzjf != value)
                {
                    _yjsgzjf = value;
                    OnPropertyChanged("YjAmount");
                }
            }
        }
        private decimal _aqwmlzcsf;
        /// <summary>
        /// 安全施工费
        /// </summary>
        public decimal AqAmount
        {
            get { return _aqwmlzcsf; }
            set
            {
                // This has the same guard as the other amounts: assigning 0m to a new item, whose
                // field is already 0m, sends no notification.
                if (_aqwmlzcsf != value)
                {
                    _aqwmlzcsf = value;
                    OnPropertyChanged("AqAmount");
                }
            }
        }
        private decimal _qtzjfqtf;
        public decimal QtAmount
        {
            get { return _qtzjfqtf; }
            set
            {
                if (_qtzjfqtf != value)
                {
                    _qtzjfqtf = value;
                    // This notifies under "QtAmount", the property name, not under the field name
                    // _qtzjfqtf.
                    OnPropertyChanged("QtAmount");
                }
            }
        }
        private decimal _lsssf;
        public decimal LsAmount
        {
            get { return _lsssf; }
            set
            {
                if (_lsssf != value)
                {
                    _lsssf = value;
                    // The setter stores negative values too, and no range check is made on any
                    // amount.
                    OnPropertyChanged("LsAmount");
                }
            }
        }
        private decimal _xcglf;
        /// <summary>
        /// 现场管理费
        /// </summary>
        public decimal XcAmount
        {
            get { return _xcglf; }
            set
            {
                if (_xcglf != value)
                {
                    _xcglf = value;
                    // No rounding is applied, so 12.345m stays 12.345m, and the stored value keeps
                    // every decimal place given.
                    OnPropertyChanged("XcAmount");
                }
            }
        }
        private decimal _jjf;
        public decimal JjAmount
        {
            get { return _jjf; }
            set
            {
                if (_jjf != value)
                {
                    _jjf = value;
                    // JjAmount follows the same compare-store-notify order, because calling
                    // OnPropertyChanged before storing would let handlers read the old value.
                    OnPropertyChanged("JjAmount");
                }
            }
        }

    }
}
