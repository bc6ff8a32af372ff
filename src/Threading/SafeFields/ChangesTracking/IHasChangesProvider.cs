/*
 * Exposes a HasChanges flag and an event raised when that flag changes.
 */
namespace Core.Tools.Threading.SafeFields.ChangesTracking;

public interface IHasChangesProvider
{
    bool HasChanges { get; }
    event Action HasChangesChanged;
}
