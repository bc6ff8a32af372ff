/*
 * Logger that forwards every call to an underlying logger chosen by SwitchTo, so a stable logger
 * object can be handed out before the real backend is chosen. Until SwitchTo runs the target is
 * null, and any forwarded call throws NullReferenceException. DevError does not forward directly:
 * it applies the test-tools check itself and then logs through Error.
 */
namespace Core.Tools.Application.Instrumentation.Log;

public class RelayLogger : ILogger
{
    public RelayLogger(string name)
    {
        Name = name;
    }

    public string Name { get; }
    
    /// <summary>
    /// Volatile so that a switch made on one thread is seen by calls on other threads without
    /// locking.
    /// </summary>
    volatile ILogger _realLogger;

    public void Debug(string message, params object[] args)
    {
        _realLogger.Debug(message, args);
    }

    public void Trace(string message, params object[] args)
    {
        _realLogger.Trace(message, args);
    }

    public void Info(string message, params object[] args)
    {
        _realLogger.Info(message, args);
    }

    public void Info(Exception exception, string? message = null, params object[] args)
    {
        _realLogger.Info(exception, message, args);
    }

    public void Warn(string format, params object[] args)
    {
        _realLogger.Warn(format, args);
    }

    public void Warn(Exception exception, string? format = null, params object[] args)
    {
        _realLogger.Warn(exception, format, args);
    }

    public void Error(string shortErrorDescriptionWithoutDynamicInfo, bool isCrash = false)
    {
        _realLogger.Error(shortErrorDescriptionWithoutDynamicInfo, isCrash);
    }

    public void Error(Exception exception, string? shortErrorDescriptionWithoutDynamicInfo = null, bool isCrash = false)
    {
        _realLogger.Error(exception, shortErrorDescriptionWithoutDynamicInfo, isCrash);
    }

    public void DevError(string shortErrorDescriptionWithoutDynamicInfo)
    {
        LoggerFailHelper.ThrowIfTestToolsEnabled(null, shortErrorDescriptionWithoutDynamicInfo);
        Error(shortErrorDescriptionWithoutDynamicInfo, false);
    }

    public void Flush()
    {
        _realLogger.Flush();
    }

    public void SwitchTo(ILoggerCreationStrategy loggerCreationStrategy)
    {
        // Builds a fresh logger with this relay's name from the given strategy; calling it again
        // replaces the previous target.
        _realLogger = loggerCreationStrategy.GetLoggerWithName(Name);
    }
}
