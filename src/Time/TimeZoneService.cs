/*
 * Passes through to TimeZoneInfo's system lookups; an unknown id makes GetTimeZoneInfoById throw
 * TimeZoneNotFoundException.
 */
using Core.Container;

namespace Core.Tools.Time;

[Export(InstanceKind.Singleton, typeof(ITimeZoneService))]
public class TimeZoneService : ITimeZoneService
{
    public TimeZoneInfo GetTimeZoneInfoById(string timeZoneId)
    {
        return TimeZoneInfo.FindSystemTimeZoneById(timeZoneId);
    }

    public IEnumerable<TimeZoneInfo> GetSystemTimeZones()
    {
        return TimeZoneInfo.GetSystemTimeZones();
    }
}
