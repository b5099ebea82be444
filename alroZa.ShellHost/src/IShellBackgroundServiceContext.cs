/*
 * Gives background services their logger and timer; both members are declared internal rather than
 * public.
 */
using alroZa.Core.Logging;
using alroZa.ShellHost.Context;

namespace alroZa.ShellHost;

public interface IShellBackgroundServiceContext
{
    internal ILog Log { get; }
    internal IAwaitableTimer AwaitableTimer { get; }
}
