/*
 * Extends C1FlexGrid so it takes the FlexGridTreeStyle resource and creates a GroupRow, not a
 * plain row, for each bound data item.
 */
using System.Runtime.CompilerServices;
using C1.WPF.FlexGrid;

namespace BeldeDor.WPF.ZaoJia.Common.Extensions
{
    public class CustomFlexGridTree : C1FlexGrid
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public CustomFlexGridTree()
        {
            // The style is a dynamic resource reference, so it resolves from the resource tree and
            // follows later changes to that resource.
            base.SetResourceReference(StyleProperty, "FlexGridTreeStyle");
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override Row CreateBoundRow(object dataItem)
        {
            return new GroupRow { DataItem = dataItem };
        }

    }
}
