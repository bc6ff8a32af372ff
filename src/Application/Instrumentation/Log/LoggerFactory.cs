/*
 * Creates loggers through one process-wide strategy, which defaults to console output and can be
 * replaced by Initialize. Each instance carries a layer root name and a version counter. GetLogger
 * prefixes names as "root#version: name", so IncrementVersion changes the names of loggers created
 * afterwards.
 */
namespace Core.Tools.Application.Instrumentation.Log;

public class LoggerFactory
{
    static ILoggerCreationStrategy _loggerCreationStrategy = new ConsoleLoggerCreationStrategy();

    readonly string _rootName;
    int _version = 0;

    LoggerFactory(string rootName)
    {
        _rootName = rootName;
    }

    // Initialize before all loggers creation
    public static void Initialize(ILoggerCreationStrategy loggerCreationStrategy)
    {
        // Loggers already returned keep the objects they were built as; only later creation calls
        // use the new strategy.
        _loggerCreationStrategy = loggerCreationStrategy;
    }

    public ILogger GetLogger<T>()
    {
        return GetLogger(typeof(T).Name);
    }

    public ILogger GetLogger(string name)
    {
        // Example: root "UI" at version 2 asking for "Shell" produces a logger named "UI#2:
        // Shell".
        return GetClassLogger(_rootName + "#" + _version + ": " + name);
    }

    public ILogger GetRootLogger()
    {
        // The root logger gets the bare root name with no version prefix.
        return _loggerCreationStrategy.GetLoggerWithName(_rootName);
    }

    public static LoggerFactory GetLoggerFactory(string layerName)
    {
        return new LoggerFactory(layerName);
    }

    public static ILogger GetClassLogger(string name)
    {
        return _loggerCreationStrategy.GetLoggerWithName(name);
    }

    public void IncrementVersion()
    {
        _version++;
    }
}
