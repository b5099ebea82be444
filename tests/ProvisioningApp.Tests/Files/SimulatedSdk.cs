using Fenlario.NET.Sdk.Comm;
using Fenlario.NET.Sdk.Core;

namespace ProvisioningApp.Tests.Files;

/// <summary>
/// Starts the device SDK stand-in with the one simulated device of its devices.json.
/// </summary>
internal static class SimulatedSdk
{
    public static (Api Api, SimulatedDevice Device) Start()
    {
        var api = Api.Create(new Config("tests", "ProvisioningApp.Tests", "test-partner-key"));
        return (api, api.Devices.Single());
    }
}
