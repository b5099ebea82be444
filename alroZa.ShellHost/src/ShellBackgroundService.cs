/*
 * Base for hosted services that repeat a unit of work on a fixed interval until the host stops or
 * the subclass sets StopExecution. Each pass runs ExecuteOnceAsync and waits for Interval; a
 * constructor flag decides whether the wait comes before or after the work. Every callback goes
 * through a wrapper that ignores cancellation during shutdown and sends any other exception to
 * HandleException, so one failing pass does not end the loop. After the loop, OnStoppingAsync runs
 * once, and the start, stop and final exit are each logged with the service name.
 */
using alroZa.ShellHost.Context;
using Microsoft.Extensions.Hosting;

namespace alroZa.ShellHost;

public abstract class ShellBackgroundService : BackgroundService
{
    /// <summary>
    /// When true, the service waits for Interval before each run instead of after it, so the first
    /// run is delayed too.
    /// </summary>
    private readonly bool _waitBeforeExecute;
    protected abstract TimeSpan Interval { get; }
    protected IShellBackgroundServiceContext Context { get; }
    protected string ServiceName { get; }

    protected ShellBackgroundService(IShellBackgroundServiceContext context, string serviceName) : this(context, serviceName, false)
    { }

    protected ShellBackgroundService(IShellBackgroundServiceContext context, string serviceName, bool waitBeforeExecute)
    {
        Context = context;
        ServiceName = serviceName;
        _waitBeforeExecute = waitBeforeExecute;
    }

    /// <summary>
    /// Setting this during a run ends the loop after the current pass and also makes any pending
    /// wait return at once.
    /// </summary>
    protected bool StopExecution { get; set; }
    protected virtual bool LogErrorAsWarning => false;

    public override Task StartAsync(CancellationToken cancellationToken)
    {
        Context.Log.Information("{serviceName} starting", ServiceName);

        return base.StartAsync(cancellationToken);
    }

    public override Task StopAsync(CancellationToken cancellationToken)
    {
        Context.Log.Information("{serviceName} stopping", ServiceName);
        return base.StopAsync(cancellationToken);
    }

    /// <summary>
    /// Runs a single pass directly, bypassing both the loop and the exception wrapper, so
    /// exceptions reach the caller.
    /// </summary>
    internal async Task RunExecuteOnce(CancellationToken cancellationToken)
    {
        await ExecuteOnceAsync(cancellationToken).ConfigureAwait(false);
    }

    protected override async Task ExecuteAsync(CancellationToken stoppingToken)
    {
        while (!stoppingToken.IsCancellationRequested && !StopExecution)
        {
            if (_waitBeforeExecute)
            {
                await ExecuteCallbackAsync(WaitForNextExecutionAsync, stoppingToken).ConfigureAwait(false);
            }

            await ExecuteCallbackAsync(ExecuteOnceAsync, stoppingToken).ConfigureAwait(false);

            // With Interval = 5s and the flag false, the loop runs, waits 5s, runs again; the wait
            // is skipped once shutdown has begun.
            if (!_waitBeforeExecute && !stoppingToken.IsCancellationRequested)
            {
                await ExecuteCallbackAsync(WaitForNextExecutionAsync, stoppingToken).ConfigureAwait(false);
            }
        }

        try
        {
            // OnStoppingAsync receives stoppingToken, which is usually already cancelled here, and
            // any exception it throws is only logged.
            await OnStoppingAsync(stoppingToken).ConfigureAwait(false);
        }
        catch (Exception e)
        {
            Context.Log.Error(e, "{serviceName} threw an exception while executing {onStoppingAsync}", ServiceName, nameof(OnStoppingAsync));
        }


        Context.Log.Information("{serviceName} stopped", ServiceName);
    }

    protected abstract Task ExecuteOnceAsync(CancellationToken stoppingToken);

    protected virtual Task OnStoppingAsync(CancellationToken stoppingToken)
    {
        return Task.CompletedTask;
    }

    /// <summary>
    /// The default only logs; an override that throws falls back to default logging in the wrapper.
    /// </summary>
    protected virtual Task HandleException(Exception e)
    {
        ArgumentNullException.ThrowIfNull(e);

        DefaultHandleException(e);

        return Task.CompletedTask;
    }

    private async Task WaitForNextExecutionAsync(CancellationToken cancellationToken)
    {
        // A zero or negative Interval means no wait, so the passes run back to back.
        if (Interval <= TimeSpan.Zero || StopExecution)
        {
            return;
        }

        if (cancellationToken.IsCancellationRequested)
        {
            return;
        }

        await Context.AwaitableTimer.DelayAsync(Interval, cancellationToken).ConfigureAwait(false);
    }

    private async Task ExecuteCallbackAsync(Func<CancellationToken, Task> callback, CancellationToken stoppingToken)
    {
        try
        {
            // Skips the callback entirely once shutdown has been requested.
            if (!stoppingToken.IsCancellationRequested)
            {
                await callback(stoppingToken).ConfigureAwait(false);
            }
        }
        catch (OperationCanceledException) when (stoppingToken.IsCancellationRequested)
        {
            // All fine
        }
        catch (Exception e)
        {
            // If the handler itself throws, that exception is logged instead, and the original one
            // is not logged again.
            try
            {
                await HandleException(e).ConfigureAwait(false);
            }
            catch (Exception handleException)
            {
                DefaultHandleException(handleException);
            }
        }
    }

    private void DefaultHandleException(Exception e)
    {
        if (LogErrorAsWarning)
        {
            Context.Log.Warning(e, "Service: {serviceName} caught exception: {message}", ServiceName, e.Message);
        }
        else
        {
            Context.Log.Error(e, "Service: {serviceName} caught exception: {message}", ServiceName, e.Message);
        }
    }
}
