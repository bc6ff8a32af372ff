/*
 * Checks the token pair made by the container's factory. Cancelling the private side must show on
 * every view of the public side, including the Canceled event and ThrowIfCancellationRequested.
 * Tokens must also be independent of each other.
 */
using Core.Tools.Cancellation;

namespace Core.Tools.Tests;

public class CancellationTests
{
    [Fact]
    public void Owner_cancels_and_the_public_side_observes_it()
    {
        var token = TestApp.Resolve<IPrivateCancellationTokenFactory>().Create();
        var canceledRaised = false;
        token.PublicToken.Canceled += () => canceledRaised = true;

        token.Cancel();

        Assert.True(token.IsCanceled);
        Assert.True(token.PublicToken.IsCanceled);
        Assert.True(token.PublicToken.SystemThreadingToken.IsCancellationRequested);
        // Already set when Cancel returns, because CancellationTokenSource runs registered
        // callbacks synchronously and PublicCancellationToken registered one that raises Canceled.
        Assert.True(canceledRaised);
        Assert.Throws<OperationCanceledException>(token.PublicToken.ThrowIfCancellationRequested);
    }

    [Fact]
    public void Each_token_is_independent_and_only_TryCancel_accepts_a_cancelled_token()
    {
        var factory = TestApp.Resolve<IPrivateCancellationTokenFactory>();
        var first = factory.Create();
        var second = factory.Create();

        first.TryCancel();
        first.TryCancel();

        Assert.False(second.IsCanceled);
        Assert.Throws<InvalidOperationException>(first.Cancel);
        Assert.False(PublicCancellationToken.None.IsCanceled);
    }
}
