/*
 * Starts a titled, parameterized measurement tied to a logger, returned as a disposable scope.
 */
namespace Core.Tools.Application.Instrumentation;

public interface IStopwatchMeasurementsService
{
    IDisposable Measure(Log.ILogger logger, string title, params object[] parameters);
}
