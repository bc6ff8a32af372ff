/*
 * An object that signals a change through a parameterless Changed event.
 */
namespace Core.Tools.Threading.SafeFields.ChangesTracking;

public interface IChangedEventSource
{
    event Action Changed;
}
