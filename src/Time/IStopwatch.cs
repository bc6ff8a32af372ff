/*
 * Measures elapsed time, with start, restart and stop operations and a started flag.
 */
namespace Core.Tools.Time;

public interface IStopwatch
{
    TimeSpan Elapsed { get; }
    bool IsStarted { get; }
    
    void Start();
    void Restart();
    void Stop();
}
