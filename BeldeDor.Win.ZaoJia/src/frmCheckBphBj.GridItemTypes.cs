/*
 * Defines the row models for the budget comparison form and the helpers that collect them. GcItem
 * carries one item's text fields, quantities and prices, a type key and an attached data object,
 * all seeded through its constructor. CheckRowItem holds a name, a level and a keyword for a check
 * row. MatchesQuery tests a GcItem's key against the Name of SelectedRow, AddItem and AppendItem
 * both append to FilteredItems, and ProjectFilter tests project data by its xmlx value.
 */
using System.Windows.Forms;
using C1.Win.C1Ribbon;
using BeldeDor.Win.ZaoJiaDb.Models;
using BeldeDor.Win.ZaoJiaDb.Common;
using C1.Win.C1FlexGrid;
using BeldeDor.Win.ZaoJiaDb;

namespace BeldeDor.Win.ZaoJia
{
    /// <summary>
    /// 功能：设计预算与工程预算报价部位对比检查界面窗体
    /// </summary>
    public partial class frmCheckBphBj : C1RibbonForm
    {
        class GcItem
        {
            /// <summary>
            /// Each argument lands in a property with a different name, for example _xh in Title,
            /// _mc in Brand, _lb in Remark, _xmlx in the key, _sl in Stock and _gcllx in Note;
            /// omitted numbers default to zero, except _sjjd, which defaults the rank to 2.
            /// </summary>
            public GcItem(string _xh,string _bh, string _mc, string _lb, string _xmlx,object _data,
                int _sjjd=2, decimal _KzjDj = 0,decimal _dj=0,
            decimal _TbdjBz = 0, decimal _TbzjBz = 0, decimal _sl = 0, string _gcllx = "", decimal _JsGcl = 0, decimal _ZbGcl = 0)
            {
                Title = _xh; Bh = _bh;
                Brand = _mc;
                Remark = _lb;
                SetKey(_xmlx);
                SetTag(_data);
                Stock = _sl;
                Price = _dj;
                Note = _gcllx;
                SetRank(_sjjd);
                Discount = _KzjDj;
                Cost = _TbdjBz;
                Tax = _TbzjBz;
                Total = _JsGcl;
                Margin = _ZbGcl;
            }
            //编号
            public string Bh { get; set; }
            /// <summary>
            /// The key has only a protected setter, so outside the constructor and subclasses it
            /// keeps the _xmlx value passed in; GetKey is what MatchesQuery compares.
            /// </summary>
            private string key;

            public string GetKey()
            {
                return key;
            }

            protected void SetKey(string value)
            {
                key = value;
            }

            private string unit;

            public string GetUnit()
            {
                return unit;
            }

            public void SetUnit(string value)
            {
                unit = value;
            }

            public string Description { get; set; }

            public string Remark { get; protected set; }

            /// <summary>
            /// 数量
            /// </summary>
            public decimal Stock { get; set; }

            /// <summary>
            /// 单价
            /// </summary>
            public decimal Price { get; set; }

            public string Brand { get; set; }

            public string Note { get; set; }

            /// <summary>
            /// The tag is set once from the constructor's _data argument and is returned as a plain
            /// object, so callers must cast it themselves.
            /// </summary>
            object tag;

            public object GetTag()
            {
                return tag;
            }

            protected void SetTag(object value)
            {
                tag = value;
            }

            public string Title { get; set; }

            private string version;

            public string GetVersion()
            {
                return version;
            }

            public void SetVersion(string value)
            {
                version = value;
            }

            private string owner;

            public string GetOwner()
            {
                return owner;
            }

            public void SetOwner(string value)
            {
                owner = value;
            }

            /// <summary>
            /// 审计时间段
            /// </summary>
            private int rank;

            public int GetRank()
            {
                return rank;
            }

            public void SetRank(int value)
            {
                rank = value;
            }

            /// <summary>
            /// 投标单价（不含）
            /// </summary>
            public decimal Cost { get; set; }

            /// <summary>
            /// 投标总价（不含）
            /// </summary>
            public decimal Tax { get; set; }

            /// <summary>
            /// 控制价单价
            /// </summary>
            public decimal Discount { get; set; }

            /// <summary>
            /// 结算工程量
            /// </summary>
            public decimal Total { get; set; }

            /// <summary>
            /// 中标工程量
            /// </summary>
            public decimal Margin { get; set; }
        }
        class CheckRowItem : BeldeDor.Win.ZaoJiaDb.Models.ModelBase
        {
            /// <summary>
            /// Level defaults to 2 and Keyword to an empty string when not given; enabled is never
            /// set here, so it starts false until SetEnabled is called.
            /// </summary>
            public CheckRowItem(string _mc,int view=2,string _Lb=""
            )
            {
                this.Name = _mc;
                this.SetLevel(view);
                this.Keyword = _Lb;
            }
            private bool enabled;
            private int level;

            public bool GetEnabled()
            {
                return enabled;
            }

            public void SetEnabled(bool value)
            {
                enabled = value;
            }

            public string Keyword { get; set; }

            public int GetLevel()
            {
                return level;
            }

            public void SetLevel(int value)
            {
                level = value;
            }

            public string Name { get; set; }
        }
        private void AddItem(GcItem item)
        {
            // Appends the item to FilteredItems, with the same effect as AppendItem.
            this.FilteredItems.Add(item);
        }

        private bool MatchesQuery(GcItem item)
        {
            // Uses C# string equality, which is ordinal and case-sensitive, so "A" does not match
            // "a"; an item whose key is null matches only when SelectedRow.Name is also null.
            return item.GetKey() == SelectedRow.Name;
        }

        private void AppendItem(GcItem item)
        {
            this.FilteredItems.Add(item);
        }

        private sealed class ProjectFilter
        {
            /// <summary>
            /// XmlName must be assigned before Matches is called; left null, it matches only
            /// project data whose xmlx is also null.
            /// </summary>
            public string XmlName;
            internal bool Matches(BeldeDor.Win.ZaoJiaDb.Models.XmProject_Data h)
            {
                // Same ordinal, case-sensitive comparison as MatchesQuery, here against the
                // project's xmlx field.
                return h.xmlx == XmlName;
            }
        }
    }
}
