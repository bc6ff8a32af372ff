/*
 * Adds no members to IThreadDispatcherEvents; it types the UI-thread events separately.
 */
namespace Core.Tools.Threading.Dispatcher;

public interface IUIThreadDispatcherEvents : IThreadDispatcherEvents
{
}
