/*
 * Declares the dependency registrations for the Core.Tools services through StrongInject
 * attributes, which the library reads at compile time to generate the resolution code. The class
 * itself has no members and serves only as the carrier of these attributes. Each Register names an
 * implementation type, its lifetime scope and the service types it can be resolved as.
 * Registrations cover logging and error reporting, cancellation, compression, hashing, randomness,
 * thread dispatchers, task schedulers and factories, tick and time providers, and a set of timer
 * factories. InfrastructureServices is among them, and constructing it fills static dispatcher
 * properties that other code reads without going through the container.
 */
using StrongInject;
using Core.Tools;
using Core.Tools.Application;
using Core.Tools.Application.Configuration;
using Core.Tools.Application.Exceptions;
using Core.Tools.Application.Instrumentation;
using Core.Tools.Application.Instrumentation.Log;
using Core.Tools.Application.Instrumentation.Performance;
using Core.Tools.Callbacks;
using Core.Tools.Cancellation;
using Core.Tools.Compression;
using Core.Tools.Guid;
using Core.Tools.HashSum;
using Core.Tools.Localization;
using Core.Tools.Random;
using Core.Tools.States;
using Core.Tools.Tasks;
using Core.Tools.Threading;
using Core.Tools.Threading.Asserts;
using Core.Tools.Threading.Dispatcher;
using Core.Tools.Threading.Monitoring;
using Core.Tools.Threading.SafeFields.ChangesTracking;
using Core.Tools.Threading.TaskFactory;
using Core.Tools.Time;
using Core.Tools.Time.Ticks;
using Core.Tools.TimeoutHelpers;
using Core.Tools.Timers;
using Core.Tools.Timers.ActiveStateMainThreadTimer;
using Core.Tools.Timers.DeferredEvent;
using Core.Tools.Timers.EventWithThrottling;
using Core.Tools.Timers.PowerConsumingTimer;
using Core.Tools.Timers.SystemTimer;
using Core.Tools.Timers.Timer;
using Core.Tools.Timers.TimerSession;
using Core.Tools.Timers.UIThreadTimer;
using Core.Tools.Utf8ToBytes;

