/*
 * Size conversions that use a factor of 1024 per unit step.
 */
namespace Core.Tools.Extensions
{
    public static class BytesExtensions
    {
        public static long BytesToMegabytes(this long bytes)
        {
            // Integer division truncates, so 1,572,864 bytes gives 1, not 1.5.
            return bytes / 1024 / 1024;
        }

        public static decimal BytesToMegabytesWithPrecision(this long bytes)
        {
            return (decimal)bytes / 1024 / 1024;
        }

        public static decimal BytesToMegabytesWithPrecision(this int bytes)
        {
            return (decimal)bytes / 1024 / 1024;
        }

        public static int KilobytesToMegabytes(this int kilobytes)
        {
            return kilobytes / 1024;
        }

        public static int MegabytesToBytes(this decimal megabytes)
        {
            // The int cast drops any fraction and throws OverflowException past int range; 2048 MB
            // already overflows.
            return (int)(megabytes * 1024 * 1024);
        }
    }
}
