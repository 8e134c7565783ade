/*
 * Adds two extension methods for any sequence: an eager ForEach that runs an action on each
 * element and then returns the same sequence for chaining, and a conversion that copies a sequence
 * into an ObservableCollection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;

namespace System.Linq
{
    public static class EnumerableExtensionMethods
    {
        /// <summary>
        /// Runs at once rather than deferred; enumerating the returned source again does not re-run
        /// the action.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IEnumerable<T> ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            // Only action is checked; a null source fails at GetEnumerator with
            // NullReferenceException.
            if (action == null)
            {
                throw new ArgumentNullException("action");
            }
            IEnumerator<T> enumerator = source.GetEnumerator();
            try
            {
                T current;
                while (enumerator.MoveNext())
                {
                    current = enumerator.Current;
                    action(current);
                }
            }
            finally
            {
                // Disposes the enumerator even when action throws, and the exception still
                // propagates afterwards.
                if (enumerator != null)
                {
                    enumerator.Dispose();
                }
            }
            return source;
        }

        /// <summary>
        /// Copies the elements at call time, so later changes to source do not appear in the
        /// collection.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ObservableCollection<T> ToObservableCollection<T>(this IEnumerable<T> source)
        {
            return new ObservableCollection<T>(source);
        }
    }
}
