/*
 * Builds a per-thread tree of timing measures. Each thread keeps its own stack of open measures,
 * and the first measure on a thread creates a root measure named after that thread; the root is
 * also recorded in a shared, locked list for reporting. A new measure becomes a child of the
 * innermost open measure on its thread and is pushed onto that stack, and a child with a higher
 * level raises the levels of its ancestors. A state field gates collection: before Start measures
 * are timed but not attached to parents, and after StopToCollectMeasuring requests get a dummy
 * measure.
 */
using System.Diagnostics;
using Core.Tools.Application.Instrumentation.Log;
using Core.Tools.Application.Instrumentation.Log.Sentry;

namespace Core.Tools.Application.Instrumentation.Performance;

public class PerformanceMeasurer : IPerformanceMeasurer
{
    readonly ISentryWrapperService _sentryWrapperService;
    /// <summary>
    /// Per-thread stack of open measures, innermost last. Each thread lazily gets its own list, so
    /// the lists need no lock.
    /// </summary>
    readonly ThreadLocal<List<IPerformanceMeasure>> _currentThreadMeasures = new(() => new List<IPerformanceMeasure>());
    /// <summary>
    /// Every thread's root measure, shared across threads and guarded by _rootMeasuresLock.
    /// </summary>
    readonly List<IPerformanceMeasure> _rootMeasures = new();
    readonly object _rootMeasuresLock = new();

    /// <summary>
    /// Milestone measures created by Start and stopped by StopActivated and StopWindowShown.
    /// </summary>
    IPerformanceMeasure? _activatedMeasure;
    IPerformanceMeasure? _windowShownMeasure;
    /// <summary>
    /// Defaults to Created; Start sets Active and StopToCollectMeasuring sets Stopped.
    /// </summary>
    State _state;

    public PerformanceMeasurer(ISentryWrapperService sentryWrapperService)
    {
        _sentryWrapperService = sentryWrapperService;
    }

    /// <summary>
    /// Zero until Start has created the activation measure.
    /// </summary>
    public double TotalMeasuredTimeInSeconds => _activatedMeasure?.TotalElapsedSeconds ?? 0d;

    public IReadOnlyList<IPerformanceMeasure> GetRootMeasures()
    {
        lock (_rootMeasuresLock)
        {
            // Returns a snapshot copy, so callers can iterate it while other threads add roots.
            return _rootMeasures.ToArray();
        }
    }

    public void Start()
    {
        // State is set first so that both milestones are attached to their parents.
        _state = State.Active;
        _activatedMeasure = MeasureInternal("Application activated", PerformanceEventLevel.Important, PerformanceEventKind.Root);
        // Opened on the same thread right after the first milestone, so it is nested inside the
        // activation measure, which is on top of the stack.
        _windowShownMeasure = MeasureInternal("Window is shown", PerformanceEventLevel.Important, PerformanceEventKind.Root);
    }

    public IDisposable Measure(string name, PerformanceEventLevel level = PerformanceEventLevel.Info, PerformanceEventKind kind = PerformanceEventKind.Unspecified)
    {
        // Unlike the delegate overloads, the scope here lasts until the caller disposes the
        // result.
        return MeasureInternal(name, level, kind).DisposableAccessor;
    }

    [DebuggerStepThrough]
    public void Measure(Action action, string? name = null, PerformanceEventLevel level = PerformanceEventLevel.Info, PerformanceEventKind kind = PerformanceEventKind.Unspecified)
    {
        // Without an explicit name, the delegate's target type and method name are used.
        using (MeasureInternal(name ?? GetNameFromDelegate(action), level, kind).DisposableAccessor)
        {
            action();
        }
    }

    public void Measure<T>(Action<T> action, T parameter, string? name = null, PerformanceEventLevel level = PerformanceEventLevel.Info, PerformanceEventKind kind = PerformanceEventKind.Unspecified)
    {
        using (MeasureInternal(name ?? GetNameFromDelegate(action), level, kind).DisposableAccessor)
        {
            action(parameter);
        }
    }

    public T Measure<T>(Func<T> func, string? name = null, PerformanceEventLevel level = PerformanceEventLevel.Info, PerformanceEventKind kind = PerformanceEventKind.Unspecified)
    {
        using (MeasureInternal(name ?? GetNameFromDelegate(func), level, kind).DisposableAccessor)
        {
            // The using block exits after the return value has been computed, so the value's
            // computation is included in the measure.
            return func();
        }
    }

    public void StopWindowShown()
    {
        _windowShownMeasure?.Stop();
    }

    public void StopActivated()
    {
        _activatedMeasure?.Stop();
    }

