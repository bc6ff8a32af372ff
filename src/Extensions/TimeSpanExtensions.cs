/*
 * Formats TimeSpan values as UTC offset strings and log-friendly durations, truncates to whole
 * seconds within a day, and picks the larger or smaller of two spans. GetShortOffsetName builds on
 * GetFormattedOffset.
 */
namespace Core.Tools.Extensions
{
    using System;

    public static class TimeSpanExtensions
    {
        public static string GetFormattedOffset(this TimeSpan timeSpan)
        {
            // Only the Hours and Minutes components are used, so whole days are dropped.
            var hours = Math.Abs(timeSpan.Hours);
            var minutes = Math.Abs(timeSpan.Minutes);
            // hours is never negative, so only the first format section applies: 5 hours 30
            // minutes gives "+5:30". A span of -30 minutes gives "-0:30".
            var hoursOffset = timeSpan >= TimeSpan.Zero ? hours.ToString("+0.##;") : hours.ToString("-0.##;");
            var minutesOffset = minutes == 0 ? ":00" : $":{minutes:00}";
            return hoursOffset + minutesOffset;
        }

        public static string GetShortOffsetName(this TimeSpan timeSpan)
        {
            return $"UTC{timeSpan.GetFormattedOffset()}";
        }

        public static TimeSpan TimeOfDaySecondsPrecision(this TimeSpan timeSpan)
        {
            // Drops whole days and the fraction of a second: 1.02:03:04.5 becomes 02:03:04. The
            // remainder keeps the sign, so -1 hour stays -01:00:00.
            return TimeSpan.FromSeconds(timeSpan.Ticks % TimeSpan.TicksPerDay / TimeSpan.TicksPerSecond);
        }

        public static TimeSpan Max(TimeSpan x, TimeSpan y)
        {
            return (x <= y) ? y : x;
        }

        public static TimeSpan Min(TimeSpan x, TimeSpan y)
        {
            return (x >= y) ? y : x;
        }

        public static string ToLogsDisplayString(this TimeSpan timeSpan)
        {
            // Cases test the Hours, Minutes, Seconds and Milliseconds components, so days are
            // ignored: 1.02:00:00 gives "2 hours", and 00:00:05.5 gives "5.500 sec.". Negative
            // spans fall through to the last case, so -5 seconds gives "0 h. 0 min. -5 sec.".
            return timeSpan switch
                   {
                       {Hours: 0, Minutes: 0, Seconds: 0, Milliseconds: 0} => "0 ms.",
                       {Hours: 0, Minutes: 0, Seconds: 0, Milliseconds: > 0} => $"{timeSpan.TotalSeconds:F3} sec.",
                       {Hours: 0, Minutes: 0, Seconds: > 0} => $"{timeSpan.TotalSeconds:F3} sec.",
                       {Hours: 0, Minutes: > 0, Seconds: 0} => $"{timeSpan.Minutes} min.",
                       {Hours: 0, Minutes: > 0, Seconds: > 0} => $"{timeSpan.Minutes} min. {timeSpan.Seconds} sec.",
                       {Hours: 1, Minutes: 0, Seconds: 0} => "1 hour",
                       {Hours: > 1, Minutes: 0, Seconds: 0} => $"{timeSpan.Hours} hours",
                       {Hours: >= 1, Minutes: > 0, Seconds: 0} => $"{timeSpan.Hours} hours {timeSpan.Minutes} min.",
                       _ => $"{timeSpan.Hours} h. {timeSpan.Minutes} min. {timeSpan.Seconds} sec."
                   };
        }
    }
}
