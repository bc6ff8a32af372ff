/*
 * Bulk add and remove helpers for ICollection, plus a short log summary. The range methods change
 * the collection in place and return it for chaining.
 */
using System.Collections.Generic;

namespace Core.Tools.Extensions
{
    public static class CollectionExtensions
    {
        public static ICollection<T> AddRange<T>(this ICollection<T> collection, IEnumerable<T> items)
        {
            foreach (var item in items)
            {
                collection.Add(item);
            }

            return collection;
        }

        public static ICollection<T> AddRange<T>(this ICollection<T> collection, params T[] items)
        {
            foreach (var item in items)
            {
                collection.Add(item);
            }

            return collection;
        }

        public static ICollection<T> RemoveRange<T>(this ICollection<T> collection, IEnumerable<T> items)
        {
            foreach (var item in items)
            {
                // Removes one matching occurrence per item; absent items are skipped.
                collection.Remove(item);
            }

            return collection;
        }

        public static string FormatForLog<T>(this ICollection<T>? collection)
        {
            if (collection == null)
            {
                // Logs only the count, so three items give "[3 items]".
                return "null";
            }

            return $"[{collection.Count} items]";
        }

        public static void AddRange<T>(this ICollection<T> target, IList<T> source, int fromIndex)
        {
            // Copies from fromIndex to the end; a fromIndex at or past source.Count adds nothing.
            for (int i = fromIndex; i < source.Count; i++)
            {
                target.Add(source[i]);
            }
        }
    }
}
