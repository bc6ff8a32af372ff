/*
 * Keeps items in two first-in, first-out queues chosen by dispatcher priority. Middle items are
 * always handed out before any Low items, and Dequeue reports the priority the returned item came
 * from.
 */
using System;
using System.Collections.Generic;
using Core.Tools.Threading.Dispatcher;

namespace Core.Tools.Threading.Priorities;

public class PriorityQueue<T>
{
    private readonly Queue<T> _lowPriorityQueue = new();
    private readonly Queue<T> _middlePriorityQueue = new();

    public int Count => _middlePriorityQueue.Count + _lowPriorityQueue.Count;

    public void Enqueue(T item, DispatcherPriority dispatcherPriority)
    {
        GetQueueByPriority(dispatcherPriority).Enqueue(item);
    }

    /// <summary>
    /// When both queues are empty, the call reaches the Low queue's Dequeue, which throws
    /// InvalidOperationException. Callers check Count first.
    /// </summary>
    public T Dequeue(out DispatcherPriority priority)
    {
        if (_middlePriorityQueue.Count > 0)
        {
            priority = DispatcherPriority.Middle;
            return _middlePriorityQueue.Dequeue();
        }

        priority = DispatcherPriority.Low;
        return _lowPriorityQueue.Dequeue();
    }

    private Queue<T> GetQueueByPriority(DispatcherPriority dispatcherPriority)
    {
        // Only Low and Middle are mapped, so Enqueue with any other priority throws
        // NotSupportedException.
        return dispatcherPriority switch
        {
            DispatcherPriority.Low => _lowPriorityQueue,
            DispatcherPriority.Middle => _middlePriorityQueue,
            _ => throw new NotSupportedException($"{dispatcherPriority} is not supported")
        };
    }
}
