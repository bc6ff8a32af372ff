using Core.Tools.Timers.Timer;

namespace Core.Tools.Timers.UIThreadTimer;

/// <summary>
/// A dispatcher timer whose ticks run on the UI thread.
/// </summary>
public interface IUIThreadTimer : IDispatcherTimer
{
}
