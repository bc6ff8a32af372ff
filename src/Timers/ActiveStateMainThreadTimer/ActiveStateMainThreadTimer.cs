/*
 * Wraps a power-consuming main-thread timer and ties it to the application state. Start records
 * the request and starts the inner timer only while the app is active. Deactivated stops the inner
 * timer without clearing IsStarted, and Activated restarts it only when IsStarted is still set.
 * Interval, Priority and Tick pass straight through to the inner timer.
 */
using Core.Tools.States;
using Core.Tools.Timers.PowerConsumingTimer;

namespace Core.Tools.Timers.ActiveStateMainThreadTimer;

/// <summary>
/// A main-thread timer that is paused while the application is inactive. IsStarted keeps what the
/// owner asked for, so a started timer ticks again once the application is active.
/// </summary>
public class ActiveStateMainThreadTimer : IActiveStateMainThreadTimer
{
    private readonly IPowerConsumingMainThreadTimer _timer;
    private readonly IApplicationState _applicationState;

    public ActiveStateMainThreadTimer(IPowerConsumingMainThreadTimer timer, IApplicationState applicationState)
    {
        _timer = timer;
        _applicationState = applicationState;
        // Both handlers stay attached until Dispose removes them, so that the application state
        // stops calling into a disposed timer.
        _applicationState.Activated += OnActivated;
        _applicationState.Deactivated += OnDeactivated;
    }

    public TimeSpan Interval
    {
        get => _timer.Interval;
        set => _timer.Interval = value;
    }

    public TimerPriority Priority
    {
        get => _timer.Priority;
        set => _timer.Priority = value;
    }

    public bool IsStarted { get; private set; }

    public event Action Tick
    {
        add => _timer.Tick += value;
        remove => _timer.Tick -= value;
    }

    public void Start()
    {
        IsStarted = true;

        // For example, Start while the app is inactive sets IsStarted but leaves the inner timer
        // off, and the next Activated starts it.
        if (_applicationState.IsActive)
            _timer.Start();
    }

    public void Stop()
    {
        // Cleared before stopping, so that a later Activated does not restart the timer.
        IsStarted = false;
        _timer.Stop();
    }

    private void OnActivated()
    {
        if (IsStarted)
            _timer.Start();
    }

    private void OnDeactivated()
    {
        _timer.Stop();
    }

    public void Dispose()
    {
        _applicationState.Activated -= OnActivated;
        _applicationState.Deactivated -= OnDeactivated;
        Stop();
        _timer.Dispose();
    }
}
