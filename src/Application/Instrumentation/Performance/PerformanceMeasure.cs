/*
 * Implements a timed node in a measure tree. Start opens a Sentry span under the parent's span
 * when there is one, starts a stopwatch and records the start offset. Stop or Dispose records the
 * elapsed seconds and finish offset, finishes the span and asks the measurer to remove this
 * measure as current. Children are attached through AddInnerMeasure. LevelWithChildren starts
 * equal to the own level but can be set from outside.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Core.Tools.Application.Instrumentation.Log.Sentry;

namespace Core.Tools.Application.Instrumentation.Performance
{
    public class PerformanceMeasure : IPerformanceMeasure, IDisposable
    {
        private readonly IPerformanceMeasurer _measurer;
        private readonly List<IPerformanceMeasure> _measures;

        private Stopwatch _stopwatch;

        public PerformanceMeasure(IPerformanceMeasure parent, string name, IPerformanceMeasurer measurer, PerformanceEventLevel level, PerformanceEventKind kind)
        {
            _measurer = measurer;
            Name = name;
            OwnLevel = level;
            LevelWithChildren = level;
            Kind = kind;

            Parent = parent;
            _measures = new List<IPerformanceMeasure>();
        }
        
        public IRootPerformanceMeasure RootMeasure
        {
            get
            {
                // Walks up the parents until one is an IRootPerformanceMeasure, and yields null if
                // none is.
                var rootMeasure = Parent as IRootPerformanceMeasure;
                if (rootMeasure != null)
                    return rootMeasure;

                return Parent?.RootMeasure;
            }
        }
        public IPerformanceMeasure Parent { get; }
        public string Name { get; }
        public PerformanceEventLevel OwnLevel { get; }
        public PerformanceEventLevel LevelWithChildren { get; set; }
        public PerformanceEventKind Kind { get; }
        public IReadOnlyCollection<IPerformanceMeasure> InnerMeasures => _measures;
        public double TotalElapsedSeconds { get; private set; }
        public double? TotalTimePercentage { get; set; }
        public long StartTime { get; private set; }
        public long FinishTime { get; private set; }
        public ISentrySpanWrapper SentrySpan { get; private set; }
        
        public void AddInnerMeasure(IPerformanceMeasure measure)
        {
            // The lock object is the child list itself, since InnerMeasures returns _measures.
            lock (InnerMeasures)
                _measures.Add(measure);
        }
        
        public void Stop()
        {
            // A repeated Stop skips the timing because the stopwatch has already been cleared, but
            // it still finishes the span and calls RemoveCurrentMeasure again. A Stop without
            // Start leaves the times at 0.
            if (_stopwatch != null)
            {
                _stopwatch.Stop();
                
                TotalElapsedSeconds = _stopwatch.Elapsed.TotalSeconds;
                _stopwatch = null;

                FinishTime = TimeFromStartService.Instance.GetMillisecondsPassedFromStart();
            }

            SentrySpan?.Finish();
            _measurer.RemoveCurrentMeasure(this);
        }
        
        // dispose is a synonym for stop right now, because the method is idempotent
        // we may need to differ these methods one day
        public bool IsActive => _stopwatch != null;
        public IDisposable DisposableAccessor => this;

        public void Start()
        {
            // The span is created before the stopwatch starts, so creating it is not counted in
            // the elapsed time.
            SentrySpan = CreateSentrySpan();
            
            _stopwatch = new Stopwatch();
            _stopwatch.Start();
            StartTime = TimeFromStartService.Instance.GetMillisecondsPassedFromStart();
        }

        /// <summary>
        /// Returns null when there is no parent or the parent has no span.
        /// </summary>
        protected virtual ISentrySpanWrapper CreateSentrySpan() => Parent?.SentrySpan?.StartChild(Name);

        public void Dispose()
        {
            Stop();
        }
    }
}
