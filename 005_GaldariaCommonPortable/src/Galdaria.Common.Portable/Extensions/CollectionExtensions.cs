/*
 * Small helpers for collections, lists, dictionaries and arrays: running an action per item,
 * adding many items, index checks that give null instead of throwing, a get-or-create lookup and
 * element-by-element array comparison.
 */
using System;
using System.Collections.Generic;

namespace Galdaria.Common.Portable.Extensions
{
    public static class CollectionExtensions
    {
        public static void ForEach<T>(this IEnumerable<T> items, Action<T> action)
        {
            foreach (var item in items)
                action(item);
        }

        public static void AddRange<T>(this ICollection<T> collection, IEnumerable<T> items)
        {
            foreach (var item in items)
                collection.Add(item);
        }

        public static bool IsValidIndex<T>(this IList<T> list, int index)
        {
            // A null list counts as having no valid index, so GetElementAtOrNull also returns null
            // for a null list.
            return list != null && index >= 0 && index < list.Count;
        }

        public static T GetElementAtOrNull<T>(this IList<T> list, int index) where T : class
        {
            return list.IsValidIndex(index) ? list[index] : null;
        }

        /// <summary>The value under the key; if there is none, creates it, stores it and returns it.</summary>
        public static TValue GetOrSet<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, Func<TValue> create)
        {
            // create runs only on a miss, and its result is stored even when it is null.
            if (!dictionary.TryGetValue(key, out var value))
            {
                value = create();
                dictionary[key] = value;
            }
            return value;
        }

        public static bool ArraysEqual<T>(this T[] a, T[] b)
        {
            // The same array, or two nulls, are equal; a single null, or a different length, makes
            // them unequal.
            if (ReferenceEquals(a, b))
                return true;
            if (a == null || b == null || a.Length != b.Length)
                return false;
            var comparer = EqualityComparer<T>.Default;
            for (var i = 0; i < a.Length; i++)
                if (!comparer.Equals(a[i], b[i]))
                    return false;
            return true;
        }
    }
}
