/*
 * Removes matching items from a queue by cycling each item through once and re-enqueueing the
 * rest.
 */
using System;
using System.Collections.Generic;

namespace Core.Tools.Extensions;

public static class QueueExtensions
{
    public static void RemoveMatchingItems<T>(this Queue<T> queue, Func<T, bool> match)
    {
        // Count is captured first so each original item is dequeued exactly once; kept items keep
        // their relative order.
        var count = queue.Count;
        for (int i = 0; i < count; i++)
        {
            var item = queue.Dequeue();
            if (!match(item))
                queue.Enqueue(item);
        }
    }
}
