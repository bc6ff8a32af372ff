/*
 * Top-level measure for one thread. It has no parent, starts at Info level with Root kind, and
 * remembers the thread name and id. Its span is a Sentry transaction started with its name for
 * both arguments, and sealing the override keeps subclasses from changing that.
 */
using Core.Tools.Application.Instrumentation.Log.Sentry;

namespace Core.Tools.Application.Instrumentation.Performance;

public class RootPerformanceMeasure : PerformanceMeasure, IRootPerformanceMeasure
{
    readonly ISentryWrapperService _sentryWrapperService;

    public RootPerformanceMeasure(string name, IPerformanceMeasurer measurer, ISentryWrapperService sentryWrapperService, string threadName, int threadId) : base(null, name, measurer, PerformanceEventLevel.Info, PerformanceEventKind.Root)
    {
        _sentryWrapperService = sentryWrapperService;
        ThreadName = threadName;
        ThreadId = threadId;
    }
    
    public string ThreadName { get; }
    public int ThreadId { get; }

    protected sealed override ISentrySpanWrapper CreateSentrySpan()
    {
        return _sentryWrapperService.StartTransaction(Name, Name);
    }
}
