using System.Diagnostics;
using Core.Tools.Application.Instrumentation.Log.Sentry;

namespace Core.Tools.Application.Instrumentation.Performance;

public partial class PerformanceMeasure : IPerformanceMeasure
{
    /// <summary>
    /// Direct children only. Deeper measures hang off their own parents.
    /// </summary>
    protected readonly List<PerformanceMeasure> Inner;
    readonly IPerformanceMeasurer _measurer;
    readonly Stopwatch _stopwatch;
    readonly ISentrySpanWrapper _sentrySpanWrapper;

    public PerformanceMeasure(IPerformanceMeasure? parent, string name, IPerformanceMeasurer measurer, PerformanceEventLevel level, PerformanceEventKind kind = PerformanceEventKind.Unspecified)
    {
        Level = level;
        LevelWithChildren = level;
        Kind = kind;
        Parent = parent;
        Name = name;

        Inner = new List<PerformanceMeasure>();
        _measurer = measurer;
        _stopwatch = new Stopwatch();
        Monitor = new PerformanceMeasureMonitor(this);
        DisposableAccessor = new PerformanceMeasureDisposableAccessor(this);
        _sentrySpanWrapper = CreateSentrySpan();
        // Insert and Delete return the tree to keep, so results are always reassigned.
        NotDisposedBinary = EmptyBinaryTree<PerformanceMeasure>.Instance;
        NotStoppedBinary = EmptyBinaryTree<PerformanceMeasure>.Instance;
    }

    public IPerformanceMeasure? Parent { get; }
    public string Name { get; }
    public PerformanceEventKind Kind { get; }
    public PerformanceEventLevel Level { get; }
    public PerformanceMeasureDisposableAccessor DisposableAccessor { get; }
    public PerformanceMeasureMonitor Monitor { get; }
    public bool Collapsable { get; set; }
    /// <summary>
    /// Starts at Level. The measurer raises it when a descendant has a higher level.
    /// </summary>
    public PerformanceEventLevel LevelWithChildren { get; set; }
    public double TotalElapsedSeconds { get; private set; }
    /// <summary>
    /// Sum of direct children, fixed at Dispose. Children still running count as 0.
    /// </summary>
    public double TotalChildrenSeconds { get; private set; }

    public BinaryTree<PerformanceMeasure> NotDisposedBinary { get; private set; }
    public BinaryTree<PerformanceMeasure> NotStoppedBinary { get; private set; }

    /// <summary>
    /// A child enters both pending sets and Inner.
    /// </summary>
    public void AddInnerMeasure(PerformanceMeasure performanceMeasure)
    {
        NotDisposedBinary = NotDisposedBinary.Insert(performanceMeasure);
        NotStoppedBinary = NotStoppedBinary.Insert(performanceMeasure);
        Inner.Add(performanceMeasure);
    }

    public void Start()
    {
        _stopwatch.Start();
    }

    public void StopAndDispose()
    {
        if (_stopwatch.IsRunning)
        {
            Stop();
        }

        Dispose();
    }

    /// <summary>
    /// Stopping twice is a no-op, so the first stop's time and span finish stand.
    /// </summary>
    public void Stop()
    {
        if (!_stopwatch.IsRunning)
        {
            return;
        }

        _stopwatch.Stop();
        // Whole milliseconds: 1234 ms gives 1.234.
        TotalElapsedSeconds = _stopwatch.ElapsedMilliseconds / 1000d;
        NotStoppedBinary = NotStoppedBinary.Delete(this);
        OnElapsedChanged();
        _sentrySpanWrapper.Finish();
    }

    public void Dispose()
    {
        NotDisposedBinary = NotDisposedBinary.Delete(this);
        TotalChildrenSeconds = Inner.Sum(m => m.TotalElapsedSeconds);

        // A root whose NotDisposedBinary is empty ends collection for every thread.
        if (NotDisposedBinary.IsEmpty && IsRoot)
        {
            _measurer.StopToCollectMeasuring();
        }

        // Pops this measure from the calling thread's stack.
        _measurer.RemoveCurrentMeasure(this);
    }

    /// <summary>
    /// Non-root measures get a no-op span.
    /// </summary>
    protected virtual ISentrySpanWrapper CreateSentrySpan()
    {
        return DummySentrySpanWrapper.Instance;
    }
}
