/*
 * Models a tree of checkable nodes for a WPF view model. Each node holds a name, level, label,
 * check flag and child list, and attaches itself to a parent when it is constructed. Expanding or
 * collapsing a node walks its descendants and sets their IsVisible. Attaching a node to a parent
 * derives its indent width and initial visibility from that parent. Setters that call
 * OnPropertyChanged skip the call when the value is unchanged, except Name.
 */
using System.Collections.Generic;
using System.Diagnostics;

using BeldeDor.WPF.ZaoJia.Common;


namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public class CheckTree : BeldeDor.WPF.ZaoJia.Models.ModelBase, IDefGroupRow
    {
        /// <summary>
        /// Reports the number of Children, and anything assigned to it is ignored.
        /// </summary>
        public int      Count       { get { return this.Children.Count; } set { } }
        /// <summary>
        /// 指示该节点是否展开
        /// </summary>
        public bool IsExpand
        {
            get { return this._isExpand; }
            set
            {
                // The early return also keeps Expand from re-walking the subtree when the value
                // has not changed.
                if (value == this._isExpand) { return; }

                this._isExpand = value;

                // The visibility of every descendant is updated before the IsExpand notification
                // is raised.
                this.Expand(this, this._isExpand);
                OnPropertyChanged("IsExpand");
            }
        }
        /// <summary>
        /// 指示该节点是否被选中
        /// </summary>
        public bool IsOK
        {
            get { return this._isOK; }
            set
            {
                if (value == this._isOK) { return; }
                this._isOK = value;
                OnPropertyChanged("IsOK");
            }
        }
        /// <summary>
        /// Set by the parent's Expand walk and by Parent assignment; changing it does not touch
        /// IsExpand.
        /// </summary>
        public bool IsVisible
        {
            get { return this._isVisible; }
            set
            {
                if (_isVisible == value) { return; }
                this._isVisible = value;
                OnPropertyChanged("IsVisible");
            }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string   _mc;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int      _width = 12;

        public List<CheckTree> Children
        {
            get { return this._Children; }
            // Each assigned child gets this node as Parent, which recomputes its Width and
            // IsVisible.
            set { this._Children = value; this.Children.ForEach((a) => a.Parent = this); }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool      _isExpand = true;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool      _isVisible = true;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool      _isOK;

        public string Label { get; set; }
        public int Level { get; set; }

        public string Name
        {
            get { return this._mc; }
            set { this._mc = value; OnPropertyChanged("Name"); }
        }

        public CheckTree Parent
        {
            get { return this._Parent; }
            set
            {
                // For a root built with a null parent, null equals null and the setter returns
                // here, so Width stays 12 and the Parent dereference below is never reached.
                if (value == this._Parent) { return; }

                this._Parent = value;
                // Width is derived only when Parent is assigned; for example, a parent width of 24
                // gives 36.
                this.Width = this.Parent.Width + 12;

                // A node attached under a collapsed parent starts hidden, matching what Expand
                // would have set.
                if (!this._Parent.IsExpand)
                {
                    this.IsVisible = false;
                }
                else
                {
                    this.IsVisible = true;
                }

                OnPropertyChanged("Parent");
            }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private CheckTree _Parent;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<CheckTree>              _Children;

        public object property
        {
            get { return this.Name; }
            // Stores the text form of the value, so assigning 5 sets Name to "5".
            set { this.Name = value.ToString(); }
        }

        public int Width
        {
            get { return this._width; }
            set
            {
                if (this._width == value) { return; }

                this._width = value;
                OnPropertyChanged("Width");
            }
        }
        public CheckTree(string _mc, CheckTree _pNode = null, int _nLevel = 2, string _lb = "")
        {
            Name = _mc;
            Level = _nLevel;
            Label = _lb;
            // Starts with an empty child list, so the setter's ForEach runs over nothing.
            Children = new List<CheckTree>();
            this.Parent = _pNode;

            if (_pNode != null)
            {
                // The node is added directly to the parent's list rather than through the Children
                // setter, because Parent was already set just above.
                _pNode.Children.Add(this);
            }
        }
        /// <summary>
        /// Hiding recurses through all descendants. Showing makes direct children visible and then
        /// recurses with each child's own IsExpand. For example, expanding A whose child B is
        /// collapsed shows B but calls Expand(B, false), so B's children stay hidden.
        /// </summary>
        public void Expand(IDefGroupRow data, bool IsExpand)
        {
            CheckTree thisData = data as CheckTree;

            foreach (CheckTree chaildData in thisData.Children)
            {
                if (!IsExpand)
                {
                    chaildData.IsVisible = false;
                    this.Expand(chaildData, false);
                }
                else
                {
                    chaildData.IsVisible = true;
                    this.Expand(chaildData, chaildData.IsExpand);
                }
            }
        }
    }
}
