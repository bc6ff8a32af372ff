/*
 * Turns a condition into a nullable, so false.ThenNullable(5) is null and true.ThenNullable(5) is
 * 5.
 */
namespace Core.Tools.Extensions
{
    public static class BooleanExtensions
    {
        public static T? ThenNullable<T>(this bool condition, T value)
            where T : struct
        {
            if (!condition)
            {
                return default(T?);
            }

            return value;
        }
    }
}
