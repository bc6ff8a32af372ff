/*
 * Creates IStopwatch instances for measuring elapsed time.
 */
namespace Core.Tools.Time;

public interface IStopwatchFactory
{
    IStopwatch Create();
}
