using System.Runtime.CompilerServices;
using AppStubs;
using Core.Tools.Application.Instrumentation;
using Core.Tools.Threading.Asserts;
using Core.Tools.Threading.Dispatcher;
using StrongInject;

// The library keeps its dispatchers, asserts and test tools in static state: one app for the run.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Core.Tools.Tests;

/// <summary>
/// The app's start, done once for the whole test run as example/Program.cs does it.
/// </summary>
public static class TestApp
{
    public static readonly TimeSpan Timeout = TimeSpan.FromSeconds(10);

    /// <summary>
    /// Short timer intervals, and the window in which a rule says nothing more happens.
    /// </summary>
    public static readonly TimeSpan TimerInterval = TimeSpan.FromMilliseconds(10);
    public static readonly TimeSpan QuietWindow = TimeSpan.FromMilliseconds(150);

    public static AppContainer Container { get; private set; } = null!;

    public static T Resolve<T>() => ((IContainer<T>)Container).Resolve().Value;

    public static Task<T> OnMainThread<T>(Func<T> func) =>
        InfrastructureServices.MainThreadDispatcher.ExecuteAsync(func, "Test", DispatcherPriority.Middle, CancellationToken.None);

    public static Task OnMainThread(Action action) =>
        InfrastructureServices.MainThreadDispatcher.ExecuteAsync(action, "Test", DispatcherPriority.Middle, CancellationToken.None);

    public static bool IsMainThread => Environment.CurrentManagedThreadId == Container.MainThreadExecutor.ThreadId;

    public static bool IsUIThread => Environment.CurrentManagedThreadId == Container.UIThreadExecutor.ThreadId;

    /// <summary>
    /// Runs when the test assembly loads, before any test reads the static dispatchers.
    /// </summary>
    [ModuleInitializer]
    internal static void Start()
    {
        Container = new AppContainer();
        TestTools.Initialize(false);
        Container.Resolve<InfrastructureServices>();
        MainThreadAssert.Initialize(new CheckThreadStrategy(Container.MainThreadExecutor.ThreadId!.Value));
        UIThreadAssert.Initialize(new CheckThreadStrategy(Container.UIThreadExecutor.ThreadId!.Value));
    }
}
