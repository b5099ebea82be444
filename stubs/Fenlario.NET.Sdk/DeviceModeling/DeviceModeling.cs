// Stand-in for the device SDK core, which is not served: the model parameters of a device, of
// which the client reads the variant.
using Fenlario.NET.Sdk.Comm;
using Fenlario.NET.Sdk.Core.Types;

namespace Fenlario.NET.Sdk.DeviceModeling;

public class DeviceModelParametersProvider
{
    public Task<DeviceModelParameters> GetDeviceModelParameters(IDevice device)
    {
        var variant = ((SimulatedDevice)device).GetProperty("variant").AsInteger();
        return Task.FromResult<DeviceModelParameters>(new GnpDeviceModelParameters(new DeviceVariant(variant)));
    }
}

public abstract class DeviceModelParameters
{
}

public sealed class GnpDeviceModelParameters(DeviceVariant variant) : DeviceModelParameters
{
    public DeviceVariant Variant { get; } = variant;
}

public sealed class DeviceVariant(int value)
{
    /// <summary>
    /// Two or more upper-case hex digits, e.g. "0A".
    /// </summary>
    public string HexForm { get; } = value.ToString("X2");
}
