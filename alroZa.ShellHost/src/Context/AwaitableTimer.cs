/*
 * Implements the cancellable delay with Task.Delay, which throws a cancellation exception when the
 * token fires.
 */
namespace alroZa.ShellHost.Context;

internal class AwaitableTimer : IAwaitableTimer
{
    public async Task DelayAsync(TimeSpan delay, CancellationToken cancellationToken)
    {
        await Task.Delay(delay, cancellationToken).ConfigureAwait(false);
    }
}
