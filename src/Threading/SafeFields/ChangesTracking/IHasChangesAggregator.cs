namespace Core.Tools.Threading.SafeFields.ChangesTracking;

/// <summary>
/// Combines several providers into one. Dispose unsubscribes from them.
/// </summary>
public interface IHasChangesAggregator : IHasChangesProvider, IDisposable
{
}
