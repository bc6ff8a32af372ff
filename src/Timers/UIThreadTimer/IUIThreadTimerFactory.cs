namespace Core.Tools.Timers.UIThreadTimer;

/// <summary>
/// Creates a UI-thread timer, taking no parameters.
/// </summary>
public interface IUIThreadTimerFactory
{
    IUIThreadTimer Create();
}
