/*
 * Models one node of a category tree for display. Each node keeps its children, an indent width
 * and expand and visibility flags, and raises change notices through OnPropertyChanged. Assigning
 * Parent sets the node's indent and visibility from its parent. Changing IsExpand calls Expand,
 * which walks the subtree and sets the visibility of every descendant.
 */
using BeldeDor.Win.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Common;

using Microsoft.Win32;

using System;
using System.Collections.Generic;

namespace BeldeDor.Win.ZaoJiaSJ.Models
{
    [Serializable]
    public class RcjLeibie : ModelBase, IDefGroupRow
    {
        private RcjLeibie _parent;
        private int _width;
        private bool _isexpand;
        private bool _isvisible;
        public RcjLeibie()
        {
            // 12 is the indent of a node with no parent; each Parent assignment adds 12, so a
            // root's child gets 24 and a grandchild 36.
            _width = 12;
            _isexpand = true;
            _isvisible = true;
        }

        public List<RcjLeibie> Children { get; set; }

        public int Count
        {
            // Children is not created in the constructor, so Children must be assigned before
            // Count is read; the setter discards its value.
            get { return Children.Count; }
            set { }
        }

        public bool IsExpand
        {
            get
            {
                return _isexpand;
            }
            set
            {
                if (value == _isexpand) return;
                _isexpand = value;
                // Descendants are updated before the IsExpand notice is raised.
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

        public string Leibie { get; set; }

        public int Lever { get; set; }

        public RcjLeibie Parent
        {
            get { return _parent; }
            set
            {
                if (value == _parent) return;
                _parent = value;
                // Width is copied from the parent when Parent is assigned, so later changes to the
                // parent's width do not reach this node.
                Width = Parent.Width + 12;
                if (!_parent.IsExpand)
                {
                    IsVisible = false;
                }
                else
                {
                    IsVisible = true;
                }
                OnPropertyChanged("Parent");
            }
        }

        public object property
        {
            get
            {
                return Leibie;
            }
            set
            {
                Leibie = value.ToString();
            }
        }

        public int RcjCategoryCode { get; set; }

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

        public void Expand(IDefGroupRow data, bool IsExpand)
        {
            // data must be a RcjLeibie. Collapsing hides every descendant. Expanding shows each
            // child and recurses with that child's own IsExpand, so a collapsed child's subtree
            // stays hidden.
            foreach (var item in (data as RcjLeibie).Children)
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
