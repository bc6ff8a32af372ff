/*
 * Runs named actions on an executor whose thread id is exposed as a nullable int.
 */
namespace Core.Tools.Threading.Dispatcher;

public interface IThreadExecutor
{
    int? ThreadId { get; }
    void Execute(Action action, string actionName);
}