    public void StopToCollectMeasuring()
    {
        // The state is set before the roots are stopped, so requests that arrive meanwhile already
        // get the dummy measure.
        _state = State.Stopped;
        lock (_rootMeasuresLock)
        {
            foreach (var rootMeasure in _rootMeasures)
            {
                rootMeasure.Stop();
            }
        }
    }

    public void RemoveCurrentMeasure(IPerformanceMeasure measure)
    {
        // Acts only on the calling thread's stack; a measure opened on another thread is not found
        // and nothing changes.
        _currentThreadMeasures.Value!.Remove(measure);
    }

    public bool StopCurrentWithName(string name)
    {
        var currentThreadMeasures = _currentThreadMeasures.Value!;
        if (currentThreadMeasures.Count == 0)
        {
            return false;
        }

        // Searches from the innermost end, so with two open measures named "Load" the inner one is
        // stopped.
        var measure = currentThreadMeasures.LastOrDefault(performanceMeasure => performanceMeasure.Name == name);
        if (measure == null)
        {
            return false;
        }

        measure.Stop();
        return true;
    }

    static string GetNameFromDelegate(Delegate @delegate)
    {
        // Instance delegates are named "TargetType.Method"; static ones, with a null Target, use
        // the method name alone.
        if (@delegate.Target != null)
        {
            return @delegate.Target.GetType().Name + "." + @delegate.Method.Name;
        }

        return @delegate.Method.Name;
    }

    IPerformanceMeasure MeasureInternal(string name, PerformanceEventLevel performanceEventLevel, PerformanceEventKind kind)
    {
        if (_state == State.Stopped)
        {
            // After stopping, a shared dummy measure is returned so callers' using blocks still
            // run without recording anything.
            return DummyPerformanceMeasure.Instance;
        }

        var currentThreadMeasures = _currentThreadMeasures.Value!;
        // Guarantees a parent, creating this thread's root on first use.
        var parent = EnsureHasParentMeasure(currentThreadMeasures);
        var measure = new PerformanceMeasure(parent, name, this, performanceEventLevel, kind);

        // Before Start the measure is timed and pushed, so later measures stack on top of it. It
        // is not added to its parent's children, however, and its level is not propagated.
        if (_state == State.Created)
        {
            currentThreadMeasures.Add(measure);
            measure.Start();
            return measure;
        }

        parent.AddInnerMeasure(measure);
        // The upgrade runs before the new measure is pushed, so the walk covers only its
        // ancestors.
        if (parent.LevelWithChildren < performanceEventLevel)
        {
            UpgradeParentsLevel(currentThreadMeasures, performanceEventLevel);
        }

        currentThreadMeasures.Add(measure);
        measure.Start();
        return measure;
    }

    IPerformanceMeasure EnsureHasParentMeasure(List<IPerformanceMeasure> currentThreadMeasures)
    {
        if (currentThreadMeasures.Count != 0)
        {
            // The innermost open measure becomes the parent.
            return currentThreadMeasures[^1];
        }

        var threadId = Environment.CurrentManagedThreadId;
        var threadName = GetThreadName();
        // Example: thread 5 named "Worker" gets a root named "Thread: 5 (Worker)".
        var rootMeasure = new RootPerformanceMeasure($"Thread: {threadId} ({threadName})", this, _sentryWrapperService, threadName, threadId);

        lock (_rootMeasuresLock)
        {
            _rootMeasures.Add(rootMeasure);
        }

        // The root is pushed too, so it stays the parent of this thread's top-level measures while
        // it is on the stack.
        currentThreadMeasures.Add(rootMeasure);
        rootMeasure.Start();
        return rootMeasure;
    }

    static void UpgradeParentsLevel(IReadOnlyList<IPerformanceMeasure> performanceMeasures, PerformanceEventLevel performanceEventLevel)
    {
        // Walks from the innermost ancestor outward and stops at the first one already at or above
        // the level, relying on ancestors further out ranking at least as high.
        for (var i = performanceMeasures.Count - 1; i >= 0; i--)
        {
            var measure = performanceMeasures[i];
            if (measure.LevelWithChildren >= performanceEventLevel)
            {
                break;
            }

            measure.LevelWithChildren = performanceEventLevel;
        }
    }

    static string GetThreadName()
    {
        // Names are resolved in order: an explicit thread name, then managed id 1 labelled as the
        // UI thread, then separate placeholders for unnamed non-pool threads and unnamed pool
        // threads.
        var threadName = Thread.CurrentThread.Name;
        if (threadName != null)
        {
            return threadName;
        }

        if (Environment.CurrentManagedThreadId == 1)
        {
            return ThreadNames.UIThread;
        }

        if (!Thread.CurrentThread.IsThreadPoolThread)
        {
            return ThreadNames.UnknownUnnamedThread;
        }

        return ThreadNames.ThreadPoolUnnamedThread;
    }

    enum State
    {
        Created,
        Active,
        Stopped
    }
}
