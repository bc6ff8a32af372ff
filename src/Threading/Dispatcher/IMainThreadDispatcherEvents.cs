/*
 * Adds no members to IThreadDispatcherEvents; it types the main-thread events separately.
 */
namespace Core.Tools.Threading.Dispatcher;

public interface IMainThreadDispatcherEvents : IThreadDispatcherEvents
{
}
