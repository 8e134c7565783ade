/*
 * Helpers that show and expand cost item tree nodes, either opening collapsed ancestors up the
 * parent chain or resetting a single node.
 */
using System;
using Caliburn.Micro;
using BeldeDor.WPF.ZaoJia.Models;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public partial class ucFenBuFxViewModel : ModelBase, IDisposable
    {
        /// <summary>
        /// Recursion stops at the first parent that is already visible and expanded, so ancestors
        /// above it are left untouched.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ExpandAncestors(CostItem3 item) { if (item.Parent != null) { if (!item.Parent.IsVisible || !item.Parent.IsExpand) { item.Parent.IsVisible = true; item.Parent.IsExpand = true; ExpandAncestors(item.Parent); } } }

        /// <summary>
        /// Quantities are cleared only when clearQuantities is true, while Qdlb, visibility and
        /// expansion are always set.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void PrepareNode(CostItem3 item, int qdlb, int level, bool clearQuantities) { item.Qdlb = qdlb; item.IsVisible = true; item.IsExpand = true; if (clearQuantities) { item.Cysl = 0; item.Yssl = 0; item.Gcljss = ""; item.ListGclJss.Clear(); } }
    }
}
