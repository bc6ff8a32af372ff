/*
 * Renders a tree of performance measures as indented text. Build writes a heading, then
 * AppendMeasure recurses through each root measure. For every node, FilterChildMeasures splits the
 * children into those shown one by one and short ones folded into a single summary line, using the
 * configured thresholds. Each node prints a header line, and gets a braced block only when it has
 * something to show inside. A percentage comes from the measure's TotalTimePercentage or, failing
 * that, from the total passed to the constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Core.Tools.Application.Instrumentation.Performance
{
    public class PerformanceLogBuilder
    {
        private readonly PerformanceReportConfiguration _configuration;
        private readonly double _totalTimeInSeconds;
        private readonly IndentCache _indentCache = new IndentCache();

        public PerformanceLogBuilder(PerformanceReportConfiguration configuration, double totalTimeInSeconds)
        {
            _configuration = configuration;
            _totalTimeInSeconds = totalTimeInSeconds;
        }

        private void AppendMeasure(StringBuilder builder, IPerformanceMeasure measure, int level)
        {
            // The root check below compares only the seconds of the children kept visible, not the
            // measure's own total.
            var (childMeasures, otherChildMeasures, childMeasuresSeconds, otherChildMeasuresSeconds) = FilterChildMeasures(measure.InnerMeasures);

            // Do not show root measures with very short duration
            if (measure.Kind == PerformanceEventKind.Root && childMeasuresSeconds < _configuration.TraceEventMinDuration)
                return;

            // Own time is whatever the children do not cover; for example, 2.0 s total with 1.2 s
            // shown and 0.3 s folded leaves 0.5 s.
            var ownTimeSeconds = measure.TotalElapsedSeconds - childMeasuresSeconds - otherChildMeasuresSeconds;

            var hasChildMeasures = childMeasures.Count > 0;
            // Folded children get a summary line only when their combined time exceeds the trace
            // minimum; below that they are not printed at all.
            var hasInnerMeasures = otherChildMeasuresSeconds > _configuration.TraceEventMinDuration;
            // An "other time" line needs at least one child, a level other than Trace, and more
            // own time than the trace minimum, so a leaf never prints one.
            var hasOwnTime = measure.InnerMeasures.Count > 0 && measure.LevelWithChildren != PerformanceEventLevel.Trace && ownTimeSeconds > _configuration.TraceEventMinDuration;

            AppendIndentedLine(builder, level, FormatHeader(measure));

            // With nothing to show inside, the measure is a single header line with no braces.
            if (!(hasChildMeasures || hasInnerMeasures || hasOwnTime))
                return;

            AppendIndentedLine(builder, level, "{");

            // Children are ordered by level, highest enum value first, and then by longest
            // duration.
            var sortedChildMeasures = childMeasures.OrderByDescending(performanceMeasure => performanceMeasure.LevelWithChildren)
                .ThenByDescending(performanceMeasure => performanceMeasure.TotalElapsedSeconds);
            
            foreach (var childMeasure in sortedChildMeasures) 
                AppendMeasure(builder, childMeasure, checked(level + 1));

            if (hasInnerMeasures)
                AppendIndentedLine(builder, checked(level + 1), $"... other child measures(count: {otherChildMeasures.Count}) - {FormatElapsedSecondsWithoutBoxing(otherChildMeasuresSeconds)}");

            if (hasOwnTime)
                AppendIndentedLine(builder, checked(level + 1), $"... other time - {FormatElapsedSecondsWithoutBoxing(ownTimeSeconds)}");

            AppendIndentedLine(builder, level, "}");
        }

        private void AppendIndentedLine(StringBuilder builder, int level, string value)
        {
            builder.Append(_indentCache.GetIndent(level));
            builder.AppendLine(value);
        }

        private string FormatHeader(IPerformanceMeasure measure)
        {
            return $"{FormatLevelWithoutBoxing(measure.LevelWithChildren)}({FormatKindWithoutBoxing(measure.Kind)}):" +
                   $"{FormatElapsedSecondsWithoutBoxing(measure.TotalElapsedSeconds, measure.TotalTimePercentage)}" +
                   $" - {measure.Name} " +
                   $"[{FormatMillisecondsWithoutBoxing(measure.StartTime)} - {FormatMillisecondsWithoutBoxing(measure.FinishTime)}]"; // There are no borders to display absolute time in log, so we add start and finish times for each measure
        }

        private string FormatPercentageTime(double percents)
        {
            // Hide the percentage value in case it smaller than 0.01 on display (0.01% is the minimum value that can be displayed)
            return percents >= 0.01 ? $"({percents:0.##}%)" : string.Empty;
        }

        /// <summary>
        /// Children are visited from shortest to longest, so folded time builds up from the
        /// smallest first. Once the folded total reaches MaxCollapsedTime, every remaining child is
        /// shown, which limits how much time gets hidden.
        /// </summary>
        private (IReadOnlyList<IPerformanceMeasure> childMeasures, IReadOnlyList<IPerformanceMeasure> otherChildMeasures, double childMeasuresSeconds, double otherChildMeasuresSeconds) FilterChildMeasures(IEnumerable<IPerformanceMeasure> innerMeasures)
        {
            var childMeasures = new List<IPerformanceMeasure>();
            var otherChildMeasures = new List<IPerformanceMeasure>();
            double childMeasuresSeconds = 0;
            double otherChildMeasuresSeconds = 0;

            foreach (var measure in innerMeasures.OrderBy(measure => measure.TotalElapsedSeconds))
            {
                // For example, with a 0.1 s cap and children of 0.04, 0.05, 0.06 and 0.07 s all
                // below their minimum, the first three fold (0.15 s in total) and the 0.07 s child
                // is shown.
                var isInner = measure.LevelWithChildren == PerformanceEventLevel.Critical 
                              || otherChildMeasuresSeconds >= _configuration.MaxCollapsedTime;

                // Each level has its own minimum duration. Critical always passes, and any other
                // level value throws.
                var isMinimumDurationGranted = measure.LevelWithChildren switch
                {
                    PerformanceEventLevel.Trace => measure.TotalElapsedSeconds >= _configuration.TraceEventMinDuration,
                    PerformanceEventLevel.Info => measure.TotalElapsedSeconds >= _configuration.InfoEventMinDuration,
                    PerformanceEventLevel.Important => measure.TotalElapsedSeconds >= _configuration.ImportantEventMinDuration,
                    PerformanceEventLevel.Critical => true,
                    _ => throw new ArgumentOutOfRangeException()
                };

                // Shown seconds feed the root check and the own-time calculation in AppendMeasure.
                if (isInner || isMinimumDurationGranted)
                {
                    childMeasures.Add(measure);
                    childMeasuresSeconds += measure.TotalElapsedSeconds;
                }
                else
                {
                    otherChildMeasures.Add(measure);
                    otherChildMeasuresSeconds += measure.TotalElapsedSeconds;
                }
            }

            return (childMeasures, otherChildMeasures, childMeasuresSeconds, otherChildMeasuresSeconds);
        }

        private static string FormatMillisecondsWithoutBoxing(long time)
        {
            return time.ToString();
        }

        private static string FormatKindWithoutBoxing(PerformanceEventKind performanceEventKind)
        {
            // Unspecified prints as empty text, so a header can read Info():0.250(5%) - name [10 -
            // 260].
            return performanceEventKind switch
            {
                PerformanceEventKind.Unspecified => string.Empty, 
                PerformanceEventKind.Root => nameof(PerformanceEventKind.Root),
                PerformanceEventKind.UI => nameof(PerformanceEventKind.UI),
                PerformanceEventKind.Bootstrap => nameof(PerformanceEventKind.Bootstrap),
                _ => throw new ArgumentOutOfRangeException(nameof(performanceEventKind), performanceEventKind, null)
            };
        }
        
        private static string FormatLevelWithoutBoxing(PerformanceEventLevel level)
        {
            return level switch
            {
                PerformanceEventLevel.Trace => nameof(PerformanceEventLevel.Trace),
                PerformanceEventLevel.Info => nameof(PerformanceEventLevel.Info),
                PerformanceEventLevel.Important => nameof(PerformanceEventLevel.Important),
                PerformanceEventLevel.Critical => nameof(PerformanceEventLevel.Critical),
                _ => throw new ArgumentOutOfRangeException(nameof(level), level, null)
            };
        }

        private string FormatElapsedSecondsWithoutBoxing(double totalElapsedSeconds, double? measureTotalTimePercentage = null)
        {
            // An explicit percentage wins. Otherwise the percentage is computed against the
            // builder's total, and when that total is zero or less, only the seconds are printed.
            double? elapsedPercentage = null;
            if (measureTotalTimePercentage.HasValue)
            {
                elapsedPercentage = measureTotalTimePercentage.Value;
            }
            else if (_totalTimeInSeconds > 0)
            {
                // For example, 0.25 s of a 5 s total gives 5 and prints as 0.250(5%).
                elapsedPercentage = totalElapsedSeconds / _totalTimeInSeconds * 100;
            }

            var totalTimeString = totalElapsedSeconds.ToString("#0.000");
            return elapsedPercentage.HasValue ? $"{totalTimeString}{FormatPercentageTime(elapsedPercentage.Value)}" : totalTimeString;
        }
                
        /// <summary>
        /// Measures are written at level 0 in the order given. The heading already ends in a
        /// newline before AppendLine adds another, so a blank line follows it.
        /// </summary>
        public string Build(IEnumerable<IPerformanceMeasure> measures)
        {
            var builder = new StringBuilder();

            builder.AppendLine($"Duration in seconds:{Environment.NewLine}");
            
            foreach (var measure in measures) 
                AppendMeasure(builder, measure, level: 0);

            return builder.ToString();
        }
    }
}
