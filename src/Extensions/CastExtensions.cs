/*
 * Thin object and numeric casts wrapped as extension methods.
 */
namespace Core.Tools.Extensions
{
    public static class CastExtensions
    {
        public static T CastTo<T>(this object @object)
        {
            return (T)@object;
        }

        public static int ToInt(this float @float)
        {
            // In a checked context, NaN, infinities and out-of-range values throw
            // OverflowException; fractions are truncated, so 2.9f gives 2.
            return checked((int)@float);
        }

        public static int ToInt(this double value)
        {
            return checked((int)value);
        }

        public static double ToDouble(this int value)
        {
            return value;
        }

        public static double ToDouble(this float value)
        {
            return value;
        }

        public static double ToDouble(this decimal value)
        {
            return (double)value;
        }

        public static decimal ToDecimal(this double value)
        {
            // Throws OverflowException for NaN, infinity or magnitudes beyond decimal range.
            return (decimal)value;
        }

        public static float ToFloat(this double value)
        {
            return (float)value;
        }
    }
}
