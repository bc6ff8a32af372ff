/*
 * Exception that LoggerFailHelper throws for developer errors when test tools are on; its three
 * constructors pass straight through to Exception.
 */
namespace Core.Tools.Application.Instrumentation.Log;

public class TestToolsInternalException : Exception
{
    public TestToolsInternalException()
    {
    }

    public TestToolsInternalException(string message)
        : base(message)
    {
    }

    public TestToolsInternalException(string message, Exception innerException)
        : base(message, innerException)
    {
    }
}
