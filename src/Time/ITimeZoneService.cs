/*
 * Looks up a time zone by id and lists the system's time zones.
 */
namespace Core.Tools.Time;

public interface ITimeZoneService
{
    TimeZoneInfo GetTimeZoneInfoById(string timeZoneId);
    IEnumerable<TimeZoneInfo> GetSystemTimeZones();
}
