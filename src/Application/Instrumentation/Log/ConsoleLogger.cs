/*
 * Logger that writes each entry as one console line made of a timestamp, a fixed marker, the
 * severity, the logger name and the message. Messages with arguments go through string.Format, and
 * the raw text is kept if the format is invalid. Exception entries add the exception message and
 * stack trace as separate lines. Trace and Flush do nothing. The protected WriteLine(severity,
 * message) is the single output point, so a subclass can redirect all output by overriding it.
 */
namespace Core.Tools.Application.Instrumentation.Log;

public class ConsoleLogger : ILogger
{
    public ConsoleLogger(string name)
    {
        Name = name;
    }

    public string Name { get; }

    const string DebugSeverity = "Debug";
    const string WarnSeverity = "Warn";
    const string InfoSeverity = "Info";
    const string ErrorSeverity = "Error";

    public void Debug(string message, params object[] args)
    {
        WriteLine(DebugSeverity, message, args);
    }

    public void Trace(string message, params object[] args)
    {
        // SKIP
    }

    public void Info(string message, params object[] args)
    {
        WriteLine(InfoSeverity, message, args);
    }

    public void Info(Exception exception, string? message = null, params object[] args)
    {
        WriteLineException(InfoSeverity, exception, message, args);
    }

    public void Warn(string format, params object[] args)
    {
        WriteLine(WarnSeverity, format, args);
    }

    public void Warn(Exception exception, string? format = null, params object[] args)
    {
        WriteLineException(WarnSeverity, exception, format, args);
    }

    /// <summary>
    /// A crash is marked by an extra "CRASH" line written before the description.
    /// </summary>
    public void Error(string shortErrorDescriptionWithoutDynamicInfo, bool isCrash = false)
    {
        if (isCrash)
        {
            WriteLine(ErrorSeverity, "CRASH");
        }
        WriteLine(ErrorSeverity, shortErrorDescriptionWithoutDynamicInfo);
    }

    public void Error(Exception exception, string? message = null, bool isCrash = false)
    {
        if (isCrash)
        {
            WriteLine(ErrorSeverity, "CRASH");
        }

        WriteLineException(ErrorSeverity, exception, message);
    }

    /// <summary>
    /// When LoggerFailHelper is enabled this throws a TestToolsInternalException instead of
    /// logging; otherwise it logs a plain non-crash error.
    /// </summary>
    public void DevError(string shortErrorDescriptionWithoutDynamicInfo)
    {
        LoggerFailHelper.ThrowIfTestToolsEnabled(null, shortErrorDescriptionWithoutDynamicInfo);
        Error(shortErrorDescriptionWithoutDynamicInfo, false);
    }

    public void Flush()
    {
        // SKIP
    }

    protected virtual void WriteLine(string severity, string? message = null)
    {
        Console.WriteLine(GetOutputMessage(severity, message));
    }

    protected string GetOutputMessage(string severity, string? message = null)
    {
        // Local time with millisecond precision, formatted with invariant culture so the layout
        // does not depend on the user's locale.
        var now = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff", global::System.Globalization.CultureInfo.InvariantCulture);
        return $"{now}|DummyLogger|{severity}|{Name}|{message}";
    }

    /// <summary>
    /// Formatting is skipped when there are no args, so a message with literal braces prints
    /// unchanged. A FormatException leaves the unformatted text.
    /// </summary>
    void WriteLine(string severity, string message, object[] args)
    {
        try
        {
            if (message != null && args.Length != 0)
            {
                message = string.Format(message, args);
            }
        }
        catch (FormatException)
        {
        }

        WriteLine(severity, message);
    }
    /// <summary>
    /// Unlike the message-only helper, this formats even with zero args. A message with stray
    /// braces therefore falls back to the raw text through the caught FormatException.
    /// </summary>
    void WriteLineException(string severity, Exception exception, string? message, params object[] args)
    {
        if (message != null)
        {
            try
            {
                message = string.Format(message, args);
            }
            catch (FormatException)
            {
            }
            WriteLine(severity, message);
        }

        // A null StackTrace still writes a line, with an empty message part.
        WriteLine(severity, exception.Message);
        WriteLine(severity, exception.StackTrace);
    }
}
