// Stand-in for the device SDK core, which is not served: boolean and string payload coding.
using System.Text;

namespace Fenlario.NET.Sdk.GNP.Serialization;

public static class BoolSerialization
{
    public static bool ParseBool(GnpPacket packet) => packet.Payload[0] != 0;

    public static byte[] SerializeBool(bool value) => [value ? (byte)1 : (byte)0];
}

/// <summary>
/// Strings are UTF-8, either ended by a zero byte or preceded by a length byte.
/// </summary>
public static class StringSerialization
{
    public static string ParseNullTerminatedString(byte[] bytes)
    {
        var end = Array.IndexOf(bytes, (byte)0);
        return Encoding.UTF8.GetString(bytes, 0, end < 0 ? bytes.Length : end);
    }

    public static byte[] SerializeNullTerminatedString(string value) => [.. Encoding.UTF8.GetBytes(value), 0];

    public static string ParseLengthPrefixedString(GnpPacket packet) => Encoding.UTF8.GetString(packet.Payload, 1, packet.Payload[0]);

    public static byte[] SerializeLengthPrefixedString(string value)
    {
        var bytes = Encoding.UTF8.GetBytes(value);
        return [(byte)bytes.Length, .. bytes];
    }
}
