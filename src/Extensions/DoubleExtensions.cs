using System;

namespace Core.Tools.Extensions
{
    public static class DoubleExtensions
    {
        public static double CutFractionalPart(this double value, int fractionalPartLength)
        {
            var moveValue = Math.Pow(10, fractionalPartLength);
            // Double scaling can fall just below the exact value, so 0.29 with 2 gives 0.28.
            return Math.Truncate(value * moveValue) / moveValue;
        }

        public static decimal? ToNullableDecimal(this double? value)
        {
            return value == null ? null : (decimal)value.Value;
        }
    }
}
