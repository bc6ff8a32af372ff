namespace Core.Tools.Threading.SafeFields.ChangesTracking;

/// <summary>
/// Raises Changed when any of its sources does. Dispose unsubscribes from them.
/// </summary>
public interface IWhenAnyChangedEventSource : IChangedEventSource, IDisposable
{
}
