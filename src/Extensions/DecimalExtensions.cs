/*
 * Decimal truncation, absolute-value and formatting helpers. Truncation cuts toward zero at a
 * number of decimal places, or at tens or hundreds for negative precision. The formatter scales
 * values by thousands and appends a k, m, b or t suffix.
 */
using System;

namespace Core.Tools.Extensions
{
    public static class DecimalExtensions
    {
        private static readonly string[] _powerPrefixes = { "", "k", "m", "b", "t" };

        public static decimal TruncateWithPrecision(this decimal value, int precision)
        {
            var truncatedValue = Math.Truncate(value);

            if (precision == 0)
            {
                return truncatedValue;
            }

            var moveValue = (decimal)Math.Pow(10, precision);
            if (precision > 0)
            {
                var fractionalPart = value - truncatedValue;
                // Only the fractional part is scaled: with 3.789 and precision 2, 0.789*100
                // truncates to 78, giving 3.78.
                return truncatedValue + Math.Truncate(fractionalPart * moveValue) / moveValue;
            }

            // Negative precision makes moveValue a fraction: 1234.5 with -2 gives 12.34, truncates
            // to 12, and divides back to 1200.
            return Math.Truncate(truncatedValue * moveValue) / moveValue;
        }

        public static decimal TruncateWithPrecisionEndsZeros(this decimal value, int precision)
        {
            var number = value.TruncateWithPrecision(precision);

            if (precision < 0)
            {
                return number;
            }

            // N formatting keeps trailing zeros, so 1.5 with precision 2 becomes 1.50; format and
            // parse both use the current culture.
            return decimal.Parse(number.ToString("N" + precision));
        }

        public static decimal? ToAbsDecimal(this decimal? value)
        {
            return value == null ? null : Math.Abs(value.Value);
        }

        public static decimal ToAbsDecimal(this decimal value)
        {
            return Math.Abs(value);
        }

        public static string ToAmountWithPowerPrefixString(this decimal value, int decimalCount)
        {
            if (decimalCount < 0)
            {
                throw new ArgumentException("decimalCount argument must be greater the zero or equals");
            }

            var format = "0.".PadRight(decimalCount + "0.".Length, '0');
            var absLong = (long)Math.Abs(Math.Round(value));
            if (absLong == 0L)
            {
                return Math.Round(value, decimalCount).ToString(format);
            }

            // Counts thousands groups from the digit count: 1234567 has 7 digits, giving magnitude
            // 2 and divider 1,000,000.
            var magnitude = ((int)Math.Floor(Math.Log10(absLong) + 1) - 1) / 3;
            var divider = magnitude > 0 ? (decimal)Math.Pow(10, 3 * magnitude) : 1m;
            // A scaled value of 500 or more moves up one prefix, so 750000 with two decimals shows
            // as 0.75m rather than 750.00k.
            if (absLong / divider >= 500m)
            {
                magnitude++;
                divider = magnitude > 0 ? (decimal)Math.Pow(10, 3 * magnitude) : 1m;
            }

            return Math.Round(value / divider, decimalCount).ToString(format) + _powerPrefixes[magnitude];
        }

        public static double? ToNullableDouble(this decimal? value)
        {
            return value == null ? null : (double)value.Value;
        }
    }
}
