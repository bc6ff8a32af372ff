/*
 * Supplies a task that callers can await for the initialized status on the main thread.
 */
namespace Core.Tools.Application.InitializeStatus;

public interface IInitializedStatusProvider
{
    Task InitializedMainThreadTask { get; }
}
