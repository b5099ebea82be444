/*
 * Holds a WiFi network's BSSID, SSID, frequency and signal strength, parsed from a fixed byte
 * layout. The MAC address starts at byte 0, the SSID at byte 6, a little-endian frequency at bytes
 * 38–39 and the signal at byte 40. WlanConnectionInfoDto and WlanScanEventDto reuse this layout
 * inside their own payloads.
 */
namespace Fenlario.NET.Sdk.Networking.Gnp;

using System.Net.NetworkInformation;
using Fenlario.NET.Sdk.GNP.Serialization;
using Fenlario.NET.Sdk.Utilities;

/// <summary>
/// Contains information about a particular network.
/// </summary>
internal class WiFiDto
{
    public PhysicalAddress Bssid { get; }
    public string Ssid { get; }
    public double FrequencyGhz { get; }
    public int SignalStrengthDbm { get; }

    public WiFiDto(PhysicalAddress bssid, string ssid, double frequencyGhz, int signalStrengthDbm)
    {
        Bssid = bssid;
        Ssid = ssid;
        FrequencyGhz = frequencyGhz;
        SignalStrengthDbm = signalStrengthDbm;
    }

    /// <summary>
    /// Byte 40 is indexed directly, so a payload shorter than 41 bytes throws
    /// IndexOutOfRangeException.
    /// </summary>
    public static WiFiDto Deserialize(byte[] payload)
    {
        var bssid = payload.ParseMacAddr(0);
        var ssid = StringSerialization.ParseNullTerminatedString(payload.Slice(6, 32));
        // The two bytes are divided by 1000 to give GHz; for example, bytes 0x6C 0x09 read as 2412
        // and give 2.412.
        var frequencyGhz = (double)BitTranslator.ReadLittleEndianUInt16(payload, 38) / 1000;
        var signalStrengthDbm = -payload[40]; // The signal strength in dBm is the negative of the byte received.

        return new WiFiDto(bssid, ssid, frequencyGhz, signalStrengthDbm);
    }
}
