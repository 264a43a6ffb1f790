/*
 * List and collection helpers: conditional add, moving an element one step or to either end, index
 * lookup that wraps around, an endless generated sequence, removal by predicate, and in-place
 * sorting by a key. Each works in place on the list it is given, except Iterate, which only
 * produces values.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using System.Runtime.CompilerServices;

namespace Galdaria.Common.Portable.Extensions
{
    public static class IListExtensions
    {
        public static void AddIfNotNull<T>(this IList<T> list, T el)
        {
            if (el != null)
                list.Add(el);
        }

        /// <summary>
        /// Down moves the element toward index 0, Up toward the end, Back to index 0 and Front to
        /// the end. Example: [a,b,c] with Move(b, Down) gives [b,a,c]. Elements that are absent or
        /// null, or already at the edge, leave the list unchanged.
        /// </summary>
        public static void Move<T>(this IList<T> list, T el, MoveDirection direction)
        {
            int index = list.IndexOf(el);
            if (index < 0)
                return;

            if (el == null)
                return;

            if (direction == MoveDirection.Down)
            {
                if (index == 0)
                    return;

                T temp = list[index - 1];
                list[index - 1] = list[index];
                list[index] = temp;
            }
            else if (direction == MoveDirection.Up)
            {
                if (index + 1 >= list.Count)
                    return;

                T temp = list[index + 1];
                list[index + 1] = list[index];
                list[index] = temp;
            }
            else if (direction == MoveDirection.Back)
            {
                list.Remove(el);
                list.Insert(0, el);
            }
            else if (direction == MoveDirection.Front)
            {
                list.Remove(el);
                list.Add(el);
            }
        }

        /// <summary>
        /// Example with Count 3: index 7 becomes 4, then 1; index -1 becomes 2. The loops step once
        /// per Count, so a huge index takes proportionally many steps.
        /// </summary>
        public static T ElementAtWithWrap<T>(this IList<T> list, int index)
        {
            if (list.Count == 0)
                throw new IndexOutOfRangeException();

            while (index >= list.Count)
                index -= list.Count;

            while (index < 0)
                index += list.Count;

            return list[index];
        }

        /// <summary>
        /// The sequence never ends, so callers must bound it, e.g. with Take.
        /// </summary>
        public static IEnumerable<T> Iterate<T>(T value, Func<T, T> next)
        {
            while (true)
            {
                yield return value;
                value = next(value);
            }
        }

        public static int Remove<T>(this ICollection<T> collection, Func<T, bool> predicate)
        {
            // The matches are collected first so the collection is not changed while Where is
            // still enumerating it.
            List<T> toDelete = collection.Where(predicate).ToList();
            toDelete.ForEach(r => collection.Remove(r));

            return toDelete.Count;
        }

        /// <summary>
        /// Bubble sort by key: removing o1 and reinserting it at j swaps it with its right
        /// neighbour. Example keys [3,1,2]: 3 passes 1, then 2, giving [1,2,3]. Only strictly
        /// greater keys swap, so equal keys keep their order.
        /// </summary>
        public static void Sort<TSource, TValue>(this IList<TSource> source, Func<TSource, TValue> selector)
        {
            for (int i = source.Count - 1; i >= 0; i--)
            {
                for (int j = 1; j <= i; j++)
                {
                    TSource o1 = source.ElementAt(j - 1);
                    TSource o2 = source.ElementAt(j); ;

                    var key1 = selector(o1);
                    var key2 = selector(o2);

                    if (Comparer<TValue>.Default.Compare(key1, key2) > 0)
                    {
                        source.Remove(o1);
                        source.Insert(j, o1);
                    }
                }
            }
        }
    }
}
