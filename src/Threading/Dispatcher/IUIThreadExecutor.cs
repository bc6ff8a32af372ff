namespace Core.Tools.Threading.Dispatcher;

/// <summary>
/// The platform's UI-thread loop; the app hands it in.
/// </summary>
public interface IUIThreadExecutor : IThreadExecutor
{
}
