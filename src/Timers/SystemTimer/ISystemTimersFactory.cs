namespace Core.Tools.Timers.SystemTimer;

/// <summary>
/// Creates a system timer that invokes a callback after a due time and then at each period.
/// </summary>
public interface ISystemTimersFactory
{
    ISystemTimer Create(Action callback, int dueTime, int period);
}
