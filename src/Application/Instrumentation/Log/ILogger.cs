/*
 * Logging contract: the message overloads take composite-format args, the exception overloads add
 * optional text, and Error can flag a crash.
 */
namespace Core.Tools.Application.Instrumentation.Log;

public interface ILogger
{
    string Name { get; }

    void Debug(string message, params object[] args);

    void Trace(string message, params object[] args);

    void Info(string message, params object[] args);

    void Info(Exception exception, string? message = null, params object[] args);

    void Warn(string format, params object[] args);

    void Warn(Exception exception, string? format = null, params object[] args);

    void Error(string shortErrorDescriptionWithoutDynamicInfo, bool isCrash = false);

    void Error(Exception exception, string? shortErrorDescriptionWithoutDynamicInfo = null, bool isCrash = false);

    /// <summary>
    /// Meant for developer mistakes; the console and relay loggers throw here when test tools are
    /// enabled and log otherwise.
    /// </summary>
    void DevError(string shortErrorDescriptionWithoutDynamicInfo);

    void Flush();
}
