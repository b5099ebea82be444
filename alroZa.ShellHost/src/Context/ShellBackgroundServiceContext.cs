/*
 * Bundles the logger and the delay timer that a shell background service needs into one
 * constructor dependency.
 */
using alroZa.Core.Logging;

namespace alroZa.ShellHost.Context;

internal class ShellBackgroundServiceContext : IShellBackgroundServiceContext
{
    public ShellBackgroundServiceContext(ILog log, IAwaitableTimer awaitableTimer)
    {
        Log = log;
        AwaitableTimer = awaitableTimer;
    }

    public ILog Log { get; }
    public IAwaitableTimer AwaitableTimer { get; }
}
