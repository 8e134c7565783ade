/*
 * Holds one row of a cost-estimate tree as a bindable model: a project type, an item name, several
 * decimal cost figures, selection and in-estimate flags, and links to related ZaoJia_Property and
 * XmProject_Data objects. Nearly every setter stores the value and then calls ModelBase's
 * OnPropertyChanged with the public property name. The cost figures are independent fields, and
 * nothing here derives TotalCost from the fees. Alias properties expose each of the two flags
 * under other names while sharing one backing field.
 */
using BeldeDor.WPF.ZaoJia.Models;

namespace BeldeDor.WPF.ZaoJia.Views.Dropdowns
{
    /// <summary>
    /// Property属性
    /// </summary>
    public class ZaoJia_PropertyXz:ModelBase
    {
        private string _Gclx;
        public string ProjectType
        {
            get { return _Gclx; }
            set
            {
                // There is no equality check, so assigning the same value still raises a
                // notification; every notifying setter in the class works this way.
                _Gclx = value;
                OnPropertyChanged("ProjectType");
            }
        }

        private string _DXMC;
        public string ItemName
        {
            get { return _DXMC; }
            set
            {
                _DXMC = value;
                OnPropertyChanged("ItemName");
            }
        }

        /// <summary>
        /// TotalCost and MaterialCost have no initializer but still start at zero, because decimal
        /// fields default to 0.
        /// </summary>
        private decimal _zzj;
        public decimal TotalCost
        {
            get { return _zzj; }
            set
            {
                _zzj = value;
                OnPropertyChanged("TotalCost");
            }
        }

        private decimal _ylzj;
        public decimal MaterialCost
        {
            get { return _ylzj; }
            set
            {
                _ylzj = value;
                OnPropertyChanged("MaterialCost");
            }
        }

        /// <summary>
        /// Each fee is stored exactly as given, with no range or sign check. Changing a fee does
        /// not update TotalCost or any other figure here.
        /// </summary>
        private decimal _jbf=0;
        public decimal BaseFee
        {
            get { return _jbf; }
            set
            {
                _jbf = value;
                OnPropertyChanged("BaseFee");
            }
        }

        private decimal _zjf = 0;
        public decimal ExtraFee
        {
            get { return _zjf; }
            set
            {
                _zjf = value;
                OnPropertyChanged("ExtraFee");
            }
        }

        private decimal _shbzf = 0;
        public decimal EquipmentFee
        {
            get { return _shbzf; }
            set
            {
                _shbzf = value;
                OnPropertyChanged("EquipmentFee");
            }
        }

        private decimal _gcPw = 0;
        public decimal UnitPrice
        {
            get { return _gcPw; }
            set
            {
                _gcPw = value;
                OnPropertyChanged("UnitPrice");
            }
        }

        private decimal _Sj = 0;
        public decimal Tax
        {
            get { return _Sj; }
            set
            {
                _Sj = value;
                OnPropertyChanged("Tax");
            }
        }

        private decimal _Zfgjj = 0;

        public decimal OverheadFee
        {
            get { return _Zfgjj; }
            set
            {
                _Zfgjj = value;
                OnPropertyChanged("OverheadFee");
            }
        }
        /// <summary>
        /// CurrentProperty is the only reference given an object here. UnitProject and Xmpro stay
        /// null until they are assigned, so code that reads them must allow for null.
        /// </summary>
        public ZaoJia_PropertyXz()
        {
            CurrentProperty = new ZaoJia_Property();
        }
        /// <summary>
        /// _isSel is the single store behind IsSelected, IsSel, IsShow and IsChecked, so all four
        /// always report the same value.
        /// </summary>
        private bool _isSel;
        // The tree row check box; the adjustment dialogs read it as IsShow, the summary as IsChecked.
        public bool IsShow => IsSelected;
        public bool IsChecked => IsSelected;
        // IsSelected under the name the tree grids' edit handlers compare (bid import, unified adjustment).
        public bool IsSel { get => IsSelected; set => IsSelected = value; }
        /// <summary>A row flagged non-zero is left out of the adjustment totals (frmTongYiTZZJ UpdateSummary).</summary>
        public int Ztjsbj { get; set; }
        public bool IsSelected
        {
            get { return _isSel; }
            set
            {
                // Setting IsSel = true lands here: _isSel becomes true, then notifications go out
                // for IsSelected and then IsSel. IsShow and IsChecked read the same field but get
                // no notification of their own.
                _isSel = value;
                OnPropertyChanged("IsSelected");
                OnPropertyChanged("IsSel");
            }
        }
        /// <summary>
        /// 是否在暂计中
        /// </summary>
        private bool _isInZj;

        public bool IsInEstimate
        {
            get { return _isInZj; }
            set
            {
                // The alias IsInZj is announced as well, so a binding on either name refreshes
                // when the flag changes.
                _isInZj = value;
                OnPropertyChanged("IsInEstimate");
                OnPropertyChanged("IsInZj");
            }
        }
        /// <summary>IsInEstimate under the name the tree grids' edit handlers compare.</summary>
        public bool IsInZj { get { return IsInEstimate; } set { IsInEstimate = value; } }

        /// <summary>
        /// 所属项目
        /// </summary>
        private XmProject_Data _Xmpro;
        public XmProject_Data Xmpro
        {
            get { return _Xmpro; }
            set
            {
                _Xmpro = value;
                OnPropertyChanged("Xmpro");
            }
        }
        private ZaoJia_Property _dwGc;
        public ZaoJia_Property UnitProject
        {
            get { return _dwGc; }
            set
            {
                _dwGc = value;
                OnPropertyChanged("UnitProject");
            }
        }
        private ZaoJia_Property _Zjbf;
        public ZaoJia_Property CurrentProperty
        {
            get { return _Zjbf; }
            // Unlike the other setters, this one raises no change notification, so replacing the
            // object is not announced to bindings.
            set { _Zjbf = value; }
        }
        

        /// <summary>
        /// The code is stored and announced like the other strings. This class does not keep it in
        /// step with UnitProject.
        /// </summary>
        private string _DwgcBh;
        public string UnitProjectCode
        {
            get { return _DwgcBh; }
            set
            {
                _DwgcBh = value;
                OnPropertyChanged("UnitProjectCode");
            }
        }
    }
}
