using System.Text.Json;
using alroZa.Core.IoC;
using alroZa.Core.Settings;
using alroZa.ShellHost;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using ProvisioningApp.Tests.Device;
using Xunit;

namespace ProvisioningApp.Tests.Library;

/// <summary>
/// The backend stand-in on a free loopback port, and hosts of the library whose settings point at it.
/// Local application data (the firmware cache) goes to a folder of its own while the fixture lives.
/// </summary>
[DoNotRegisterInIoc]
public sealed class BackendFixture : IAsyncLifetime
{
    private readonly WebApplication _backend =
        ProvisioningBackend.Program.Create(["--urls", "http://127.0.0.1:0", "--Logging:LogLevel:Default=Warning"]);
    private readonly string _dataHome = Directory.CreateTempSubdirectory().FullName;
    private readonly string? _previousDataHome = Environment.GetEnvironmentVariable("XDG_DATA_HOME");

    public string Url { get; private set; } = string.Empty;

    public HttpClient Http { get; } = new();

    public async Task InitializeAsync()
    {
        await _backend.StartAsync();
        Url = _backend.Urls.Single();
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", _dataHome);
    }

    public async Task DisposeAsync()
    {
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", _previousDataHome);
        Http.Dispose();
        await _backend.DisposeAsync();
        Directory.Delete(_dataHome, true);
    }

    /// <summary>
    /// What the backend stand-in received at the path (log or analytics events), as it lets a test see.
    /// </summary>
    public async Task<List<JsonElement>> Received(string path) =>
        JsonSerializer.Deserialize<List<JsonElement>>(await Http.GetStringAsync(Url + path))!;

    /// <summary>
    /// Builds the host as the program does; the settings are environment variables while the host
    /// reads its configuration, which it does once.
    /// </summary>
    public IHost BuildHost(params (string Key, string? Value)[] overrides) => BuildHost(_ => { }, overrides);

    /// <summary>
    /// The services given are added last, so they replace the stand-ins of the same type.
    /// </summary>
    public IHost BuildHost(Action<IServiceCollection> services, params (string Key, string? Value)[] overrides)
    {
        var settings = new Dictionary<string, string?>
        {
            ["TorsaLia.ProvisioningApp.ProvisioningOperations.Uri"] = $"{Url}/ops",
            ["TorsaLia.ProvisioningApp.Uri"] = $"{Url}/internal",
            ["CytaDor.TorsaLia.GlobalModelService.Firmware.Uri.Public"] = $"{Url}/gms",
            ["TorsaLia.ProvisioningApp.GoogleAnalytics.MeasurementProtocolEndpoint"] = $"{Url}/mp/collect?measurement_id={{0}}&api_secret={{1}}",
            ["TorsaLia.ProvisioningApp.GoogleAnalytics.MeasurementId"] = "G-TESTS",
            ["TorsaLia.ProvisioningApp.GoogleAnalytics.Secret"] = "tests-secret",
        };
        foreach (var (key, value) in overrides)
        {
            settings[key] = value;
        }

        var previous = settings.Keys.ToDictionary(key => key, key => Environment.GetEnvironmentVariable(key.Replace('.', '_')));
        try
        {
            foreach (var (key, value) in settings)
            {
                Environment.SetEnvironmentVariable(key.Replace('.', '_'), value);
            }

            var host = AlrozaShellHost.CreateBuilder("ProvisioningAppClient")
                .ConfigureServices(collection => services(collection.AddHttpClient().AddSingleton(new StateRecorder().AppState)))
                .Build();
            host.Services.GetRequiredService<ISettings>().GetOptionalSetting("TorsaLia.ProvisioningApp.Uri");
            return host;
        }
        finally
        {
            foreach (var (key, value) in previous)
            {
                Environment.SetEnvironmentVariable(key.Replace('.', '_'), value);
            }
        }
    }
}
