/*
 * Adds small LINQ-style helpers: running an action on each element, with or without a zero-based
 * running index, and lazily splitting a sequence into arrays of a fixed size.
 */
using System;
using System.Collections.Generic;

namespace SodaGui.Utility
{
    public static class EnumerableExtension
    {
        /// <summary>
        /// 各要素に対して処理を実行します。
        /// </summary>
        public static void ForEachX<T>(this IEnumerable<T> source, Action<T> action)
        {
            foreach (var item in source)
            {
                action(item);
            }
        }

        /// <summary>
        /// 各要素とそのインデックスに対して処理を実行します。
        /// </summary>
        public static void ForEachX<T>(this IEnumerable<T> source, Action<T, int> action)
        {
            int index = 0;
            foreach (var item in source)
            {
                action(item, index++);
            }
        }

        /// <summary>
        /// 要素を指定の個数ずつの配列に分割します(最後の配列は個数が少ないことがあります)。
        /// </summary>
        public static IEnumerable<T[]> Chunk<T>(this IEnumerable<T> source, int size)
        {
            // This runs only when enumeration starts, so a negative size throws then, not at the
            // call. A size of 0 never equals the count and yields one array holding everything.
            var chunk = new List<T>(size);
            foreach (var item in source)
            {
                chunk.Add(item);
                if (chunk.Count == size)
                {
                    // ToArray copies the buffer, so clearing it for reuse leaves the yielded array
                    // intact. For example, 5 items with size 2 give [a,b], [c,d], then [e].
                    yield return chunk.ToArray();
                    chunk.Clear();
                }
            }
            if (chunk.Count > 0)
            {
                yield return chunk.ToArray();
            }
        }
    }
}
