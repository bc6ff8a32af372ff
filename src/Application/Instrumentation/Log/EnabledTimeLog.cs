/*
 * Disposable timer: it starts a stopwatch on construction and, on Dispose, logs the name and
 * elapsed whole milliseconds through a shared logger named "TimeLog".
 */
using System.Diagnostics;

namespace Core.Tools.Application.Instrumentation.Log;

public class EnabledTimeLog : IDisposable
{
    static readonly ILogger _logger = LoggerFactory.GetClassLogger("TimeLog");

    readonly string _name;
    readonly Stopwatch _stopwatch;

    public EnabledTimeLog(string name)
    {
        _name = name;
        _stopwatch = new Stopwatch();
        _stopwatch.Start();
    }

    public void Dispose()
    {
        _stopwatch.Stop();
        _logger.Info($"{_name} {(int)_stopwatch.ElapsedMilliseconds}ms");
    }
}
