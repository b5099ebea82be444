using CytaDor.TorsaLia.DeviceModels.Contracts.Devices;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Common.Models.Enums;
using CytaDor.TorsaLia.ProvisioningAppShared.Library.Client;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Library.Common.Models
{
    /// <summary>
    /// Device data intended to be displayed on the UI
    /// </summary>
    public record ClientDevice(string DeviceName, string DeviceId, int ProductId, Firmware Firmware, string Variant, string SerialNumber, string EapMethod, string AuthenticationMethod, CustomTimeZoneInfo? TimeZone, DateTime LastDateTime, string NtpServer, Dictionary<string, WifiNetworkProperties>? WifiNetworks = null, bool EthernetEnabled = false, string IpAddress = Constants.InitialIpAddress, bool Connected = false, NetworkInterface NetworkInterface = NetworkInterface.None, Firmware? NewFirmware = null);
}
