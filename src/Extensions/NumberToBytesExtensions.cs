/*
 * Converts megabyte or gigabyte counts to bytes using 1024-based sizes; for example, 2.MB() is
 * 2,097,152.
 */
namespace Core.Tools.Extensions;

public static class NumberToBytesExtensions
{
    private const long GbSize = 1024L * 1024L * 1024L;
    private const long MbSize = 1024L * 1024L;

    public static long MB(this int size)
    {
        return size * MbSize;
    }

    public static long GB(this int size)
    {
        return size * GbSize;
    }

    public static long MB(this double size)
    {
        // The cast truncates the double product to whole bytes.
        return (long)(size * MbSize);
    }
}
