/*
 * Singleton IErrorReporter that forwards each call unchanged to a static logger named
 * "ErrorReporter". Error passes no crash flag, so it always logs a non-crash error.
 */
using Core.Container;

namespace Core.Tools.Application.Instrumentation.Log;

[Export(InstanceKind.Singleton, typeof(IErrorReporter))]
public class ErrorReporter : IErrorReporter
{
    public void Info(string message)
    {
        _logger.Info(message);
    }

    
    public void Error(string errorMessage)
    {
        _logger.Error(errorMessage);
    }

    public void Info(Exception exception, string? errorMessage = null)
    {
        _logger.Info(exception, errorMessage);
    }

    static readonly ILogger _logger = LoggerFactory.GetClassLogger("ErrorReporter");
}
