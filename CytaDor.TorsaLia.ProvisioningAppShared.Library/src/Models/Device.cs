using CytaDor.TorsaLia.DeviceModels.Contracts.Devices;
using CytaDor.TorsaLia.ProvisioningAppShared.Library.Client;

namespace CytaDor.TorsaLia.ProvisioningAppShared.Library.Models
{
    /// <summary>
    /// A device with its firmware, security settings and network state.
    /// </summary>
    /// <param name="DeviceName">The name of the device.</param>
    /// <param name="DeviceId">The device's ID.</param>
    /// <param name="ProductId">The device's product ID.</param>
    /// <param name="Firmware">The device's firmware.</param>
    /// <param name="Variant">The device's variant.</param>
    /// <param name="SerialNumber">The device's serial number.</param>
    /// <param name="EapMethod">The device's Eap method.</param>
    /// <param name="AuthenticationMethod">The device's authentication method.</param>
    /// <param name="ProxyHash">The device's proxy hash.</param>
    /// <param name="EthernetEnabled">The device's ethernet status.</param>
    /// <param name="IpAddress">The device's ip address.</param>
    /// <param name="Connected">The device's wifi status.</param>
    public record Device(
        string DeviceName,
        string DeviceId,
        int ProductId,
        Firmware Firmware,
        string Variant,
        string SerialNumber,
        string EapMethod,
        string AuthenticationMethod,
        string ProxyHash,
        bool EthernetEnabled = false,
        string IpAddress = Constants.InitialIpAddress,
        bool Connected = false
    );
}
