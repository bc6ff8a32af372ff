/*
 * Gives Environment.TickCount, milliseconds since system start as an int, which wraps after about
 * 24.9 days.
 */
using Core.Container;

namespace Core.Tools.Time.Ticks;

[Export(InstanceKind.Singleton, typeof(IIntTickProvider))]
public class IntTickProvider : IIntTickProvider
{
    public int MillisecondsCount => Environment.TickCount;
}
