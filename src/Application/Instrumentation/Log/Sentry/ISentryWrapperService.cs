/*
 * Declares an error-reporting wrapper that captures messages or exceptions tagged with a report
 * Guid, a crash flag and log text, and starts transactions.
 */
namespace Core.Tools.Application.Instrumentation.Log.Sentry;

public interface ISentryWrapperService
{
    void CaptureError(string message, global::System.Guid reportId, bool isCrash, string log);
    void CaptureException(Exception exception, global::System.Guid reportId, bool isCrash, string log);
    ISentrySpanWrapper StartTransaction(string name, string operation);
}

/// <summary>
/// Spans nest through StartChild, forming a tree beneath the span returned by StartTransaction.
/// </summary>
public interface ISentrySpanWrapper
{
    ISentrySpanWrapper StartChild(string operation);
    void Finish();
}
