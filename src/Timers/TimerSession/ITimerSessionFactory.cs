using Core.Tools.Threading.Dispatcher;

namespace Core.Tools.Timers.TimerSession;

/// <summary>
/// Creates a timer session bound to the given thread dispatcher.
/// </summary>
public interface ITimerSessionFactory
{
    ITimerSession Create(IThreadDispatcher threadDispatcher);
}
