/*
 * Counts dispatcher work items as they are scheduled, started and finished, records run times, and
 * logs a summary every five seconds. The three dispatcher events feed interlocked counters and a
 * list of elapsed milliseconds. On each tick, a main-thread timer resets the interval counters to
 * zero and swaps in a fresh list, so each log line covers only its own interval. The totals are
 * never reset. Subscriptions and the timer stay active until Dispose.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using Core.Tools.Application.Instrumentation.Log;
using Core.Tools.Extensions;
using Core.Tools.Threading.Dispatcher;
using Core.Tools.Timers;
using Core.Tools.Timers.ActiveStateMainThreadTimer;

namespace Core.Tools.Threading.Monitoring;

public class ThreadDispatcherEventsLogCounter : IDisposable
{
    /// <summary>
    /// Starting capacity of each per-interval list of run times, in milliseconds.
    /// </summary>
    private const int InitialCapacity = 200;
    private static readonly ILogger _logger = LoggerFactory.GetClassLogger(nameof(ThreadDispatcherEventsLogCounter));
    private readonly TimeSpan _intervalOfStatistics = 5.Seconds();
    private readonly string _nameForLogging;
    /// <summary>
    /// One stopwatch is shared by all items: Started restarts it and Finished stops and reads it,
    /// so each recorded time spans from the latest start to this finish.
    /// </summary>
    private readonly Stopwatch _stopwatch = new();
    private readonly IThreadDispatcherEvents _threadDispatcherEvents;
    private readonly IActiveStateMainThreadTimer _timer;

    private int _finishedCounter;
    private int _scheduledCounter;
    private int _startedCounter;

    private List<long> _tasksExecutionTimeList = new(InitialCapacity);
    /// <summary>
    /// Lifetime totals that are never reset; only the "All done" flag in the log uses them.
    /// </summary>
    private int _totalFinishedCounter;
    private int _totalScheduledCounter;

    public ThreadDispatcherEventsLogCounter(
        IActiveStateMainThreadTimerFactory timerFactory,
        IThreadDispatcherEvents threadDispatcherEvents)
    {
        _threadDispatcherEvents = threadDispatcherEvents;
        // The runtime type name of the event source labels every log line, so the main-thread and
        // UI counters can be told apart.
        _nameForLogging = _threadDispatcherEvents.GetType().Name;
        _threadDispatcherEvents.Scheduled += OnScheduled;
        _threadDispatcherEvents.Started += OnStarted;
        _threadDispatcherEvents.Finished += OnFinished;
        // The timer is started at once, so logging begins at construction without further calls.
        _timer = timerFactory.CreateActiveStateMainThreadTimer(
            OnTimer,
            _intervalOfStatistics,
            started: true,
            ScheduleMode.WaitForHandlerCompletionGuarantiesMinIntervalBetweenTicks);
    }

    private void OnTimer()
    {
        // Each counter is read and zeroed in one atomic step, so an event that arrives during the
        // tick falls into either this interval or the next, never both or neither.
        var scheduledCounter = Interlocked.Exchange(ref _scheduledCounter, 0);
        var startedCounter = Interlocked.Exchange(ref _startedCounter, 0);
        var finishedCounter = Interlocked.Exchange(ref _finishedCounter, 0);
        CalculateTimeStatistics(out var max, out var min, out var avg);

        _logger.Info(
            $"{_nameForLogging} statistics. " +
            $"Scheduled: {scheduledCounter}, " +
            $"Started: {startedCounter}, " +
            $"Finished: {finishedCounter}, " +
            $"Min: {min}, " +
            $"Max: {max}, " +
            $"Avg: {avg}, " +
            $"All done: {_totalFinishedCounter >= _totalScheduledCounter}");
    }

    private void CalculateTimeStatistics(out long max, out long min, out double avg)
    {
        var newList = new List<long>(InitialCapacity);
        // The list is swapped atomically for an empty one, and the statistics are computed on the
        // old list.
        var tasksExecutionTimeList = Interlocked.Exchange(ref _tasksExecutionTimeList, newList);
        // An empty interval reports 0 for max, min and average instead of throwing from the LINQ
        // calls. For example, run times of 2, 4 and 9 give max 9, min 2 and average 5.
        max = tasksExecutionTimeList.Count > 0 ? tasksExecutionTimeList.Max() : 0;
        min = tasksExecutionTimeList.Count > 0 ? tasksExecutionTimeList.Min() : 0;
        avg = tasksExecutionTimeList.Count > 0 ? tasksExecutionTimeList.Average() : 0;
    }

    private void OnFinished(DispatcherPriority dispatcherPriority)
    {
        Interlocked.Increment(ref _finishedCounter);
        Interlocked.Increment(ref _totalFinishedCounter);
        _stopwatch.Stop();
        _tasksExecutionTimeList.Add(_stopwatch.ElapsedMilliseconds);
    }

    private void OnStarted(DispatcherPriority dispatcherPriority, Action action)
    {
        Interlocked.Increment(ref _startedCounter);
        _stopwatch.Restart();
    }

    private void OnScheduled(DispatcherPriority dispatcherPriority)
    {
        Interlocked.Increment(ref _scheduledCounter);
        Interlocked.Increment(ref _totalScheduledCounter);
    }

    /// <summary>
    /// Detaches from all three events and stops the timer, so no further ticks or counts occur.
    /// </summary>
    public void Dispose()
    {
        _threadDispatcherEvents.Scheduled -= OnScheduled;
        _threadDispatcherEvents.Started -= OnStarted;
        _threadDispatcherEvents.Finished -= OnFinished;
        _timer.Dispose();
    }
}
