// Stand-in for the device, which is not served: what a simulated device starts with, as read from
// devices.json.
using System.Text.Json;

namespace Fenlario.NET.Sdk.Comm;

internal sealed record DeviceData(
    string SerialNumber,
    string Name,
    int ProductId,
    int VendorId,
    string? NtpServer,
    InterfaceData Ethernet,
    InterfaceData WiFi,
    Dictionary<string, JsonElement> Properties,
    SimulatedWiFiNetwork[] WiFiNetworks);

/// <summary>
/// Address is the one the interface gets by DHCP, StaticAddress the one it uses without DHCP.
/// </summary>
internal sealed record InterfaceData(string Mac, string Address, string StaticAddress, string SubnetMask, string Gateway, string Dns);

/// <summary>
/// A Wi-Fi network in the device's reach. Access: 0 open, 1 WPA, 2 WPA2; Auth: one byte per
/// supported authentication, 1 EAP, 2 PSK, 3 EAP with fast transition, 4 PSK with fast transition.
/// Password is the passphrase, or with Username the 802.1X credentials.
/// </summary>
public sealed record SimulatedWiFiNetwork(
    string Ssid,
    string Bssid,
    int FrequencyMhz,
    int SignalDbm,
    int Access,
    int[] Auth,
    string? Password = null,
    string? Username = null);
