/*
 * Checks the StrongInject-generated AppContainer by reflecting over each IContainer<T> interface
 * it implements, resolving every one and asserting the owned value is not null. It then checks
 * that the container's dispatchers are the ones InfrastructureServices exposes, and that they
 * differ from TestApp's. The finally block disposes the container and rebuilds
 * InfrastructureServices from TestApp's dispatchers, so later tests get the shared ones back.
 */
using AppStubs;
using Core.Tools.Threading.Dispatcher;
using StrongInject;

namespace Core.Tools.Tests;

public class ContainerTests
{
    [Fact]
    public void The_module_resolves_every_service_and_InfrastructureServices_publishes_the_dispatchers()
    {
        var containerTypes = typeof(AppContainer).GetInterfaces()
                                                 .Where(type => type.IsGenericType && type.GetGenericTypeDefinition() == typeof(IContainer<>))
                                                 .ToArray();
        var container = new AppContainer();
        try
        {
            foreach (var containerType in containerTypes)
            {
                // Resolve takes no parameters, so it is invoked with null arguments. Value is read
                // by reflection because T differs per interface.
                var owned = containerType.GetMethod(nameof(IContainer<object>.Resolve))!.Invoke(container, null)!;
                Assert.NotNull(owned.GetType().GetProperty(nameof(Owned<object>.Value))!.GetValue(owned));
            }

            Assert.Same(container.Resolve<IMobileMainThreadDispatcher>().Value, InfrastructureServices.MainThreadDispatcher);
            Assert.Same(container.Resolve<IUIThreadDispatcher>().Value, InfrastructureServices.UIThreadDispatcher);
            // TestApp's own dispatcher must differ, which shows this container replaced what
            // InfrastructureServices publishes rather than sharing it.
            Assert.NotSame(TestApp.Resolve<IUIThreadDispatcher>(), InfrastructureServices.UIThreadDispatcher);
        }
        finally
        {
            container.Dispose();
            // The instance is created only for its side effect of republishing TestApp's
            // dispatchers. Other tests read InfrastructureServices and expect TestApp's threads.
            _ = new InfrastructureServices(TestApp.Resolve<IMobileMainThreadDispatcher>(), TestApp.Resolve<IUIThreadDispatcher>());
        }
    }
}
