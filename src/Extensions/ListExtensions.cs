/*
 * Small list helpers: an index range check, a last-position test, in-place reversal by swaps, and
 * removal of matching items that returns what was removed.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Core.Tools.Extensions;

public static class ListExtensions
{
    public static bool IsIndexInRange(this IList list, int index)
    {
        return index >= 0 && index < list.Count;
    }

    public static bool IsLast<T>(this IList<T> list, T item)
    {
        // IndexOf finds the first occurrence, so a copy of the last item that also appears earlier
        // gives false. An empty list gives -1 == -1, which is true.
        return list.IndexOf(item) == list.Count - 1;
    }

    public static void ReverseContentWithoutBoxing<T>(this IList<T> list)
    {
        // Swaps from both ends toward the middle; in an odd-length list the middle element stays
        // put.
        for (int i = 0, j = list.Count - 1; i < j; i++, j--)
        {
            (list[i], list[j]) = (list[j], list[i]);
        }
    }

    public static IReadOnlyCollection<T> RemoveMatchingItems<T>(this List<T> list, Func<T, bool> matchFunc)
    {
        var removedItems = new List<T>(list.Count);
        // Walks backward so that RemoveAt does not shift items not yet visited; removedItems
        // therefore holds the matches in reverse order.
        for (var i = list.Count - 1; i >= 0; i--)
        {
            T item = list[i];
            if (!matchFunc(item))
                continue;

            removedItems.Add(item);
            list.RemoveAt(i);
        }

        return removedItems;
    }
}
