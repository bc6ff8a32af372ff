/*
 * Singleton stopwatch for the time since startup. GetMillisecondsPassedFromStart returns 0 until
 * Start is called, and calling Start again while it runs has no effect.
 */
using System.Diagnostics;

namespace Core.Tools.Application.Instrumentation.Performance;

public class TimeFromStartService
{
    public static readonly TimeFromStartService Instance = new();
 
    readonly Stopwatch _stopwatch = new();

    TimeFromStartService()
    {
    }
    
    public long GetMillisecondsPassedFromStart()
    {
        return _stopwatch.ElapsedMilliseconds;
    }

    public void Start()
    {
        _stopwatch.Start();
    }
}
