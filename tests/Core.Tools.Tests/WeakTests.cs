/*
 * Tests for weak event and weak reference helpers. The first test subscribes instance and static
 * handlers to a WeakEvent, removes one, lets another be collected, then checks call counts after
 * raising. The second test checks equality and hashing of weak references to live and collected
 * targets. Helpers marked NoInlining create their objects in a separate frame, so the test's own
 * locals do not hold them when GC.Collect runs.
 */
using System.Runtime.CompilerServices;
using Core.Tools.Extensions;
using Core.Tools.Weak;

namespace Core.Tools.Tests;

public class WeakTests
{
    private static int _staticCalls;

    [Fact]
    public void Weak_event_calls_live_and_static_handlers_and_forgets_removed_and_collected_ones()
    {
        var weakEvent = new WeakEvent();
        var oneShot = new Listener { Unsubscribes = weakEvent };
        var listener = new Listener();
        var removed = new Listener();
        weakEvent.Add(oneShot.OnRaised);
        weakEvent.Add(listener.OnRaised);
        weakEvent.Add(OnStaticRaised);
        weakEvent.Add(removed.OnRaised);
        weakEvent.Remove(removed.OnRaised);
        var collected = AddCollectableListener(weakEvent);

        EventHandler asWeak = ((EventHandler)listener.OnRaised).AsWeak();

        GC.Collect();
        weakEvent.Raise(this);
        weakEvent.Raise(this);
        asWeak(this, EventArgs.Empty);

        // The one-shot listener removes itself during its first call, so the second Raise no
        // longer reaches it.
        Assert.Equal(1, oneShot.Calls);
        // Two raises plus the direct call through the AsWeak wrapper give three.
        Assert.Equal(3, listener.Calls);
        Assert.Equal(2, _staticCalls);
        Assert.Equal(0, removed.Calls);
        Assert.False(collected.IsAlive);
    }

    [Fact]
    public void Weak_references_compare_by_live_target_and_keep_their_hash()
    {
        var target = new Listener();
        var first = target.AsWeakReference();
        var second = new Weak.WeakReference<Listener>(target);
        var dead = CreateDeadReference(out var hashCode);

        GC.Collect();

        Assert.True(first == second);
        Assert.Equal(first.GetHashCode(), second.GetHashCode());
        Assert.Same(target, first.Target);
        Assert.False(dead.IsAlive);
        // Two references whose targets were both collected still compare unequal.
        Assert.False(dead.Equals(CreateDeadReference(out _)));
        // The hash captured while the target was alive must stay the same after it is collected.
        Assert.Equal(hashCode, dead.GetHashCode());
        Assert.True(first != dead);
    }

    private static void OnStaticRaised(object? sender, EventArgs args) => _staticCalls++;

    /// <summary>
    /// NoInlining keeps the listener local to this frame, so afterwards only the event subscription
    /// and a weak reference point to it.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private static WeakReference AddCollectableListener(WeakEvent weakEvent)
    {
        var listener = new Listener();
        weakEvent.Add(listener.OnRaised);
        return new WeakReference(listener);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static Weak.WeakReference<Listener> CreateDeadReference(out int hashCode)
    {
        var listener = new Listener();
        hashCode = listener.GetHashCode();
        return listener.AsWeakReference();
    }

    private sealed class Listener
    {
        public int Calls { get; private set; }

        public WeakEvent? Unsubscribes { get; init; }

        public void OnRaised(object? sender, EventArgs args)
        {
            Calls++;
            Unsubscribes?.Remove(OnRaised);
        }
    }
}
