/*
 * Parses the current WLAN connection state. A status byte comes first, then the WiFiDto fields,
 * then an access byte and an authentication byte. The result is null when the status is not
 * connected.
 */
namespace Fenlario.NET.Sdk.Networking.Gnp;

using System.Linq;
using System.Net.NetworkInformation;
using Fenlario.NET.Sdk.Networking.Status;

/// <summary>
/// Information about the current device state.
/// </summary>
internal class WlanConnectionInfoDto : WiFiDto
{
    private const byte WlanConnected = 1;

    public WiFiAccessProtocol AccessProtocol { get; }
    public bool FastTransition { get; }

    public WlanConnectionInfoDto(PhysicalAddress bssid, string ssid, double frequencyGhz,
        int signalStrengthDbm, WiFiAccessProtocol accessProtocol, bool fastTransition)
        : base(bssid, ssid, frequencyGhz, signalStrengthDbm)
    {
        AccessProtocol = accessProtocol;
        FastTransition = fastTransition;
    }

    public static new WlanConnectionInfoDto? Deserialize(byte[] payload)
    {
        // Only status byte 1 counts as connected. Any other value returns null before the rest of
        // the payload is read.
        bool connected = payload[0] == WlanConnected;
        if (!connected)
        {
            return null;
        }

        // Skipping the status byte shifts the WiFiDto layout by one, so its bytes 0–40 are payload
        // bytes 1–41. That puts access at 42 and authentication at 43, so a connected payload
        // needs at least 44 bytes.
        var connectionInfo = WiFiDto.Deserialize(payload.Skip(1).ToArray());

        // The authentication byte 43 is read twice: with the access byte to choose the protocol,
        // and alone for the fast-transition flag.
        return new WlanConnectionInfoDto(connectionInfo.Bssid, connectionInfo.Ssid, connectionInfo.FrequencyGhz, connectionInfo.SignalStrengthDbm, WlanModeSerializer.ParseAccessProtocol(payload[42], payload[43]), WlanModeSerializer.ParseFastTransition(payload[43]));
    }
}
