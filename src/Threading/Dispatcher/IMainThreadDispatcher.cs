namespace Core.Tools.Threading.Dispatcher;

/// <summary>
/// Marshals work to the main thread.
/// </summary>
public interface IMainThreadDispatcher : IThreadDispatcher
{
}
