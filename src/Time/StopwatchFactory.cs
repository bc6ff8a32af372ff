/*
 * Create gives a new IStopwatch on each call, each over its own Stopwatch, so callers never share
 * timing state. Elapsed adds up over Stop and Start pairs, and only Restart sets it back to zero,
 * leaving it running.
 */
using System.Diagnostics;
using Core.Container;

namespace Core.Tools.Time;

[Export(InstanceKind.Singleton, typeof(IStopwatchFactory))]
public class StopwatchFactory : IStopwatchFactory
{
    public IStopwatch Create()
    {
        return new StopwatchWrapper();
    }
}

/// <summary>
/// Wraps System.Diagnostics.Stopwatch; created stopped.
/// </summary>
public class StopwatchWrapper : IStopwatch
{
    private readonly Stopwatch _stopwatch = new();

    public TimeSpan Elapsed => _stopwatch.Elapsed;
    public bool IsStarted => _stopwatch.IsRunning;

    public void Start()
    {
        _stopwatch.Start();
    }

    public void Restart()
    {
        _stopwatch.Restart();
    }

    public void Stop()
    {
        _stopwatch.Stop();
    }
}