namespace Core.Tools
{
    // In each Register, the first type is the implementation, Scope.SingleInstance shares one
    // instance across every resolution, and Scope.InstancePerDependency builds a new instance for
    // each place that asks for it. Listing several service types in one Register, as with the
    // dispatchers or VerboseLoggingService, makes one registration answer for all of them. Some
    // types, such as MainThreadTaskScheduler, are listed under their concrete type only, so they
    // can be requested only by that type. The Tasks. prefix on TaskFactory picks the type from
    // Core.Tools.Tasks. PowerConsumingMainThreadTimer and PowerConsumingUIThreadTimer both list
    // IDispatcherTimer among their service types.
    [Register(typeof(AppServicesInitializedTaskProvider), Scope.SingleInstance, typeof(IAppServicesInitializedTaskProvider))]
    [Register(typeof(VerboseLoggingService), Scope.SingleInstance, typeof(IVerboseLoggingProvider), typeof(IVerboseLoggingService))]
    [Register(typeof(StackTraceParser), Scope.SingleInstance, typeof(IStackTraceParser))]
    [Register(typeof(ErrorReporter), Scope.SingleInstance, typeof(IErrorReporter))]
    [Register(typeof(PerformanceMeasuresFormattingService), Scope.SingleInstance, typeof(IPerformanceMeasuresFormattingService))]
    [Register(typeof(StopwatchMeasurementsService), Scope.InstancePerDependency, typeof(IStopwatchMeasurementsService))]
    [Register(typeof(PrivateCancellationToken), Scope.InstancePerDependency, typeof(IPrivateCancellationToken))]
    [Register(typeof(PrivateCancellationTokenFactory), Scope.SingleInstance, typeof(IPrivateCancellationTokenFactory))]
    [Register(typeof(GZipCompressionService), Scope.SingleInstance, typeof(IGZipCompressionService))]
    [Register(typeof(GuidService), Scope.SingleInstance, typeof(IGuidService))]
    [Register(typeof(Md5HashSumService), Scope.SingleInstance, typeof(IMd5HashSumService))]
    [Register(typeof(InfrastructureServices), Scope.SingleInstance, typeof(InfrastructureServices))]
    [Register(typeof(CurrentCultureProvider), Scope.SingleInstance, typeof(ICurrentCultureProvider))]
    [Register(typeof(RandomNumbersService), Scope.SingleInstance, typeof(IRandomNumbersService))]
    [Register(typeof(RandomTimeSpanService), Scope.SingleInstance, typeof(IRandomTimeSpanService))]
    [Register(typeof(MobileThreadDispatcherBackgroundActivityMonitor), Scope.SingleInstance, typeof(MobileThreadDispatcherBackgroundActivityMonitor))]
    [Register(typeof(BackgroundTaskExecutor), Scope.InstancePerDependency, typeof(IBackgroundTaskExecutor))]
    [Register(typeof(MainThreadTaskScheduler), Scope.SingleInstance, typeof(MainThreadTaskScheduler))]
    [Register(typeof(Tasks.TaskFactory), Scope.SingleInstance, typeof(Tasks.ITaskFactory))]
    [Register(typeof(TaskSchedulersProvider), Scope.SingleInstance, typeof(ITaskSchedulersProvider))]
    [Register(typeof(UIThreadTaskScheduler), Scope.SingleInstance, typeof(UIThreadTaskScheduler))]
    [Register(typeof(CurrentThreadIdProvider), Scope.SingleInstance, typeof(ICurrentThreadIdProvider))]
    [Register(typeof(MainThreadIdProvider), Scope.SingleInstance, typeof(IMainThreadIdProvider))]
    [Register(typeof(MobileMainThreadDispatcher), Scope.SingleInstance, typeof(IMainThreadDispatcher), typeof(IMainThreadDispatcherEvents), typeof(IMobileMainThreadDispatcher), typeof(IBlockingMainThreadMarshaller))]
    [Register(typeof(MobileUIThreadDispatcher), Scope.SingleInstance, typeof(IUIThreadDispatcher), typeof(IUIThreadDispatcherEvents), typeof(IMobileUIThreadDispatcher), typeof(IBlockingUIThreadMarshaller))]
    [Register(typeof(MainThreadDispatcherEventsLogCounter), Scope.SingleInstance, typeof(MainThreadDispatcherEventsLogCounter))]
    [Register(typeof(UIThreadDispatcherEventsLogCounter), Scope.SingleInstance, typeof(UIThreadDispatcherEventsLogCounter))]
    [Register(typeof(HasChangesAggregatorFactory), Scope.SingleInstance, typeof(IHasChangesAggregatorFactory))]
    [Register(typeof(WhenAnyChangedEventSourceFactory), Scope.SingleInstance, typeof(IWhenAnyChangedEventSourceFactory))]
    [Register(typeof(MainThreadTaskFactory), Scope.SingleInstance, typeof(IMainThreadTaskFactory), typeof(MainThreadTaskFactory))]
    [Register(typeof(UIThreadTaskFactory), Scope.SingleInstance, typeof(UIThreadTaskFactory))]
    [Register(typeof(ThreadSleepService), Scope.SingleInstance, typeof(IThreadSleepService))]
    [Register(typeof(StopwatchFactory), Scope.SingleInstance, typeof(IStopwatchFactory))]
    [Register(typeof(IntTickProvider), Scope.SingleInstance, typeof(IIntTickProvider))]
    [Register(typeof(LongTickProvider), Scope.SingleInstance, typeof(ILongTickProvider))]
    [Register(typeof(TimerFactory), Scope.SingleInstance, typeof(ITimerFactory), typeof(TimerFactory))]
    [Register(typeof(TimeZoneService), Scope.SingleInstance, typeof(ITimeZoneService))]
    [Register(typeof(TaskCompletionSourceService), Scope.SingleInstance, typeof(ITaskCompletionSourceService))]
    [Register(typeof(CancelableActionFactory), Scope.SingleInstance, typeof(ICancelableActionFactory))]
    [Register(typeof(ActiveStateMainThreadTimerFactory), Scope.SingleInstance, typeof(IActiveStateMainThreadTimerFactory))]
    [Register(typeof(DeferredEventsFactory), Scope.SingleInstance, typeof(IDeferredEventsFactory))]
    [Register(typeof(EventWithThrottlingFactory), Scope.SingleInstance, typeof(IEventWithThrottlingFactory))]
    [Register(typeof(PowerConsumingMainThreadTimer), Scope.InstancePerDependency, typeof(IDispatcherTimer), typeof(IPowerConsumingMainThreadTimer))]
    [Register(typeof(PowerConsumingMainThreadTimerFactory), Scope.SingleInstance, typeof(IPowerConsumingMainThreadTimerFactory))]
    [Register(typeof(PowerConsumingUIThreadTimer), Scope.InstancePerDependency, typeof(IDispatcherTimer), typeof(IPowerConsumingUIThreadTimer))]
    [Register(typeof(PowerConsumingUIThreadTimerFactory), Scope.SingleInstance, typeof(IPowerConsumingUIThreadTimerFactory))]
    [Register(typeof(SystemTimersFactory), Scope.SingleInstance, typeof(ISystemTimersFactory))]
    [Register(typeof(TimerSessionFactory), Scope.SingleInstance, typeof(ITimerSessionFactory))]
    [Register(typeof(UIThreadTimerFactory), Scope.SingleInstance, typeof(IUIThreadTimerFactory))]
    [Register(typeof(Utf8ToBytesService), Scope.SingleInstance, typeof(IUtf8ToBytesService))]
    public sealed class GeneratedAssemblyModule
    {
        
    }
}
