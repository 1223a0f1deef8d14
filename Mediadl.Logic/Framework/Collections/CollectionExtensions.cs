/*
 * Small collection helpers. AddRange and ForEach enumerate the source at once, SelectArray turns
 * the projection into a new array, and AsArray wraps one item in a one-element array. A null
 * source or collection throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Mediadl.Framework.Collections
{
    public static class CollectionExtensions
    {
        public static void AddRange<T>(this ICollection<T> collection, IEnumerable<T> items)
        {
            foreach (var item in items)
                collection.Add(item);
        }

        public static T[] AsArray<T>(this T item) => new[] { item };

        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            foreach (var item in source)
                action(item);
        }

        public static TResult[] SelectArray<TSource, TResult>(this IEnumerable<TSource> source, Func<TSource, TResult> selector) =>
            source.Select(selector).ToArray();
    }
}
