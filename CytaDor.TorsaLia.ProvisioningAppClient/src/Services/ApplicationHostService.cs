/*
 * Starts the WPF application under the generic host. StartAsync yields once, runs the activation
 * handlers in order, initializes the SDK service and opens the shell window, and only then
 * registers the stop callbacks. The shell is resolved from the service provider only when no
 * IShellWindow is already open. StopAsync and OnStopped only log, so the one cleanup step is
 * disposing the SDK service from the ApplicationStopping callback.
 */
using System.Windows;
using alroZa.Core.IoC;

using alroZa.Core.Logging;

using CytaDor.TorsaLia.ProvisioningAppClient.Contracts.Services;
using CytaDor.TorsaLia.ProvisioningAppClient.Contracts.Views;

using CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts.Activation;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts.Services;

using Microsoft.Extensions.Hosting;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Services;

/// <summary>
/// Hosted service that runs activation handlers, starts the SDK service, then opens the shell
/// window; the SDK service is disposed when the host begins stopping.
/// </summary>
[RegisterAsGlobalSingleton]
internal class ApplicationHostService : IHostedService
{
    private readonly IAlrozaServiceProvider _serviceProvider;
    private readonly IHostApplicationLifetime _hostApplicationLifetime;
    private readonly IEnumerable<IActivationHandler> _activationHandlers;
    private readonly ILog _log;
    private readonly ISdkService _sdkService;

    public ApplicationHostService(
        IAlrozaServiceProvider serviceProvider,
        IEnumerable<IActivationHandler> activationHandlers,
        IHostApplicationLifetime hostApplicationLifetime,
        ILog log,
        ISdkService sdkService)
    {
        _serviceProvider = serviceProvider;
        _activationHandlers = activationHandlers;
        _hostApplicationLifetime = hostApplicationLifetime;
        _log = log;
        _sdkService = sdkService;
    }

    public async Task StartAsync(CancellationToken cancellationToken)
    {
        // Give the system some time to come alive
        await Task.Yield();

        await HandleActivationAsync();

        // These are registered only after activation finishes; if a handler or SDK initialization
        // throws, the callbacks are never attached.
        _hostApplicationLifetime.ApplicationStopping.Register(OnStopping);
        _hostApplicationLifetime.ApplicationStopped.Register(OnStopped);

        await Task.CompletedTask;
    }

    public async Task StopAsync(CancellationToken cancellationToken)
    {
        _log.Information(nameof(StopAsync));
        await Task.CompletedTask;
    }

    private void OnStopping()
    {
        _log.Information($"{nameof(OnStopping)} Disposing Sdk Service.");
        // This runs through ApplicationStopping, which the host signals before it calls StopAsync
        // on its hosted services.
        _sdkService.Dispose();
    }

    private void OnStopped()
    {
        _log.Information(nameof(OnStopped));
    }

    private async Task HandleActivationAsync()
    {
        // Where is lazy, so each handler's CanHandle is evaluated just before that handler would
        // run, after every earlier handler has finished.
        var activationHandlers = _activationHandlers.Where(h => h.CanHandle());

        foreach (var handler in activationHandlers)
        {
            await handler.HandleAsync();
        }

        // The device SDK starts once, before the shell, so devices already attached are known when
        // the first page asks.
        await _sdkService.Initialize();

        // Looks for an open IShellWindow among the application's windows; if one exists, no second
        // one is created and startup continues after the log line.
        if (!Application.Current.Windows.OfType<IShellWindow>().Any())
        {
            _log.Information($"Activating shell window");
            _serviceProvider.Resolve<IShellWindow>().ShowWindow();
        }
        else
        {
            _log.Fatal("Application failed to open! Window already exists!");
        }

        await Task.CompletedTask;
    }
}
