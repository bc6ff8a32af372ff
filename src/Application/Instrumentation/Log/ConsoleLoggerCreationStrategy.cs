/*
 * Creation strategy that gives each requested name a new ConsoleLogger.
 */
namespace Core.Tools.Application.Instrumentation.Log;

public class ConsoleLoggerCreationStrategy : ILoggerCreationStrategy
{
	public ILogger GetLoggerWithName(string name)
	{
		return new ConsoleLogger(name);
	}
}
