namespace Core.Tools.Threading.Dispatcher;

/// <summary>
/// Marshals work to the UI thread.
/// </summary>
public interface IUIThreadDispatcher : IThreadDispatcher
{
}
