/*
 * Logs that an action has started, then returns a disposable; disposing it stops the stopwatch and
 * logs the same title with the elapsed time.
 */
using System;
using System.Diagnostics;
using Core.Container;
using Core.Tools.Application.Instrumentation.Log;
using Core.Tools.Disposables;
using Core.Tools.Extensions;

namespace Core.Tools.Application.Instrumentation
{
    [Export(typeof(IStopwatchMeasurementsService), InstanceKind.Singleton)]
    public class StopwatchMeasurementsService : IStopwatchMeasurementsService
    {
        public IDisposable Measure(ILogger logger, string title, params object[] parameters)
        {
            // The title is formatted twice, once for each log line, and a placeholder without a
            // matching parameter makes string.Format throw.
            logger.Info("Action '{0}' started", string.Format(title, parameters));
            
            var stopwatch = new Stopwatch();
            
            stopwatch.Start();

            return new RelayDisposable(() =>
            {
                stopwatch.Stop();
                
                logger.Info("Action '{0}' finished in {1}", string.Format(title, parameters), stopwatch.Elapsed.ToLogsDisplayString());
            });
        }
    }
}
