/*
 * Supplies a millisecond tick count as a 32-bit int.
 */
namespace Core.Tools.Time.Ticks;

public interface IIntTickProvider
{
    int MillisecondsCount { get; }
}
