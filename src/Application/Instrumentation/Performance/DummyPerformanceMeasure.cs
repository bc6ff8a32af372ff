/*
 * Implements a measure that records nothing. It reports zero times, no root, parent or Sentry
 * span, and an empty child list. Start, Stop, AddInnerMeasure and Dispose do nothing, and IsActive
 * is always false.
 */
using System;
using System.Collections.Generic;
using Core.Tools.Application.Instrumentation.Log.Sentry;

namespace Core.Tools.Application.Instrumentation.Performance
{
    public class DummyPerformanceMeasure : IPerformanceMeasure, IDisposable
    {
        /// <summary>
        /// One instance is shared by every caller, so anything written to the settable
        /// TotalTimePercentage and LevelWithChildren is seen by all of them.
        /// </summary>
        public static readonly DummyPerformanceMeasure Instance = new DummyPerformanceMeasure();
        public IRootPerformanceMeasure RootMeasure => null;
        public IPerformanceMeasure Parent => null;
        public ISentrySpanWrapper SentrySpan => null;
        public string Name => nameof(DummyPerformanceMeasure);
        /// <summary>
        /// The collection is an empty PerformanceMeasure array, exposed through the read-only
        /// interface.
        /// </summary>
        public IReadOnlyCollection<IPerformanceMeasure> InnerMeasures { get; } = Array.Empty<PerformanceMeasure>();
        
        public double TotalElapsedSeconds => 0d;
        public double? TotalTimePercentage { get; set; }
        public long StartTime => 0L;
        public long FinishTime => 0L;
        public PerformanceEventLevel OwnLevel => PerformanceEventLevel.Trace;
        public PerformanceEventLevel LevelWithChildren { get; set; }
        public PerformanceEventKind Kind => PerformanceEventKind.Unspecified;
        
        public void AddInnerMeasure(IPerformanceMeasure measure)
        {
        }

        public void Stop()
        {
        }

        public bool IsActive => false;
        /// <summary>
        /// Returns the measure itself, so disposing the accessor calls the empty Dispose.
        /// </summary>
        public IDisposable DisposableAccessor => this;
        
        public void Start()
        {
        }
        
        public void Dispose()
        {
        }
    }
}
