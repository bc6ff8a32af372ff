/*
 * A disposable timer whose delay, in milliseconds, can be changed or made infinite.
 */
namespace Core.Tools.Time;

public interface IThreadingTimer : IDisposable
{
    void Change(int delay);
    void ChangeToInfinite();
}
