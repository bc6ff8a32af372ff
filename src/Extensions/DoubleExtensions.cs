using System;

namespace Core.Tools.Extensions
{
    public static class DoubleExtensions
    {
        public static double CutFractionalPart(this double value, int fractionalPartLength)
        {
            var moveValue = Math.Pow(10, fractionalPartLength);
            // Scaled as decimal, since double scaling can fall just below the exact value and turn
            // 0.29 with 2 into 0.28.
            return (double)(decimal.Truncate((decimal)value * (decimal)moveValue) / (decimal)moveValue);
        }

        public static decimal? ToNullableDecimal(this double? value)
        {
            return value == null ? null : (decimal)value.Value;
        }
    }
}
