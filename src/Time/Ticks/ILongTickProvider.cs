/*
 * Supplies a millisecond tick count as a 64-bit long.
 */
namespace Core.Tools.Time.Ticks;

public interface ILongTickProvider
{
    long MillisecondsCount { get; }
}
