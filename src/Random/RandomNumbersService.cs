/*
 * Produces random numbers in inclusive ranges from one shared System.Random seeded with the tick
 * count. Every call locks that instance, because System.Random is not thread-safe.
 */
using System;
using System.Linq;
using Core.Container;

namespace Core.Tools.Random;

[Export(InstanceKind.Singleton, new[] { typeof(IRandomNumbersService) })]
[Serializable]
public class RandomNumbersService: IRandomNumbersService
{
    private readonly global::System.Random _randomizer = new (Environment.TickCount);
    
    public int GetNumberInclusive(int from, int to)
    {
        lock (_randomizer)
        {
            // Next excludes its upper bound, so one is added. The checked context makes to ==
            // int.MaxValue throw OverflowException instead of wrapping around.
            return _randomizer.Next(from, checked(to + 1));
        }
    }
    
    public long GetNumberInclusive(long from, long to)
    {
        lock (_randomizer)
        {
            // NextDouble is below 1.0, so the range is widened by one for "to" to be reached.
            var procent = _randomizer.NextDouble();
            return checked(from + (long)((procent * (to - from + 1d))));
        }
    }
    
    public decimal GetNumberInclusive(decimal from, decimal to)
    {
        lock (_randomizer)
        {
            var procent = _randomizer.NextDouble();
            return from + (decimal) (procent * (double) (to - from));
        }
    }
    
    // Draws from the whole non-negative long range through the scaled-double overload above.
    public long GetNumberInclusive()
    {
        return GetNumberInclusive(0L, long.MaxValue);
    }
}
