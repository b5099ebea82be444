/*
 * Turns GNP packets from a WLAN scan into scan entries. Only Config packets with the WLAN scanning
 * subcommand are parsed; any other packet returns null, which callers must check for. A payload
 * starting with six zero bytes returns the shared EndOfScanEvent instance. Callers can recognise
 * it by reference, since equality is not overridden.
 */
namespace Fenlario.NET.Sdk.Networking.Gnp;

using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using Fenlario.NET.Sdk.GNP;
using Fenlario.NET.Sdk.GNP.Commands;
using Fenlario.NET.Sdk.Networking.WiFiConnection;

/// <summary>
/// Contains information about a particular network.
/// BSSID, SSID, Frequency and Signal Strength.
/// </summary>
internal class WlanScanEventDto(PhysicalAddress bssid, string ssid, double frequencyGhz, int signalStrengthDbm, IReadOnlyList<WiFiConnectionProtocol> supportedProtocols) : WiFiDto(bssid, ssid, frequencyGhz, signalStrengthDbm)
{
    public IReadOnlyList<WiFiConnectionProtocol> SupportedProtocols { get; } = supportedProtocols;

    /// <summary>
    /// Six zero bytes, compared against the start of each scan payload.
    /// </summary>
    internal static readonly byte[] EndOfScanBssid = new byte[6];

    public static new WlanScanEventDto Deserialize(GnpPacket packet)
    {
        if (!IsScanEntryPacket(packet))
        {
            return null!;
        }

        if (packet.Payload.StartsWith(EndOfScanBssid)) // End of scan indicator
        {
            return EndOfScanEvent;
        }

        var payload = packet.Payload;
        var baseDto = WiFiDto.Deserialize(payload);
        // Bytes 0–40 hold the WiFiDto fields. Byte 41 is the single access byte, and every byte
        // from 42 to the end is an authentication byte.
        var supportedProtocols = ParseSupportedProtocols(payload[41], payload.Skip(42));

        return new WlanScanEventDto(baseDto.Bssid, baseDto.Ssid, baseDto.FrequencyGhz, baseDto.SignalStrengthDbm, supportedProtocols);
    }

    private static bool IsScanEntryPacket(GnpPacket packet)
    {
        return packet is { Command: GnpCommands.Config, SubCommand: NetworkingCommands.WlanScanningSubCmd };
    }

    private static WiFiConnectionProtocol[] ParseSupportedProtocols(byte access, IEnumerable<byte> authBytes)
    {
        // Note that standard authentication is the 'None'.
        if (access == WlanModeSerializer.AccessAuthNone) //Standard Authentication protocol detected for the given access method.
        {
            return [];
        }

        // Zero authentication bytes are skipped, and each remaining byte is paired with the shared
        // access byte. For example, access 2 with authentication bytes 2, 4 and 0 yields two
        // protocols.
        return authBytes.Where(auth => auth != 0)
            .Select(auth => WiFiConnectionProtocol.Deserialize(access, auth))
            .ToArray();
    }

    /// <summary>
    /// Returned for every end-of-scan packet, with PhysicalAddress.None, an empty SSID, zero
    /// frequency, -100 dBm and no protocols.
    /// </summary>
    public static readonly WlanScanEventDto EndOfScanEvent = new WlanScanEventDto(PhysicalAddress.None, string.Empty, 0, -100, []);
}
