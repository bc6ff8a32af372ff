/*
 * Holds shared, preallocated event-argument instances for Count, indexer and reset collection
 * notifications, so each notification can reuse one object instead of allocating a new one.
 */
using System.Collections.Specialized;
using System.ComponentModel;

namespace Core.Tools.Collections;

public static class EventArgsCache
{
    internal static readonly PropertyChangedEventArgs CountPropertyChanged = new("Count");
    internal static readonly PropertyChangedEventArgs IndexerPropertyChanged = new("Item[]");

    internal static readonly NotifyCollectionChangedEventArgs ResetCollectionChanged =
        new(NotifyCollectionChangedAction.Reset);
}
