/*
 * Adds LINQ-style helpers: one runs an action on each element and returns the same sequence, and
 * one copies the elements into an observable collection.
 */
namespace System.Linq
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Runtime.CompilerServices;

    public static class EnumerableExtensionMethods
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IEnumerable<T> ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            // Only the action is checked here; a null source fails later, in the foreach.
            if (action == null)
            {
                throw new ArgumentNullException("action");
            }
            foreach (T local in source)
            {
                action.Invoke(local);
            }
            // Returns the source itself, so a lazy query will run again when it is used later.
            return source;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ObservableCollection<T> ToObservableCollection<T>(this IEnumerable<T> source)
        {
            return new ObservableCollection<T>(source);
        }
    }
}
