namespace Core.Tools.Application.Instrumentation.Log;

/// <summary>
/// Narrow reporting surface. Exceptions are logged at Info, not Error.
/// </summary>
public interface IErrorReporter
{
    void Info(string message);
    void Error(string errorMessage);
    void Info(Exception exception, string? errorMessage = null);
}
