/*
 * Gives Environment.TickCount64, milliseconds since system start as a long, so it does not wrap in
 * practice.
 */
using Core.Container;

namespace Core.Tools.Time.Ticks;

[Export(InstanceKind.Singleton, typeof(ILongTickProvider))]
public class LongTickProvider : ILongTickProvider
{
    public long MillisecondsCount => Environment.TickCount64;
}
