// Stand-in for ActiproSoftware.Windows.Media.VisualTreeHelperExtended (Actipro Shared for WPF): walks the
// visual tree through WPF's VisualTreeHelper.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace ActiproSoftware.Windows.Media
{
    public static class VisualTreeHelperExtended
    {
        /// <summary>Every descendant of <paramref name="obj"/> that is of <paramref name="type"/>, depth first.</summary>
        public static IList<DependencyObject> GetAllDescendants(DependencyObject obj, Type type)
        {
            var found = new List<DependencyObject>();
            Collect(obj, type, found);
            return found;
        }

        private static void Collect(DependencyObject parent, Type type, List<DependencyObject> found)
        {
            if (parent == null || !(parent is Visual || parent is System.Windows.Media.Media3D.Visual3D)) return;
            int count = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < count; i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                if (type == null || type.IsInstanceOfType(child))
                    found.Add(child);
                Collect(child, type, found);
            }
        }
    }
}
