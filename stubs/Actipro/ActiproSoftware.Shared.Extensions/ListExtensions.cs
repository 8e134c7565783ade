// Stand-in for ActiproSoftware's list extensions (ActiproSoftware.Windows.Extensions.ListExtensions), which
// can't be had here. WPF-free, so that the WinForms side may load it under Mono.
using System;
using System.Collections.Generic;

namespace ActiproSoftware.Windows.Extensions
{
    public static class ListExtensions
    {
        /// <summary>Adds the items to the end of the list, in their order.</summary>
        public static void AddRange<T>(this IList<T> list, IEnumerable<T> items)
        {
            if (list == null) throw new ArgumentNullException(nameof(list));
            if (items == null) throw new ArgumentNullException(nameof(items));
            foreach (T item in new List<T>(items))
                list.Add(item);
        }

        /// <summary>Removes every item that matches and gives how many were removed.</summary>
        public static int RemoveAll<T>(this IList<T> list, Predicate<T> match)
        {
            if (list == null) throw new ArgumentNullException(nameof(list));
            if (match == null) throw new ArgumentNullException(nameof(match));
            int removed = 0;
            for (int i = list.Count - 1; i >= 0; i--)
            {
                if (match(list[i]))
                {
                    list.RemoveAt(i);
                    removed++;
                }
            }
            return removed;
        }
    }
}
