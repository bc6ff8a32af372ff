/*
 * Implements a measurer that runs each delegate it is given directly, without timing it. The
 * disposable Measure returns the shared DummyPerformanceMeasure. Every lifecycle call does
 * nothing, apart from StopCurrentWithName.
 */
using System;
using System.Collections.Generic;

namespace Core.Tools.Application.Instrumentation.Performance
{
    public class DummyPerformanceMeasurer : IPerformanceMeasurer
    {
        /// <summary>
        /// This is never assigned, so it always reads 0.
        /// </summary>
        public double TotalMeasuredTimeInSeconds { get; }

        private List<IPerformanceMeasure> _rootMeasures;
            
        /// <summary>
        /// The list is created on the first call and stays empty, because nothing in this class
        /// adds to it.
        /// </summary>
        public IReadOnlyList<IPerformanceMeasure> GetRootMeasures() => _rootMeasures ?? (_rootMeasures = new List<IPerformanceMeasure>());

        public void Start()
        {
        }

        public IDisposable Measure(string name, PerformanceEventLevel level = PerformanceEventLevel.Info,
            PerformanceEventKind kind = PerformanceEventKind.Unspecified) =>
            DummyPerformanceMeasure.Instance;

        /// <summary>
        /// The delegate overloads ignore name, level and kind. Any exception from the delegate
        /// reaches the caller unchanged.
        /// </summary>
        public void Measure(Action action, string name = null,
            PerformanceEventLevel level = PerformanceEventLevel.Info,
            PerformanceEventKind kind = PerformanceEventKind.Unspecified) => action();

        public void Measure<T>(Action<T> action, T parameter, string name = null,
            PerformanceEventLevel level = PerformanceEventLevel.Info,
            PerformanceEventKind kind = PerformanceEventKind.Unspecified) => action(parameter);

        public T Measure<T>(Func<T> func, string name = null,
            PerformanceEventLevel level = PerformanceEventLevel.Info,
            PerformanceEventKind kind = PerformanceEventKind.Unspecified) => func();

        public void StopWindowShown()
        {
        }

        public void StopActivated()
        {
        }

        public void StopToCollectMeasuring()
        {
        }

        public void RemoveCurrentMeasure(IPerformanceMeasure measure)
        {
        }

        /// <summary>
        /// Unlike the other members, this one throws NotSupportedException instead of doing
        /// nothing.
        /// </summary>
        public bool StopCurrentWithName(string name) => throw new NotSupportedException();
    }
}
