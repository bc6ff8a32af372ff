/*
 * Picks random durations through IRandomNumbersService. A TimeSpan range is drawn in ticks with
 * both ends inclusive, and FromZeroTo60Seconds draws a whole number of milliseconds from 0 to
 * 60000.
 */
using System;
using System.Linq;
using Core.Container;

namespace Core.Tools.Random;

[Export(InstanceKind.Singleton, new [] { typeof(IRandomTimeSpanService) })]
public class RandomTimeSpanService : IRandomTimeSpanService
{
    private readonly IRandomNumbersService _randomNumbersService;

    public RandomTimeSpanService(IRandomNumbersService randomNumbersService)
    {
        _randomNumbersService = randomNumbersService;
    }

    public TimeSpan GetTimeSpanInclusive(TimeSpan from, TimeSpan to)
    {
        return TimeSpan.FromTicks(_randomNumbersService.GetNumberInclusive(@from.Ticks, to.Ticks));
    }

    public TimeSpan FromZeroTo60Seconds()
    {
        return TimeSpan.FromMilliseconds(_randomNumbersService.GetNumberInclusive(0, 60 * 1000));
    }
}
