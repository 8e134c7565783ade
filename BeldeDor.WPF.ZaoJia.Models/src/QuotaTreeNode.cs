using System.Collections.Generic;
#if WPF
using BeldeDor.WPF.ZaoJia.Common;
#else
using BeldeDor.Win.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Common;
#endif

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
    /// A node in the rate tree shown as grouped grid rows. Visibility and expansion notify the
    /// view, and expanding or collapsing cascades through the descendants.
    /// </summary>
    public class ZaoJia_De_Dwgj : ModelBase, IDefGroupRow
    {
        #region   属性
        /// <summary>
        /// Reads and writes Debh through an object-typed name. The setter stores value.ToString()
        /// and raises "property" rather than "Debh".
        /// </summary>
        public object property
        {
            get { return Debh; }
            set { Debh = value.ToString(); OnPropertyChanged("property"); }
        }
        private ZaoJia_De_Dwgj _parent;
        private List<ZaoJia_De_Dwgj> _Children;
        private int _width;
        /// <summary>
        /// Only a root node uses its stored width. Every other node is its parent's width plus 12
        /// per level. For example, a root at 100 gives 112 for its children and 124 for its
        /// grandchildren.
        /// </summary>
        public int Width
        {
            get
            {
                if (_parent == null)
                {
                    return _width;
                }
                else
                    return _parent.Width+12;
            }
            set { if (_width == value) return; else { _width = value; OnPropertyChanged("Width"); } }
        }
        /// <summary>
        /// Derived from Children, so assigning to it does nothing.
        /// </summary>
        public int Count { get { if (Children == null)return 0; else return Children.Count; } set { } }
        public ZaoJia_De_Dwgj Parent { get { return _parent; } set { if (value == _parent)return; else { _parent = value; OnPropertyChanged("Parent"); } } }
        /// <summary>
        /// Created on first read, so the getter never returns null, even after null has been
        /// assigned.
        /// </summary>
        public List<ZaoJia_De_Dwgj> Children { get { if (_Children == null) { _Children = new List<ZaoJia_De_Dwgj>(); }return _Children; } set { _Children = value; } }
        private bool _isexpand;
        public bool IsVisible
        { 
             get 
            { 
                 return _isvisible; 
             } 
             set
             {
                 if (_isvisible == value)
                     return;
                 else
                 {
                     _isvisible = value;
                     OnPropertyChanged("IsVisible");
                 }
             }
        }
        private bool _isvisible;
        public bool IsExpand
        {
            get { return _isexpand; }
            set
            {
                if (value == _isexpand)
                    return;
                else
                {
                    // The field is set before Expand runs, so the recursion reads the new state.
                    // The change is announced only after the descendants have been updated.
                    _isexpand = value;
                    Expand(this, _isexpand);
                    OnPropertyChanged("IsExpand");
                }

            }
        }
        /// <summary>
        /// 递归展开折叠
        /// </summary>
        /// <param name="data"></param>
        /// <param name="IsExpand"></param>
        public void Expand(IDefGroupRow data,bool IsExpand)
        {
            foreach (ZaoJia_De_Dwgj c in (data as ZaoJia_De_Dwgj).Children)
            {
                if (IsExpand==false)
                {
                    c.IsVisible = false;
                    Expand(c,false);
                }else
                {
                    c.IsVisible = true;
                    Expand(c,c.IsExpand);
                }
            }
        }
        #endregion

        #region    保存属性
        public string RemarkCode { get; set; }
        public string Debh { get; set; }
        public decimal MaterialFee { get; set; }
        public decimal QuotaUnitPrice { get; set; }
        public decimal ManagementFee { get; set; }
        public int QuotaId { get; set; }
        public decimal MachineFee { get; set; }
        public string QuotaKey { get; set; }
        public decimal Profit { get; set; }
        public string Demc { get; set; }
        public decimal LaborFee { get; set; }
        public string Unit { get; set; }
        public int GroupId { get; set; }
        public int WorkContentId { get; set; }
        public string WorkContent { get; set; }
        public bool HasGlde { get; set; }
        public bool HasTemplateItem { get; set; }
        public bool IsChaoGao { get; set; }
        public int QfId { get; set; }
        public double SortNo { get; set; }
        public string MainCode { get; set; } 
        public int MarkType { get; set; }
        public string Glde { get; set; }
        public int ComprehensiveCoefficient { get; set; }
        public int Level { get; set; }
        #endregion
        #region 临时属性
        public string SubstituteName { get; set; }
        public decimal OtherFeeRate { get; set; }
        public string SubstituteQuantity { get; set; }
        #endregion
        #region 构造方法
        /// <summary>
        /// New nodes start visible and expanded, so a freshly built tree shows every row until a
        /// node is collapsed.
        /// </summary>
        public ZaoJia_De_Dwgj()
        {
            Children = new List<ZaoJia_De_Dwgj>();
            QfId = -111;
            _isvisible = true;
            _isexpand = true;
        }
        #endregion


    }
}
