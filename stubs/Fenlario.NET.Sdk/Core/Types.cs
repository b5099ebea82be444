// Stand-in for the device SDK core, which is not served: the API and device interfaces the
// modules and the client library use.
using Fenlario.NET.Sdk.GNP.Types;

namespace Fenlario.NET.Sdk.Core.Types;

public interface IApi
{
    /// <summary>
    /// The devices attached now.
    /// </summary>
    IEnumerable<IDevice> CurrentDevices { get; }

    event EventHandler<IDevice>? DeviceAttached;

    event EventHandler<IDevice>? DeviceDetached;
}

public interface IApiInternal
{
    ILogger? Logger { get; }
}

public interface IDevice
{
    string SerialNumber { get; }

    string Name { get; }

    int ProductId { get; }

    int VendorId { get; }
}

public interface IDeviceInternal : IDevice
{
    IGnpChannel GetGnpChannel();
}

public interface ILogger
{
    void Write(string message);
}

public static class DeviceExtensions
{
    public static IGnpChannel GetGnpChannel(this IDevice device) => ((IDeviceInternal)device).GetGnpChannel();
}
