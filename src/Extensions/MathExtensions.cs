/*
 * Numeric wrappers over Math for doubles and nullable decimals, plus rounding to multiples of ten
 * and three-way min and max. The nullable versions return null as soon as an input is null.
 */
using System;

namespace Core.Tools.Extensions;

public static class MathExtensions
{
    public static double Floor(this double number)
    {
        return Math.Floor(number);
    }

    public static int FloorToInt(this double number)
    {
        // Floor rounds toward negative infinity, so -1.5 gives -2, while TruncateToInt gives -1.
        return (int)Math.Floor(number);
    }

    public static int TruncateToInt(this double number)
    {
        return (int)Math.Truncate(number);
    }

    public static double Ceiling(this double number)
    {
        return Math.Ceiling(number);
    }

    public static double Round(this double number)
    {
        // Math.Round defaults to rounding half to even: 2.5 gives 2 and 3.5 gives 4.
        return Math.Round(number);
    }

    public static decimal? Round(this decimal? number, int decimals)
    {
        if (!number.HasValue)
            return null;

        return Math.Round(number.Value, decimals);
    }

    public static int? RoundUp(this decimal? number)
    {
        if (!number.HasValue)
            return null;

        // Ceiling is applied before the cast, so 2.1 gives 3 and -2.1 gives -2.
        return (int)Math.Ceiling(number.Value);
    }

    public static decimal RoundUpToNextTen(this decimal number)
    {
        // The cast to int drops the fraction first: 41.7 becomes 41, then (41 + 9) / 10 * 10 = 50,
        // while 40 stays 40.
        return (((int)number + 9) / 10) * 10;
    }

    public static decimal RoundDownToNextTen(this decimal number)
    {
        // Integer division truncates toward zero, so 47 gives 40 and -47 gives -40.
        return ((int)number / 10) * 10;
    }

    /// <summary>
    /// Checks the values for null and then compares them.
    /// </summary>
    /// <param name="first">The first value.</param>
    /// <param name="second">The second value.</param>
    public static decimal? Max(decimal? first, decimal? second)
    {
        // Either value being null yields null.
        if (!first.HasValue || !second.HasValue)
            return null;

        return Math.Max(first.Value, second.Value);
    }

    public static double Min(double value1, double value2, double value3)
    {
        return Math.Min(Math.Min(value1, value2), value3);
    }

    public static double Max(double value1, double value2, double value3)
    {
        return Math.Max(Math.Max(value1, value2), value3);
    }
}
