#if WPF
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
#else
using BeldeDor.Win.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.Win.ZaoJia.Common.Extensions;
#endif
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;

namespace BeldeDor.WPF.ZaoJia.Models
{
    /// <summary>
    /// Row of a cost tree shown as an indented grid. Indentation and visibility are pushed down
    /// from the parent when it is set or expanded, not computed on read.
    /// </summary>
    [Serializable]
    public class HierarchicalCostRow : ModelBase, IDefGroupRow, IKey
    {
        /// <summary>
        /// Excluded from binary serialization, so a deserialized row has Key 0 until it is
        /// reassigned.
        /// </summary>
        [NonSerialized]
        private ulong _Key;
        private int _SortOrder;
        private string _Code;
        private string _Name;
        private decimal _Value;
        private string _ShortLabel;
        private string _LongLabel;
        private string _ScopeText;
        private decimal _Rate;
        private decimal _Amount;
        private int _Category;
        private string _Remarks;
        private HierarchicalCostRow _parent;
        private List<HierarchicalCostRow> _Items;
        private int _width;
        private bool _isexpand;
        private bool _isvisible;
        public HierarchicalCostRow()
        {
            // Top-level indentation. Each level adds 12 in Parent, so a root row is 12, its child
            // 24 and a grandchild 36.
            _width = 12;
            _isexpand = true;
            _isvisible = true;
            // Goes through the setter, so Remarks starts as an empty string rather than null.
            Remarks = "";
            Items = new List<HierarchicalCostRow>();
        }

        public string Remarks
        {
            get
            {
                return _Remarks;
            }
            set
            {
                if (_Remarks != value)
                {
                    _Remarks = value;
                    OnPropertyChanged("Remarks");
                }
            }
        }

        /// <summary>
        /// Always mirrors Items. Assigned values are discarded.
        /// </summary>
        public int Count
        {
            get
            {
                return this.Items.Count;
            }
            set
            {
            }
        }

        
        public decimal Rate
        {
            get
            {
                return _Rate;
            }
            set
            {
                if (_Rate != value)
                {
                    // Rounds to 4 places with halves away from zero, so 1.23455 becomes 1.2346.
                    // The change check uses the unrounded input, so 1.23454 against a stored
                    // 1.2345 still raises Rate.
                    _Rate = decimal.Round(value, 4, MidpointRounding.AwayFromZero);
                    OnPropertyChanged("Rate");
                }
            }
        }

        public string ScopeText
        {
            get
            {
                return _ScopeText;
            }
            set
            {
                if (_ScopeText != value)
                {

                    // Values over 255 characters are dropped without notification. Null throws
                    // here unless the current value is already null.
                    if (value.Length > 255)
                    {
                        return;
                    }
                    _ScopeText = value;
                    OnPropertyChanged("ScopeText");
                }
            }
        }

        public bool IsExpand
        {
            get { return _isexpand; }
            set
            {
                if (value == _isexpand) return;

                // The field is set and descendants are updated before notifying, so listeners see
                // the subtree already shown or hidden.
                _isexpand = value;
                Expand(this, _isexpand);
                OnPropertyChanged("IsExpand");
            }
        }

        public bool IsVisible
        {
            get { return _isvisible; }
            set
            {
                if (_isvisible == value) return;
                _isvisible = value;

                OnPropertyChanged("IsVisible");
            }
        }

        /// <summary>
        /// Replacing the list raises no notification. Expand and Count rely on the non-null list
        /// the constructor creates.
        /// </summary>
        public List<HierarchicalCostRow> Items
        {
            get
            {
                return _Items;
            }
            set
            {
                _Items = value;
            }
        }

        public decimal Amount
        {
            get
            {
                return _Amount;
            }
            set
            {
                if (_Amount != value)
                {
                    _Amount = value;
                    OnPropertyChanged("Amount");
                }
            }
        }

        public string LongLabel
        {
            get
            {
                return _LongLabel;
            }
            set
            {
                if (_LongLabel != value)
                {
                    _LongLabel = value;
                    OnPropertyChanged("LongLabel");
                }
            }
        }

        public string ShortLabel
        {
            get
            {
                return _ShortLabel;
            }
            set
            {
                if (_ShortLabel != value)
                {
                    _ShortLabel = value;
                    OnPropertyChanged("ShortLabel");
                }
            }
        }

        public ulong Key
        {
            get
            {
                return _Key;
            }
            set
            {
                _Key = value;
            }
        }

        public string Name
        {
            get
            {
                return _Name;
            }
            set
            {
                if (_Name != value)
                {
                  

                    if (value.Length > 255)
                    {
                        return;
                    }
                    // The field must be set before property is assigned. property writes Name
                    // back, and the equal value makes that inner set return at once. As a result
                    // "property" is raised before "Name".
                    _Name = value;
                    this.property = value;
                    OnPropertyChanged("Mc");
                }
            }
        }

        public HierarchicalCostRow Parent
        {
            get { return _parent; }
            set
            {
                // Assigning Parent does not add this row to the parent's Items. The caller keeps
                // both links in step.
                if (value == _parent) return;
                _parent = value;

                if (_parent != null)
                {
                    // Indentation is copied once, at assignment. Later changes to the parent's
                    // Width do not reach this row. Clearing Parent leaves Width and IsVisible as
                    // they were.
                    this.Width = this.Parent.Width + 12;
                    if (_parent.IsExpand == false)
                    {
                        this.IsVisible = false;
                    }
                    else
                    {
                        this.IsVisible = true;
                    }

                }
                OnPropertyChanged("Parent");

            }
        }

        public object property
        {
            get
            {
                return this.Name;
            }
            set
            {
                // Null throws. Assigning here raises "property" twice: once inside Name and once
                // below.
                this.Name = value.ToString();
                OnPropertyChanged("property");
            }
        }

        /// <summary>
        /// SortOrder, Category and Key raise no change notification.
        /// </summary>
        public int SortOrder
        {
            get
            {
                return _SortOrder;
            }
            set
            {
                _SortOrder = value;
            }
        }

        public int Width
        {
            get { return _width; }
            set
            {
                if (_width == value) return;

                _width = value;
                OnPropertyChanged("Width");
            }
        }

        public string Code
        {
            get
            {
                return _Code;
            }
            set
            {
                if (_Code != value)
                {
                    // Codes longer than 10 characters are dropped without notification.
                    if (value.Length > 10)
                    {
                        return;
                    }
                    _Code = value;
                    OnPropertyChanged("Bh");
                }
            }
        }

        public decimal Value
        {
            get
            {
                return _Value;
            }
            set
            {
                if (_Value != value)
                {
                    // As with Rate, the change check compares the unrounded input.
                    _Value = MathExtension.Round(value, 2);
                    OnPropertyChanged("Value");
                }
            }
        }

        public int Category
        {
            get
            {
                return _Category;
            }
            set
            {
                _Category = value;
            }
        }

        /// <summary>
        /// Collapsing hides every descendant, whatever its own IsExpand. Expanding shows the direct
        /// children and recurses with each child's own IsExpand, so a collapsed child keeps its
        /// subtree hidden. The children's flags are never changed, so reopening restores the
        /// earlier layout. data must be a HierarchicalCostRow; any other type becomes null and
        /// throws.
        /// </summary>
        public void Expand(IDefGroupRow data, bool IsExpand)
        {
            foreach (HierarchicalCostRow item in (data as HierarchicalCostRow).Items)
            {
                if (!IsExpand)
                {
                    item.IsVisible = false;
                    Expand(item, false);
                }
                else
                {
                    item.IsVisible = true;
                    Expand(item, item.IsExpand);
                }

            }
        }
    }
}
