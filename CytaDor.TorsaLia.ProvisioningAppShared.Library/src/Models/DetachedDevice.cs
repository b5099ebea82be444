using CytaDor.TorsaLia.DeviceModels.Contracts.Devices;
using CytaDor.TorsaLia.ProvisioningAppShared.Library.Client;

namespace CytaDor.TorsaLia.ProvisioningAppShared.Library.Models
{
    /// <summary>
    /// A device known only by its name, ID, product ID and serial number.
    /// </summary>
    /// <param name="DeviceName">The name of the device.</param>
    /// <param name="DeviceId">The device's ID.</param>
    /// <param name="ProductId">The device's product ID.</param>
    /// <param name="SerialNumber">The device's serial number.</param>
    public record DetachedDevice(
        string DeviceName,
        string DeviceId,
        int ProductId,
        string SerialNumber
    ) : Device(
        DeviceName,
        DeviceId,
        ProductId,
        new(),
        string.Empty,
        SerialNumber,
        Constants.EapMethodNone,
        Constants.AuthenticationMethodNone,
        string.Empty
    );
}
