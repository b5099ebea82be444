/*
 * Gives each networking test a simulated device plus the networking module's configuration, status
 * and Wi-Fi connector, all bound to that one device. xUnit builds a new instance per test, so
 * every test starts on a fresh device.
 */
using Fenlario.NET.Sdk.Comm;
using Fenlario.NET.Sdk.Networking;
using Fenlario.NET.Sdk.Networking.Configuration;
using Fenlario.NET.Sdk.Networking.Status;
using Fenlario.NET.Sdk.Networking.WiFiConnection;
using ProvisioningApp.Tests.Files;

namespace ProvisioningApp.Tests.Networking;

/// <summary>
/// The networking module's objects on a fresh simulated device.
/// </summary>
public abstract class NetworkingTestsBase
{
    protected NetworkingTestsBase()
    {
        (var api, Device) = SimulatedSdk.Start();
        var module = new NetworkingModule(api);
        // Single throws unless the simulated SDK reports exactly one device, which the three
        // objects below are bound to.
        var device = api.CurrentDevices.Single();
        Config = module.CreateConfiguration(device);
        Status = module.CreateStatus(device);
        Connector = module.CreateWiFiConnector(device);
    }

    protected SimulatedDevice Device { get; }

    protected INetworkConfiguration Config { get; }

    protected INetworkStatus Status { get; }

    protected IWiFiConnector Connector { get; }
}
