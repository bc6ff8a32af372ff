/*
 * Merges several change sources into one Changed event. The instance subscribes to each input's
 * Changed; when any input fires, it runs an optional callback and then raises its own event.
 * Dispose detaches from every input.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Core.Container;
using Core.Tools.Extensions;

namespace Core.Tools.Threading.SafeFields.ChangesTracking;

[Export(InstanceKind.SingleInstance, typeof(IWhenAnyChangedEventSourceFactory))]
public class WhenAnyChangedEventSourceFactory : IWhenAnyChangedEventSourceFactory
{
    public IWhenAnyChangedEventSource Create(params IChangedEventSource[] changedEventSources)
    {
        return new WhenAnyChangedEventSource(changedEventSources);
    }

    public IWhenAnyChangedEventSource Create(Action onAnyChanged, params IChangedEventSource[] changedEventSources)
    {
        return new WhenAnyChangedEventSource(changedEventSources, onAnyChanged);
    }
}

public class WhenAnyChangedEventSource : IWhenAnyChangedEventSource
{
    private readonly IEnumerable<IChangedEventSource> _eventSources;
    private readonly Action? _onAnyChanged;

    public WhenAnyChangedEventSource(
        IEnumerable<IChangedEventSource> eventSources,
        Action? onAnyChanged = null)
    {
        // Copying into an array fixes the set of sources, so Dispose unsubscribes exactly those
        // that were subscribed. A null sequence or a null element throws before any subscription
        // is made.
        _eventSources = (eventSources?.ToArray()) ?? throw new ArgumentNullException(nameof(eventSources));

        if (_eventSources.Any(es => es is null))
        {
            throw new ArgumentException("One of the passed event sources is null", nameof(eventSources));
        }

        foreach (var eventSource in _eventSources)
        {
            eventSource.Changed += RaiseChanged;
        }

        _onAnyChanged = onAnyChanged;
    }

    public event Action? Changed;

    private void RaiseChanged()
    {
        // The optional callback always runs before subscribers of Changed, once for each input
        // event.
        _onAnyChanged?.Invoke();
        Changed.Raise();
    }

    public void Dispose()
    {
        foreach (var eventSource in _eventSources)
        {
            eventSource.Changed -= RaiseChanged;
        }
    }
}
