namespace Core.Tools.Threading.Dispatcher;

/// <summary>
/// The platform's main-thread loop; the app hands it in.
/// </summary>
public interface IMainThreadExecutor : IThreadExecutor
{
}
