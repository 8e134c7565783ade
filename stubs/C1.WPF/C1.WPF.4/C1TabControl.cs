// Stand-in for ComponentOne's C1TabControl and C1TabItem (C1.WPF): a WPF TabControl whose tabs can be
// closed, raising TabItemClosing (which may cancel) and TabItemClosed.
using System;
using System.Windows;
using System.Windows.Controls;

namespace C1.WPF
{
    public class C1TabControl : TabControl
    {
        /// <summary>Whether the tab strip shows when there is only one tab.</summary>
        public bool ShowSingleTab { get; set; } = true;

        public event EventHandler<CancelSourceEventArgs> TabItemClosing;
        public event EventHandler<SourcedEventArgs> TabItemClosed;

        protected override DependencyObject GetContainerForItemOverride() => new C1TabItem();

        protected override bool IsItemItsOwnContainerOverride(object item) => item is C1TabItem;

        /// <summary>Closes a tab, as its close button does: asks TabItemClosing, then removes it and tells TabItemClosed.</summary>
        public bool CloseTab(C1TabItem item)
        {
            if (!item.CanUserClose || !Items.Contains(item)) return false;
            var closing = new CancelSourceEventArgs(item);
            TabItemClosing?.Invoke(this, closing);
            if (closing.Cancel) return false;
            Items.Remove(item);
            TabItemClosed?.Invoke(this, new SourcedEventArgs(item));
            return true;
        }
    }

    public class C1TabItem : TabItem
    {
        /// <summary>Whether the user may close this tab.</summary>
        public bool CanUserClose { get; set; }
    }
}
