/*
 * Carries one NTP server entry as a GNP payload: an index byte, a server type byte, then the host
 * name as a null-terminated string. Serialize writes a null host name as an empty string, and
 * Deserialize turns an empty string back into null, so null survives a round trip. Equality and
 * hashing cover all of these values.
 */
namespace Fenlario.NET.Sdk.Networking.Gnp;

using System;
using System.Linq;
using Fenlario.NET.Sdk.GNP.Serialization;

/// <summary>
/// Defines an GNP data object for NTP servers.
/// </summary>
internal class NtpServerGnpDto(byte index, byte serverType, string? hostName) : IEquatable<NtpServerGnpDto>
{
    public const byte NoServerType = 0;
    private readonly byte index = index;

    public byte ServerType { get; } = serverType;
    public string? HostName { get; } = hostName;
    /// <summary>
    /// Fixed at construction. For example, type 0 with a host name is empty, and type 3 with a null
    /// host name is also empty.
    /// </summary>
    public bool IsEmpty { get; } = serverType == NoServerType || hostName == null;

    public byte[] Serialize()
    {
        string description = HostName?.ToString() ?? string.Empty;

        return new[] { this.index, this.ServerType }
            .Concat(StringSerialization.SerializeNullTerminatedString(description))
            .ToArray();
    }

    /// <summary>
    /// The payload needs at least two bytes, since bytes 0 and 1 are read directly.
    /// </summary>
    public static NtpServerGnpDto Deserialize(byte[] payload)
    {
        // payload[0] is the index and payload[1] is the server type.
        // The string starts at position 2.
        string serverUrl = StringSerialization.ParseNullTerminatedString(payload.Skip(2).ToArray());
        string? nonEmptyServerUrl = string.IsNullOrEmpty(serverUrl) ? null : serverUrl;
        return new NtpServerGnpDto(payload[0], payload[1], nonEmptyServerUrl);
    }

    public bool Equals(NtpServerGnpDto? other)
    {
        // IsEmpty is left out because it follows from ServerType and HostName, which are both
        // compared.
        return index == other!.index
            && this.ServerType == other.ServerType
            && this.HostName == other.HostName;
    }

    public override bool Equals(object? obj) => obj is NtpServerGnpDto other && this.Equals(other);

    public override int GetHashCode()
    {
        // Folds index, type, host name and IsEmpty into one value. Equal objects still hash alike,
        // because IsEmpty depends only on fields that Equals compares.
        int hashCode = -1772430056;
        hashCode = (hashCode * -1521134295) + this.index.GetHashCode();
        hashCode = (hashCode * -1521134295) + this.ServerType.GetHashCode();
        hashCode = (hashCode * -1521134295) + (this.HostName?.GetHashCode() ?? 0);
        hashCode = (hashCode * -1521134295) + this.IsEmpty.GetHashCode();

        return hashCode;
    }
}
