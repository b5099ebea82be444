/*
 * Checks that the shell host starts a registered background service and keeps running it after a
 * run throws. The first run fails, the second completes SecondRun, and the test waits on that.
 */
using alroZa.Core.IoC;
using alroZa.ShellHost;
using Microsoft.Extensions.Hosting;
using Xunit;

namespace ProvisioningApp.Tests.ShellHost;

[RegisterAsGlobalSingleton]
public class CountingBackgroundService : ShellBackgroundService
{
    public CountingBackgroundService(IShellBackgroundServiceContext context) : base(context, nameof(CountingBackgroundService))
    {
    }

    /// <summary>
    /// Asynchronous continuations keep the waiting test from resuming inline inside the service's
    /// run.
    /// </summary>
    public TaskCompletionSource SecondRun { get; } = new(TaskCreationOptions.RunContinuationsAsynchronously);

    private int _runs;

    protected override TimeSpan Interval => TimeSpan.FromMilliseconds(10);

    protected override Task ExecuteOnceAsync(CancellationToken stoppingToken)
    {
        // A failing run is logged and the loop goes on.
        if (++_runs == 1) throw new InvalidOperationException("first run fails");
        // TrySetResult because later runs keep calling it, and SetResult would throw once the task
        // is complete.
        SecondRun.TrySetResult();
        return Task.CompletedTask;
    }
}

public class ShellHostTests
{
    [Fact]
    public async Task The_host_runs_the_background_service_and_keeps_it_going_after_a_failure()
    {
        using var host = TestHost.Build();
        await host.StartAsync();
        var service = host.Get<CountingBackgroundService>();
        // Fails the test with a timeout if the second run has not happened within five seconds.
        await service.SecondRun.Task.WaitAsync(TimeSpan.FromSeconds(5));
        await host.StopAsync();
    }
}
