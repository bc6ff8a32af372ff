using Core.Container;
using Core.Tools.States;
using Core.Tools.Timers.PowerConsumingTimer;

namespace Core.Tools.Timers.ActiveStateMainThreadTimer;

/// <summary>
/// Each timer runs on a main-thread timer from the power-consuming factory, which also disposes it
/// when the factory is disposed.
/// </summary>
[Export(InstanceKind.Singleton, typeof(IActiveStateMainThreadTimerFactory))]
public sealed class ActiveStateMainThreadTimerFactory : IActiveStateMainThreadTimerFactory
{
    private readonly IPowerConsumingMainThreadTimerFactory _timerFactory;
    private readonly IApplicationState _applicationState;

    public ActiveStateMainThreadTimerFactory(IPowerConsumingMainThreadTimerFactory timerFactory, IApplicationState applicationState)
    {
        _timerFactory = timerFactory;
        _applicationState = applicationState;
    }

    public IActiveStateMainThreadTimer Create(ScheduleMode scheduleMode = ScheduleMode.WaitForHandlerCompletionGuarantiesMinIntervalBetweenTicks)
    {
        return new ActiveStateMainThreadTimer(_timerFactory.Create(scheduleMode), _applicationState);
    }
}
