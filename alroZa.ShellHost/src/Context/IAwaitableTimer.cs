/*
 * Abstraction of a cancellable delay, used by the background service loop between runs.
 */
namespace alroZa.ShellHost.Context;

internal interface IAwaitableTimer
{
    Task DelayAsync(TimeSpan delay, CancellationToken cancellationToken);
}
