/*
 * Pluggable factory that builds a logger for a given name; LoggerFactory delegates all logger
 * creation to it.
 */
namespace Core.Tools.Application.Instrumentation.Log;

public interface ILoggerCreationStrategy
{
    ILogger GetLoggerWithName(string name);
}
