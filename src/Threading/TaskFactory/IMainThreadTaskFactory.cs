namespace Core.Tools.Threading.TaskFactory;

/// <summary>
/// A task factory whose tasks run on the main thread.
/// </summary>
public interface IMainThreadTaskFactory
{
}
