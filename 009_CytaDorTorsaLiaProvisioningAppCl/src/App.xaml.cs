using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Windows;
using alroZa.ShellHost;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace CytaDor.TorsaLia.ProvisioningAppClient;


public class App : Application
{
    private bool _contentLoaded;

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
        if (Host != null)
        {
            await Host.StopAsync();
            Host.Dispose();
            Host = null;
        }
    }



    [DebuggerNonUserCode]
    [GeneratedCode("PresentationBuildTasks", "8.0.23.0")]
    public void InitializeComponent()
    {
        if (_contentLoaded)
        {
            return;
        }

        _contentLoaded = true;
        Exit += new ExitEventHandler(OnExit);
        Startup += new StartupEventHandler(OnStartup);
        global::System.Uri resourceLocater = new global::System.Uri("/TorsaLia Provisioning;component/app.xaml", global::System.UriKind.Relative);
        Application.LoadComponent(this, resourceLocater);
    }

    [global::System.STAThreadAttribute]
    [DebuggerNonUserCode]
    [GeneratedCode("PresentationBuildTasks", "8.0.23.0")]
    public static void Main()
    {
        global::CytaDor.TorsaLia.ProvisioningAppClient.App app = new global::CytaDor.TorsaLia.ProvisioningAppClient.App();
        app.InitializeComponent();
        app.Run();
    }
}
