/*
 * Turns a weekday plus a time of day into minutes, seconds or milliseconds counted from the start
 * of Sunday, because DayOfWeek numbers Sunday as 0.
 */
using System;

namespace Core.Tools.Extensions;

public class TimesSpanHelper
{
    public static int ToMinutes(DayOfWeek dayOfWeek, TimeSpan timeOfDay)
    {
        var dayOffset = TimeSpan.FromDays((int)dayOfWeek);
        // Monday at 01:30 gives 1440 + 90 = 1530; the cast drops fractions, and checked throws
        // OverflowException if the total exceeds the int range.
        return checked((int)(dayOffset + timeOfDay).TotalMinutes);
    }

    public static int ToSeconds(DayOfWeek dayOfWeek, TimeSpan timeOfDay)
    {
        var dayOffset = TimeSpan.FromDays((int)dayOfWeek);
        return checked((int)(dayOffset + timeOfDay).TotalSeconds);
    }

    public static int ToMilliseconds(DayOfWeek dayOfWeek, TimeSpan timeOfDay)
    {
        var dayOffset = TimeSpan.FromDays((int)dayOfWeek);
        return checked((int)(dayOffset + timeOfDay).TotalMilliseconds);
    }
}
