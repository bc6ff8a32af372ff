// ReSharper disable UnusedType.Global

namespace Core.Tools.Threading.SafeFields.ChangesTracking;

/// <summary>
/// Combines several change sources into one; the first overload also takes an onAnyChanged
/// callback.
/// </summary>
public interface IWhenAnyChangedEventSourceFactory
{
    IWhenAnyChangedEventSource Create(Action onAnyChanged, params IChangedEventSource[] changedEventSources);
    IWhenAnyChangedEventSource Create(params IChangedEventSource[] changedEventSources);
}
