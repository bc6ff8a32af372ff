// Stand-in for the app's composition root: one StrongInject container over the library's module,
// StrongInject's StandardModule (for Lazy<>) and the app's stand-ins in this folder.
using Core.Tools;
using Core.Tools.Application;
using Core.Tools.Application.Configuration;
using Core.Tools.Application.Exceptions;
using Core.Tools.Application.Instrumentation;
using Core.Tools.Application.Instrumentation.Log;
using Core.Tools.Application.Instrumentation.Log.Sentry;
using Core.Tools.Application.Instrumentation.Performance;
using Core.Tools.Callbacks;
using Core.Tools.Cancellation;
using Core.Tools.Compression;
using Core.Tools.Guid;
using Core.Tools.HashSum;
using Core.Tools.Localization;
using Core.Tools.Performance;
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
using Core.Tools.Timers.ActiveStateMainThreadTimer;
using Core.Tools.Timers.DeferredEvent;
using Core.Tools.Timers.EventWithThrottling;
using Core.Tools.Timers.PowerConsumingTimer;
using Core.Tools.Timers.SystemTimer;
using Core.Tools.Timers.TimerSession;
using Core.Tools.Timers.UIThreadTimer;
using Core.Tools.Utf8ToBytes;
using StrongInject;
using StrongInject.Modules;

namespace AppStubs;

[RegisterModule(typeof(GeneratedAssemblyModule))]
[RegisterModule(typeof(StandardModule))]
public partial class AppContainer :
    IContainer<InfrastructureServices>,
    IContainer<IAppServicesInitializedTaskProvider>,
    IContainer<IVerboseLoggingProvider>,
    IContainer<IVerboseLoggingService>,
    IContainer<IStackTraceParser>,
    IContainer<IErrorReporter>,
    IContainer<IPerformanceMeasuresFormattingService>,
    IContainer<IStopwatchMeasurementsService>,
    IContainer<IPrivateCancellationToken>,
    IContainer<IPrivateCancellationTokenFactory>,
    IContainer<IGZipCompressionService>,
    IContainer<IGuidService>,
    IContainer<IMd5HashSumService>,
    IContainer<ICurrentCultureProvider>,
    IContainer<IRandomNumbersService>,
    IContainer<IRandomTimeSpanService>,
    IContainer<MobileThreadDispatcherBackgroundActivityMonitor>,
    IContainer<IBackgroundTaskExecutor>,
    IContainer<MainThreadTaskScheduler>,
    IContainer<ITaskFactory>,
    IContainer<ITaskSchedulersProvider>,
    IContainer<UIThreadTaskScheduler>,
    IContainer<ICurrentThreadIdProvider>,
    IContainer<IMainThreadIdProvider>,
    IContainer<IMainThreadDispatcher>,
    IContainer<IMainThreadDispatcherEvents>,
    IContainer<IMobileMainThreadDispatcher>,
    IContainer<IBlockingMainThreadMarshaller>,
    IContainer<IUIThreadDispatcher>,
    IContainer<IUIThreadDispatcherEvents>,
    IContainer<IMobileUIThreadDispatcher>,
    IContainer<IBlockingUIThreadMarshaller>,
    IContainer<MainThreadDispatcherEventsLogCounter>,
    IContainer<UIThreadDispatcherEventsLogCounter>,
    IContainer<IHasChangesAggregatorFactory>,
    IContainer<IWhenAnyChangedEventSourceFactory>,
    IContainer<IMainThreadTaskFactory>,
    IContainer<MainThreadTaskFactory>,
    IContainer<UIThreadTaskFactory>,
    IContainer<IThreadSleepService>,
    IContainer<IStopwatchFactory>,
    IContainer<IIntTickProvider>,
    IContainer<ILongTickProvider>,
    IContainer<ITimerFactory>,
    IContainer<TimerFactory>,
    IContainer<ITimeZoneService>,
    IContainer<ITaskCompletionSourceService>,
    IContainer<ICancelableActionFactory>,
    IContainer<IActiveStateMainThreadTimerFactory>,
    IContainer<IDeferredEventsFactory>,
    IContainer<IEventWithThrottlingFactory>,
    IContainer<IPowerConsumingMainThreadTimer>,
    IContainer<IPowerConsumingMainThreadTimerFactory>,
    IContainer<IPowerConsumingUIThreadTimer>,
    IContainer<IPowerConsumingUIThreadTimerFactory>,
    IContainer<ISystemTimersFactory>,
    IContainer<ITimerSessionFactory>,
    IContainer<IUIThreadTimerFactory>,
    IContainer<IUtf8ToBytesService>
{
    [Instance] public IMainThreadExecutor MainThreadExecutor { get; } = new MainThreadExecutor();
    [Instance] public IUIThreadExecutor UIThreadExecutor { get; } = new UIThreadExecutor();
    [Instance(Options.AsImplementedInterfaces)] public ApplicationState ApplicationState { get; } = new();
    [Instance] public ISentryWrapperService SentryWrapperService { get; } = new SentryWrapperService();
    [Instance] public IMemoryStatusService MemoryStatusService { get; } = new MemoryStatusService();
    [Instance] public IPlatformSpecificSystemTrace PlatformSpecificSystemTrace { get; } = new PlatformSpecificSystemTrace();
}
