// Plain stand-in for the error-tracking service: captures are ignored and spans do nothing.
using Core.Tools.Application.Instrumentation.Log.Sentry;

namespace AppStubs;

public sealed class SentryWrapperService : ISentryWrapperService, ISentrySpanWrapper
{
    public void CaptureError(string message, Guid reportId, bool isCrash, string log)
    {
    }

    public void CaptureException(Exception exception, Guid reportId, bool isCrash, string log)
    {
    }

    public ISentrySpanWrapper StartTransaction(string name, string operation) => this;

    public ISentrySpanWrapper StartChild(string operation) => this;

    public void Finish()
    {
    }
}
