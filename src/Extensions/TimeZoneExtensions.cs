/*
 * Reads a time zone's UTC offset at the current instant and turns possibly-null objects into
 * display text.
 */
namespace Core.Tools.Extensions
{
    using System;

    public static class TimeZoneExtensions
    {
        public static TimeSpan GetUtcOffset(this TimeZoneInfo timeZone)
        {
            var dateTimeNow = new DateTimeOffset(DateTime.UtcNow, TimeSpan.Zero);
            // The offset is taken for the present moment, so it follows daylight saving changes
            // between calls.
            return dateTimeNow.ToOffset(timeZone.GetUtcOffset(dateTimeNow)).Offset;
        }
    }

    public static class ToStringExtensions
    {
        public static  string ToStringOrNullValue(this object? obj, string nullValue = "<NULL>")
        {
            // Both a null object and a ToString that returns null yield nullValue.
            return obj?.ToString() ?? nullValue;
        }
    }
}
