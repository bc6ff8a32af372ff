/*
 * Picks a random TimeSpan between inclusive bounds, or between zero and sixty seconds.
 */
namespace Core.Tools.Random;

public interface IRandomTimeSpanService
{
    TimeSpan GetTimeSpanInclusive(TimeSpan from, TimeSpan to);
    TimeSpan FromZeroTo60Seconds();
}
