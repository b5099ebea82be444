/*
 * Builds and starts a generic host when the WPF application starts, and stops and disposes it on
 * exit; the Host property is the only state the two handlers share.
 */
using System;
using System.Windows;
using alroZa.ShellHost;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace CytaDor.TorsaLia.ProvisioningAppClient;


public partial class App : Application
{
    public IHost? Host { get; private set; }

    private async void OnStartup(object? sender, StartupEventArgs e)
    {
        Host = AlrozaShellHost.CreateBuilder("ProvisioningAppClient", e.Args)
            .UseContentRoot(AppContext.BaseDirectory)
            .ConfigureServices(x =>
            {
                x.AddHttpClient();
            })
            .ConfigureLogging(x =>
            {
                // Removes every logging provider registered up to this point in the builder chain.
                x.ClearProviders();
            })
            .ConfigureAppConfiguration(ConfigureAppConfiguration)
            .Build();
        await Host.StartAsync();
    }

    private void ConfigureAppConfiguration(HostBuilderContext context, IConfigurationBuilder builder)
    {
        builder.SetBasePath(AppContext.BaseDirectory);
    }


    private async void OnExit(object sender, ExitEventArgs e)
    {
        // Host is still null if exit comes before startup has built it; resetting it to null makes
        // any later call do nothing.
        if (Host != null)
        {
            await Host.StopAsync();
            Host.Dispose();
            Host = null;
        }
    }
}
